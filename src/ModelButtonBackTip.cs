/*
 * Adds a click handler to its Button that calls GameViews.Instance.FirstModeTipBack, but only
 * while SceneManager's SceneTag equals 4.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;

public class ModelButtonBackTip : MonoBehaviour
{
    static UnityEngine.Events.UnityAction clickAction;
    void Start () {
        this.gameObject.GetComponent<Button>().onClick.AddListener(delegate() {
            if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
            {
                GameViews.Instance.FirstModeTipBack();
            }
        });
	}
	
	void Update () {
		
	}
}
