/*
 * Sets a button's look from an integer state by switching its children named "pressed", "grey" and
 * "lock", which are looked up by name on every call.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using LitJson;
using DarkTonic.MasterAudio;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ModleBtnType : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}

    // Update is called once per frame
    void Update() { }

    /// <summary>
    /// State 1 hides pressed and shows grey at x -15; state 2 only shows pressed and leaves grey
    /// and lock as they were; state 3 also hides lock and puts grey at x 3. Any other value changes
    /// nothing, and each named child must exist.
    /// </summary>
    public void RefreshState(int type)
    {
        if (type == 1)
        {
            this.gameObject.transform.Find("pressed").gameObject.SetActive(false);
            this.gameObject.transform.Find("grey").gameObject.SetActive(true);
            this.gameObject.transform.Find("grey").localPosition = new Vector3(-15,0,0);
        }
        else if (type == 2)
        {
            this.gameObject.transform.Find("pressed").gameObject.SetActive(true);
        }
        else if (type == 3)
        {
            this.gameObject.transform.Find("pressed").gameObject.SetActive(false);
            this.gameObject.transform.Find("lock").gameObject.SetActive(false);
            this.gameObject.transform.Find("grey").gameObject.SetActive(true);
            this.gameObject.transform.Find("grey").localPosition = new Vector3(3, 0, 0);
        }
    }
}
