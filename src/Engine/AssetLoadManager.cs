using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using LitJson;
using UnityEngine;

namespace Engine
{
    public enum AssetStatus
    {
        NotReady,
        Loaded
    }

    /// <summary>
    /// The assets the downloaded bundles hold. The asset list (an AssetImportData) is the file
    /// "folder.json" in persistentDataPath, next to the bundles; each entry names an asset and the
    /// file, relative to persistentDataPath, that holds it: a bundle for an object, a plain file for
    /// text such as a script or a CSV table.
    /// </summary>
    public class AssetLoadManager
    {
        public delegate void CsvLoadOverCall();

        private static AssetLoadManager m_instance;
        private string m_assetBundlePath = string.Empty;
        private Dictionary<string, AssetBaseData> m_dicAssetData = new Dictionary<string, AssetBaseData>();

        public static AssetLoadManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new AssetLoadManager();
                }
                return m_instance;
            }
        }

        public void InitAssetBundlePath()
        {
            m_assetBundlePath = Application.persistentDataPath + "/";
        }

        /// <summary>
        /// Reads the asset list of the platform's bundles; without one no asset is listed. Calls back
        /// either way.
        /// </summary>
        public void LoadAssetData(CsvLoadOverCall callBack, string folder)
        {
            m_dicAssetData.Clear();
            string listPath = m_assetBundlePath + folder + ".json";
            if (File.Exists(listPath))
            {
                AssetImportData importData = JsonMapper.ToObject<AssetImportData>(File.ReadAllText(listPath));
                foreach (AssetBaseData assetData in importData.m_assetBaseData)
                {
                    m_dicAssetData[assetData.m_strAssetName] = assetData;
                }
            }
            if (callBack != null)
            {
                callBack();
            }
        }

        public bool HasDicAssetData(string name)
        {
            return m_dicAssetData.ContainsKey(name);
        }

        /// <summary>
        /// The text of a listed file; null for a name the list doesn't hold.
        /// </summary>
        public string GetFileData(string name)
        {
            AssetBaseData assetData;
            if (!m_dicAssetData.TryGetValue(name, out assetData))
            {
                return null;
            }
            return File.ReadAllText(m_assetBundlePath + assetData.m_strAssetPath);
        }

        public string GetCsvData(string name)
        {
            return GetFileData(name);
        }

        /// <summary>
        /// Loads a listed asset from its bundle and calls back on a later tween update, not inline.
        /// </summary>
        public void LoadAssetObject(string name, System.Action<AssetLoadData> callBack)
        {
            AssetBaseData assetData = m_dicAssetData[name];
            AssetLoadData loadData = new AssetLoadData();
            loadData.m_strAssetPath = name;
            loadData.m_assetBundle = AssetBundle.LoadFromFile(m_assetBundlePath + assetData.m_strAssetPath);
            loadData.m_assetObject = loadData.m_assetBundle.LoadAsset(assetData.m_strAssetName, typeof(Object));
            loadData.m_loadedStatus = AssetStatus.Loaded;
            DOTween.Sequence().AppendInterval(0).AppendCallback(delegate ()
            {
                callBack(loadData);
            });
        }
    }
}
