/*
 * In-memory record of one player's state: health and prop counts, ad allowance, unlocked info
 * lists, progress, play counts, last record, current theme, mode and level, favorites and ad
 * counters. Every member is exposed through a pass-through property with no validation. The
 * getters return the stored lists, array and objects themselves, so a caller's changes land
 * directly in this model.
 */
using System.Collections.Generic;

/// <summary>
/// Class UserBaseModels.
/// </summary>
public class UserBaseModels : ModelsBase
{

    /// <summary>
    /// Stays 0 until it is set through UserId.
    /// </summary>
    private int m_UserId;
    //生命值
    private int m_HealthNum;
    //道具:放大镜
    private int m_FIndPropNum;
    //道具:冰冻
    private int m_IcePropNum;
    //道具:钥匙
	private int m_KeyPropNum;
    //推荐游戏
	private int m_Recommend = 1;
	//每天看视频广告次数
    private int m_AdTime = 5;
	/// <summary>
	/// Four default free counts. The PropFreeNums setter can replace the array with one of any
	/// length, so indexing code should not assume four entries.
	/// </summary>
	private int[] m_PropFreeNums = new int[4]{2,1,1,5};

    //记录已获得的信息
	private List<InfoDefine> m_InfoList = new List<InfoDefine>();
    //记录本地已经解开的动画
    private List<InfoDefine> m_LocalInfoList = new List<InfoDefine>();
    //游戏进度
	private List<GameProgress> m_GameProgress = new List<GameProgress>();
    //游戏次数
	private List<GamePlayTime> m_GamePlayTimes = new List<GamePlayTime>();
    //游戏最近一次进度
	private LastPlayRecord m_LastPlayRecord = new LastPlayRecord();

    /// <summary>
    /// Theme, mode and level all start at 1. A mode of 1 equals GameModleType.MODLE_COMMON.
    /// </summary>
    private int m_CurrentTheme = 1;

	private int m_CurrentModle = 1;

	private int m_CurrentLevel = 1;

	//用户关卡收藏
	private List<GoodDefine> likeInfose = new List<GoodDefine>();

	/// <summary>
	/// The m_ is game back
	/// </summary>
	private bool m_IsGameBack;

	//lock
	private int m_LockChooseTheme;

    public int UserId
    {
        get
        {
            return m_UserId;
        }

        set
        {
            m_UserId = value;
        }
    }


    /// <summary>
    /// No bounds are enforced, so a caller that subtracts without checking can drive health below
    /// zero.
    /// </summary>
    public int HealthNum
    {
        get
        {
            return m_HealthNum;
        }

        set
        {
            m_HealthNum = value;
        }
    }

    public int FIndPropNum
    {
        get
        {
            return m_FIndPropNum;
        }

        set
        {
            m_FIndPropNum = value;
        }
    }

    public int IcePropNum
    {
        get
        {
            return m_IcePropNum;
        }

        set
        {
            m_IcePropNum = value;
        }
    }

    /// <summary>
    /// The setter accepts any list, including null, which readers would then receive instead of the
    /// empty default.
    /// </summary>
    public List<InfoDefine> InfoList
    {
        get
        {
            return m_InfoList;
        }

        set
        {
            m_InfoList = value;
        }
    }
    public List<InfoDefine> LocalInfoList
    {
        get
        {
            return m_LocalInfoList;
        }

        set
        {
            m_LocalInfoList = value;
        }
    }

    public int CurrentModle
    {
        get
        {
            return m_CurrentModle;
        }

        set
        {
            m_CurrentModle = value;
        }
    }

	public int CurrentTheme
	{
		get
		{
			return m_CurrentTheme;
		}

		set
		{
			m_CurrentTheme = value;
		}
	}



	public int CurrentLevel
	{
		get
		{
			return m_CurrentLevel;
		}

		set
		{
			m_CurrentLevel = value;
		}
	}


	/// <summary>
	/// Defaults to false until set.
	/// </summary>
	public bool IsGameBack
	{
		get
		{
			return m_IsGameBack;
		}
		set
		{
			m_IsGameBack = value;
		}
	}

	//用户关卡收藏
	public List<GoodDefine> LikeInfose
	{
		// Starts as an empty list, and the getter returns that same list for callers to add
		// favorites to.
		get
		{
			return likeInfose;
		}
		set
		{
			likeInfose = value;
		}
	}

    public int Recommend
    {
        get
        {
            return m_Recommend;
        }

        set
        {
            m_Recommend = value;
        }
    }

    public int KeyPropNum
    {
        get
        {
            return m_KeyPropNum;
        }

        set
        {
            m_KeyPropNum = value;
        }
    }

    /// <summary>
    /// Defaults to 5, and nothing here resets it between days.
    /// </summary>
    public int AdTime
    {
        get
        {
            return m_AdTime;
        }

        set
        {
            m_AdTime = value;
        }
    }

    /// <summary>
    /// The getter returns the stored array itself, so writing an element changes the model's
    /// counts.
    /// </summary>
    public int[] PropFreeNums
    {
        get
        {
            return m_PropFreeNums;
        }

        set
        {
            m_PropFreeNums = value;
        }
    }

    public List<GameProgress> GameProgress
    {
        get
        {
            return m_GameProgress;
        }

        set
        {
            m_GameProgress = value;
        }
    }

    public List<GamePlayTime> GamePlayTimes
    {
        get
        {
            return m_GamePlayTimes;
        }

        set
        {
            m_GamePlayTimes = value;
        }
    }

	/// <summary>
	/// Starts as a new LastPlayRecord whose int fields are all 0, not null.
	/// </summary>
	public LastPlayRecord LastPlayRecord
	{
		get
		{
			return m_LastPlayRecord;
		}

		set
		{
			m_LastPlayRecord = value;
		}
	}

	/// <summary>
	/// Defaults to 0 until set.
	/// </summary>
	public int LockChooseTheme
	{
		get
		{
			return m_LockChooseTheme;
		}
		set
		{
			m_LockChooseTheme = value;
		}
	}

    private void Init()
    {
    }

	/// <summary>
	/// Five independent int counters that all start at zero.
	/// </summary>
	public class AdsRecord
	{
		public int failtimes;
		public int clickboxtimes;
		public int halltimes;
		public int themetimes;
		public int pausetimes;
	}

	/// <summary>
	/// Created with the model, so AdsRecords is non-null unless a caller assigns null.
	/// </summary>
	AdsRecord adsRecords = new AdsRecord();
	public AdsRecord AdsRecords
	{
		get
		{
			return adsRecords;
		}

		set
		{
			adsRecords = value;
		}
	}
}
