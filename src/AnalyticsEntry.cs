/*
 * Starts Umeng analytics with logging on when the scene starts, then draws three buttons that load
 * the Dplus, Game or UmengDemo scene.
 */
using UnityEngine;

public class AnalyticsEntry : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Umeng.Analytics.Start ();
		Umeng.Analytics.SetLogEnabled (true);
	}

	void OnGUI()
	{
		if (GUI.Button(new Rect(150, 100, 500, 100), "Dplus"))
		{
			Application.LoadLevel ("Dplus");
		}

		if (GUI.Button(new Rect(150, 300, 500, 100), "Game"))
		{
			Application.LoadLevel ("Game");
		}

		if (GUI.Button(new Rect(150, 500, 500, 100), "back"))
		{
			Application.LoadLevel ("UmengDemo");
		}
	}
}
