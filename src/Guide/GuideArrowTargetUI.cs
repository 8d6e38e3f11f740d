/*
 * UI element a guide step can highlight. Start sets isUserUIPos from whether foucsPos is assigned.
 * When no canvas is assigned, it adds an overriding Canvas on sorting layer "Top" plus a
 * GraphicRaycaster to the target, then hides the highlight and registers with GuideSystem. Active
 * switches overrideSorting, lifting the target above other UI while on.
 */
using GameFramework;
using Proj_CarFactory.UI.Guide;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.Guide
{
    /// <summary>
    /// 指引目标
    /// UI界面的 红点、升级、建造、广告背景
    /// </summary>
    public class GuideArrowTargetUI : MonoBehaviour, IArrowTargetMono
    {
        public int id;
        public Transform target;
        public RectTransform foucsPos;

        [HideInInspector]
        public bool isUserUIPos = false;

        public Vector2 screenPos;

        public Vector2 Offset;
        public Canvas addCanvas;

        GraphicRaycaster raycaster;
        public int Id => id;

        public Vector2 ScreenPos
        {
            get
            {
                if (isUserUIPos)
                {
                    // Recomputed on every read from foucsPos through the UI camera, so it follows
                    // layout changes.
                    return RectTransformUtility.WorldToScreenPoint(GameFrameEntry.GetModule<UIModule>().UICamera, foucsPos.position);
                }
                return screenPos;
            }
        }

        public GameObject Target => target.gameObject;

        public bool UserUIPos => isUserUIPos;

        void Start()
        {
            isUserUIPos = foucsPos != null;
            if (addCanvas == null)
            {
                addCanvas = target.gameObject.AddComponent<Canvas>();
                addCanvas.overrideSorting = true;
                addCanvas.sortingLayerID = SortingLayer.NameToID("Top");
                // The raycaster lets the lifted element keep receiving clicks on its own canvas.
                raycaster = target.gameObject.AddComponent<GraphicRaycaster>();
            }
            Active(false);
            ControlBase<GuideSystem>.I.AddArrowMono(this);
        }

        void Update()
        {
            // Pressing S forces the highlight on.
            if (Input.GetKeyDown(KeyCode.S))
            {
                this.addCanvas.overrideSorting = true;
            }

        }


        public void Active(bool active)
        {
            this.addCanvas.overrideSorting = active;

        }

        void OnDestroy()
        {
            ControlBase<GuideSystem>.I.RemoveArrowMono(this);
        }
    }
}
