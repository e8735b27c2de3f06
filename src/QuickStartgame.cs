/*
 * Wires the quick-start button, deactivating it on channel 1 or when the free-ads flag is false.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class QuickStartgame : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (AppConst.channel_type == 1)
        {
            gameObject.SetActive(false);
        }
        else if (!Util.Singleton<LocalDataManager>.Instance.getBoolValue(LocalDataDefine.LOCAL_KEY_FREEADS, true))
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Only channel 2 reacts, opening the ad-removal dialog; on other channels the click does
    /// nothing.
    /// </summary>
    private void OnClick()
    {
        if (AppConst.channel_type == 2)
        {

            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Guild/AdRemove");
            return;
        }

    }
}
