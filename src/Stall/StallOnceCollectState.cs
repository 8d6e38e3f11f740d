/*
 * Runs a single production cycle and then returns to the idle state. Entering resumes elapsed time
 * from the owner's timeProcess, marks the stall data Once, shows the progress bar and reads the
 * cycle length from the manager. Each update adds real elapsed seconds. Once elapsed time passes
 * the cycle, one cycle of money is credited, the bar is shown full and the state changes to Idle.
 */
using GameFramework;
using GameFramework.Fsm;

namespace Proj_CarFactory.Stall
{
    public class StallOnceCollectState : StallStateBase
    {
        /// <summary>
        /// 生产周期
        /// </summary>
        double timer;
        float progress;

        float time;

        int serId;

        protected internal override void OnEnter(IFsm<IStallCollect> fsm)
        {
            base.OnEnter(fsm);
            time = owner.Owner.timeProcess;
            owner.Owner.data.collectState = StallCollectionStatu.Once;
            owner.Owner.view.SetActiveProgress(true);
            // The field timer holds the cycle length in seconds, while time holds the elapsed
            // seconds.
            timer = DataManagerPool.Instance.GetModel<StallManager>().GetProductTime(owner.Owner.data.id);
            MsgDispatcher.AddEventListener("Globa_RefreshStallProductTime", RefreshStallProductTime);
        }

        protected internal override void OnUpdate(IFsm<IStallCollect> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
            Product(realElapseSeconds);
        }

        protected internal override void OnLeave(IFsm<IStallCollect> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);
            // Saving elapsed time lets the next collecting state resume from it; after a finished
            // cycle it is 0.
            owner.Owner.timeProcess = time;
            owner.Owner.action -= ChangeStallState;
            MsgDispatcher.RemoveEventListener("Globa_RefreshStallProductTime", RefreshStallProductTime);
        }

        protected internal override void OnDestroy(IFsm<IStallCollect> fsm)
        {
            base.OnDestroy(fsm);
        }

        void RefreshStallProductTime(object[] arg)
        {
            // A changed product time applies to the running cycle without resetting elapsed time.
            timer = DataManagerPool.Instance.GetModel<StallManager>().GetProductTime(owner.Owner.data.id);
        }

        void Product(float realElapseSeconds)
        {
            // The cycle is paid only on the update after elapsed time passes it, and the state
            // then leaves at once.
            if (time > timer)
            {
                time = 0;
                owner.Owner.AddupOnceMoney(1);
                owner.Owner.view.UpDateProgress(1, 1, false);
                ChangeState<StallIdleState>(owner);
                return;
            }
            time += realElapseSeconds;
            owner.Owner.view.UpDateProgress(time, timer, false);
        }
    }
}
