/*
 * Caches this object's ScrollRect in Start and receives drag events. Only OnEndDrag does any work:
 * it reads the normalized scroll position and logs the drag offset. The other handlers are empty.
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
public class ThemeScrollRect : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IMoveHandler, IDragHandler
{
    private ScrollRect scrollRect;
	void Start () {
        scrollRect = this.gameObject.GetComponent<ScrollRect>();
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void OnBeginDrag(PointerEventData eventData)   
    {//开始拖拽   
    }   
    public void OnEndDrag(PointerEventData eventData)  
    {  //结束拖拽  
        Vector2 tempPos = scrollRect.normalizedPosition;

        // Logs the release point minus the press point; for example, a press at (100,200) released
        // at (40,210) logs (-60,10).
        Debug.Log("hhhhhhhhhhhhh:" + (eventData.position - eventData.pressPosition));
    }   
    public void OnMove(AxisEventData eventData)   
    {//移动  
    }   
    public void OnDrag(PointerEventData eventData) 
    {  //拖拽中  
    } 
}
