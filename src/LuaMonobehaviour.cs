/*
 * Attaches a Lua script to a GameObject. On Awake it runs the script in its own table that falls
 * back to the shared globals, exposes the component as self along with any objects named in the
 * inspector, and caches the script's awake, start, update, ondestroy and ondisable functions.
 * Unity's lifecycle calls then forward to whichever of those the script defines. Update also
 * drives the shared environment's Tick at most once per interval across all instances.
 */
using System;
using UnityEngine;
using XLua;

/// <summary>
/// A name and object pair set in the inspector; each one becomes a variable of that name in the
/// script's table.
/// </summary>
[Serializable]
public class GameObejectList {
    public string name;
    public GameObject value;
}

[LuaCallCSharp(GenFlag.No)]
public class LuaMonobehaviour : MonoBehaviour {
    public string LuaName = "luaScript";
    public TextAsset luaScript;
    public GameObejectList[] injections;
    /// <summary>
    /// Static, so all instances share one timer and one Tick per interval.
    /// </summary>
    internal static float lastGCTime = 0;
    internal const float GCInterval = 1;
    internal static XLua.LuaEnv luaEnv = null;
    private System.Action luaStart;
    private System.Action luaUpdate;
    private System.Action luaOnDestroy;
    private System.Action luaOnDisable;
    private XLua.LuaTable scriptEnv;

    void Awake() {
        luaEnv = LuaApplication.LuaEnv;

        //如果lua环境为空，说明程序未完成初始化，那么重新初始化lua环境
        if (luaEnv == null)
        {
            // Making the instance starts an environment the first time; StartLua runs only if there
            // is still none.
            LuaApplication app = LuaApplication.Instance;
            if (LuaApplication.LuaEnv == null)
            {
                app.StartLua();
            }
            luaEnv = LuaApplication.LuaEnv;
        }

        //创建新环境
        scriptEnv = luaEnv.NewTable(); 

        // 为每个脚本设置一个独立的环境，可一定程度上防止脚本间全局变量、函数冲突
        XLua.LuaTable meta = luaEnv.NewTable();
        // Lookups that miss the script's table fall through to the globals, while assignments stay
        // in the table, so two scripts can define the same global names without clashing.
        meta.Set("__index", luaEnv.Global);
        scriptEnv.SetMetaTable(meta);
        // Only the C# handle is released here; the table stays in place as scriptEnv's metatable.
        meta.Dispose();
        //在环境中赋值
        scriptEnv.Set("self", this);

        foreach (var injection in injections) {
            scriptEnv.Set(injection.name, injection.value);
        }

        // The code is fetched by the TextAsset's name through AssetLoadManager; the asset's own
        // text is not what runs.
        string fileData = Engine.AssetLoadManager.Instance.GetFileData(luaScript.name);
        luaEnv.DoString(fileData, LuaName, scriptEnv);

        // A function the script does not define comes back null, which is why every call below
        // checks first.
        System.Action luaAwake = scriptEnv.Get<Action>("awake");
        scriptEnv.Get("start", out luaStart);
        scriptEnv.Get("update", out luaUpdate);
        scriptEnv.Get("ondestroy", out luaOnDestroy);
        scriptEnv.Get("ondisable",out luaOnDisable);

        if (luaAwake != null) {
            luaAwake();
        }
    }

    void Start() {
        if (luaStart != null) {
            luaStart();
        }
    }

    void Update() {
        if (luaUpdate != null) {
            luaUpdate();
        }
        // Example: with five instances and GCInterval 1, only the first Update after a full second
        // has passed calls Tick; the others then see the fresh lastGCTime and skip it.
        if (Time.time - lastGCTime > GCInterval) {
            luaEnv.Tick();
            lastGCTime = Time.time;
        }
    }

    void OnDisable() {
        if (luaOnDisable != null)
        {
            luaOnDisable();
        }
    }

    void OnDestroy() {
        if (luaOnDestroy != null) {
            luaOnDestroy();
        }
        luaOnDestroy = null;
        luaOnDisable = null;
        luaUpdate = null;
        luaStart = null;
        // The Lua callbacks are cleared before the table is released, so no field of this
        // component still refers to functions of the released table.
        scriptEnv.Dispose();
        injections = null;
    }

    /// <summary>
    /// 创建GameObject
    /// </summary>
    /// <param name="path">创建资源的路径</param>
    /// <param name="parentTransform">父物体Transform</param>
    /// <returns>GameObject</returns>
    public GameObject CreateGameObject(string path, Transform parentTransform) {
        var go = (GameObject)Instantiate(Resources.Load(path), Vector3.zero, Quaternion.identity);
        // Assigning parent directly keeps the world position, so the new object stays at the world
        // origin under its parent.
        go.transform.parent = parentTransform;
        return go;
    }

    /// <summary>
    /// 创建GameObject
    /// </summary>
    /// <param name="path">创建资源的路径</param>
    /// <param name="parentTransform">父物体Transform</param>
    /// <param name="vec">子物体相对父物体位置</param>
    /// <returns>GameObject</returns>
    public GameObject CreateGameObject(string path,Transform parentTransform,Vector3 vec) {
        var go = (GameObject)Instantiate(Resources.Load(path), Vector3.zero, Quaternion.identity);
        go.transform.SetParent(parentTransform);
        // SetParent also keeps the world position first; then localPosition replaces it with vec
        // and the scale is reset to one.
        go.transform.localPosition = vec;
        go.transform.localScale = Vector3.one;
        return go;
    }
}
