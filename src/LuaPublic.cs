/*
 * Logs a fixed debug message when test is called.
 */
using UnityEngine;

[XLua.Hotfix]
public class LuaPublic : MonoBehaviour
{
    public void test()
    {
        Debug.Log("why why why???");
    }
}
