/*
 * Acts as a front end over one UserBaseModels instance, which Init creates once and every other
 * method reads or writes. Plain setters only change memory. The Add methods and add*Data methods
 * also persist through SaveDataManager, so a maintainer who swaps one for the other changes what
 * is saved. Spending health also notifies TimeHealth. The language helpers pick Chinese or English
 * from Application.systemLanguage. Lists and arrays are handed over as references, not copies.
 */
using UnityEngine;
using LitJson;
using BestHTTP;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using Engine;
using XLua;
using EventsMgr = Engine.EventsMgr;
using CommonEvent = Engine.EventsMgr.CommonEvent;

[Hotfix]
public class UserBaseInfoControl : ControlsBase<UserBaseInfoControl>
{
    private UserBaseModels m_UserBase;
    private bool m_IsInit = false;

    /// <summary>
    /// The m_IsInit guard keeps repeated calls from replacing the model, which would drop the
    /// counts held in memory.
    /// </summary>
    public void Init()
    {
        if (!m_IsInit)
        {
            m_IsInit = true;
            m_UserBase = new UserBaseModels();
            InitEventListener();

        }
    }

    /// <summary>
    /// A null Image returns at once. A non-empty url is handed to AsyncImageDownload. Otherwise a
    /// numbered local sprite is used; for example, num 3 loads Texture/UI_image/public/touxiang3.
    /// </summary>
    public void setAvatarImgUrl(string url, Image avatarImg,  int num)
    {
        if (null == avatarImg)
        {
            return;
        }

        if (!string.IsNullOrEmpty(url))
        {
            AsyncImageDownload.Instance.SetAsyncImage(url, avatarImg);
        }
        else
        {
            avatarImg.sprite = ResourcesLoad.Load("Texture/UI_image/public/touxiang" + num, typeof(Sprite)) as Sprite;
        }
    }


    public void InitEventListener()
    {
    }

    public void RemoveEventListener()
    {
    }

    private void onGetUserInfos(object data)
    {
    }

    #region 

    /// <summary>
    /// num may be negative to spend health. Every change is saved, but only a negative num notifies
    /// TimeHealth. With a cap of N, a spend from N to N-1 sends 3, and a spend from N-1 to N-2
    /// sends 1.
    /// </summary>
    public void AddHealth(int num)
    {
        // Nothing here clamps the count, so it can move past zero or past the cap.
        m_UserBase.HealthNum += num;
        Util.Singleton<SaveDataManager>.Instance.SavePropData();
        if(num < 0)
        {
            // A spend that leaves one below the cap sends CheckData(3); every other spend sends
            // CheckData(1).
            if (m_UserBase.HealthNum == LocalDataDefine.LOCAL_KEY_HEALTH_UP - 1)
            {
                TimeHealth.Instance.CheckData(3);
            }
            else
            {
                TimeHealth.Instance.CheckData(1);
            }
        }
    }
   

    public bool HealthIsEnough()
    {
        // Only a strictly positive count counts as enough, so 0 and negative values return false.
        if (m_UserBase.HealthNum > 0)
        {
            return true;
        }
        return false;
    }

    public void AddIceProp(int num)
    {
        // Same pattern as the other prop adders: adjust the count in memory, then save all prop
        // data.
        m_UserBase.IcePropNum += num;
        Util.Singleton<SaveDataManager>.Instance.SavePropData();
    }

    public bool IcePropIsEnough()
    {
        if (m_UserBase.IcePropNum > 0)
        {
            return true;
        }
        return false;
    }


    public void AddFindProp(int num)
    {
        m_UserBase.FIndPropNum += num;
        Util.Singleton<SaveDataManager>.Instance.SavePropData();
    }

    public bool FindPropIsEnough()
    {
        if (m_UserBase.FIndPropNum > 0)
        {
            return true;
        }
        return false;
    }

    public void AddKeyProp(int num)
    {
        m_UserBase.KeyPropNum += num;
        Util.Singleton<SaveDataManager>.Instance.SavePropData();
    }

