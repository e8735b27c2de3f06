/*
 * Sets m_TipKey once at start to the number of keys still missing: the current theme's key
 * requirement minus the keys held.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyTipViews : MonoBehaviour {


    public Text m_TipKey;

	// Use this for initialization
	void Start () {

        // An empty language string picks the English text, anything else the Chinese one; e.g. a
        // theme needing 5 keys with 2 held shows 3.
        if (ControlsBase<UserBaseInfoControl>.Instance.getLanguage() == string.Empty)
            m_TipKey.text = "You need " + (ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()].key - ControlsBase<UserBaseInfoControl>.Instance.getKeyPropNum()) + " more keys";
        else
            m_TipKey.text = "缺少" + (ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()].key - ControlsBase<UserBaseInfoControl>.Instance.getKeyPropNum()) + "个钥匙";
    }
	
	// Update is called once per frame
	void Update () {
	}
}
