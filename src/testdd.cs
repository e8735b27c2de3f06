/*
 * Every frame, asks LoadManager twice for the coin_102 prefab. AddCoin, the callback, places a
 * copy of each one under this object's parent.
 */
using UnityEngine;
using System;

public class testdd : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
    
    private void AddCoin(UnityEngine.Object obj, object data)
    {
        GameObject coinObj = (GameObject.Instantiate(obj)) as GameObject;
        // The integer Random.Range excludes its maximum, so x falls in -640..639 and y in
        // -360..359, an area of 1280 by 720 centered on the parent.
        int ax = UnityEngine.Random.Range(0, 1280) - 640;
        int ay = UnityEngine.Random.Range(0, 720) - 360;

        coinObj.transform.parent = transform.parent;
        coinObj.transform.localScale = new Vector3(1, 1, 1);
        coinObj.transform.localPosition = new Vector3(ax, ay, 0);
    }

    // Update is called once per frame
    void Update () {
	    for(int i=0;i<2;i++)
        {
            LoadManager.LoadPrefab(LoadManager.PATH_PREFAB_POOL + "coin_102", AddCoin, null);
        }
	}
}
