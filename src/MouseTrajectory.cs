/*
 * Moves a trail-rendering UI object to follow the pointer. The constructor subscribes three touch
 * handlers to InputManager and starts loading the prefab, and each handler returns early until the
 * prefab's RectTransform is stored. A touch begin jumps the object to the touch point and wipes
 * the old trail, and a move keeps the object under the finger. ShoutDown unsubscribes the same
 * three handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFramework;
using System;

namespace Proj_CarFactory
{
    public class MouseTrajectory
    {
        RectTransform target;
        RectTransform parent;

        Camera UICamer;
        TrailRenderer trailRenderer;

        public MouseTrajectory()
        {
            Debug.Log("初始化鼠标移动轨迹");
            InputManager.AddTouchBeginListener(InputBegin);
            InputManager.AddTouchMoveListener(InputMove);
            InputManager.AddTouchEndListener(InputEnd);
            parent  = GameFrameEntry.GetModule<UIModule>().UIRoot;
            UICamer = GameFrameEntry.GetModule<UIModule>().UICamera;
            CreateTrajectory();


        }
        /// <summary>
        /// This is async void, so the constructor returns before the prefab is loaded. target is
        /// set only after the load and one end-of-frame wait, and any touch that arrives before
        /// then stops at the null checks.
        /// </summary>
        private async void CreateTrajectory()
        {
            GameObject pfb = await LoadHelper.LoadPrefab("MouseTrajectory");
            pfb.transform.SetParent(parent, false);

            await new WaitForEndOfFrame();

            target = pfb.GetComponent<RectTransform>();
            trailRenderer = pfb.GetComponent<TrailRenderer>();

        }

        void InputBegin(float x,float y)
        {

            if (target == null) {
                return;
            }
            SetPos(x,y);
            // Clearing after the jump drops the points left by the previous stroke, so no line is
            // drawn from where the last touch ended to the new one.
            trailRenderer.Clear();
        }
        void InputMove(float x,float y)
        {
            if (target == null)
            {
                return;
            }
            SetPos(x, y);
        }
        void InputEnd(float x, float y)
        {
            if (target == null)
            {
                return;
            }
        }
        
        void SetPos(float x,float y)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, new Vector2(x, y), UICamer, out Vector2 local_pos);
            target.anchoredPosition = local_pos;
        }

        public void ShoutDown()
        {
            InputManager.RemoveTouchBeginListener(InputBegin);
            InputManager.RemoveTouchMoveListener(InputMove);
            InputManager.RemoveTouchEndListener(InputEnd);
        }
    }
}
