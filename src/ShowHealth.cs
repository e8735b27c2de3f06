/*
 * Opens the health dialog on click, first showing the game's stop view when the scene tag is 4;
 * HealthViews.OnClose hides it under the same tag.
 */
using UnityEngine;
using UnityEngine.UI;

/** 显示体力弹窗 */
[XLua.Hotfix]
public class ShowHealth : MonoBehaviour
{
    void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(onClick);
    }

    public void onClick()
    {
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            GameViews.Instance.ShowStopView(true);
        }

        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Health/HealthTip");
    }

    // Update is called once per frame
    void Update()
    {

    }

}
