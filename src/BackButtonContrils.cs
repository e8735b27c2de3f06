/*
 * Handles the Android back key every frame. If any secondary popup is open, it closes the newest
 * one; otherwise it acts on the public static type value. Popups go on the shared static list in
 * the order they open, and the last entry is the one closed. Other code sets type, so the back key
 * does whatever the current screen has chosen. onExitSuccess quits the app, and nothing in this
 * class calls it.
 */
using UnityEngine;
using XLua;
using System.Collections.Generic;
using Util;

[Hotfix(HotfixFlag.Stateless)]
public class BackButtonContrils : MonoBehaviour {

    public static int type = 0;
    /// <summary>
    /// Stack of open secondary popups, with the topmost at the end; because it is static, every
    /// instance of this component shares it.
    /// </summary>
    public static List<GameObject> m_SecondType = new List<GameObject>();
    void Start()
    {
    }

	// Update is called once per frame
	void Update () {
        if (Application.platform == RuntimePlatform.Android && UnityEngine.Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_SecondType.Count > 0)
            {
                // Destroy the topmost popup, then remove it from the list so the next back press
                // reaches the popup beneath it.
                Destroy(m_SecondType[m_SecondType.Count - 1].gameObject);
                m_SecondType.Remove(m_SecondType[m_SecondType.Count - 1]);
                // When SceneTag is 4, the stop view is hidden after the popup closes.
                if (Singleton<SceneManager>.Instance.SceneTag == 4)
                   GameViews.Instance.ShowStopView(false);
            }
            else
            {
                // With no popup open: 1 and unknown values do nothing, 2 may call the activity, 3
                // returns to the hall, 4 closes settings, and 5 shows the stop view and opens the
                // game menu popup.
                switch (type)
                {
                    case 1:
                        break;
                    case 2:
                        // ExitClick is called on the current Android activity only when
                        // channel_type is 1.
                        if (AppConst.channel_type == 1)
                        {
                            // The using blocks dispose the Java class and activity references once
                            // the call returns.
                            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                            {
                                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                                {
                                    jo.Call("ExitClick");
                                }
                            }
                        }
                        break;
                    case 3:
                        HallViews.Instance.BackHall();
                        break;
                    case 4:
                        HallViews.Instance.CloseSetting();
                        break;
                    case 5:
                        GameViews.Instance.ShowStopView(true);
                        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Setting/GameMenu");
                        break;
                    default:
                        break;
                }
            }
            
        }
        if (Application.platform == RuntimePlatform.Android && UnityEngine.Input.GetKeyDown(KeyCode.Home))
        {
           
        }
            
    }
    public void onExitSuccess()
    {
        Application.Quit();
    }
}
