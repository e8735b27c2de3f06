/*
 * Saves and restores player state as JSON strings held by LocalDataManager, one key per kind of
 * data. Each Read method fetches its string and treats an empty result or "{}" as no save,
 * returning false and changing nothing. Otherwise it parses the string with JsonUtility, pushes
 * the values into UserBaseInfoControl and returns true. Each Save method works the other way,
 * pulling the current values from UserBaseInfoControl, serializing them and storing the string.
 * The file also declares a 64-bit point struct and an attribute that holds one integer.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;


/// <summary>
/// Pair of 64-bit integer coordinates; the constructor sets both.
/// </summary>
public struct POINT
{
    public POINT(Int64 X, Int64 Y)
    {
        x = X;
        y = Y;
    }
    public Int64 x;
    public Int64 y;
}

/// <summary>
/// Attribute carrying one integer, which ArrayLength can read and write.
/// </summary>
public class MyTypeAttribute : System.Attribute
{
    protected int m_arrayLength;
    public MyTypeAttribute(int arrayLength)
    {
        m_arrayLength = arrayLength;
    }
    public int ArrayLength
    {
        get { return m_arrayLength; }
        set { m_arrayLength = value; }
    }
}

public class SaveDataManager : Util.Singleton<SaveDataManager>
{

    /// <summary>
    /// JsonUtility needs an object at the top level, so the info list is wrapped in this class.
    /// </summary>
    class Data
    {
        public List<InfoDefine> LocalInfo;
    }
    
    /// <summary>
    /// The Save methods for props, goods and progress write into these objects, so Init must have
    /// created them first.
    /// </summary>
    private PropNum m_PropInfo;//道具
    private Data m_Data;
    private GameProgressList m_GameProgress;//闯关进度
    private GoodsDefine m_GoodInfos;

    //初始化
    protected override void Init()
    {
        m_Data = new Data();
        m_PropInfo = new PropNum();
        m_GoodInfos = new GoodsDefine();
        m_GameProgress = new GameProgressList();
    }

    //读取数据
    public bool ReadData()
    {
        string jsondata = Util.Singleton<LocalDataManager>.Instance.getStringValue(LocalDataDefine.LOCAL_KEY_USER_SAVEDATA, string.Empty);
        // An empty string, the default for a missing key, or "{}" both count as no saved data.
        if (jsondata != "{}" && !string.IsNullOrEmpty(jsondata))
        {
            // Replaces m_Data outright; the next SaveData writes this same object back.
            m_Data = JsonUtility.FromJson<Data>(jsondata);
            UserBaseInfoControl.Instance.setLocalInfoData(m_Data.LocalInfo);
            return true;
        }

        return false;
    }
    //存储数据
    public void SaveData()
    {
        m_Data.LocalInfo = UserBaseInfoControl.Instance.getLocalInfoData();
        Util.Singleton<LocalDataManager>.Instance.setStringValue(LocalDataDefine.LOCAL_KEY_USER_SAVEDATA, JsonUtility.ToJson(m_Data));
    }

    //读取道具数据
    public bool ReadPoropData()
    {
        string jsondata = Util.Singleton<LocalDataManager>.Instance.getStringValue(LocalDataDefine.LOCAL_KEY_PROP, string.Empty);
        if (jsondata != "{}" && !string.IsNullOrEmpty(jsondata))
        {
            // Restores four prop counters, health, ice, find and key, in the same order that
            // SavePropData stores them.
            m_PropInfo = JsonUtility.FromJson<PropNum>(jsondata);
            UserBaseInfoControl.Instance.setHealthNum(m_PropInfo.health);
            UserBaseInfoControl.Instance.setIcePropNum(m_PropInfo.iceprop);
            UserBaseInfoControl.Instance.setFIndPropNum(m_PropInfo.findprop);
            UserBaseInfoControl.Instance.setKeyPropNum(m_PropInfo.keyprop);
            return true;
        }

        return false;
    }
    //存储道具数据
    public void SavePropData()
    {
        m_PropInfo.health = UserBaseInfoControl.Instance.getHealthNum();
        m_PropInfo.iceprop = UserBaseInfoControl.Instance.getIcePropNum();
        m_PropInfo.findprop = UserBaseInfoControl.Instance.getFIndPropNum();
        m_PropInfo.keyprop = UserBaseInfoControl.Instance.getKeyPropNum();
        Util.Singleton<LocalDataManager>.Instance.setStringValue(LocalDataDefine.LOCAL_KEY_PROP, JsonUtility.ToJson(m_PropInfo));
    }
    //读取喜爱关卡数据
    public bool ReadGoodData()
    {
        string jsondata = Util.Singleton<LocalDataManager>.Instance.getStringValue(LocalDataDefine.LOCAL_KEY_GOOD, string.Empty);
        if (jsondata != "{}" && !string.IsNullOrEmpty(jsondata))
        {
            m_GoodInfos = JsonUtility.FromJson<GoodsDefine>(jsondata);
            List<GoodDefine> GoodList = new List<GoodDefine>();
            // The saved form is an array, so it is copied element by element into a list for
            // UserBaseInfoControl.
            for (int i = 0; i < m_GoodInfos.goodinfos.Length; i++)
            {
                GoodList.Add(m_GoodInfos.goodinfos[i]);
            }
            UserBaseInfoControl.Instance.setLikeInfo(GoodList);
            return true;
        }

        return false;

    }
    //存储喜爱关卡数据
    public void SaveGoodData()
    {
        // The array is sized from the current like-list count, and then each entry is copied in by
        // index.
        m_GoodInfos.goodinfos = new GoodDefine[UserBaseInfoControl.Instance.getLikeInfo().Count];
        for (int i = 0; i < UserBaseInfoControl.Instance.getLikeInfo().Count; i++)
        {
            m_GoodInfos.goodinfos[i] = UserBaseInfoControl.Instance.getLikeInfo()[i];
        }
        Util.Singleton<LocalDataManager>.Instance.setStringValue(LocalDataDefine.LOCAL_KEY_GOOD, JsonUtility.ToJson(m_GoodInfos));
    }
    //读取广告数据
    public bool ReadAdTimeData()
    {
        string jsondata = Util.Singleton<LocalDataManager>.Instance.getStringValue(LocalDataDefine.LOCAL_KEY_ADTIME, string.Empty);
        if (jsondata != "{}" && !string.IsNullOrEmpty(jsondata))
        {
            AdTimeDefine adtimedef = JsonUtility.FromJson<AdTimeDefine>(jsondata);
            // Both strings come from DateTime.Now with the "d" format, the current culture's short
            // date, so only a save from the same day restores the stored count.
            if (System.DateTime.Now.ToString("d").Equals(adtimedef.time))
            {
                UserBaseInfoControl.Instance.setAdTime(adtimedef.num);
            }
            else
                UserBaseInfoControl.Instance.setAdTime(10);
            return true;
        }

        return false;

    }
    //存储广告数据
    public void SaveAdTimeData()
    {
        AdTimeDefine adtimedef = new AdTimeDefine();
        // Stamps the current short date, which ReadAdTimeData compares against today.
        adtimedef.time = System.DateTime.Now.ToString("d");
        adtimedef.num = UserBaseInfoControl.Instance.getAdTime();
        Util.Singleton<LocalDataManager>.Instance.setStringValue(LocalDataDefine.LOCAL_KEY_ADTIME, JsonUtility.ToJson(adtimedef));
    }
    //读取闯关进度
    public bool ReadGameProgress()
    {
        string jsondata = Util.Singleton<LocalDataManager>.Instance.getStringValue(LocalDataDefine.LOCAL_GAMEPROGRESS, string.Empty);
        if (jsondata != "{}" && !string.IsNullOrEmpty(jsondata))
        {
            m_GameProgress = JsonUtility.FromJson<GameProgressList>(jsondata);
            List<GameProgress> GameProgressList = new List<GameProgress>();
            // The same array-to-list copy as for goods, done on the saved progress entries.
            for (int i = 0; i < m_GameProgress.GameProgressInfo.Length; i++)
            {
                GameProgressList.Add(m_GameProgress.GameProgressInfo[i]);
            };
            UserBaseInfoControl.Instance.setGameProgress(GameProgressList);
            return true;
        }

        return false;

    }
    //存储闯关进度
    public void SaveGameProgress()
    {
        m_GameProgress.GameProgressInfo = new GameProgress[UserBaseInfoControl.Instance.geteGameProgress().Count];
        for (int i = 0; i < UserBaseInfoControl.Instance.geteGameProgress().Count; i++)
        {
            m_GameProgress.GameProgressInfo[i] = UserBaseInfoControl.Instance.geteGameProgress()[i];
        }
        // This string is only logged; the next line serializes the same object again for storage.
        string str = JsonUtility.ToJson(m_GameProgress);
        MyDebug.Log(str);
        Util.Singleton<LocalDataManager>.Instance.setStringValue(LocalDataDefine.LOCAL_GAMEPROGRESS, JsonUtility.ToJson(m_GameProgress));
    }
    //读取闯关游玩时间
    public bool ReadGamePlayTime()
    {
        string jsondata = Util.Singleton<LocalDataManager>.Instance.getStringValue(LocalDataDefine.LOCAL_GAMEPLAYTIME, string.Empty);
        if (jsondata != "{}" && !string.IsNullOrEmpty(jsondata))
        {
            GamePlayTimeList GpTimeList = JsonUtility.FromJson<GamePlayTimeList>(jsondata);
            // Play times are passed through as deserialized, with no copy step.
            UserBaseInfoControl.Instance.setGamePalyTimes(GpTimeList.GamePalyTimes);
            return true;
        }
        return false;
    }
    //存储闯关游玩时间
    public void SavaGamePlayTime()
    {
        GamePlayTimeList GpTimeList = new GamePlayTimeList();
        GpTimeList.GamePalyTimes = UserBaseInfoControl.Instance.getGamePlayTimes();
        Util.Singleton<LocalDataManager>.Instance.setStringValue(LocalDataDefine.LOCAL_GAMEPLAYTIME, JsonUtility.ToJson(GpTimeList));
    }
    //读取闯关最后一次游戏记录
    public bool ReadLastPlayRecord()
    {
        string jsondata = Util.Singleton<LocalDataManager>.Instance.getStringValue(LocalDataDefine.LOCAL_LASTPLAYRECORD, string.Empty);
        if (jsondata != "{}" && !string.IsNullOrEmpty(jsondata))
        {
            LastPlayRecord lastrecord = JsonUtility.FromJson<LastPlayRecord>(jsondata);
            UserBaseInfoControl.Instance.setLastPlayRecord(lastrecord);
            return true;
        }
        return false;
    }
    //存储闯关最后一次游戏记录
    public void SaveLastPlayRecord()
    {
        // Saves whatever record UserBaseInfoControl holds now; ReadLastPlayRecord restores it
        // whole.
        LastPlayRecord lastrecord = UserBaseInfoControl.Instance.getLastPlayRecord();
        Util.Singleton<LocalDataManager>.Instance.setStringValue(LocalDataDefine.LOCAL_LASTPLAYRECORD, JsonUtility.ToJson(lastrecord));
    }
}
