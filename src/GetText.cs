using UnityEngine;
using UnityEngine.UI;

public class GetText : MonoBehaviour {
	// Use this for initialization
	void Awake () {

		// Logs the text of every active Text under this object, itself included, at error level.
		Text[] text = GetComponentsInChildren<Text> ();

		foreach (var item in text) {

            Debug.LogError(item.GetComponent<Text>().text);
		}

	}

	void Start () {

	}
	// Update is called once per frame
	void Update () {
	
	}
}