    public bool FindKeyIsEnough()
    {
        if (m_UserBase.KeyPropNum > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// An id of 0 or less returns an empty string without a lookup. Traditional, Simplified and
    /// generic Chinese all read the Chinese text, and every other system language reads English.
    /// </summary>
    public string getLanguageStr(int id)
    {
        if (id <= 0)
        {
            return string.Empty;
        }
        if (Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese)
        {
            return Util.Singleton<FileDataManager>.Instance.m_DictLanguageData[id].Chinese;
        }
        else
        {
            return Util.Singleton<FileDataManager>.Instance.m_DictLanguageData[id].English;
        }
    }

    public string getLanguage()
    {
        string language=string.Empty;
        // Returns "C" for any of the three Chinese system languages and an empty string otherwise.
        if (Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese)
        {
            language="C";
            return language;
        }
        else
        {
            return language;
        }
    }




    public int getUserId()
    {
        return m_UserBase.UserId;
    }

    public void setUserId(int id)
    {
        m_UserBase.UserId = id ;
    }

    #endregion


    #region 体力数值和道具数值

    public int getHealthNum()
    {
        return m_UserBase.HealthNum;
    }

    public void setHealthNum(int num)
    {
        m_UserBase.HealthNum = num;
    }

    //保存游戏进度
    public void setInfoData(List<InfoDefine> info)
    {
        // Stores the caller's list itself, so later edits the caller makes to that list show up in
        // the model.
        m_UserBase.InfoList = info;
    }

    public List<InfoDefine> getInfoData()
    {
        return m_UserBase.InfoList;
    }


    public void setLocalInfoData(List<InfoDefine> info)
    {
        m_UserBase.LocalInfoList = info;
    }

    /// <summary>
    /// The new entry starts with common 1, memory and color 0, and rankid equal to themeid.
    /// LocalInfoList must already exist, and the save runs after each add.
    /// </summary>
    public void addLocalInfoData(int themeid)
    {
        InfoDefine info = new InfoDefine();
        info.themeid = themeid;
        info.common = 1;
        info.memory = 0;
        info.color = 0;
        info.rankid = themeid;
        m_UserBase.LocalInfoList.Add(info);
        Util.Singleton<SaveDataManager>.Instance.SaveData();
    }


    public List<InfoDefine> getLocalInfoData()
    {
        return m_UserBase.LocalInfoList;
    }

    //保存游戏进度
    public void setGameProgress(List<GameProgress> gamelists)
    {
        m_UserBase.GameProgress = gamelists;
    }

    public void addGameProgress()
    {
        // The new progress entry starts with both flags at 0 and is saved straight away.
        GameProgress progress = new GameProgress();
        progress.isComplect = 0;
        progress.isLock = 0;
        m_UserBase.GameProgress.Add(progress);
        Util.Singleton<SaveDataManager>.Instance.SaveGameProgress();
    }

    public List<GameProgress> geteGameProgress()
    {
        return m_UserBase.GameProgress;
    }



    //主页的点击情况
    public void setCurrentTheme(int num)
    {
        m_UserBase.CurrentTheme = num;
    }

    public int getCurrentTheme()
    {
        return m_UserBase.CurrentTheme;
    }

    //模型
    public void setCurrentModle(int num)
    {
        m_UserBase.CurrentModle = num;
    }

    public int getCurrentModle()
    {
        return m_UserBase.CurrentModle;
    }

    //游戏关卡的进度
    public void setCurrentLevel(int num)
    {
        m_UserBase.CurrentLevel = num;
    }

    public int getCurrentLevel()
    {
        return m_UserBase.CurrentLevel;
    }

    //发现
    public int getFIndPropNum()
    {
        return m_UserBase.FIndPropNum;
    }

    public void setFIndPropNum(int num)
    {
        m_UserBase.FIndPropNum = num;
    }

    //冰冻
    public int getIcePropNum()
    {
        return m_UserBase.IcePropNum;
    }

    public void setIcePropNum(int num)
    {
        m_UserBase.IcePropNum = num;
    }

    //钥匙
    public int getKeyPropNum()
    {
        return m_UserBase.KeyPropNum;
    }

    public void setKeyPropNum(int num)
    {
        m_UserBase.KeyPropNum = num;
    }

    public void setIsGameBack(bool isBack)
    {
        m_UserBase.IsGameBack = isBack;
    }

    public bool getIsGameBack()
    {
        return m_UserBase.IsGameBack;
    }


    #endregion



    #region 点赞思路

    public List<GoodDefine> getLikeInfo()
    {
        return m_UserBase.LikeInfose;
    }

    public void setLikeInfo(List<GoodDefine> likeinfo)
    {
        // The old list is emptied before the reference is replaced, unless the same list is passed
        // back in.
        if (likeinfo != m_UserBase.LikeInfose)
        {
            m_UserBase.LikeInfose.Clear();
        }
        m_UserBase.LikeInfose = likeinfo;
    }

    //点赞数据
    public void addLikeInfo(int id)
    {
        GoodDefine like = new GoodDefine();
        like.id = id;
        like.num = 0;
        like.status = 0;
        m_UserBase.LikeInfose.Add(like);
        Util.Singleton<SaveDataManager>.Instance.SaveGoodData();
    }

    //设置点赞数据
    public void setLikeInfoStatus(int themeid,int status)
    {
        // themeid is used as a list position, not matched against GoodDefine.id. It only finds the
        // right entry when entries sit at the positions of the ids passed, and it must be within
        // the list's range.
        m_UserBase.LikeInfose[themeid].status = status;
        Util.Singleton<SaveDataManager>.Instance.SaveGoodData();
    }

    public void setLikeInfonum(int themeid, int status)
    {
        // Status 0 lowers the count by one and any other status raises it. For example, a num of 4
        // with status 0 becomes 3, and with status 1 becomes 5.
        if (status == 0)
        {
            m_UserBase.LikeInfose[themeid].num--;
        }
        else
        {
            m_UserBase.LikeInfose[themeid].num++;
        }
        Util.Singleton<SaveDataManager>.Instance.SaveGoodData();
    }
    #endregion



    public int getRecommend()
    {
        return m_UserBase.Recommend;
    }


    public void setRecommend(int id)
    {
        m_UserBase.Recommend = id;
    }


    public int getAdTime()
    {
        return m_UserBase.AdTime;
    }


    public void setAdTime(int num)
    {
        m_UserBase.AdTime = num;
    }

    /// <summary>
    /// Unlike setAdTime, this adds to the current value and saves it. For example, 10 plus 5 stores
    /// 15.
    /// </summary>
    public void addAdTime(int num)
    {
        m_UserBase.AdTime = m_UserBase.AdTime + num;
        Util.Singleton<SaveDataManager>.Instance.SaveAdTimeData();
    }


    public int[] getPropFreeNums()
    {
        // Returns the model's array itself, so a caller writing to it changes the stored values.
        return m_UserBase.PropFreeNums;
    }


    //主页最近游戏中塞值
    public void setGamePalyTimes(List<GamePlayTime> lists)
    {
        m_UserBase.GamePlayTimes = lists;
    }

    public List<GamePlayTime> getGamePlayTimes()
    {
        return m_UserBase.GamePlayTimes;
    }

    //最后一次强城记录的保存
    public void setLastPlayRecord(LastPlayRecord info)
    {
        m_UserBase.LastPlayRecord = info;
    }

    public LastPlayRecord getLastPlayRecord()
    {
        return m_UserBase.LastPlayRecord;
    }


    //上锁按钮的存储
    public void setLockChooseTheme(int id)
    {
        m_UserBase.LockChooseTheme = id;
    }

    public int getLockChooseTheme()
    {
        return m_UserBase.LockChooseTheme;
    }
    
    public void SetAdsRecord(UserBaseModels.AdsRecord adsRecord)
    {
        // Only the in-memory record is replaced. Nothing in this method saves it.
        m_UserBase.AdsRecords = adsRecord;
    }

    public UserBaseModels.AdsRecord GetAdsRecord()
    {
        return m_UserBase.AdsRecords;
    }
}
