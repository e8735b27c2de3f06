/*
 * Loads an object by path and reports it through a LoadOverCall with caller data. When
 * AssetLoadManager already has the path, a LoadPrefab object keeps the callback and data until
 * AssetLoadManager calls CallBackLoadPrefab. Otherwise the object comes from ResourcesLoad and the
 * callback runs inside the call.
 */
using Engine;
using UnityEngine;

public delegate void LoadOverCall(Object p_objPrefab, object p_callBackData);

public class LoadPrefab
{
    private LoadOverCall m_onLoadOver;
    private object m_callBackData;

    /// <summary>
    /// Argument order is path, data, callback, the reverse of LoadManager.LoadPrefab's last two
    /// parameters.
    /// </summary>
    public LoadPrefab(string resPath, object data = null, LoadOverCall callback = null)
    {
        m_onLoadOver = callback;
        m_callBackData = data;
        // The load starts in the constructor, so the object needs no further call.
        AssetLoadManager.Instance.LoadAssetObject(resPath, CallBackLoadPrefab);
    }

    public void CallBackLoadPrefab(AssetLoadData data)
    {
        if (null != m_onLoadOver)
        {
            // Passes the loaded asset and the data given to the constructor; a null callback means
            // nothing is reported.
            m_onLoadOver(data.m_assetObject, m_callBackData);
        }
    }
}

public class LoadManager
{
    public static void LoadPrefab(string path, LoadOverCall callback = null, object data = null)
    {
        if (AssetLoadManager.Instance.HasDicAssetData(path))
        {
            new LoadPrefab(path, data, callback);
        }
        else
        {
            Object prefab = ResourcesLoad.Load(path);
            if (callback != null)
            {
                // Whatever ResourcesLoad.Load returns is passed on unchecked, before LoadPrefab
                // returns.
                callback(prefab, data);
            }

        }
    }

    /// <summary>
    /// 场景资源的路径
    /// </summary>
    public static readonly string PATH_PREFAB_FISH = "Prefab/Pool/Fish/";
    /// <summary>
    /// 场景资源的路径
    /// </summary>
    public static readonly string PATH_PREFAB_POOL = "Prefab/Pool/";
}
