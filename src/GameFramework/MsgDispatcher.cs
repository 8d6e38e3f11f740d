/*
 * Keeps the listeners for each event name in a static table. Adding ignores a handler that is
 * already present, removing drops the name once its list is empty, and sending calls each handler
 * in the order it was added, with the given arguments.
 */
using System.Collections.Generic;

namespace GameFramework
{
    /// <summary>
    /// String-keyed events. A send works on a copy of the listeners, so handlers may add or remove
    /// listeners while it runs.
    /// </summary>
    public static class MsgDispatcher
    {
        public delegate void EventHandler(params object[] args);

        private static readonly Dictionary<string, List<EventHandler>> s_Events = new Dictionary<string, List<EventHandler>>();

        public static void AddEventListener(string eventName, EventHandler handler)
        {
            List<EventHandler> list;
            if (!s_Events.TryGetValue(eventName, out list))
            {
                list = new List<EventHandler>();
                s_Events.Add(eventName, list);
            }
            // Delegate equality compares method and target, so the same bound method is added at
            // most once per event.
            if (!list.Contains(handler))
            {
                list.Add(handler);
            }
        }

        public static void RemoveEventListener(string eventName, EventHandler handler)
        {
            List<EventHandler> list;
            if (s_Events.TryGetValue(eventName, out list))
            {
                list.Remove(handler);
                if (list.Count == 0)
                {
                    // Removing empty lists keeps SendMessage on its early return for events that
                    // have no listeners.
                    s_Events.Remove(eventName);
                }
            }
        }

        public static void SendMessage(string eventName, params object[] args)
        {
            List<EventHandler> list;
            if (!s_Events.TryGetValue(eventName, out list))
            {
                return;
            }
            // The copy is fixed when the send starts, so a handler removed during the send is
            // still called, and a handler added during it first runs on the next send.
            foreach (EventHandler handler in list.ToArray())
            {
                handler(args);
            }
        }

        /// <summary>
        /// Like SendMessage, with the event name appended as the last argument.
        /// </summary>
        public static void SendMessageGetKey(string eventName, params object[] args)
        {
            // For example, args [5] becomes [5, eventName].
            object[] withKey = new object[args.Length + 1];
            args.CopyTo(withKey, 0);
            withKey[withKey.Length - 1] = eventName;
            SendMessage(eventName, withKey);
        }

        public static void ClearEvent()
        {
            s_Events.Clear();
        }
    }
}
