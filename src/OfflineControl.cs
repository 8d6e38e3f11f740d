/*
 * Settles offline earnings when the game starts or resumes. It takes the last exit time and the
 * current time, and if more than 10 seconds passed it computes each stall's gain from that stall's
 * production speed and stores it in stallOffline. Long gaps open OfflineEarnUI with the total;
 * shorter ones send the gains to the stalls at once. OfflineProfit_SendToStall is also an event
 * listener that broadcasts the dictionary with an ad flag. OnInit registers the listeners and
 * OnDispose removes them, so OnInit must run before any check.
 */
using System.Collections.Generic;
using System.Numerics;
using GameFramework;
using Proj_CarFactory.Player;
using Proj_CarFactory.Stall;
using Proj_CarFactory.UI.MainMenu;

namespace Proj_CarFactory
{
    public class OfflineControl : ControlBase<OfflineControl>, IControl
    {
        /// <summary>
        /// 离线倍率
        /// </summary>
        public int offlineMultiple;

        /// <summary>
        /// 离线时间阀值 用来区分奖励界面
        /// </summary>
        private int offlineTimeConst;

        /// <summary>
        /// 离线收益储存字典
        /// </summary>
        public Dictionary<int, BigInteger> stallOffline;


        /// <summary>
        /// 离线时长上报档位
        /// </summary>
        private int ReportValue = 0;

        public bool ActiveUpdate { get; set; }

        public void OnInit()
        {
            stallOffline = new Dictionary<int, BigInteger>();

            offlineMultiple = ConfigMgr.Instance.settingConfig.offlineMultiple;

            offlineTimeConst = ConfigMgr.Instance.settingConfig.offlineTime;

            MsgDispatcher.AddEventListener("OfflineProfit_SendToStall", OfflineProfit_SendToStall);
            MsgDispatcher.AddEventListener("GamePause", GamePause);
        }

        public void EnterGameCheckOffline()
        {
            int lastTime = ControlBase<PlayerControl>.I.ExitGameTime;
            // 0 means no exit time was recorded, so there is nothing to settle.
            if (lastTime == 0)
            {
                return;
            }
            int nowTime = GameFramework.GameFrameEntry.GetModule<GameFramework.TimeModule>().GetNowTimeInt();
            CheckOffLine(lastTime, nowTime);
        }

        private void GamePause(object[] Args)
        {
            // Args[0] must be a bool; only a resume (false) triggers a check.
            bool isPause = (bool)Args[0];
            if (!isPause)
            {
                EnterGameCheckOffline();
            }
        }

        /// <summary>
        /// 进入游戏结算离线收益 有至少10秒方可弹出离线收益
        /// </summary>
        /// <param name="StartTime"></param> 离线开始时间
        /// <param name="EndTime"></param> 离线结束时间
        private void CheckOffLine(int StartTime, int EndTime)
        {           
            float OffLineTime = EndTime - StartTime;
            BigInteger AllOfflineGain = new BigInteger();
            // The test is strict, so a gap of exactly 10 seconds pays nothing.
            if (OffLineTime > 10)
            {
                // Clearing first is required because Dictionary.Add throws on a key that is
                // already present.
                stallOffline.Clear();
                ReportOfflineTimes(OffLineTime);
                CLog.Log("StartTime:"+ StartTime+"EndTime:"+EndTime+"OffLineTime:"+ OffLineTime);
                for (int i = 0; i < 9; i++)
                {
                    BigInteger offlineGain = CalculateOfflineGain(i + 1, StartTime, EndTime);
                    AllOfflineGain += offlineGain;
                    stallOffline.Add(i + 1, offlineGain);
                }
                CLog.Log("离线总收益:"+ AllOfflineGain);

                // With a zero total, neither the UI nor the stall message is sent.
                if (AllOfflineGain == 0)
                    return;

                // With a threshold of 3600, a 2-hour gap opens the UI and a 30-minute gap pays out
                // directly.
                if (OffLineTime >= offlineTimeConst)
                {
                    GameFramework.GameFrameEntry.GetModule<GameFramework.UIModule>().Show<OfflineEarnUI>(OffLineTime, AllOfflineGain);
                }
                else
                {
                    // Passing false skips the ad report, and the stalls receive the gains without
                    // the ad flag.
                    OfflineProfit_SendToStall(false);
                }
            }
        }

