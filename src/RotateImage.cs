using UnityEngine;
using DG.Tweening;

public class RotateImage : MonoBehaviour {

    int time = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The target angle rises by one degree per frame, so the speed of the spin follows the
        // frame rate. At 60 fps that is about 60 degrees per second.
        transform.DORotate(new Vector3(0, time, 0), 0.1f);
        time += 1;
	}
}
