/*
 * Marks a stall in the scene as a target a guide step can point at. It registers with GuideSystem
 * under its id in Start and unregisters on destroy. It never supplies a UI position, and Active
 * toggles the guide display of the Stall on the same object.
 */
using GameFramework;
using Proj_CarFactory.Stall;
using UnityEngine;

namespace Proj_CarFactory.Guide
{
    /// <summary>
    /// 指引的目标
    /// 对应地块 拖拽除外
    /// </summary>
    public class GuideArrowTarget3D : MonoBehaviour, IArrowTargetMono
    {
        public int id;
        public Transform target;

        Vector3 move3DObjectPos;
        public Vector2 screenPos;

        public int Id => id;
        private Vector3 initialPos;

        public bool UserUIPos => false;
        public Vector2 ScreenPos => screenPos;

        public GameObject Target => target.gameObject;

        void Start()
        {
            this.initialPos = target.localPosition;
            // move3DObjectPos is computed but never read.
            move3DObjectPos = new Vector3(initialPos.x, initialPos.y, 35);
            // Registering can start waiting guide steps.
            ControlBase<GuideSystem>.I.AddArrowMono(this);
        }
        public void Active(bool active)
        {
            GetComponent<Stall.Stall>().view.ShowGuide(active);
        }
        void OnDestroy()
        {
            ControlBase<GuideSystem>.I.RemoveArrowMono(this);
        }

    }
}
