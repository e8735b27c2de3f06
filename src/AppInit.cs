/*
 * Boot sequence for the game. Start caps the frame rate, starts the shared managers and runs
 * InitData. InitData reads a small JSON save file holding a first-run flag and a version; when the
 * flag is set, it seeds per-theme info, likes, progress, prop counts and settings and saves each
 * store. LoadLocalText then reads those stores back, part of them deferred by one DOTween step,
 * and two seconds later loads the hall scene. The first-run writes finish before LoadLocalText
 * reads the same stores.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;
using UnityEngine.UI;
using System.IO;
using Engine;

/// <summary>
/// Written by SaveData and read by InitData through JsonUtility.
/// </summary>
[System.Serializable]
public class AppData
{
    /// <summary>
    /// When true, the next InitData seeds every store from defaults and then clears it.
    /// </summary>
    public bool fish_isfirst;
    public string fish_version;
}

[Hotfix(HotfixFlag.Stateless)]
public class AppInit : MonoBehaviour
{
    private bool m_isLoad = false;

    /// <summary>
    /// Static, so the save state is shared by all users of AppInit; a parsed file replaces the
    /// whole object.
    /// </summary>
    public static AppData m_data = new AppData();
    /// <summary>
    /// Filled only on the first-run path, one entry per theme, before being handed to
    /// UserBaseInfoControl.
    /// </summary>
    public static List<InfoDefine> m_LocalInfo = new List<InfoDefine>();
    /// <summary>
    /// Number of themes seeded on first run; 7 gives theme and rank ids 1 through 7.
    /// </summary>
    public static int m_ThmemNum = 7;

    void Start()
    {
        Application.targetFrameRate = 70;
        // The timer and the two controls are started before InitData, because InitData writes into
        // UserBaseInfoControl; the config and file managers are initialized only after it.
        Util.Singleton<TimeTaskManager>.Instance.start();
        ControlsBase<UserBaseInfoControl>.Instance.Init();
        ControlsBase<EventControl>.Instance.Init();
        InitData();
        Util.Singleton<ConfigDataManager>.Instance.Init();
        Util.Singleton<FileDataManager>.Instance.Init();
    }

    void InitData()
    {

        if (AppConst.channel_type == 1)
        {
            Umeng.Analytics.Start();
            Umeng.Analytics.SetLogEnabled(false);
        }
        string t_path = getPathName();
        // No save file means first run: the defaults are kept in m_data and seeding follows.
        if (!File.Exists(t_path))
        {
            m_data.fish_isfirst = true;
            m_data.fish_version = AppConst.app_version;
        }
        else
        {
            try
            {
                // A parsed file replaces m_data, so its own fish_isfirst decides whether seeding
                // runs below.
                string t_txt = File.ReadAllText(t_path);
                // An empty file parses to null, which counts as unparsable.
                m_data = JsonUtility.FromJson<AppData>(t_txt) ?? new AppData { fish_isfirst = true, fish_version = AppConst.app_version };
            }
            catch (System.Exception)
            {
                // Any read or parse failure is treated as a first run, so seeding below overwrites
                // every saved store.
                m_data.fish_isfirst = true;
                m_data.fish_version = AppConst.app_version;
            }
        }


        if (m_data.fish_isfirst)
        {
            List<GoodDefine> dLike = new List<GoodDefine>();
            List<GameProgress> dGame = new List<GameProgress>();
            // Each pass builds the three records for one theme; with i from 0 to 6, ids run from 1
            // to 7.
            for (int i = 0; i < m_ThmemNum; i++)
            {
                InfoDefine Localinfo = new InfoDefine();
                Localinfo.themeid = i + 1;
                Localinfo.common = 1;
                Localinfo.memory = 0;
                Localinfo.color = 0;
                Localinfo.rankid = i + 1;
                Localinfo.key = 0;
                m_LocalInfo.Add(Localinfo);

                GoodDefine likeInfo = new GoodDefine();
                likeInfo.id = i + 1;
                likeInfo.num = 0;
                likeInfo.status = 0;
                dLike.Add(likeInfo);

                GameProgress progress = new GameProgress();
                progress.isComplect = 0;
                // The third and fourth progress entries (i = 2 and 3) start locked; all others
                // start unlocked.
                if (i == 2 || i == 3 )
                {
                    progress.isLock = 1;
                }
                else
                {
                    progress.isLock = 0;
                }
                dGame.Add(progress);
            }

            // Each value is set on UserBaseInfoControl first and then saved, since the save calls
            // write what the control holds.
            ControlsBase<UserBaseInfoControl>.Instance.setLocalInfoData(m_LocalInfo);
            Util.Singleton<SaveDataManager>.Instance.SaveData();

            // Defaults are 5 ice props, 5 find props and ad time 10; channel 1 then overwrites
            // these with 3, 3 and 5 before the save below.
            ControlsBase<UserBaseInfoControl>.Instance.setHealthNum(LocalDataDefine.LOCAL_KEY_HEALTH_UP);
            ControlsBase<UserBaseInfoControl>.Instance.setIcePropNum(5);
            ControlsBase<UserBaseInfoControl>.Instance.setFIndPropNum(5);
            ControlsBase<UserBaseInfoControl>.Instance.setAdTime(10);
            if (AppConst.channel_type == 1)
            {
                ControlsBase<UserBaseInfoControl>.Instance.setIcePropNum(3);
                ControlsBase<UserBaseInfoControl>.Instance.setFIndPropNum(3);
                ControlsBase<UserBaseInfoControl>.Instance.setAdTime(5);
            }
            ControlsBase<UserBaseInfoControl>.Instance.setKeyPropNum(0);
            Util.Singleton<SaveDataManager>.Instance.SavePropData();

            ControlsBase<UserBaseInfoControl>.Instance.setLikeInfo(dLike);
            Util.Singleton<SaveDataManager>.Instance.SaveGoodData();

            ControlsBase<UserBaseInfoControl>.Instance.setGameProgress(dGame);
            Util.Singleton<SaveDataManager>.Instance.SaveGameProgress();

            Util.Singleton<LocalDataManager>.Instance.setIntValue(LocalDataDefine.LOCAL_KEY_LOGINNUM, 0);


            // The flag is cleared and the file rewritten only after the stores above are saved, so
            // if one of those saves throws, the file keeps the flag and the next launch seeds
            // again.
            m_data.fish_isfirst = false;
            m_data.fish_version = AppConst.app_version;
            AppInit.SaveData();

            Util.Singleton<SaveDataManager>.Instance.SaveAdTimeData();

            //初始游戏设置
            Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_COLOR, true);
            Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_MEMORY, true);
            Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_FIRSTPLAYICE, true);
            Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_FREEADS, true);
            Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_BOXGUILD, true);
            Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_PINGFEN, true);

            // Theme -1 lies outside the seeded ids 1 to 7.
            LastPlayRecord recordInfo = new LastPlayRecord();
            recordInfo.theme = -1;
            ControlsBase<UserBaseInfoControl>.Instance.setLastPlayRecord(recordInfo);
            Util.Singleton<SaveDataManager>.Instance.SaveLastPlayRecord();
        }

        // Runs on both paths, so stores seeded above are read straight back.
        LoadLocalText();
    }

    public void LoadLocalText()
    {
        // Only ReadData runs inline; the remaining reads are deferred until DOTween updates the
        // zero-interval sequence.
        Util.Singleton<SaveDataManager>.Instance.ReadData();
        DG.Tweening.DOTween.Sequence().AppendInterval(0).AppendCallback(()=>
        {
            Util.Singleton<SaveDataManager>.Instance.ReadPoropData();
            Util.Singleton<SaveDataManager>.Instance.ReadGoodData();
            Util.Singleton<SaveDataManager>.Instance.ReadAdTimeData();
            Util.Singleton<SaveDataManager>.Instance.ReadGameProgress();
            Util.Singleton<SaveDataManager>.Instance.ReadLastPlayRecord();
            Util.Singleton<SaveDataManager>.Instance.ReadGamePlayTime();
            // Both volumes fall back to 1 when no value is stored.
            GameSet.m_gameMusicVolume = Util.Singleton<LocalDataManager>.Instance.getFloatValue(LocalDataDefine.LOCAL_KEY_MUSIC, 1);
            GameSet.m_toggleMusicEffect = Util.Singleton<LocalDataManager>.Instance.getFloatValue(LocalDataDefine.LOCAL_KEY_EFFECT, 1);

        });
       
        // The scene load is scheduled two seconds out and does not wait for the deferred reads.
        Invoke("ToLogin", 2);
    }
    /// <summary>
    /// Serializes the whole of m_data and overwrites the save file, creating it if absent.
    /// </summary>
    public static void SaveData()
    {
        string t_path = getPathName();
        string t_txt = JsonUtility.ToJson(m_data);
        File.WriteAllText(t_path, t_txt);
    }
    /// <summary>
    /// 获取存档路径
    /// </summary>
    /// <returns></returns>
    private static string getPathName()
    {
        string t_path = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            t_path = Application.persistentDataPath;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            t_path = Application.persistentDataPath;
        }
        else
        {
            t_path = Application.dataPath;
        }
        return t_path + "/data.txt";
    }

    private void LoadPool()
    {
    }
    /// <summary>
    /// Called by the Invoke in LoadLocalText; loads the "SeekHall" scene through the SceneManager
    /// singleton.
    /// </summary>
    void ToLogin()
    {
        Util.Singleton<SceneManager>.Instance.LoadSceneAsync("SeekHall");
    }

    void Update()
    {
        if (!m_isLoad)
        {
            m_isLoad = true;
        }
    }

}
