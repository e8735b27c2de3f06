using Engine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Added to every toggle by AddBtnPressComponent. Switching the toggle raises the common
/// button-click event, so it sounds like a button.
/// </summary>
public class OnButtonAudio : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Toggle>().onValueChanged.AddListener(OnValueChanged);
    }

    void OnValueChanged(bool isOn)
    {
        EventsMgr.Instance.DispatchEvent(PUBLIC_EVENT_TYPE.COMMON_BUTTON_CLICK.ToString(), gameObject);
    }
}
