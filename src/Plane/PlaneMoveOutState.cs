/*
 * Fly-out phase. On entry the plane tweens in full 3D along the outbound waypoints at outSpeed
 * with InQuint easing, and it returns to PlaneReadyState when the path completes. If sound is on
 * at entry, the plane audio waits 2.3 seconds and then fades from 1 to 0 over 5 seconds while its
 * pan moves from centre to left over 2.5 seconds.
 */
using DG.Tweening;
using GameFramework;
using GameFramework.Fsm;
using Proj_CarFactory.Map;
using UnityEngine;


namespace Proj_CarFactory.Plane
{
    public class PlaneMoveOutState : FsmState<IPlane>
    {
        protected IFsm<IPlane> owner;
        private float planeFlyOutWait = 2.3f;
        private float planeFlyOutTime = 2.5f;

        protected internal override void OnInit(IFsm<IPlane> fsm)
        {
            base.OnInit(fsm);
            owner = fsm;
        }

        protected internal override void OnEnter(IFsm<IPlane> fsm)
        {
            base.OnEnter(fsm);
            owner.Owner.Plane.transform.DOLocalPath(owner.Owner.moveOutPath, owner.Owner.outSpeed, PathType.CatmullRom, PathMode.Full3D, 10, Color.red).
                SetSpeedBased().SetEase(Ease.InQuint).OnComplete(Complete);
            if (GlobalData.SoundGameVolume > 0.01f)
            {
                PlayAudioPlaneMoveOut();
            }
        }

        /// <summary>
        /// OnEnter does not await this method, so the fades start 2.3 seconds after entry even if
        /// the flight has ended and the state has changed by then.
        /// </summary>
        private async void PlayAudioPlaneMoveOut()
        {
            await new WaitForSeconds(planeFlyOutWait);
            DOTween.To(() => 1f, 
                    x => ControlBase<MapControl>.I.GetPlaneAudioSource().volume = GlobalData.SoundGameVolume > 0.01f ? x : 0f, 
                    0, planeFlyOutTime * 2).
                SetEase(Ease.Linear).SetUpdate(true);
            DOTween.To(() => 0f, 
                (x => ControlBase<MapControl>.I.GetPlaneAudioSource().panStereo = x), 
                -1, planeFlyOutTime).
                SetEase(Ease.Linear).SetUpdate(true).WaitForCompletion();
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
            this.ChangeState<PlaneReadyState>(owner);
        }
    }
}
