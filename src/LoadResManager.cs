/*
 * Starts loading asset data from the bundle folder that matches the running platform. When that
 * load calls back, it loads CSV data through DictMgr and marks completion. m_bLoadRes records that
 * a load was requested, while m_bComplete turns true only after the CSV step.
 */
using UnityEngine;

public class LoadResManager : Util.Singleton<LoadResManager>
{
    public bool m_bLoadRes;
    public bool m_bComplete;

    // Use this for initialization
    protected override void Init()
    {
    }

    public void LoadRes()
    {
        Engine.AssetLoadManager.Instance.InitAssetBundlePath();
        // iOS devices and any macOS editor or player use the iOS folder, and Android uses the
        // Android folder; every other platform, the Windows editor included, falls to the Windows
        // folder.
        if ((Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.OSXPlayer)
            && Application.platform != RuntimePlatform.WindowsEditor)
        {
            Engine.AssetLoadManager.Instance.LoadAssetData(LoadCsvOver, "AssetbundlesIOS");
        }
        else if (Application.platform == RuntimePlatform.Android
            && Application.platform != RuntimePlatform.WindowsEditor)
        {
            Engine.AssetLoadManager.Instance.LoadAssetData(LoadCsvOver, "AssetbundlesAndroid");
        }
        else
        {
            Engine.AssetLoadManager.Instance.LoadAssetData(LoadCsvOver, "AssetbundlesWindow");
        }

        if (!m_bLoadRes)
        {
            m_bLoadRes = true;
        }
    }

    /// <summary>
    /// Handed to LoadAssetData as its callback; the CSV load comes before the flag, so code that
    /// sees m_bComplete finds the data already in place.
    /// </summary>
    private void LoadCsvOver()
    {
        DictMgr.Instance.LoadCSVData();
        m_bComplete = true;
    }
}
