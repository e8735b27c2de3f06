using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace Util
{
    public delegate void dlg_OnAssetBundleDownLoadOver();

    /// <summary>
    /// Downloads asset bundles from the resource server into a local folder. The server keeps each
    /// platform's bundles under url + platform + "/", with the manifest bundle named as the folder.
    /// </summary>
    public class LoadAssetBundleManager : MonoBehaviour
    {
        private static LoadAssetBundleManager m_instance;

        /// <summary>
        /// Bundles downloaded so far, of m_DownMax named by the manifest.
        /// </summary>
        public int m_DownInd;
        public int m_DownMax;

        public static LoadAssetBundleManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    GameObject go = new GameObject("LoadAssetBundleManager");
                    DontDestroyOnLoad(go);
                    m_instance = go.AddComponent<LoadAssetBundleManager>();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Downloads the platform's manifest and every bundle it names (only assetName when one is
        /// given) into localPath, then calls back, also when the manifest can't be had.
        /// </summary>
        public void DownLoadAssets2LocalWithDependencies(string url, string platform, string assetName, string localPath, dlg_OnAssetBundleDownLoadOver callBack)
        {
            StartCoroutine(DownLoadAssets(url + platform + "/", platform, assetName, localPath, callBack));
        }

        IEnumerator DownLoadAssets(string folderUrl, string platform, string assetName, string localPath, dlg_OnAssetBundleDownLoadOver callBack)
        {
            WWW manifestBundle = new WWW(folderUrl + platform);
            yield return manifestBundle;
            if (manifestBundle.error != null)
            {
                MyDebug.LogError("manifest error : " + manifestBundle.error);
            }
            else
            {
                SaveFile(localPath, platform, manifestBundle.bytes);
                string[] bundleNames = manifestBundle.assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest").GetAllAssetBundles();
                if (!string.IsNullOrEmpty(assetName))
                {
                    bundleNames = Array.FindAll(bundleNames, bundleName => bundleName == assetName);
                }
                m_DownInd = 0;
                m_DownMax = bundleNames.Length;
                foreach (string bundleName in bundleNames)
                {
                    WWW bundle = new WWW(folderUrl + bundleName);
                    yield return bundle;
                    if (bundle.error != null)
                    {
                        MyDebug.LogError(bundleName + " error : " + bundle.error);
                    }
                    else
                    {
                        SaveFile(localPath, bundleName, bundle.bytes);
                    }
                    m_DownInd++;
                }
            }
            callBack();
        }

        private void SaveFile(string localPath, string name, byte[] bytes)
        {
            string path = Path.Combine(localPath, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
        }
    }
}
