using Engine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Added to every button by AddBtnPressComponent. A click raises the common button-click event,
/// which EventControl answers with the click sound.
/// </summary>
public class OnButtonPressed : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        EventsMgr.Instance.DispatchEvent(PUBLIC_EVENT_TYPE.COMMON_BUTTON_CLICK.ToString(), gameObject);
    }
}
