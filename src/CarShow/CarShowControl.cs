/*
 * Runs the car-show countdown, kept in seconds in CarShowManager's data. OnInit starts a timer for
 * any saved countdown above zero. The timer's EveryTime callback calls ReductCD and broadcasts
 * "CarShowCD", and Complete zeroes the countdown and broadcasts "CarShowCDComplete". Three message
 * handlers reshape that timer: a hold request pays out stock and restarts a one-day countdown, a
 * reduction message shortens it, and pause/resume stops the timer and restarts it minus the time
 * spent paused. serId holds the id of the one live timer, so each restart removes the old id
 * before adding a new one.
 */
using Proj_CarFactory.CarType;
using Proj_CarFactory.Guide;
using Proj_CarFactory.Map;
using Proj_CarFactory.Player;
using System;
using System.Numerics;
using DG.Tweening;
using UnityEngine;
using GameFramework;

namespace Proj_CarFactory.CarShow
{
    public class CarShowData
    {
        public string CarShowLateStocks = "0";
        public int times;
        /// <summary>
        /// Remaining car-show wait in seconds; zero means no timer is started on init or after a
        /// hold.
        /// </summary>
        public float countDown;
        public int saveTime;
    }
    public class CarShowControl : ControlBase<CarShowControl>, IControl
    {
        /// <summary>
        /// Id of the current timer from AddUnityTimer; stays 0 until the first timer is added.
        /// </summary>
        int serId = 0;
        CarShowManager carShowMgr;
        /// <summary>
        /// While paused this holds the pause timestamp; on resume it is overwritten with the paused
        /// duration.
        /// </summary>
        int saveTime;
        public bool ActiveUpdate { get; set; }
        /// <summary>
        /// These properties read straight through to the manager fetched in OnInit, so they are
        /// only usable after OnInit has run.
        /// </summary>
        public BigInteger nextStok { get { return carShowMgr.nextStok; } }
        public BigInteger ProfitRate { get { return carShowMgr.ProfitRate; } }
        public BigInteger NextProfitRate { get { return carShowMgr.NextProfitRate; } }
        public float hintRate { get { return carShowMgr.hintRate; } }
        public void OnDispose()
        {
            MsgDispatcher.RemoveEventListener("CarShowCDReduct", CarShowCDReduct);
            MsgDispatcher.RemoveEventListener("HoldCarShowRequest", HoldCarShow);
            MsgDispatcher.RemoveEventListener("GamePause", GamePause);
        }

        public void OnInit()
        {
            carShowMgr = DataManagerPool.Instance.GetModel<CarShowManager>();
            var cd = DataManagerPool.Instance.GetModel<CarShowManager>().GetData().countDown;
            if (cd > 0)
            {
                // No timer is created when the saved countdown is zero, so nothing ticks until a
                // hold or resume restarts it.
                serId = GameFrameEntry.GetModule<TimeModule>().AddUnityTimer(cd, true, Complete, null, EveryTime);
            }
            MsgDispatcher.AddEventListener("CarShowCDReduct", CarShowCDReduct);
            MsgDispatcher.AddEventListener("HoldCarShowRequest", HoldCarShow);
            MsgDispatcher.AddEventListener("GamePause", GamePause);
        }

        private void GamePause(object[] arg)
        {
            // arg[0] is true when the game pauses and false when it resumes.
            if ((bool)arg[0])
            {
                saveTime = GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt();
                GameFrameEntry.GetModule<TimeModule>().RemoveUnityTimer(serId);
            }
            else
            {
                // Converts the stored pause timestamp into elapsed seconds, e.g. paused at 1000
                // and resumed at 1300 gives 300.
                saveTime = GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt() - saveTime;
                float cd = DataManagerPool.Instance.GetModel<CarShowManager>().GetData().countDown;
                // Clamps at zero: a countdown of 500 with 300 paused leaves 200, while 250 with
                // 300 paused leaves 0.
                cd = saveTime >= cd ? 0 : cd - saveTime;
                // One second or less left is treated as finished instead of starting a timer that
                // would end almost at once.
                if (cd <= 1)
                {
                    DataManagerPool.Instance.GetModel<CarShowManager>().SetCountDown(0);
                    MsgDispatcher.SendMessage("CarShowCDComplete");
                }
                else
                {
                    DataManagerPool.Instance.GetModel<CarShowManager>().SetCountDown(cd);
                    // The old id is removed before adding, so two timers never decrement the same
                    // countdown.
                    GameFrameEntry.GetModule<TimeModule>().RemoveUnityTimer(serId);
                    serId = GameFrameEntry.GetModule<TimeModule>().AddUnityTimer(cd, true, Complete, null, EveryTime);
                }
            }
        }

