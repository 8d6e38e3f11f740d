using System;
using System.Numerics;
using GameFramework;
using GameFramework.Tools;

namespace Proj_CarFactory.TaskSystem
{
    /// <summary>
    /// Save data of the task chain: the current task id (0 = none yet) and its TaskState.
    /// </summary>
    public class TaskJsonData
    {
        public int id;
        public int state;
    }

    /// <summary>
    /// One task of TaskConfig. Progress is read from the game statistic that TaskTypeDefineConfig
    /// names for its eTask: counters (ids below 1000) count from the task's start, live values are
    /// read with args1. Stock tasks compare the stock with args3; StallLV tasks the level of stall
    /// args1 with args2; OpenStall, ResearchState and Guide tasks (0/1 values) aim at 1; the rest
    /// aim at args1.
    /// </summary>
    public class TaskData
    {
        public int id;
        public ETask eTask;
        public TaskState taskState;
        public int progress;
        public int TargetInt;
        public BigInteger TargetBigNum;
        public int RewardId;
        public int RewardInt;
        public BigInteger RewardBigNum;

        private readonly TaskConfig config;
        private readonly StatisticsEvent statistics;

        public string Des => config.des.Value;

        public TaskData(TaskConfig _config, TaskState state)
        {
            config = _config;
            id = config.id;
            eTask = (ETask)config.eTask;
            taskState = state;
            statistics = (StatisticsEvent)ConfigMgr.Instance.dicTaskTypeDefine[config.eTask].statisticsEvent;
            switch (eTask)
            {
                case ETask.StallLV: TargetInt = config.args2; break;
                case ETask.OpenStall:
                case ETask.ResearchState:
                case ETask.Guide: TargetInt = 1; break;
                default: TargetInt = config.args1; break;
            }
            TargetBigNum = config.args3.GetPowByString();
            RewardId = config.rewardID;
            RewardInt = config.rewardInt;
            RewardBigNum = config.rewardBigNum.GetPowByString();
        }

        /// <summary>
        /// Starts counting: a counter statistic is set back to 0.
        /// </summary>
        public void Activate()
        {
            if ((int)statistics < 1000)
            {
                statistics.ResetEventCount();
            }
        }

        /// <summary>
        /// Updates progress; true only when the task has just been done (Active → Over).
        /// </summary>
        public bool CheckTask()
        {
            if (taskState != TaskState.Active)
            {
                return false;
            }
            object value = (int)statistics < 1000 ? statistics.EventCount() : statistics.GameValue(config.args1);
            bool done;
            if (value is BigInteger big)
            {
                done = big >= TargetBigNum;
            }
            else
            {
                progress = Convert.ToInt32(value);
                done = progress >= TargetInt;
            }
            if (done)
            {
                taskState = TaskState.Over;
            }
            return done;
        }

        public void CloseTask()
        {
            taskState = TaskState.Close;
        }
    }

    /// <summary>
    /// Keeps the current task of the chain: the first is the row with preID 0, the next the row
    /// whose preID is the closed task's id; none left → no current task.
    /// </summary>
    [ModelRegister("Proj_CarFactory")]
    public class TaskManager : DataManagerBase
    {
        private TaskJsonData data;
        public TaskData currActiveTask;

        public override void OnInit()
        {
            data = Json.ToObject<TaskJsonData>(ReadLocalData()) ?? new TaskJsonData();
            if (data.state != (int)TaskState.Close && ConfigMgr.Instance.dicTask.TryGetValue(data.id, out TaskConfig config))
            {
                currActiveTask = new TaskData(config, (TaskState)data.state);
            }
        }

        public override void OnSave()
        {
            if (currActiveTask != null)
            {
                data.id = currActiveTask.id;
                data.state = (int)currActiveTask.taskState;
            }
            SaveLocalData(Json.ToJson(data));
        }

        /// <summary>
        /// Starts the first task, or the next one once the current task is closed.
        /// </summary>
        public void CheckActiveTask()
        {
            if (currActiveTask != null)
            {
                if (currActiveTask.taskState != TaskState.Close)
                {
                    return;
                }
                data.id = currActiveTask.id;
                data.state = (int)TaskState.Close;
            }
            currActiveTask = null;
            foreach (TaskConfig config in ConfigMgr.Instance.dicTask.Values)
            {
                if (config.preID == data.id)
                {
                    currActiveTask = new TaskData(config, TaskState.Active);
                    currActiveTask.Activate();
                    break;
                }
            }
        }
    }
}
