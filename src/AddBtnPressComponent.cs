/*
 * On Awake, finds the active Button and Toggle components on this object and its children and adds
 * OnButtonPressed or OnButtonAudio to each one that lacks it.
 */
using UnityEngine;
using UnityEngine.UI;


public class AddBtnPressComponent : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
	}

	void Awake(){
		
		Button[] btn = GetComponentsInChildren<Button> ();

		foreach (var item in btn) {
			if(item.gameObject.GetComponent<OnButtonPressed>() == null){
				item.gameObject .AddComponent<OnButtonPressed>();
			}
		}

		Toggle[] toogleBtn = GetComponentsInChildren<Toggle> ();

		foreach (var item in toogleBtn) {
			if(item.gameObject.GetComponent<OnButtonAudio>() == null){
				item.gameObject .AddComponent<OnButtonAudio>();
			}
		}
	}
}
