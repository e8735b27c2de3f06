/*
 * Keeps one multicast delegate per event name in a singleton that is created on first use.
 * Attaching combines a handler into that delegate, detaching takes it out, and dispatching invokes
 * the combined delegate with the data. The enums give event names, which callers pass as their
 * ToString() text.
 */
using System.Collections.Generic;

namespace Engine
{
    /// <summary>
    /// Events by name: handlers are attached and detached per name, and a dispatch calls every
    /// handler attached to that name.
    /// </summary>
    public class EventsMgr
    {
        public delegate void CommonEvent(object data);

        private static EventsMgr m_instance;
        private Dictionary<string, CommonEvent> m_events = new Dictionary<string, CommonEvent>();

        public static EventsMgr Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new EventsMgr();
                }
                return m_instance;
            }
        }

        public void AttachEvent(string eventName, CommonEvent handler)
        {
            CommonEvent handlers;
            // For a new name, TryGetValue leaves handlers null, and null + handler is just the
            // handler. Attaching the same handler twice adds it twice, so it then runs twice per
            // dispatch.
            m_events.TryGetValue(eventName, out handlers);
            m_events[eventName] = handlers + handler;
        }

        public void DetachEvent(string eventName, CommonEvent handler)
        {
            CommonEvent handlers;
            if (m_events.TryGetValue(eventName, out handlers))
            {
                // Removing a handler that isn't attached leaves the delegate as it was. Removing
                // the last one stores null under the name and keeps the key, which is why dispatch
                // checks for null.
                m_events[eventName] = handlers - handler;
            }
        }

        public void DispatchEvent(string eventName, object data)
        {
            CommonEvent handlers;
            if (m_events.TryGetValue(eventName, out handlers) && handlers != null)
            {
                // Handlers run in the order they were attached. An exception from one skips the
                // rest and reaches the caller.
                handlers(data);
            }
        }
    }

    public enum PUBLIC_EVENT_TYPE
    {
        COMMON_BUTTON_CLICK,
        COMMON_CLOSEBUTTON_CLICK,
        COMMON_LIST_MOVE,
        COMMON_MENU_CHANGE,
        COMMON_DIALOG_OPEN,
        COMMON_DIALOG_CLOSE
    }

    public enum SEEK_EVENT_TYPE
    {
        TIME_LOGIN,
        TIME_START
    }
}
