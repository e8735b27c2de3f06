using UnityEngine;
using UnityEngine.UI;

public class GetText : MonoBehaviour {
	// Use this for initialization
	void Awake () {

		// Logs the text of every active Text under this object, itself included, at error level.
		Text[] texts = GetComponentsInChildren<Text> ();

		foreach (var item in texts) {

            Debug.LogError(item.text);
		}

	}

	void Start () {

	}
	// Update is called once per frame
	void Update () {
	
	}
}
