/*
 * Drives the current task. After StartTaskSystem, Updata checks the active task's progress at most
 * once a second and refreshes the task UI when it finishes. ReceiveTaskReward pays out a finished
 * task, shows the reward popup, then asks TaskManager for the next task and saves. A market-value
 * message also refreshes the UI while a stock task is active.
 */
namespace Proj_CarFactory.TaskSystem
{
    using GameFramework;
    using Items;
    using System.Collections.Generic;
    using UI.MainMenu;
    using UnityEngine;

    public class TaskSystemControl : ControlBase<TaskSystemControl>, IControl
    {
        private TaskManager dataManager;

        private float nextCheckTime = 0;//每周期检查一次进度

        public bool ActiveUpdate { get; set; }
        public TaskData ActiveTask { get { return dataManager.currActiveTask; } }

        public void OnInit()
        {
            // Progress checks stay off until StartTaskSystem is called.
            ActiveUpdate = false;

            dataManager = DataManagerPool.Instance.GetModel<TaskManager>();
            MsgDispatcher.AddEventListener("RefreshMarkeyValue", RefreshMarkeyValue);
        }

        public void StartTaskSystem()
        {
            dataManager.CheckActiveTask();
            ActiveUpdate = true;
        }

        /// <summary>
        /// 领取任务奖励
        /// </summary>
        public void ReceiveTaskReward()
        {
            // Only a task in the Over state is rewarded; for any other state its progress is
            // logged and nothing is paid.
            if (ActiveTask == null) return;
            if (ActiveTask.taskState != TaskState.Over)
            {
                Debug.Log(string.Format("任务[{0}]还没有完成。当前进度[{1}] 目标进度[{2}]", ActiveTask.id, ActiveTask.progress, ActiveTask.TargetInt));
                return;
            }
            ActiveTask.CloseTask();
            ReportManager.ReportEvent($"Day0_Task_Progress_{ActiveTask.id}", 0, false);//任务完成

            List<RewardItemData> dataList = new List<RewardItemData>();
            // Gold and stock rewards are shown with the big-number amount, and other items with
            // the integer amount.
            dataList.Add(new RewardItemData(ActiveTask.RewardId,
                ActiveTask.RewardId == ItemConst.golds || ActiveTask.RewardId == ItemConst.stocks ? ActiveTask.RewardBigNum : ActiveTask.RewardInt));

            // Both amounts are passed, and the currency cast from RewardId selects which one is
            // used.
            ItemsControl.I.AddVirtualCurrency((VirtualCurrency)ActiveTask.RewardId, ActiveTask.RewardBigNum, ActiveTask.RewardInt, false);//增加虚拟货币

            GameFrameEntry.GetModule<UIModule>().Show<PubRewardPopUI>(dataList, PlayFunc.TaskSystem);//展示奖励物品

            // ActiveTask reads through the manager, so after this call it names the next task. The
            // reward steps above therefore have to run first.
            dataManager.CheckActiveTask();
            dataManager.OnSave();
            MsgDispatcher.SendMessage("ClearCollectTimes");
            MsgDispatcher.SendMessage("Logic_TaskReshUI");
        }

        private void RefreshMarkeyValue(object[] Args)
        {
            if (ActiveTask != null && ActiveTask.eTask == ETask.Stock && ActiveTask.taskState == TaskState.Active)
                MsgDispatcher.SendMessage("Logic_TaskReshUI");
        }

        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
            if (!ActiveUpdate) return;
            if (ActiveTask == null || ActiveTask.taskState != TaskState.Active) return;
            // Time.time starts at zero and nextCheckTime at zero, so the first check runs on the first
            // update after start.
            if (Time.time > nextCheckTime)
            {
                // Limits CheckTask to once per second of game time.
                nextCheckTime = Time.time + 1; //距离下次执行时间  1秒
                if (ActiveTask.CheckTask())
                {
                    CLog.Log($"任务完成[{ActiveTask.id}]");
                    MsgDispatcher.SendMessage("Logic_TaskReshUI");
                }
            }
        }

        public void OnDispose()
        {
            dataManager = null;
            MsgDispatcher.RemoveEventListener("RefreshMarkeyValue", RefreshMarkeyValue);
        }
    }
}
