/*
 * Drives the startup loading screen: it copies the bundled asset bundles into persistent storage
 * on first run, checks for updates, requests server configuration and then loads the SeekHall
 * scene. Start leads to LoadPool, which either runs the sFiles copy coroutine or goes straight to
 * checkUpdate. Without network, checkUpdate calls ToLogin, and the download callback in ToUpdate
 * calls it as well. ToLogin posts the config request through HttpLogin and arms ReConnectLogin,
 * and whichever of OnRequestFinished or the retry path settles first calls DoLogin. Each frame,
 * Update redraws the progress bar from either the download manager's counters or the local copy
 * counters.
 */
using Assets.Scripts.Common;
using BestHTTP;
using DG.Tweening;
using HotFix_UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Util;
using XLua;

/// <summary>
/// Marks the class for XLua hotfix injection with the Stateless flag.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class UpdateViews : ViewBase<UpdateViews> {

    private bool m_isCheckUpdate;
    private bool m_isLoad;
    public Image m_Sprite_Progress;
    public Text m_Label_Progress;
    public Text m_Label_Jind;

    /// <summary>
    /// Local copy progress: m_Progress_dex counts the bundles handled by sFiles and m_Progress_all
    /// is their total; Update shows their ratio whenever no download is running.
    /// </summary>
    private int m_Progress_dex;
    private int m_Progress_all;

    /// <summary>
    /// Counts 4-second timeouts of the config request. m_IsConnect turns true on the first reply,
    /// failed or not, or when login starts without one; it stops further retries, and later replies
    /// are dropped.
    /// </summary>
    private int m_LoginConnectTime;
    private bool m_IsConnect;
    /// <summary>
    /// Holds the scene load operation started in loadScene.
    /// </summary>
    private AsyncOperation async;

    // Use this for initialization
    void Start () {
        ControlsBase<UserBaseInfoControl>.Instance.Init();
        BackButtonContrils.type = 1;
        if (m_Sprite_Progress)
        {
            m_Sprite_Progress.fillAmount = 0f;
        }
        m_Label_Jind.text = "Loading...";
        m_Label_Progress.text = string.Empty;
        Util.Singleton<TimeTaskManager>.Instance.start();

        LoadPool();

    }

    void LoadPool()
    {
        string targetPath = Application.persistentDataPath;
        string foldName = @"AssetbundlesWindow";
        string sourcePath = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (Application.platform != RuntimePlatform.WindowsEditor)
            {
                foldName = "AssetbundlesIOS";
                sourcePath = "file:///" + Application.streamingAssetsPath + "/AssetbundlesIOS/";
            }
            
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (Application.platform != RuntimePlatform.WindowsEditor)
            {
                foldName = "AssetbundlesAndroid";
                sourcePath = Application.streamingAssetsPath + "/AssetbundlesAndroid/";
            }
        }
        else
        {
            foldName = "AssetbundlesWindow";
            sourcePath = "file:///" + Application.streamingAssetsPath + "/AssetbundlesWindow/";
        }

        // The folder-named file is the manifest bundle that sFiles saves, so if it exists the copy
        // has already run; progress is then set to 1 of 1, a full bar, and the update check starts
        // at once.
        FileInfo ManifestBundle = new FileInfo(targetPath + "/" + foldName);
        if (!ManifestBundle.Exists)
        {
            //读取包里的资源
            StartCoroutine(sFiles(sourcePath,targetPath,foldName));
        }
        else
        {
            m_Progress_all = 1;
            m_Progress_dex = 1;
            checkUpdate();
        }
    }
    /// <summary>
    /// Copies the manifest bundle named fName from fiPath to foPath, reads the list of all bundles
    /// from it, then copies each listed bundle in turn, yielding on every download.
    /// </summary>
    IEnumerator sFiles(string fiPath,string foPath,string fName)
    {
        MyDebug.Log("Shijian1:::" + Time.time);
        WWW mybundle = new WWW(fiPath + fName);
        yield return mybundle;
        // If the manifest can't be read, the version is reset to 0.0 and the update check still
        // runs, with nothing copied.
        if (mybundle.error != null)
        {
            AppInit.m_data.fish_version = "0.0";
            // checkUpdate is called by name through Invoke after 0.1 seconds, so it runs on a
            // later frame.
            this.Invoke("checkUpdate", 0.1f);
        }
        else if(mybundle.isDone)
        { 
            SaveAsset2LocalFile(foPath, fName, mybundle.bytes, mybundle.bytes.Length);
            // The manifest is read before Unload(true), which frees the bundle together with its
            // loaded assets; only the array of names is kept.
            string[] resNames = mybundle.assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest").GetAllAssetBundles();
            mybundle.assetBundle.Unload(true);
            // E.g. 20 listed bundles set m_Progress_all to 20, and the bar grows by 1/20 per
            // bundle as m_Progress_dex rises from 0.
            m_Progress_all = resNames.Length;
            for (int i = 0; i < resNames.Length; i++)
            {
                WWW resbundle = new WWW(fiPath + resNames[i]);
                yield return resbundle;
                // A failed bundle is only logged; the counter still advances and the loop goes on,
                // so the copy finishes without that file.
                if (resbundle.error != null)
                {
                    MyDebug.LogError("mybundle.error : " + resbundle.error);
                }
                else if(resbundle.isDone)
                { 
                    SaveAsset2LocalFile(foPath, resNames[i], resbundle.bytes, resbundle.bytes.Length);
                }
                m_Progress_dex++;
            }
            // The flag is cleared and saved only after the loop; from then on, checkUpdate resets
            // the version only when the manifest file is gone.
            AppInit.m_data.fish_isfirst = false;
            AppInit.SaveData();
            this.Invoke("checkUpdate", 0.1f);
        }
    }


    /// <summary>
    /// Writes length bytes of info to path/name. Any existing file is replaced, and its folder is
    /// created first because bundle names can contain subfolders.
    /// </summary>
    private void SaveAsset2LocalFile(string path, string name, byte[] info, int length)
    {
        Stream fileStream = null;
        //路径+文件名
        FileInfo targetFile = new FileInfo(path + "/" + name);
        if (targetFile.Exists)
        {
            targetFile.Delete();
        }
        DirectoryInfo fileDirectory = new DirectoryInfo(targetFile.DirectoryName);
        if (!fileDirectory.Exists)
        {
            Directory.CreateDirectory(targetFile.DirectoryName);
        }
        try
        {
            FileInfo f = new FileInfo(path + "/" + name);
            fileStream = f.Create();
            fileStream.Write(info, 0, length);
            fileStream.Flush();
            fileStream.Close();
            fileStream.Dispose();
            MyDebug.Log(name+"成功保存到本地~");

        }catch(Exception e)
        {
            // Write errors are logged with the file name and swallowed, and the finally block
            // releases the stream either way.
            MyDebug.LogError(name + e.ToString());
        }
        finally
        {
            if (fileStream != null)
            {
                fileStream.Dispose();
            }
        }

    }
    /// <summary>
    /// 获取配置
    /// </summary>
    public void HttpLogin()
    {
        // Posts a JSON header carrying cmd 2001, the saved fish_version, the channel id, the
        // device id and the app key; the reply goes to OnRequestFinished.
        HTTPRequest request = new HTTPRequest(new Uri(AppConst.CheckUpdate_Url), HTTPMethods.Post, OnRequestFinished);
        HttpClient.HttpRequestHead headInfo = new HttpClient.HttpRequestHead();
        headInfo.cmd = "2001";
        headInfo.versionCode = AppInit.m_data.fish_version;
        headInfo.channelId = AppConst.channel_id;
        headInfo.machineCode = SystemInfo.deviceUniqueIdentifier;
        headInfo.appKey = AppConst.appKey;
        // The sign is the upper-case MD5 of the fields joined as key=value pairs in alphabetical
        // key order, with a fixed suffix appended.
        headInfo.sign = Engine.SystemManager.EncryptByMD5("appKey=" + AppConst.appKey + "&channelId=" + AppConst.channel_id + "&cmd=2001&machineCode=" + SystemInfo.deviceUniqueIdentifier + "&versionCode=" + AppInit.m_data.fish_version
            + "YOUR_SIGN_SALT").ToUpper();
        request.RawData = System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(headInfo));
        request.SetHeader("Content-Type", "application/json");
        request.Send();
        MyDebug.Log("2001Time1::" + Time.time);
    }

    private void OnRequestFinished(HTTPRequest request, HTTPResponse response)
    {
        // m_IsConnect is set before any parsing, so an exception below still blocks a second
        // handling.
        if (m_IsConnect)
            return;
        m_IsConnect = true;
        if (response != null && response.StatusCode == 200)
        {
            MyDebug.Log("2001Time2::" + Time.time);
            try
            {
                HallViews.HttpLoginHead headInfo = JsonUtility.FromJson<HallViews.HttpLoginHead>(TextUtil.DataToData(response.DataAsText));
                // A reply whose cmd is not 2001 logs in from the saved likes.
                if (headInfo.cmd == 2001)
                {
                    // randomtheme is stored one lower; e.g. randomtheme 3 sets the recommendation
                    // to 2.
                    ControlsBase<UserBaseInfoControl>.Instance.setRecommend(headInfo.randomtheme -1);
                    // Without likeInfo, the stored like list is left as it is and not saved again.
                    if (headInfo.likeInfo != null)
                    {
                        // The array is copied into a list, handed to setLikeInfo, and then written
                        // to storage by SaveGoodData.
                        List<GoodDefine> listInfo = new List<GoodDefine>();
                        for (int i = 0; i < headInfo.likeInfo.Length; i++)
                        {
                            listInfo.Add(headInfo.likeInfo[i]);
                        }
                        ControlsBase<UserBaseInfoControl>.Instance.setLikeInfo(listInfo);
                        Util.Singleton<SaveDataManager>.Instance.SaveGoodData();
                    }
                    // Invoke with a zero delay runs DoLogin by name later, rather than inside this
                    // request callback.
                    this.Invoke("DoLogin", 0f);
                }
                else
                {
                    Util.Singleton<SaveDataManager>.Instance.ReadGoodData();
                    this.Invoke("DoLogin", 0f);
                }
            }
            catch(Exception)
            {
                // On a parse failure the saved likes are loaded and DoLogin is scheduled, and then
                // the exception is rethrown.
                Util.Singleton<SaveDataManager>.Instance.ReadGoodData();
                MyDebug.LogError("error:::" + response.DataAsText);
                this.Invoke("DoLogin", 0f);
                throw;
            }
        }
        else
        {
            // A missing response or a status other than 200 also falls back to the saved likes.
            Util.Singleton<SaveDataManager>.Instance.ReadGoodData();
            this.Invoke("DoLogin", 0f);
        }

       
    }
    /// <summary>
    /// Runs UpdateManager.CheckRes, then either sends the config request with a 4-second retry
    /// timer or, without network, logs in at once from the saved likes.
    /// </summary>
    public void ToLogin()
    {
        Util.Singleton<UpdateManager>.Instance.CheckRes();
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            HttpLogin();
            // ReConnectLogin fires after 4 seconds and returns at once if a reply has already been
            // handled.
            this.Invoke("ReConnectLogin", 4f);
        }
        else
        {
            Util.Singleton<SaveDataManager>.Instance.ReadGoodData();
            this.Invoke("DoLogin", 0f);
        }
    }

    /// <summary>
    /// Trace: with no reply after 4 s the count becomes 1 and the request is resent with another 4
    /// s wait; with still none after 8 s the count becomes 2 and login proceeds from saved data.
    /// </summary>
    private void ReConnectLogin()
    {
        
        if (m_IsConnect)
            return;
        m_LoginConnectTime++;
        if (m_LoginConnectTime == 1)
        {
            HttpLogin();
            this.Invoke("ReConnectLogin", 4f);
        }
        else if (m_LoginConnectTime == 2)
        {
            // Setting the flag here makes a late OnRequestFinished return early, so DoLogin is not
            // started a second time.
            m_IsConnect = true;
            Util.Singleton<SaveDataManager>.Instance.ReadGoodData();
            this.Invoke("DoLogin", 0f);
        }
    }


    /// <summary>
    /// Starts the asynchronous load of SeekHall through SceneManager and keeps the operation in
    /// async.
    /// </summary>
    IEnumerator loadScene()
    {
        async = Util.Singleton<SceneManager>.Instance.LoadSceneAsync("SeekHall");
        yield return async;

    }
    /// <summary>
    /// ReadData runs first; the SeekHall load, the remaining saved-data reads and the music and
    /// effect volumes run in a DOTween sequence callback after a zero-length interval.
    /// </summary>
    private void DoLogin()
    {
        Util.Singleton<SaveDataManager>.Instance.ReadData();
        Sequence m_Sequence = DOTween.Sequence();
        m_Sequence.AppendInterval(0f).AppendCallback(
        delegate () 
        {
            StartCoroutine(loadScene());
            Util.Singleton<SaveDataManager>.Instance.ReadPoropData();
            Util.Singleton<SaveDataManager>.Instance.ReadAdTimeData();
            Util.Singleton<SaveDataManager>.Instance.ReadGameProgress();

            Util.Singleton<SaveDataManager>.Instance.ReadLastPlayRecord();
            Util.Singleton<SaveDataManager>.Instance.ReadGamePlayTime();

            GameSet.m_gameMusicVolume = Util.Singleton<LocalDataManager>.Instance.getFloatValue(LocalDataDefine.LOCAL_KEY_MUSIC, 1f);
            GameSet.m_toggleMusicEffect = Util.Singleton<LocalDataManager>.Instance.getFloatValue(LocalDataDefine.LOCAL_KEY_EFFECT, 1f);
        }
        );

    }

    /// <summary>
    /// Downloads the platform's bundles and their dependencies from url into persistent storage,
    /// using AppConst.updateres_url when url is null or empty. When the download reports done,
    /// login starts, CheckRes runs again and the app data is saved.
    /// </summary>
    public void ToUpdate(string url)
    {
        string targetPath = Application.persistentDataPath;
        m_Label_Jind.text = "Loading...";

            // Exceptions raised while starting the download are logged by message only and not
            // rethrown.
            try
            {
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
            {
                if (Application.platform != RuntimePlatform.WindowsEditor)
                {
                    //先判断资源服务器的版本号
                    if (url == null || url.Length <= 0)
                    {
                        url = AppConst.updateres_url;
                    }
                    Util.LoadAssetBundleManager.Instance.DownLoadAssets2LocalWithDependencies(url, "AssetbundlesIOS", string.Empty, targetPath, new dlg_OnAssetBundleDownLoadOver(
                        delegate () {
                                ToLogin();
                                Util.Singleton<UpdateManager>.Instance.CheckRes();
                                AppInit.SaveData();
                            }));
                }
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (Application.platform != RuntimePlatform.WindowsEditor)
                {
                    if (url == null || url.Length <= 0)
                    {
                        url = AppConst.updateres_url;
                    }
                    Util.LoadAssetBundleManager.Instance.DownLoadAssets2LocalWithDependencies(url, "AssetbundlesAndroid", string.Empty, targetPath, new dlg_OnAssetBundleDownLoadOver(
                        delegate () {
                                ToLogin();
                                Util.Singleton<UpdateManager>.Instance.CheckRes();
                                AppInit.SaveData();
                            }));
                }
            }
            else
            {
                if (url == null || url.Length <= 0)
                {
                    url = AppConst.updateres_url;
                }
                Util.LoadAssetBundleManager.Instance.DownLoadAssets2LocalWithDependencies(url, "AssetbundlesWindow", string.Empty, targetPath, new dlg_OnAssetBundleDownLoadOver(
                    delegate () {
                            ToLogin();
                            Util.Singleton<UpdateManager>.Instance.CheckRes();
                            AppInit.SaveData();
                        }));
            }
           }
            catch (Exception e)
            {
             MyDebug.Log(e.Message);
            }
    }

    /// <summary>
    /// Creates an HttpClient and initialises it with the update-check URL, as checkUpdate does at
    /// its end.
    /// </summary>
    public void TryUpdate()
    {
        HttpClient m_Client = new HttpClient();
        m_Client.Init(AppConst.CheckUpdate_Url);
    }

    /// <summary>
    /// On iOS, macOS and Android, a missing manifest file or a set fish_isfirst flag resets
    /// fish_version to 0.0 before the check; the Windows branch keeps the saved version.
    /// </summary>
    private void checkUpdate()
    {
        string targetPath = Application.persistentDataPath;
        string foldName = @"AssetbundlesWindow";
        string sourcePath = string.Empty;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (Application.platform != RuntimePlatform.WindowsEditor)
            {
                foldName = "AssetbundlesIOS";
                sourcePath = "file:///" + Application.streamingAssetsPath + "/AssetbundlesIOS/";
                FileInfo ManifestBundle = new FileInfo(targetPath + "/" + foldName);
                if (!ManifestBundle.Exists || AppInit.m_data.fish_isfirst)
                {
                    AppInit.m_data.fish_version = "0.0";
                }
            }
            
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (Application.platform != RuntimePlatform.WindowsEditor)
            {
                foldName = "AssetbundlesAndroid";
                sourcePath = Application.streamingAssetsPath + "/AssetbundlesAndroid/";
                FileInfo ManifestBundle = new FileInfo(targetPath + "/" + foldName);
                if (!ManifestBundle.Exists || AppInit.m_data.fish_isfirst)
                {
                    AppInit.m_data.fish_version = "0.0";
                }
            }
        }
        else
        {
            foldName = "AssetbundlesWindow";
            sourcePath = "file:///" + Application.streamingAssetsPath + "/AssetbundlesWindow/";
        }

        

        //当前网络状态
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Without network, the update check is skipped and login starts directly.
            ToLogin();
            return;
        }

        HttpClient m_Client = new HttpClient();
        m_Client.Init(AppConst.CheckUpdate_Url);
    }
    // Update is called once per frame
    void Update () {
        // While the download manager has a nonzero total, the bar shows m_DownInd / m_DownMax;
        // e.g. 3 of 12 gives 0.25 and a percent label such as 25.00 % from the P format.
        if (LoadAssetBundleManager.Instance.m_DownMax > 0)
        {
            m_Label_Jind.text = "Updating...";
            double p = LoadAssetBundleManager.Instance.m_DownInd * 1.0f / (LoadAssetBundleManager.Instance.m_DownMax * 1.0f);
            m_Label_Progress.text = p.ToString("P");
            m_Sprite_Progress.fillAmount = LoadAssetBundleManager.Instance.m_DownInd * 1.0f / (LoadAssetBundleManager.Instance.m_DownMax * 1.0f);
        }
        else
        {
            //尝试解决进度条冲突，即调用LoadSprite时，资源替换了view，引发加载进度未完。还不如直接取消进度，因为开始时解压之前的资源文件bundles，当大于19M时有点久
            if(m_Progress_all <= 0)
            {
                // Otherwise the local copy counters are shown, and a total of 0 or less becomes 1
                // so the division can't be by zero.
                m_Progress_all = 1;
            }
            // The bar changes only while the count hasn't passed the total, which keeps fillAmount
            // at most 1.
            if (m_Progress_dex <= m_Progress_all)
            {
                m_Sprite_Progress.fillAmount = (float)m_Progress_dex / (float)m_Progress_all;
            }
        }
    }
}
