using UnityEngine;

public class StartLua : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        // Builds the Lua environment when this object wakes; any later StartLua call replaces it.
        LuaApplication.Instance.StartLua();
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
