using UnityEngine;

public class FirstIceGuildViews : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void onClickIce(){
		// The freeze tool works only when the scene tag is 4; elsewhere the click does nothing.
		if (SceneManager.Instance.SceneTag == 4) {
            GameViews.Instance.ShowStopView(false);
            GameViews.Instance.IceTime();
        }
	}
}
