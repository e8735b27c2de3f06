/*
 * Owns one shared xLua environment for the game and a cache of prefabs loaded from asset bundles.
 * The environment lives in a static field, so every LuaApplication and every LuaMonobehaviour that
 * reads LuaEnv sees the same one. Lua code can ask for a prefab to be loaded from a bundle file
 * and then fetch it by name from the static cache.
 */
using UnityEngine;
using XLua;
using Engine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class LuaApplication : MonoBehaviour {
    static LuaEnv luaEnv = null;
    /// <summary>
    /// Static cache shared by all instances, mapping an asset name to the prefab loaded for it;
    /// only the loading coroutine fills it.
    /// </summary>
    static Dictionary<string, GameObject> prefabDict = new Dictionary<string, GameObject>();
    private static LuaApplication instance;
    private static bool isStart = false;

    /// <summary>
    /// 单例
    /// </summary>
    private LuaApplication()
    {
        // The static flag lets the constructor run StartLua for the first instance only; later
        // instances reuse the existing environment.
        if(isStart == false)
        {
            StartLua();
            isStart = true;
        }
    }
    
    /// <summary>
    /// 单例
    /// </summary>
    public static LuaApplication Instance
    {
        get
        {
            // On first access this creates a GameObject named LuaApplication carrying this
            // component, and the static field then keeps it.
            if (instance == null)
                instance = new GameObject("LuaApplication").AddComponent<LuaApplication>();
            return instance;
        }
    }
    
    /// <summary>
    /// 获取LuaEnv
    /// </summary>
    public static LuaEnv LuaEnv
    {
        get 
        {
            return luaEnv;
        }
        set
        {
            luaEnv = value;
        }
    }

    /// <summary>
    /// 初始化lua环境
    /// </summary>
    public void StartLua()
    {
        LuaEnv = new LuaEnv();
        LuaEnv.AddLoader(Loader);
    } 

    /// <summary>
    /// lua require加载方法
    /// </summary>
    /// <param name="name"></param>
    public void Require(string name) {
        string fileData = AssetLoadManager.Instance.GetFileData(name);
        // Runs the text in the global environment under the chunk name "chunk", unlike
        // LuaMonobehaviour, which gives each script its own table.
        luaEnv.DoString(fileData, "chunk");
    }

    /// <summary>
    /// 读取lua文件路径
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    byte[] Loader(ref string filePath)
    {
        // A module not found here gives null, so the other loaders are tried.
        TextAsset text = Resources.Load("Lua/" + filePath + ".lua") as TextAsset;
        return text != null ? Encoding.UTF8.GetBytes(text.text) : null;
    }

    /// <summary>
    /// 加载ab.assetName
    /// </summary>
    /// <param name="resName">路径/resName.assetName</param>
    [LuaCallCSharp(GenFlag.No)]
    public void LoadResource(string resName, string filePath) {
        StartCoroutine(LoadResourceCorotine(resName,filePath));
    }

    /// <summary>
    /// 加载ab.assetName
    /// </summary>
    /// <param name="resName">路径/resName.assetName</param>
    IEnumerator LoadResourceCorotine(string resName,string filePath) {
        // A name that is already cached is skipped, so the bundle file is not opened a second time
        // for it.
        if (prefabDict.ContainsKey(resName)){
            yield break;
        }

        // No yield comes before this load, so it runs inside the StartCoroutine call itself and
        // the prefab is cached by the time LoadResource returns.
        AssetBundle ab = AssetBundle.LoadFromFile(filePath);
        GameObject gameObject = ab.LoadAsset<GameObject>(resName);

        prefabDict.Add(resName,gameObject);
    }

    /// <summary>
    /// LuaCSharp获取资源对象
    /// </summary>
    /// <param name="resName">资源名</param>
    /// <returns></returns>
    [LuaCallCSharp(GenFlag.No)]
    public static GameObject GetGameObject(string resName)
    {
        // A name that has not been loaded makes the dictionary indexer throw KeyNotFoundException.
        return prefabDict[resName];
    }

    void OnDestroy()
    {
        if (LuaEnv != null)
        {
        }
    }
}
