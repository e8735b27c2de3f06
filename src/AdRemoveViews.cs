using UnityEngine;

public class AdRemoveViews : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //广告关闭后
    public void AdsRemoveCallBack()
    {

    }
}
