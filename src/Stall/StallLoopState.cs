/*
 * Runs repeated production for a stall. Elapsed time is resumed from the owner's timeProcess and
 * grows by real elapsed seconds each update, and each completed cycle credits money through
 * AddupOnceMoney. Cycles longer than the manager's minT pay once per cycle and move the progress
 * bar every frame; shorter cycles pay in batches every minT seconds and leave the bar as drawn on
 * entry. The elapsed time is written back on leave, and the product time is refreshed from a
 * dispatcher message while the state is active.
 */
using GameFramework;
using GameFramework.Fsm;
using UnityEngine;

namespace Proj_CarFactory.Stall
{
    public class StallLoopState:StallStateBase
    {
        float timer;
        /// <summary>
        /// 某车场生产周期
        /// </summary>
        double timeCountDown;

        float minT;
        float cycleCount;

        protected internal override void OnEnter(IFsm<IStallCollect> fsm)
        {
            base.OnEnter(fsm);
            // Resuming from timeProcess keeps partial progress when the stall leaves and re-enters
            // a collecting state.
            timer = owner.Owner.timeProcess;
            owner.Owner.data.collectState = StallCollectionStatu.Loop;
            owner.Owner.view.SetActiveProgress(true);
            timeCountDown = DataManagerPool.Instance.GetModel<StallManager>().GetProductTime(owner.Owner.data.id);
            minT = (float) DataManagerPool.Instance.GetModel<StallManager>().minT;

            MsgDispatcher.AddEventListener("Globa_RefreshStallProductTime", RefreshStallProductTime);
            if (timeCountDown <= minT)
            {
                // For short cycles the bar is drawn once here, and CountDown does not redraw it.
                owner.Owner.view.UpDateProgress(0, timeCountDown, true);
            }
        }

        protected internal override void OnUpdate(IFsm<IStallCollect> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
            CountDown(realElapseSeconds);
        }

        protected internal override void OnLeave(IFsm<IStallCollect> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);
            owner.Owner.timeProcess = timer;
            owner.Owner.action -= ChangeStallState;
            MsgDispatcher.RemoveEventListener("Globa_RefreshStallProductTime", RefreshStallProductTime);
        }

        protected internal override void OnDestroy(IFsm<IStallCollect> fsm)
        {
            base.OnDestroy(fsm);
        }

        void RefreshStallProductTime(object[] arg)
        {
            timeCountDown = DataManagerPool.Instance.GetModel<StallManager>().GetProductTime(owner.Owner.data.id);
            owner.Owner.view.UpDateProgress(timer, timeCountDown, true);
        }

        void CountDown(float realElapseSeconds)
        {
            if (timeCountDown>minT)
            {
                if (timer > timeCountDown)
                {
                    // The check runs before this frame's time is added, and any overshoot past the
                    // cycle is dropped.
                    timer = 0;
                    owner.Owner.AddupOnceMoney(1);
                }
                timer += realElapseSeconds;
                owner.Owner.view.UpDateProgress(timer, timeCountDown, true);
            }
            else
            {
                if (timer >=minT)
                {                    
                    timer = 0;
                    // With minT 0.5 and a cycle of 0.1 seconds, cycleCount is 5, so five cycles
                    // are paid each half second.
                    cycleCount = minT /(float)timeCountDown;
                    owner.Owner.AddupOnceMoney(cycleCount);
                }
                timer += realElapseSeconds;
            }            
        }      
    }
}
