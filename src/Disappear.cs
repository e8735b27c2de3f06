/*
 * Fades the object's renderer material out by lowering alpha each frame until it is no longer
 * above zero.
 */
using UnityEngine;

public class Disappear : MonoBehaviour {

    float tempTime;


	// Use this for initialization
	void Start () {
        tempTime = 0;
        this.GetComponent<Renderer>().material.color = new Color(this.GetComponent<Renderer>().material.color.r, this.GetComponent<Renderer>().material.color.g, this.GetComponent<Renderer>().material.color.b, this.GetComponent<Renderer>().material.color.a);
	}
	
	// Update is called once per frame
	void Update () {
        // tempTime grows by frame time until it reaches 1, so the per-frame alpha step (tempTime /
        // 50) rises from near 0 to 0.02; at 60 fps the first step is about 0.0003.
        if (tempTime < 1)
        {
            tempTime += Time.deltaTime;
        }
        if (this.GetComponent<Renderer>().material.color.a > 0)
        {
            this.GetComponent<Renderer>().material.color = new Color(this.GetComponent<Renderer>().material.color.r, this.GetComponent<Renderer>().material.color.g, this.GetComponent<Renderer>().material.color.b, this.gameObject.GetComponent<Renderer>().material.color.a - tempTime / 50);
        }

	}
}
