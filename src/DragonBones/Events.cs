/*
 * Generic event callback taking an event type string and a typed event object.
 */
using UnityEngine;

namespace DragonBones {
    public delegate void ListenerDelegate<T>(string type, T eventObject);
}
