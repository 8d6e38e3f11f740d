/*
 * Waiting phase between flights. On entry the plane is placed at a fixed pose, planeMgr.T is
 * rolled again, and the timer is reset. Real time accumulates only while no PubRewardPopUI is
 * open, and once it exceeds T the plane switches to PlaneMoveInState.
 */
using GameFramework;
using GameFramework.Fsm;

namespace Proj_CarFactory.Plane
{
    public class PlaneReadyState : FsmState<IPlane>
    {
        protected IFsm<IPlane> owner;
        private float timer;

        protected internal override void OnInit(IFsm<IPlane> fsm)
        {
            base.OnInit(fsm);
            owner = fsm;
        }
        
        protected internal override void OnEnter(IFsm<IPlane> fsm)
        {
            base.OnEnter(fsm);
            // The pose is reset on every cycle, so the fly-in always starts from this spot
            // wherever the fly-out ended.
            owner.Owner.Plane.transform.localPosition = new UnityEngine.Vector3(5.07f,-3.98f,0);
            owner.Owner.Plane.transform.localEulerAngles = new UnityEngine.Vector3(9.786f,-109.291f,25.678f);
            owner.Owner.planeMgr.SetT();
            timer = 0;
        }

        protected internal override void OnUpdate(IFsm<IPlane> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
            ReadyTimer(realElapseSeconds);
        }
        
        protected internal override void OnLeave(IFsm<IPlane> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);
            timer = 0;
        }

        protected internal override void OnDestroy(IFsm<IPlane> fsm)
        {
            base.OnDestroy(fsm);
        }

        private void ReadyTimer(float realElapseSeconds)
        {
            // While the reward popup is open the timer is frozen, not reset. For example, with T =
            // 12 and 4 seconds already counted when the popup opens, 8 more seconds are still
            // needed after it closes.
            if (GameFrameEntry.GetModule<GameFramework.UIModule>().GetUI<UI.MainMenu.PubRewardPopUI>() == null)
            {
                if (timer > owner.Owner.planeMgr.T)
                {
                    this.ChangeState<PlaneMoveInState>(owner);
                }
                else
                {
                    timer += realElapseSeconds;
                }
            }
        }
    }
}
