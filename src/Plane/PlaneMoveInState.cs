/*
 * Fly-in phase. On entry the plane tweens along the inbound waypoints at inSpeed units per second
 * with cubic easing. It sends Plane_Fog when it reaches waypoint startIndex and switches to
 * PlaneIdleState when the path completes. If game sound is on at entry, the plane audio starts
 * playing and fades in over six seconds while its pan moves from right to centre over two seconds.
 */
using DG.Tweening;
using GameFramework;
using GameFramework.Fsm;
using Proj_CarFactory.Map;
using UnityEngine;

namespace Proj_CarFactory.Plane
{
    public class PlaneMoveInState : FsmState<IPlane>
    {
        protected IFsm<IPlane> owner;
        private const float planeFlyInTime = 2f;
        
        protected internal override void OnInit(IFsm<IPlane> fsm)
        {
            base.OnInit(fsm);
            owner = fsm;
        }
        
        protected internal override void OnEnter(IFsm<IPlane> fsm)
        {
            base.OnEnter(fsm);
            // Because of SetSpeedBased, the second argument is a speed rather than a duration. The
            // path is a CatmullRom curve with resolution 10 in TopDown2D mode, and the red colour
            // only sets the editor path gizmo.
            owner.Owner.Plane.transform.DOLocalPath(owner.Owner.moveInPath, owner.Owner.inSpeed, PathType.CatmullRom, PathMode.TopDown2D, 10, Color.red).
                SetSpeedBased().SetEase(Ease.InOutCubic).OnWaypointChange(WayPointChange).OnComplete(Complete);
            if (GlobalData.SoundGameVolume > 0.01f)
            {
                PlayAudioFlyIn();
            }
        }

        private void PlayAudioFlyIn()
        {
            ControlBase<MapControl>.I.GetPlaneAudioSource().Play();
            // The setter checks SoundGameVolume again on every step, so muting the game during the
            // fade keeps the volume at 0.
            DOTween.To(() => 0f, 
                    x => ControlBase<MapControl>.I.GetPlaneAudioSource().volume = GlobalData.SoundGameVolume > 0.01f ? x : 0f, 
                    1f, 6).
                SetEase(Ease.Linear).SetUpdate(true);
            // SetUpdate(true) runs both audio tweens on unscaled time, which matches the real-time
            // timers used by the other states.
            DOTween.To(() => 1f, 
                    x => ControlBase<MapControl>.I.GetPlaneAudioSource().panStereo = x, 
                    0, 2).
                SetEase(Ease.Linear).SetUpdate(true);
        }

        protected internal override void OnUpdate(IFsm<IPlane> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
        }
        
        protected internal override void OnLeave(IFsm<IPlane> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);
        }

        protected internal override void OnDestroy(IFsm<IPlane> fsm)
        {
            base.OnDestroy(fsm);
        }
        
        private void Complete()
        {
            this.ChangeState<PlaneIdleState>(owner);
        }

        private void WayPointChange(int id)
        {
            // The callback receives the index of the waypoint just reached; startIndex comes from
            // MovePath.startFog.
            if (id == owner.Owner.startIndex)
            {
                MsgDispatcher.SendMessage("Plane_Fog");
            }
        }
    }
}
