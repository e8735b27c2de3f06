/*
 * Tests whether a screen point or touch is over uGUI elements, using the current EventSystem,
 * which must exist when any method is called. A single shared instance is exposed through the
 * static Instance field.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 点击判断是否在Ugui上。
/// </summary>
public class ClickIsOverUI
{
    public static ClickIsOverUI Instance = new ClickIsOverUI();

    public bool IsPointerOverUIObject(int fingerID)
    {
        return EventSystem.current.IsPointerOverGameObject(fingerID);
    }

    /// <summary>
    /// Raycasts through every raycaster the EventSystem knows about, so UI on any canvas counts;
    /// the z of screenPosition is dropped because PointerEventData.position is a Vector2.
    /// </summary>
    public bool IsPointerOverUIObject(Vector3 screenPosition)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector3(screenPosition.x, screenPosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    /// <summary>
    /// Limits the test to this canvas by using only the GraphicRaycaster on its own GameObject, so
    /// hits on other canvases are not counted.
    /// </summary>
    public bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(screenPosition.x, screenPosition.y);
        GraphicRaycaster uiRaycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();
        List<RaycastResult> results = new List<RaycastResult>();

        uiRaycaster.Raycast(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
}
