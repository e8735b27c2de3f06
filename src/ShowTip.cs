#if UNITY_EDITOR || !UNITY_IPHONE
#if UNITY_EDITOR || !UNITY_IOS
using XLua;
using UnityEngine;
using UnityEngine.UI;

[Hotfix(HotfixFlag.Stateless)]
public class ShowTip : MonoBehaviour {

	public int m_Type;
	// Use this for initialization
	void Start () {
		this.gameObject.GetComponent<Button>().onClick.AddListener(OnClick);
	}

	private void OnClick(){
		if (!GameSet.m_gameTipState)
			return;
		string tipStr = string.Empty;
		switch (m_Type) {
		case 1:
			tipStr = "healthTip";
			break;
		case 2:
			tipStr = "colorTip";
			break;
		case 3:
			tipStr = "memoryTip";
			break;
		case 4:
			tipStr = "propFindTip";
			break;
		case 5:
			tipStr = "propIceTip";
			break;
		case 6:
			tipStr = "lockTip";
			break;
		}
		ControlsBase<PopDialogControl>.Instance.popSecPageDialog ("Prefab/Tip/" +tipStr + ControlsBase<UserBaseInfoControl>.Instance.getLanguage());
	}

	// Update is called once per frame
	void Update () {
		
	}
}
#endif
#endif