        /// <summary>
        /// 按离线时长(小时)设置上报档位
        /// </summary>
        /// <param name="OfflineTimes">离线时长,单位秒</param>
        void ReportOfflineTimes(float OfflineTimes)
        {
            // 5400 seconds gives 1.5 hours, which falls in band 3.
            float hours = OfflineTimes / 3600;

            // Band 1 is the default for any value no range below matches, such as zero or less;
            // each range includes its upper bound, so exactly 1 hour gives band 2.
            ReportValue = 1;
            if (hours > 0 && hours <= 0.5f)//半小时
            {
                ReportValue = 1; return;
            }

            if (hours > 0.5f && hours <= 1f)//1小时
            {
                ReportValue = 2; return;
            }

            if (hours > 1f && hours <= 2f)//2小时
            {
                ReportValue = 3; return;
            }

            if (hours > 2f && hours <= 3f)//3小时
            {
                ReportValue = 4; return;
            }

            if (hours > 3 && hours <= 6f)//6小时
            {
                ReportValue = 5; return;
            }

            if (hours > 6 && hours <= 12f)//12小时
            {
                ReportValue = 6; return;
            }

            if (hours > 12 && hours <= 24f)//24小时
            {
                ReportValue = 7; return;
            }

            if (hours > 24 && hours <= 48f)//48小时
            {
                ReportValue = 8; return;
            }

            if (hours > 48 && hours <= 72f)//72小时
            {
                ReportValue = 9; return;
            }

            if (hours > 72)
            {
                ReportValue = 10; return;
            }
        }

        public void OfflineProfit_SendToStall(params object[] obj)
        {
            // obj[0] must be a bool, both when called directly and when raised as the
            // OfflineProfit_SendToStall event.
            bool IsUseAD = (bool)obj[0];
            if (IsUseAD)
            {
                // The band is appended to the key, so band 3 reports Day0_Offline_Click_OffLine3
                // with count 0 and no day prefix.
                ReportManager.ReportEvent(ReportKey.Day0_Offline_Click_OffLineN+ ReportValue,0,false) ;
            }
            // The dictionary itself is sent, so a later check that clears it also changes what
            // listeners hold.
            MsgDispatcher.SendMessage("OfflineProfit_StallGet", stallOffline, IsUseAD);
        }

        BigInteger CalculateOfflineGain(int stallID,  int StartTime, int EndTime, params GameFramework.OfflineAdd[] offlineAddList)
        {
            BigInteger currProgressSpeed = DataManagerPool.Instance.GetModel<StallManager>().GetProductSpeed(stallID);

            // A stall with zero speed returns zero without calling OfflineGain or logging.
            if (currProgressSpeed == BigInteger.Zero)
            {
                return currProgressSpeed;
            }

            // CheckOffLine passes no extra arguments, so offlineAddList is empty for those calls.
            BigInteger offlineGain = BigNumExtension.OfflineGain(StartTime, EndTime, currProgressSpeed, offlineAddList);
            CLog.Log(string.Format("车位ID[{0}] 产能速度[{1}] 离线收益[{2}]", stallID, currProgressSpeed, offlineGain));
            return offlineGain;
        }

        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
        }

        public void OnDispose()
        {
            MsgDispatcher.RemoveEventListener("OfflineProfit_SendToStall", OfflineProfit_SendToStall);
            MsgDispatcher.RemoveEventListener("GamePause", GamePause);
        }
    }
}
