/*
 * Registers OnClick on this object's Button in Start. That handler is empty, so clicks do nothing
 * here, and a Button component is required.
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
public class ThemeBackBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
        this.gameObject.GetComponent<Button>().onClick.AddListener(OnClick);
	}

    void OnClick(){
        
    }
	void Update () {
		
	}
}
