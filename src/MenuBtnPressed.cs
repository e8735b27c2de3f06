/*
 * Shows the child named "pressed" while a pointer is held down on this object and hides it on
 * release or exit, so dragging off clears the pressed look.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/** 按钮按下的时候，点击态动效切换 */
[XLua.Hotfix]
public class MenuBtnPressed : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Find looks only at direct children, so "pressed" must be an immediate child.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        transform.Find("pressed").gameObject.SetActive(true);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        transform.Find("pressed").gameObject.SetActive(false);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        transform.Find("pressed").gameObject.SetActive(false);
    }
}
