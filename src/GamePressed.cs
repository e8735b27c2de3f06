/*
 * Adds a pointer-click entry to the EventTrigger on this object at startup. Each click passes the
 * grandparent transform and the pointer position to GameViews.Instance.AddFindError.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using XLua;

[Hotfix(XLua.HotfixFlag.Stateless)]
[RequireComponent(typeof(EventTrigger))]
public class GamePressed : MonoBehaviour {
    // Use this for initialization
    void Start () {
        Button button = this.GetComponent<Button>();
        EventTrigger trigger = button.gameObject.GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(AddFindError);
        trigger.triggers.Add(entry);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    void AddFindError(BaseEventData pointData)
    {
        // The position comes from the current input module's mouse position, in screen
        // coordinates.
        GameViews.Instance.AddFindError(this.transform.parent.parent, pointData.currentInputModule.input.mousePosition);
    }
}
