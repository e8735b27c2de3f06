/*
 * Draws three buttons that load the Loading, PushDemo or SocialDemo scene; the AnalyticsEntry
 * button leads to the Loading scene.
 */
using UnityEngine;

public class Entry : MonoBehaviour
{
	void OnGUI()
	{
		if (GUI.Button(new Rect(150, 100, 500, 100), "AnalyticsEntry"))
		{
			Application.LoadLevel ("Loading");
		}

		if (GUI.Button(new Rect(150, 300, 500, 100), "Push"))
		{
			Application.LoadLevel ("PushDemo");
		}

		if (GUI.Button(new Rect(150, 500, 500, 100), "Social"))
		{
			Application.LoadLevel ("SocialDemo");
		}
	}
}
