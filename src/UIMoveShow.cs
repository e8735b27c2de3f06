using UnityEngine;
using DG.Tweening;

public class UIMoveShow : MonoBehaviour {

    Vector3 myValue = new Vector3(1000, 00, 0);
	// Use this for initialization
	void Start () {

        // Slides from local x 1000 to 0 over one second.
        DOTween.To(() => myValue, x => myValue = x, new Vector3(0, 0, 0), 1);
    }
	
	// Update is called once per frame
	void Update () {

        transform.localPosition = myValue;
	}
}
