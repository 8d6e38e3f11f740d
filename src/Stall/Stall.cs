/*
 * Runs one stall object in the scene. InitData binds its StallItemData, builds a StallitemView
 * from the child named StallView, starts a state machine named "stall" plus the id, and subscribes
 * to level-up and money messages. Touches and clicks collect the stall's accumulated money when it
 * has a car type, and open the car-type picker when it has none. While the level-up panel is open
 * they trigger level-ups instead, repeating while a touch is held. Data changes are written back
 * through StallManager and passed to the action callback, and OnDestroy removes the listeners and
 * the state machine.
 */
using System;
using GameFramework.Fsm;
using GameFramework;
using Proj_CarFactory.Buff;
using Proj_CarFactory.CarType;
using Proj_CarFactory.Guide;
using Proj_CarFactory.UI.MainMenu;
using UnityEngine;

namespace Proj_CarFactory.Stall
{
    public class Stall : MonoBehaviour, IStallCollect
    {
        public IStallView view { get; set; }
        private GameObject viewObj;
        public StallItemData data { get; set; }

        public float timeProcess { get; set; }
        /// <summary>
        /// Called with the stall data after collect-state changes, without a null check. It must be
        /// set before ChangeCarType, ChangeAutoCollect or the first collection from Idle.
        /// </summary>
        public System.Action<StallItemData> action { get; set; }
        private IFsmManager m_FsmManager;
        private IFsm<IStallCollect> m_Fsm;

        /// <summary>
        /// An existing machine with the same name is destroyed first, so a stall set up again
        /// starts fresh. The starting state follows data.collectState, and no state is started for
        /// any other value.
        /// </summary>
        private void CreateFsm()
        {
            m_FsmManager = GameFrameEntry.GetModule<FsmManager>();
            if (m_FsmManager != null && m_FsmManager.HasFsm<IStallCollect>("stall"+data.id))
            {
                m_FsmManager.DestroyFsm<IStallCollect>("stall"+data.id);
            }

            m_Fsm = m_FsmManager.CreateFsm<IStallCollect>("stall"+data.id, this, new StallIdleState(), new StallOnceCollectState(), new StallLoopState());
            if (data.collectState == StallCollectionStatu.Idle)
            {
                m_Fsm.Start<StallIdleState>();
            }
            else if (data.collectState == StallCollectionStatu.Once)
            {
                m_Fsm.Start<StallOnceCollectState>();
            }
            else if (data.collectState == StallCollectionStatu.Loop)
            {
                m_Fsm.Start<StallLoopState>();
            }
        }

        /// <summary>
        /// The order matters: data must be set before the view refresh and before CreateFsm, which
        /// names the machine from data.id. T1 and T2 are the hold thresholds that OnMouseOver uses.
        /// </summary>
        public void InitData(StallItemData _data)
        {
            data = _data;
            viewObj = transform.Find("StallView").gameObject;
            view = new StallitemView(viewObj);
            view.Refresh(data);
            RefreshEffect();
            CreateFsm();

            T1 = DataManagerPool.Instance.GetModel<StallManager>().levelUpT1;
            T2 = DataManagerPool.Instance.GetModel<StallManager>().levelUpT2;
            // This listener is keyed by the stall's id, so it receives only this stall's level-up
            // messages, and OnDestroy removes it with the same key.
            MsgDispatcher.AddEventListener("StallLevelUp"+data.id, StallLevelUp);
            MsgDispatcher.AddEventListener("RefreshMoney",RefreshMoney);
            MsgDispatcher.AddEventListener("StallLevelUpUIOpen",StallLevelUpUIOpen);
            MsgDispatcher.AddEventListener("StallLevelUpUIClose",StallLevelUpUIClose);
        }

        public void RefreshEffect()
        {
            view.RefreshEffect();
        }


