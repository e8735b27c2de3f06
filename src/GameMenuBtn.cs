using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GameMenuBtn : MonoBehaviour {



    // Use this for initialization
    void Start () {
        gameObject.GetComponent<Button>().onClick.AddListener(OnClick);
    }
    void OnClick()
    {
        // Pauses the game before the menu dialog opens.
        GameViews.Instance.ShowStopView(true);
        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Setting/GameMenu");
        // 8 is the ad slot requested when the menu opens.
        ControlsBase<SDKShowAds>.Instance.isShowAds(8);
    }
	// Update is called once per frame
	void Update () {
		
	}
}
