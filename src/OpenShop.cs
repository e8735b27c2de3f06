/*
 * Opens a shop dialog when this object's Button is clicked, with the prefab path chosen by m_Type.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using LitJson;
using DarkTonic.MasterAudio;

using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class OpenShop : MonoBehaviour {
    public int m_Type = 1; //1: 血包  2:鞋子  3: 冰冻
    // Use this for initialization
	void Start () {
        // The click listener is added only when AppConst.channel_type is 2; otherwise this script
        // never responds to clicks.
        if (AppConst.channel_type == 2)
        {
            this.gameObject.GetComponent<Button>().onClick.AddListener(Onclick);
        }
	}

    void Onclick()
    {
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            GameViews.Instance.ShowStopView(true);
        }
        // Types 1 to 4 open the health, find, ice and key shop prefabs. Any other value opens
        // nothing, although the stop view has already been shown when SceneTag is 4.
        if (m_Type == 1)
        {
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Shop/healthshop");
        }
        else if (m_Type == 2)
        {
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Shop/findshop");
        }
        else if (m_Type == 3)
        {
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Shop/iceshop");
        }
        else if (m_Type == 4)
        {
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Shop/keyshop");
        }
    }

    // Update is called once per frame
    void Update () {
	    
	}
}
