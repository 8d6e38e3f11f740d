/*
 * Runs per-frame work from one persistent component: each frame its Update first turns mouse
 * button 0 into touch calls through InputManager, then calls every registered handle. Handles and
 * touch listeners live in static fields, so they survive scene loads, but the per-frame calls need
 * a live instance, which reading Instance creates when none exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// Calls the registered handles every frame. Created on the first Instance read, on a new
    /// GameObject "UpdateManager" kept across scenes.
    /// </summary>
    public class UpdateManager : MonoBehaviour
    {
        public delegate void UpdateHandle();

        private static UpdateManager s_Instance;
        /// <summary>
        /// Registrations made before the instance exists are kept and run once it does; a handle
        /// added twice runs twice, and RemoveHandle drops one copy.
        /// </summary>
        private static readonly List<UpdateHandle> s_Handles = new List<UpdateHandle>();

        public static UpdateManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    GameObject go = new GameObject("UpdateManager");
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<UpdateManager>();
                }
                return s_Instance;
            }
        }

        public static void AddHandle(UpdateHandle handle)
        {
            s_Handles.Add(handle);
        }

        public static void RemoveHandle(UpdateHandle handle)
        {
            s_Handles.Remove(handle);
        }

        private void Update()
        {
            InputManager.Update();
            // Looping over a copy lets a handle add or remove handles, itself included: a handle
            // removed during the loop still runs this frame, and one added runs from the next.
            foreach (UpdateHandle handle in s_Handles.ToArray())
            {
                handle();
            }
        }
    }

    /// <summary>
    /// Touch begin/move/end listeners (screen x, y), fed once per frame by UpdateManager from the
    /// mouse button 0 state.
    /// </summary>
    public static class InputManager
    {
        private static Action<float, float> s_Begin;
        private static Action<float, float> s_Move;
        private static Action<float, float> s_End;

        public static void AddTouchBeginListener(Action<float, float> h)
        {
            s_Begin += h;
        }

        public static void AddTouchMoveListener(Action<float, float> h)
        {
            s_Move += h;
        }

        public static void AddTouchEndListener(Action<float, float> h)
        {
            s_End += h;
        }

        public static void RemoveTouchBeginListener(Action<float, float> h)
        {
            s_Begin -= h;
        }

        public static void RemoveTouchMoveListener(Action<float, float> h)
        {
            s_Move -= h;
        }

        public static void RemoveTouchEndListener(Action<float, float> h)
        {
            s_End -= h;
        }

        internal static void Update()
        {
            Vector3 pos = Input.mousePosition;
            // The press frame sends Begin but not Move, and the release frame sends End; a press
            // and release in one frame send Begin then End.
            if (Input.GetMouseButtonDown(0))
            {
                s_Begin?.Invoke(pos.x, pos.y);
            }
            else if (Input.GetMouseButton(0))
            {
                s_Move?.Invoke(pos.x, pos.y);
            }
            if (Input.GetMouseButtonUp(0))
            {
                s_End?.Invoke(pos.x, pos.y);
            }
        }
    }
}
