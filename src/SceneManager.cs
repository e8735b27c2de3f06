/*
 * Loads scenes asynchronously through Unity and records a numeric tag for each known scene:
 * Loading 0, Login 1, SeekHall 2, SeekTheme 3 and SeekGame 4.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using XLua;

/// <summary>
/// 场景管理类
/// </summary>
[Hotfix]
public class SceneManager : Util.Singleton<SceneManager>
{
    private int m_SceneTag;

    public int SceneTag
    {
        get { return m_SceneTag; }
    }

    protected override void Init()
    {
        m_SceneTag = 0;
    }

    /// <summary>
    /// 异步加载场景
    /// </summary>
    /// <param name="sceneName">场景名称</param>
    /// <returns></returns>
    public AsyncOperation LoadSceneAsync(string sceneName)
    {
        switch (sceneName)
        {
            case "Loading":
                m_SceneTag = 0;
                break;
            case "Login":
                m_SceneTag = 1;
                break;
            case "SeekHall":
                m_SceneTag = 2;

                break;
            case "SeekTheme":
                m_SceneTag = 3;

                break;
            case "SeekGame":
                //切换到新游戏场景
                if(AppConst.channel_type == 1)
                {
                    // Channel type 1 loads the SDK variant of the game scene, yet the tag stays 4.
                    sceneName = "SeekGameSDK";
                }


                m_SceneTag = 4;
                break;
            // An unknown scene name still loads, but the tag keeps its previous value.
            default:
                break;
        }

        return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
    }

}
