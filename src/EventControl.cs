/*
 * Singleton that plays click sounds for shared UI events. Init attaches six handlers to EventsMgr,
 * keyed by PUBLIC_EVENT_TYPE names turned into strings. Button clicks and close clicks each play a
 * sound effect, and the list, menu and dialog handlers have empty bodies. RemoveEventListener
 * detaches the same six handlers.
 */
using UnityEngine;
using Engine;
using XLua;
using Util;
using DG.Tweening;
/// <summary>
/// 事件控制器
/// </summary>
public class EventControl : ControlsBase<EventControl>
{
    public EventControl()
    {

    }

    /// <summary>
    /// Set by Init so that listeners are attached at most once; RemoveEventListener does not clear
    /// it.
    /// </summary>
    public bool m_isInit = false;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Calling InitEventListener a second time would attach each handler again.
        if (!m_isInit)
        {
            m_isInit = true;
            InitEventListener();
        }
    }

    /// <summary>
    /// 初始化事件监听
    /// </summary>
    public void InitEventListener()
    {
        // The event name strings here must match the ones used to detach, so the enum values are
        // converted the same way in both methods.
        EventsMgr.Instance.AttachEvent(PUBLIC_EVENT_TYPE.COMMON_BUTTON_CLICK.ToString(), onButtonClick);
        EventsMgr.Instance.AttachEvent(PUBLIC_EVENT_TYPE.COMMON_CLOSEBUTTON_CLICK.ToString(), onCloseButtonClick);
        EventsMgr.Instance.AttachEvent(PUBLIC_EVENT_TYPE.COMMON_LIST_MOVE.ToString(), onListMove);
        EventsMgr.Instance.AttachEvent(PUBLIC_EVENT_TYPE.COMMON_MENU_CHANGE.ToString(), onMenuChange);
        EventsMgr.Instance.AttachEvent(PUBLIC_EVENT_TYPE.COMMON_DIALOG_OPEN.ToString(), onDialogOpen);
        EventsMgr.Instance.AttachEvent(PUBLIC_EVENT_TYPE.COMMON_DIALOG_CLOSE.ToString(), onDialogClose);
    }

    /// <summary>
    /// 移除事件监听
    /// </summary>
    public void RemoveEventListener()
    {
        EventsMgr.Instance.DetachEvent(PUBLIC_EVENT_TYPE.COMMON_BUTTON_CLICK.ToString(), onButtonClick);
        EventsMgr.Instance.DetachEvent(PUBLIC_EVENT_TYPE.COMMON_CLOSEBUTTON_CLICK.ToString(), onCloseButtonClick);
        EventsMgr.Instance.DetachEvent(PUBLIC_EVENT_TYPE.COMMON_LIST_MOVE.ToString(), onListMove);
        EventsMgr.Instance.DetachEvent(PUBLIC_EVENT_TYPE.COMMON_MENU_CHANGE.ToString(), onMenuChange);
        EventsMgr.Instance.DetachEvent(PUBLIC_EVENT_TYPE.COMMON_DIALOG_OPEN.ToString(), onDialogOpen);
        EventsMgr.Instance.DetachEvent(PUBLIC_EVENT_TYPE.COMMON_DIALOG_CLOSE.ToString(), onDialogClose);
    }


    private void onButtonClick(object data)
    {
        // Plays effect B02 at volume 0.6 and ignores the event data.
        AudioManager.PlayEffectAudio("B02", false, 0.6f, false);
    }


    private void onCloseButtonClick(object data)
    {
        // Plays effect B01 at volume 0.6.
        AudioManager.PlayEffectAudio("B01", false, 0.6f, false);
    }

    private void onListMove(object data)
    {
    }


    private void onMenuChange(object data)
    {

    }


    private void onDialogOpen(object data)
    {
    }


    private void onDialogClose(object data)
    {
    }

}
