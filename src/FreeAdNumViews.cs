using UnityEngine;
using UnityEngine.UI;

public class FreeAdNumViews : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	    // Refreshed every frame, so the label follows getAdTime without needing change events.
	    this.gameObject.GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getAdTime().ToString();
	}
}