        private void HoldCarShow(object[] arg)
        {
            DataManagerPool.Instance.GetModel<CarShowManager>().AddTimes();
            // 1 * 60 * 60 * 24 is 86400 seconds, one day.
            DataManagerPool.Instance.GetModel<CarShowManager>().SetCountDown(1 * 60 * 60 * 24);

            // The payout is read before it is stored as the last stocks, so the comparison below
            // sees the previous payout.
            BigInteger nextStok = carShowMgr.nextStok;
            // A payout below the previous one is only reported as an event; the payout still goes
            // ahead.
            if (nextStok < carShowMgr.GetLastStocks())
            {
                ReportManager.ReportEvent("Day0_Autoshow_Time_Error");
                ReportManager.ReportOnceEvent("Day0_Autoshow_People_Error");
            }
            carShowMgr.SetLastStocks(nextStok);
            MsgDispatcher.SendMessageGetKey("HoldCarShowResponse");
            GlobaDataManager.InitGlobaDataManager();
            // The stock is granted after the response message, and the save on the next line
            // stores both the new countdown and the new balance.
            ControlBase<ItemsControl>.I.AddVirtualCurrency(VirtualCurrency.Stock, nextStok);
            DataManagerPool.Instance.SaveData();

            MsgDispatcher.SendMessage("Stall_ReSetStallUI");
            MsgDispatcher.SendMessage("CollectGoldZero");

            var cd = DataManagerPool.Instance.GetModel<CarShowManager>().GetData().countDown;
            // The running timer is always removed here, even if the new countdown turns out to be
            // zero.
            GameFrameEntry.GetModule<TimeModule>().RemoveUnityTimer(serId);
            if (cd > 0)
            {
                serId = GameFrameEntry.GetModule<TimeModule>().AddUnityTimer(cd, true, Complete, null, EveryTime);
            }
        }

        private void CarShowCDReduct(object[] arg)
        {
            // arg[0] is the number of seconds to cut, e.g. a countdown of 600 cut by 900 clamps to
            // 0 and completes at once.
            int time = Convert.ToInt32(arg[0]);
            var cd = DataManagerPool.Instance.GetModel<CarShowManager>().GetData().countDown;
            cd = cd > time ? cd - time : 0;
            GameFrameEntry.GetModule<TimeModule>().RemoveUnityTimer(serId);

            if (cd > 0)
            {
                DataManagerPool.Instance.GetModel<CarShowManager>().SetCountDown(cd);
                serId = GameFrameEntry.GetModule<TimeModule>().AddUnityTimer(cd, true, Complete, null, EveryTime);
            }
            else
            {
                DataManagerPool.Instance.GetModel<CarShowManager>().SetCountDown(0);
                MsgDispatcher.SendMessage("CarShowCDComplete");
            }
        }

        /// <summary>
        /// Timer finish path; the pause and reduction handlers repeat the same zero-and-broadcast
        /// step when they end the countdown themselves.
        /// </summary>
        private void Complete()
        {
            DataManagerPool.Instance.GetModel<CarShowManager>().SetCountDown(0);
            MsgDispatcher.SendMessage("CarShowCDComplete");
        }

        private void EveryTime()
        {
            DataManagerPool.Instance.GetModel<CarShowManager>().ReductCD();
            MsgDispatcher.SendMessage("CarShowCD");
        }

        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
        }
    }
}
