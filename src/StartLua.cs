using UnityEngine;

public class StartLua : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        // Builds the Lua environment when this object wakes; any later StartLua call replaces it.
        // Making the instance the first time already builds one, which is then kept.
        XLua.LuaEnv before = LuaApplication.LuaEnv;
        LuaApplication app = LuaApplication.Instance;
        if (LuaApplication.LuaEnv == before)
        {
            app.StartLua();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
