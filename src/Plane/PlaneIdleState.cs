/*
 * Hover phase of the plane cycle. On entry the collider is enabled and a Plane_Click listener is
 * added, and both are undone on leaving. If no click arrives within planeMgr.T3 seconds of real
 * time, the plane moves out with no reward. A click picks a reward pool, draws one weighted
 * reward, grants it either directly or through the reward popup, and then switches to
 * PlaneMoveOutState. Every idle frame, the plane audio is held at centred pan and at either full
 * or zero volume.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Fsm;
using Proj_CarFactory.Items;
using Proj_CarFactory.Map;
using Proj_CarFactory.UI.MainMenu;
using UnityEngine;

namespace Proj_CarFactory.Plane
{
    public class PlaneIdleState : FsmState<IPlane>
    {
        protected IFsm<IPlane> owner;
        private System.Action GetRewardAfterAd;
        /// <summary>
        /// Set on each click and read by GetRewardAfterAd_Fun, which the popup may call later, so
        /// it always holds the reward from the most recent click.
        /// </summary>
        private RewardItemData rewardItemData;
        
        /// <summary>
        /// Real seconds since the state was entered; checked against T3.
        /// </summary>
        private float timer;

        protected internal override void OnInit(IFsm<IPlane> fsm)
        {
            base.OnInit(fsm);
            owner = fsm;
        }
        
        protected internal override void OnEnter(IFsm<IPlane> fsm)
        {
            base.OnEnter(fsm);
            MsgDispatcher.AddEventListener("Plane_Click",Plane_Click);
            timer = 0;
            owner.Owner.collider.enabled = true;
            // This sets isTrigger on each entry instead of flipping it, so every visit hovers
            // with a trigger collider.
            owner.Owner.collider.isTrigger = true;
        }

        private void PlayAudioFlyIdle()
        {
            // Re-applied every frame, so a change to the game sound setting is followed at once;
            // 0.01 is the threshold below which the sound counts as muted.
            ControlBase<MapControl>.I.GetPlaneAudioSource().volume = GlobalData.SoundGameVolume > 0.01f ? 1 : 0;
            // Centred pan, which sits between the right-side start of the fly-in pan and the
            // left-side end of the fly-out pan.
            ControlBase<MapControl>.I.GetPlaneAudioSource().panStereo = 0;
        }

        protected internal override void OnUpdate(IFsm<IPlane> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
            WaitClick(realElapseSeconds);
            PlayAudioFlyIdle();
        }
        
        protected internal override void OnLeave(IFsm<IPlane> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);
            // The collider is turned off and the listener removed, so Plane_Click has no effect
            // outside this state.
            owner.Owner.collider.enabled = false;
            MsgDispatcher.RemoveEventListener("Plane_Click",Plane_Click);
        }

        protected internal override void OnDestroy(IFsm<IPlane> fsm)
        {
            base.OnDestroy(fsm);
        }

        private void Plane_Click(object[] arg)
        {
            var playFunc =  PlayFunc.Plane;
            // Without a ready video ad the plain Plane pool is used. With one, planePoolP is the
            // percent chance of PlaneAD_A: with planePoolP = 30, a roll of 25 gives PlaneAD_A and
            // a roll of 30 or more gives PlaneAD_B.
            if (SDKExtension.IsOpen(DBTSDK.SDKOpenFunction.VideoIsReady))
            {
                //随机奖励模式
                playFunc = RandomHelper.Random(0, 100) < owner.Owner.planeMgr.planePoolP ? PlayFunc.PlaneAD_A : PlayFunc.PlaneAD_B;
            }
            
            timer = 0f;
            //根据PlayFunc获取对应的奖池
            var list = new List<Item>();
            // Each entry's Value is a RewardConfig, which is wrapped as a weighted Item; the
            // pool's keys are not used.
            foreach (var rewardConfigs in ControlBase<PlayFuncControl>.I.GetRewardPool(playFunc))
            {
                list.Add(new Item(rewardConfigs.Value));
            }
            // Replaces the list with the result of a single weighted draw; list[0] below is that
            // draw.
            list = RandomHelper.GetRandomWeight(list, 1);
            rewardItemData = RewardUtil.GetReward(list[0].config);
            GetRewardAfterAd = GetRewardAfterAd_Fun;
            // Car-type rewards carry a List<CarTypeConfig> as itemCount and go to the
            // GainCarTypeData handler instead of the popup, whichever pool was chosen.
            if (rewardItemData.itemCount.GetType() == typeof(List<CarTypeConfig>))
            {
                MsgDispatcher.SendMessage("GainCarTypeData", rewardItemData.itemCount, false, playFunc);
            }else if (playFunc == PlayFunc.Plane || playFunc == PlayFunc.PlaneAD_B)
            {
                GetRewardAfterAd_Fun();//飞机界面不出广告直接领取
                // The non-ad pools grant the reward before the popup is shown, so it is already
                // added when the popup opens.
                GameFrameEntry.GetModule<UIModule>().Show<PubRewardPopUI>(new List<RewardItemData>{rewardItemData},playFunc);
            }
            else if (playFunc == PlayFunc.PlaneAD_A)
            {
                // PlaneAD_A passes the grant to the popup as a callback, so the reward is added
                // only if the popup invokes it.
                GameFrameEntry.GetModule<UIModule>().Show<PubRewardPopUI>(new List<RewardItemData>{rewardItemData},playFunc,GetRewardAfterAd);
            }
            // Every click outcome ends the hover at once.
            this.ChangeState<PlaneMoveOutState>(owner);
        }

        /// <summary>
        /// Grants rewardItemData. Virtual items are added to a currency chosen by subType, and any
        /// other item goes to AddItem. One Aircraft statistics event is counted in either case,
        /// even for a virtual subType that matches no case and adds nothing.
        /// </summary>
        public void GetRewardAfterAd_Fun()
        {
            if (ControlBase<ItemsControl>.I.GetItem(rewardItemData.itemId).type == (int)ItemType.Virtual)//如果是货币类型
            {
                var num = ControlBase<ItemsControl>.I.GetItem(rewardItemData.itemId).subType;
                switch (num)
                {
                    case (int)VirtualSubType.Golds:
                        // Gold and stock amounts are parsed from the text of itemCount into a
                        // BigInteger. Diamonds instead cast itemCount to int and pass it as the
                        // other amount argument.
                        ControlBase<ItemsControl>.I.AddVirtualCurrency(VirtualCurrency.Gold,System.Numerics.BigInteger.Parse(rewardItemData.itemCount.ToString()),0,false);
                        break;
                    case (int)VirtualSubType.stocks:
                        ControlBase<ItemsControl>.I.AddVirtualCurrency(VirtualCurrency.Stock,System.Numerics.BigInteger.Parse(rewardItemData.itemCount.ToString()),0,false);
                        break;
                    case (int)VirtualSubType.Diamonds:
                        ControlBase<ItemsControl>.I.AddVirtualCurrency(VirtualCurrency.Diamond,0,(int)rewardItemData.itemCount,false);
                        break;
                }
            }else
            {
                ControlBase<ItemsControl>.I.AddItem(rewardItemData.itemId,rewardItemData.itemCount);
            }
            GameStatisticsExpansion.AddEventCount(StatisticsEvent.Aircraft,1);
        }
        
        private void WaitClick(float realElapseSeconds)
        {
            // The test is strictly greater, so with T3 = 5 the plane leaves on the first frame
            // after the summed real time passes 5 seconds.
            if (timer > owner.Owner.planeMgr.T3)
            {
                this.ChangeState<PlaneMoveOutState>(owner);
            }
            else
            {
                timer += realElapseSeconds;
            }
        }
    }
}
