/*
 * Picks the reward pool for a play function according to today's day of the week.
 */
using System;
using System.Collections.Generic;
using GameFramework;

namespace Proj_CarFactory
{
    /// <summary>
    /// 重构的广告功能，目前是入口奖励
    /// </summary>

    public class PlayFuncControl : ControlBase<PlayFuncControl>, IControl
    {
        public bool ActiveUpdate { get; set; }
        public void OnDispose()
        {
        }

        public void OnInit()
        {
        }

        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
        }

        public Dictionary<int, RewardConfig> GetRewardPool(PlayFunc func)
        {
            // DayOfWeek runs from Sunday as 0 to Saturday as 6 on the local date, so rewardPool
            // needs seven entries, starting with Sunday.
            int index = (int)DateTime.Today.DayOfWeek;
            //玩法功能对应奖池
            int poolId = ConfigMgr.Instance.dicPlayFunction[(int)func].rewardPool[index];
            return ConfigMgr.Instance.rewardDic[poolId];
        }
    }
}
