using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using LitJson;
using DarkTonic.MasterAudio;

public class ShopBtnSetActive : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Under channel type 1 this button is hidden for the whole life of the object.
        if (AppConst.channel_type == 1)
        {
            this.gameObject.SetActive(false);
        }
	    
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
