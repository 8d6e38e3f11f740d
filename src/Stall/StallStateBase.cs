/*
 * Shared base of the stall collection states. OnInit keeps the state machine in owner. Entering a
 * state subscribes ChangeStallState to the owner's action and leaving removes it, so only the
 * active state reacts. ChangeStallState maps the item's collect state to Idle, Once or Loop
 * through virtual hooks that subclasses extend.
 */
using GameFramework.Fsm;

namespace Proj_CarFactory.Stall
{
    public abstract class StallStateBase : FsmState<IStallCollect>
    {
        protected IFsm<IStallCollect> owner;
        protected internal override void OnInit(IFsm<IStallCollect> fsm)
        {
            base.OnInit(fsm);
            owner = fsm;
        }

        protected internal override void OnEnter(IFsm<IStallCollect> fsm)
        {
            base.OnEnter(fsm);
            owner.Owner.action += ChangeStallState;
        }

        protected internal override void OnLeave(IFsm<IStallCollect> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);
            owner.Owner.action -= ChangeStallState;
        }

        protected internal override void OnDestroy(IFsm<IStallCollect> fsm)
        {
            base.OnDestroy(fsm);
            // Destroying a state resets the bar to 0 of 5.
            owner.Owner.view.UpDateProgress(0, 5, true);
        }

        protected void ChangeStallState(StallItemData itemData)
        {
            switch (itemData.collectState)
            {
                case StallCollectionStatu.Idle:
                    ChangeIdleState();
                    break;
                case StallCollectionStatu.Once:
                    ChangeOnceState();
                    break;
                case StallCollectionStatu.Loop:
                    ChangeLoopState();
                    break;
                // Values outside the three states change nothing.
                default:
                    return;
            }
        }

        protected virtual void ChangeIdleState()
        {
            ChangeState<StallIdleState>(owner);
        }

        protected virtual void ChangeOnceState()
        {
            ChangeState<StallOnceCollectState>(owner);
        }

        protected virtual void ChangeLoopState()
        {
            ChangeState<StallLoopState>(owner);
        }

    }
}
