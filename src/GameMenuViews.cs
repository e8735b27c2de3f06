using UnityEngine;
using UnityEngine.UI;

/** 游戏菜单 */
[XLua.Hotfix]
public class GameMenuViews : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Pauses the game while this menu is open. onClose resumes it.
        GameViews.Instance.ShowStopView(true);
    }

    /** 点击返回按钮  */
    public void ClickBack()
    {
        Util.Singleton<SceneManager>.Instance.LoadSceneAsync("SeekTheme");
    }

    /** 点击设置按钮 */
    public void ClickSetting()
    {
        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Setting/GameSetting");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onClose()
    {
        GameViews.Instance.ShowStopView(false);
    }
}
