/*
 * Controller for the port's advertising cooldown, whose remaining seconds live in PortData.CDTime
 * inside PortManager. OnInit zeroes the buff time and takes the offline time since the last save
 * off the cooldown, and GamePause does the same across a pause and resume. While portCD is true,
 * Updata drives CalPortCD, which takes one second off CDTime for every second accumulated,
 * broadcasts the result and sends "Port_Ready" at zero. Message listeners restart the cooldown at
 * T2, clear it for an ad, and after buff removal swap the utility UI for the harbour earnings UI.
 */
using DG.Tweening;
using GameFramework;
using Proj_CarFactory.Buff;
using Proj_CarFactory.UI.MainMenu;
using UnityEngine;

namespace Proj_CarFactory.Port
{
    /// <summary>
    /// 港口系统管理
    /// </summary>
    public class PortControl: ControlBase<PortControl>,IControl
    {
        private PortManager portMgr = null;

        /// <summary>
        /// Holds the timestamp while paused and, after resume, the number of seconds the pause
        /// lasted.
        /// </summary>
        int saveTime = 0;

        //港口CD中
        public bool portCD = false;
        //计时器
        float timer = 0;

        /// <summary>
        /// Seconds accumulated toward the next one-second decrement.
        /// </summary>
        float secondTimer = 0;

        public bool ActiveUpdate { get; set; }

        //广告时间
        public float T
        {
            // T and T2 return the remaining buff and cooldown times from the saved data, not the
            // configured PortManager values of the same names.
            get => portMgr.GetData().time;
        }
        public float T2
        {
            get => portMgr.GetData().CDTime;
        }

        public void OnDispose()
        {
            MsgDispatcher.RemoveEventListener("RemoveBuff"+BuffType.Port, RemoveBuff);
            MsgDispatcher.RemoveEventListener("Port_ReadyAD", Port_ReadyAD);
            MsgDispatcher.RemoveEventListener("Port_StartCD", StartPortCD);
            MsgDispatcher.RemoveEventListener("GamePause", GamePause);
        }

        public void OnInit()
        {
            //注册事件
            MsgDispatcher.AddEventListener("RemoveBuff" + BuffType.Port, RemoveBuff);
            MsgDispatcher.AddEventListener("Port_ReadyAD", Port_ReadyAD);
            MsgDispatcher.AddEventListener("Port_StartCD", StartPortCD);
            MsgDispatcher.AddEventListener("GamePause", GamePause);
            //加载数据
            portMgr = DataManagerPool.Instance.GetModel<PortManager>();
            PortData data =  portMgr.GetData();

            // Seconds since PortManager.OnSave last stamped saveTime.
            float doffTime = (GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt() - data.saveTime);
            portMgr.SetTime(0);
            Debug.Log(doffTime);


            // The buff time was zeroed above, so all the time offline counts against the cooldown,
            // which also runs during the buff. For example, 300 s offline leaves 1500 s of 1800 s.
            float doff = doffTime-data.time;

            // If the offline time covered the whole cooldown, it is cleared and portCD stays
            // false.
            if(doff>= portMgr.GetCDTime())
            {
                //没cd了
                portMgr.SetCDTime(0);
            }
            else
            {
                // The time left is the cooldown minus the time spent offline; for example, a 600 s
                // cooldown after 200 s away resumes counting down from 400.
                doff = portMgr.GetCDTime() - doff;
                portMgr.SetCDTime(doff);
                SetPortCD(true);
                this.timer = doff;
                this.secondTimer = 0;
            }
        }

        private void GamePause(object[] arg)
        {
            // arg[0] true is handled as pausing and false as resuming.
            bool isOpen= (bool)arg[0];
            if(isOpen)
            {
                saveTime = GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt();
            }
            else
            {
                saveTime = GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt()-saveTime;

                float havetTime = portMgr.GetCDTime();
                if (saveTime >= havetTime)
                {
                    havetTime = 0;
                }
                else
                {
                    havetTime -= saveTime;
                }
                // One second or less left counts as finished, and "Port_Ready" is sent even if
                // portCD was already false.
                if (havetTime <= 1)
                {
                    portMgr.SetCDTime(0);
                    SetPortCD(false);
                    MsgDispatcher.SendMessage("Port_Ready");
                }
                else
                {
                    portMgr.SetCDTime(havetTime);
                }
            }
        }

        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
            CalPortCD(elapseSeconds);
        }

        /// <summary>
        /// 设置CD
        /// </summary>
        public void SetPortCD(bool cd)
        {
            portCD = cd;
        }
        /// <summary>
        /// 计算CD
        /// </summary>
        private void CalPortCD(float realElapseSeconds)
        {
            if (!portCD)
            {
                return;
            }
            // After the reset, secondTimer is 0, so no decrement happens in this same call and the
            // next call returns early.
            if (portMgr.GetCDTime() <= 0)
            {
                timer = 0;
                secondTimer = 0;
                portMgr.SetCDTime(0);
                SetPortCD(false);

                MsgDispatcher.SendMessage("Port_Ready");
            }
            // Exactly one second comes off each time the accumulator reaches 1, and the
            // accumulator then starts again from 0.
            if (secondTimer >= 1)
            {
                secondTimer = 0;
                // This can go below zero, e.g. 0.5 becomes -0.5, which the check above catches on
                // the next call.
                timer = portMgr.GetCDTime()-1;
                portMgr.SetCDTime(timer);
                MsgDispatcher.SendMessage("Port_RefreshPortCDTime",timer);
            }

            // Updata passes the scaled elapseSeconds here, despite the parameter's name.
            secondTimer += realElapseSeconds;
        }

        /// <summary>
        /// Sends "Port_Active" false after closing UtilityUI, then waits two end-of-frame yields
        /// before showing HarborEarnUI.
        /// </summary>
        private async void RemoveBuff(object[] arg)
        {
            //收回UI
            GameFrameEntry.GetModule<UIModule>().Close<UtilityUI>();

            MsgDispatcher.SendMessage("Port_Active",false);

            //等待渲染
            await new WaitForEndOfFrame();

            //打开港口解锁界面
            await new WaitForEndOfFrame();
            GameFrameEntry.GetModule<UIModule>().Show<HarborEarnUI>();



        }

        private void StartPortCD(object[] arg)
        {
            StartPortCD();
        }

        private void StartPortCD()
        {
            SetPortCD(true);
            // The cooldown always restarts at the full configured T2.
            portMgr.SetCDTime(portMgr.T2);
        }


        private void Port_ReadyAD(params object[] obj)
        {
            this.timer =portMgr.T2+0.01f;

            // With CDTime at 0, the next CalPortCD call with portCD true sends "Port_Ready".
            portMgr.SetCDTime(0);
        }

        public void ShowPort()
        {
            // The harbour open UI is shown only when less than 0.01 s of buff time remains.
            bool isShow = DataManagerPool.Instance.GetModel<PortManager>().GetData().time < 0.01f;
            if (isShow)
            {
                GameFrameEntry.GetModule<UIModule>().Show<HarborOpenUI>();
            }
        }
    }
}