        /// <summary>
        /// 展示AutoShowUI时升级界面打开
        /// </summary>
        private void StallLevelUpUIOpen(object[] arg)
        {
            levelUpShow = true;
            if (data.stallState == StallState.Selected)
            {
                // While the panel is open, a selected stall moves to z 37.55; the close handler
                // moves it back to 43.8.
                transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,37.55f);
                view.LevelUpOpen();
            }
        }
        /// <summary>
        /// 展示AutoShowUI时升级界面关闭
        /// </summary>
        private void StallLevelUpUIClose(object[] arg)
        {
            levelUpShow = false;
            if (data.stallState == StallState.Selected)
            {
                transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,43.8f);
                view.LevelUpClose();
            }
        }

        private double T1;
        private double T2;
        /// <summary>
        /// True while the level-up panel is open. Clicks and held touches then level the stall up
        /// instead of collecting or opening the picker.
        /// </summary>
        private bool levelUpShow;

        public void ChangeCarType(CarTypeConfig config)
        {
            // Choosing a car type selects and unlocks the stall and switches it to one-shot
            // collection. It then saves, notifies the callback and tells listeners which stall
            // made the choice.
            data.stallState = StallState.Selected;
            data.carTypeId = config.id;
            data.collectState = StallCollectionStatu.Once;
            data.unLock = true;
            DataManagerPool.Instance.GetModel<StallManager>().SetStallItemDataByData(data);
            action(data);
            view.Refresh(data);
            view.RefreshEffect();
            view.HideSeleceIcon();
            MsgDispatcher.SendMessage("Stall_ChooseCarTypeResponse",data.id);
        }
        
        public void ChangeAutoCollect()
        {
            // Only a stall with a car type can switch to looping collection; any other stall is
            // left unchanged.
            if (data.stallState == StallState.Selected)
            {
                data.collectState = StallCollectionStatu.Loop;
                DataManagerPool.Instance.GetModel<StallManager>().SetStallItemDataByData(data);
                action(data);
            }
        }

        public void Unlock()
        {
            data.preStallUnlock = true;
            DataManagerPool.Instance.GetModel<CarTypeManager>().Unlock(data.id);
            DataManagerPool.Instance.GetModel<StallManager>().SetStallItemDataByData(data);
            view.Refresh(data);
            view.RefreshEffect();
            MsgDispatcher.SendMessage("Module_Open");
        }
        
        private bool collected;
        /// <summary>
        /// collect stops one held touch from collecting on every frame until the pointer leaves.
        /// timerT1 counts toward the first hold T1, and timerT2 counts each repeat interval T2.
        /// </summary>
        private float timerT1 = 0;
        private bool collect;
        private float timerT2 = 0;

        private void RefreshMoney(object[] arg)
        {
            view.RefreshMoney();
            view.RefreshMoneyBatSwitch();
        }

        private void StallLevelUp(object[] arg)
        {
            data = arg[0] as StallItemData;
            view.RefreshLevelUpView(data);
        }

        private void GainProfit()
        {
            // The view animation is given the data before the money is collected. An Idle stall
            // then moves to Once and is reported through action; any other stall refreshes only
            // when money was actually collected.
            view.CollectMoney(data);
            // The manager returns the updated data; collected tells whether money was collected.
            data = DataManagerPool.Instance.GetModel<StallManager>().GainStallAddupMoney(data, out collected);
            if (data.collectState == StallCollectionStatu.Idle)
            {
                data.collectState = StallCollectionStatu.Once;
                action(data);
            }
            else if (collected)
            {
                view.Refresh(data);
            }

            view.HideSeleceIcon();
        }

        private void OpenCarTypeUI()
        {
            CLog.Log("打开车型UI");
            // The picker stays closed while a Port buff is active.
            if (!ControlBase<BuffControl>.I.buffs.ContainsKey(BuffType.Port))
            {
                GameFrameEntry.GetModule<UIModule>().Show<SelectAutoTypeUI>().SetData(data.id);
            }
        }

        public void Click()
        {
            // Ignored while the level-up panel is open; OnMouseDown handles that case.
            if (!levelUpShow)
            {
                switch (data.stallState)
                {
                    case StallState.Selected:
                        GainProfit();
                        break;
                    case StallState.UnSelected:
                        OpenCarTypeUI();
                        ControlBase<GuideSystem>.I.SendClickTarget(gameObject);
                        break;
                }
            }
        }

        /// <summary>
        /// 数据更新；
        /// </summary>
        /// <param name="_Data"></param>
        public void RefreshData(StallItemData _Data)
        {
            data = _Data;
            view.Refresh(data);
        }

        /// <summary>
        /// 实现鼠标抬起事件
        /// </summary>
        void OnMouseUp()
        {
            // Releasing resets both hold timers, so the next hold waits the full T1 again.
            timerT2 = 0;
            timerT1 = 0;
            Click();
        }

        /// <summary>
        /// 实现鼠标悬停事件;
        /// </summary>
        void OnMouseOver()
        {
            // Runs only while at least one touch is down. Example with T1 = 0.5 and T2 = 0.1
            // during level-up: after half a second of holding, a level-up fires about every tenth
            // of a second.
            if (Input.touchCount != 0)
            {
                if (!levelUpShow)
                {
                    if (!collect)
                    {
                        switch (data.stallState)
                        {
                            case StallState.Selected:
                                GainProfit();
                                collect = true;
                                break;
                        }
                    }
                }
                else
                {
                
                    if (timerT1 < T1)
                    {
                        timerT1 += Time.deltaTime;
                    }
                    else
                    {
                        timerT2 += Time.deltaTime;
                        if (timerT2 >= T2)
                        {
                            timerT2 = 0;
                            view.LevelUp();
                        }
                    }
                }
            }
        }

        private void OnMouseDown()
        {
            if (levelUpShow)
            {
                view.LevelUp();
            }
            else
            {
                if (data.stallState == StallState.UnSelected)
                {
                    OpenCarTypeUI();
                    ControlBase<GuideSystem>.I.SendClickTarget(gameObject);
                }
                
            }
        }

        //鼠标指针离开控制框时触发
        void OnMouseExit()
        {
            // Leaving resets the repeat timer and lets the next touch collect again. timerT1 is
            // reset only in OnMouseUp.
            timerT2 = 0;
            collect = false;
        }
        
        public void AddupOnceMoney(float T = 1)
        {
            // Adds money through the shared StallGroup manager by this stall's id, with T
            // defaulting to 1, then updates the view.
            ControlBase<StallGroup>.I.stallMgr.AddUpOnceMoney(data.id,T);
            view.AddupMoney(data);
        }

        public void AddUpMoneyByBig(System.Numerics.BigInteger money)
        {
            ControlBase<StallGroup>.I.stallMgr.AddUpMoneyByBig(data.id, money);
            view.AddupMoney(data);
        }

        private void OnDestroy()
        {
            if(data.collectState == StallCollectionStatu.Once)
            {
                // A stall torn down during one-shot collection is saved back as Idle.
                data.collectState = StallCollectionStatu.Idle;
                DataManagerPool.Instance.GetModel<StallManager>().SetStallItemDataByData(data);
            }
            if (data != null)
            {
                MsgDispatcher.RemoveEventListener("StallLevelUp"+data.id,StallLevelUp);
                // Its state machine goes with it, so it no longer runs on the destroyed stall.
                if (m_FsmManager != null && m_FsmManager.HasFsm<IStallCollect>("stall"+data.id))
                {
                    m_FsmManager.DestroyFsm<IStallCollect>("stall"+data.id);
                }
            }
            MsgDispatcher.RemoveEventListener("RefreshMoney",RefreshMoney);
            MsgDispatcher.RemoveEventListener("StallLevelUpUIOpen",StallLevelUpUIOpen);
            MsgDispatcher.RemoveEventListener("StallLevelUpUIClose",StallLevelUpUIClose);
            view.OnDispose();
        }

        public void Dispose()
        {
            view.OnDispose();
            // Plays the Sweep effect on the UIWindow sorting layer, parented to this transform,
            // for any stall that is not UnSelected.
            if (data.stallState != StallState.UnSelected)
            {
                GameFrameEntry.GetModule<EffectModule>().Show(EffectDefine.Sweep,Vector3.zero,transform,SortingLayer.NameToID("UIWindow"),4);
            }
        }
    }
}
