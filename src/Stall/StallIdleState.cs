/*
 * Idle state of a stall's collection state machine. Entering it hides the progress bar and marks
 * the stall data Idle, and the state then waits for the owner's action to ask for another state. A
 * request for the once state changes state and then credits earnings through the view.
 */
using GameFramework.Fsm;
using GameFramework;
using Proj_CarFactory.Player;

namespace Proj_CarFactory.Stall
{
    public class StallIdleState : StallStateBase
    {
        protected internal override void OnEnter(IFsm<IStallCollect> fsm)
        {
            base.OnEnter(fsm);
            owner.Owner.view.SetActiveProgress(false);
            owner.Owner.data.collectState = StallCollectionStatu.Idle;
        }

        protected internal override void OnUpdate(IFsm<IStallCollect> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);        
        }

        protected internal override void OnLeave(IFsm<IStallCollect> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);
        }

        protected internal override void OnDestroy(IFsm<IStallCollect> fsm)
        {
            base.OnDestroy(fsm);
            owner.Owner.action -= ChangeStallState;
        }
        void GetMoney()
        {
            owner.Owner.view.AddupMoney(owner.Owner.data);
        }

        /// <summary>
        /// The base switch to the once state is requested before AddupMoney, so the view receives
        /// the data after the state change.
        /// </summary>
        protected override void ChangeOnceState()
        {
            base.ChangeOnceState();
            GetMoney();
        }
    }
}
