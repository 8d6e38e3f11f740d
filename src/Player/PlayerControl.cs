/*
 * Controller for the player's three currencies: gold and stock as BigInteger and diamonds as int,
 * all held in the PlayerManager model that OnInit fetches. AddVirtualCurrency applies a change,
 * sends a report event and sets flags that Updata polls. A gold change leads to a "RefreshMoney"
 * message at most every half second, and any change leads to a save at most once per second.
 * ConsumeVirtualCurrency checks the balance and then adds the negated amount. Listeners registered
 * in OnInit and removed in OnDispose handle three messages: one zeroes gold and stock, one stamps
 * the exit time on pause, and one reports diamonds on a new day.
 */
using DG.Tweening;
using GameFramework;
using GameFramework.Tools;
using Proj_CarFactory;
using Proj_CarFactory.Guide;
using Proj_CarFactory.UI.MainMenu;
using System;
using System.Numerics;
using UnityEngine;

namespace Proj_CarFactory.Player
{
    /// <summary>
    /// 玩家控制器
    /// </summary>
    public class PlayerControl : ControlBase<PlayerControl>, IControl
    {
        /// <summary>
        /// Set in OnInit; every balance property and method here goes through it, so OnInit must
        /// run first.
        /// </summary>
        private PlayerManager dataManager;
        BigInteger Zero = BigInteger.Zero;
        /// <summary>
        /// Set by every AddVirtualCurrency call; Updata saves the model and clears it, at most once
        /// per second.
        /// </summary>
        bool IsChangeCurrency;

        /// <summary>
        /// 可以刷新金钱
        /// </summary>
        private bool canRefreshMoneyEvent = false;
        /// <summary>
        /// Time.time of the last save, compared in Updata so that saves are at least one second
        /// apart.
        /// </summary>
        float SaveCurrencyTimer = 0;

        /// <summary>
        /// Reused scratch field for the name of the digit report event.
        /// </summary>
        string ReportDigit;

        private bool isEnough;

        /// <summary>
        /// Time.time of the last "RefreshMoney" message, so those messages are at least 0.5 s
        /// apart.
        /// </summary>
        float refreshMoneyTimer = 0f;
        /// <summary>
        /// OnInit sets this false, and while it stays false Updata does nothing except the periodic
        /// collection.
        /// </summary>
        public bool ActiveUpdate { get; set; }
        public BigInteger glods { get => dataManager.glods; }
        public BigInteger stock { get => dataManager.stock; }
        public int Diamond { get => dataManager.data.Diamond; }
        public int ExitGameTime { get => dataManager.data.gameExitTime; }


        #region 生命周期函数
        public void OnInit()
        {
            ActiveUpdate = false;
            dataManager = DataManagerPool.Instance.GetModel<PlayerManager>();
            MsgDispatcher.AddEventListener("HoldCarShowResponse", HoldCarShowResponse);
            MsgDispatcher.AddEventListener("GamePause", GamePause);
            MsgDispatcher.AddEventListener("GameEnterNewDay", GameEnterNewDay);
        }
        #endregion

        /// <summary>
        /// 增加虚拟货币
        /// </summary>
        /// <param name="virtualCurrency">虚拟货币的种类</param>
        /// <param name="BigValue">虚拟货币的值</param>
        public void AddVirtualCurrency(VirtualCurrency virtualCurrency, BigInteger BigValue, int IntValue = 0, bool ReshVirtualCurrency = true)
        {
            // Gold and stock take their amount from BigValue and ignore IntValue, while diamonds
            // take IntValue and ignore BigValue, so callers must put the amount in the matching
            // argument.
            switch (virtualCurrency)
            {
                case VirtualCurrency.Gold:
                    dataManager.glods += BigValue;
                    GuideSystem.I.SendMoney(dataManager.glods);
                    // The event name joins the fixed prefix, the enum's integer value and
                    // BigNumExtension.GetDigit of the new balance, so the name changes only when
                    // that result changes; ReportOnceEvent sends it.
                    ReportDigit = string.Format("{0}{1}_{2}", "Day0_Item_Digit_", (int)VirtualCurrency.Gold, BigNumExtension.GetDigit(dataManager.glods));
                    ReportManager.ReportOnceEvent(ReportDigit);
                    //如果增加梦想值，并且这个值大于0，则是本次获得梦想，需要上报
                    if (BigValue > BigInteger.Zero)
                    {
                        // Only positive gains add to the car-show running total, so spending,
                        // which arrives here negated from ConsumeVirtualCurrency, is left out.
                        dataManager.LastCarShowCollectGold(BigValue);
                    }
                    // Gold sends no message here and ignores ReshVirtualCurrency; Updata sends one
                    // "RefreshMoney" for any number of gold changes inside the 0.5 s window.
                    canRefreshMoneyEvent = true;
                    break;
                case VirtualCurrency.Stock:
                    dataManager.stock += BigValue;

                    // Passing false lets a caller change stock without an immediate display
                    // refresh.
                    if (ReshVirtualCurrency)
                    {
                        MsgDispatcher.SendMessageGetKey("RefreshMarkeyValue");
                    }
                    ReportDigit = string.Format("{0}{1}_{2}", "Day0_Item_Digit_", (int)VirtualCurrency.Stock, BigNumExtension.GetDigit(dataManager.stock));
                    ReportManager.ReportOnceEvent(ReportDigit);
                    break;
                case VirtualCurrency.Diamond:
                    dataManager.data.Diamond += IntValue;
                    // A negative IntValue counts as spending: ConsumeDiamond subtracts it, so the
                    // consumed total grows, e.g. -5 adds 5.
                    if (IntValue < 0)
                    {
                        dataManager.ConsumeDiamond(IntValue);
                        dataManager.ReportDiamond("Day0_Item_SumCost_3_");
                    }
                    else
                    {
                        dataManager.ReportDiamond("Day0_Item_SumGet_3_");
                    }
                    if (ReshVirtualCurrency)
                    {
                        MsgDispatcher.SendMessageGetKey("RefreshStone");
                    }
                    break;
            }
            //数值变化后需要存储
            IsChangeCurrency = true;
        }
        /// <summary>
        /// 检查虚拟货币是否够用
        /// </summary>
        public bool CheckVirtualCurrency(VirtualCurrency virtualCurrency, BigInteger Value, int IntValue = 0, bool isShowTips = false)
        {
            switch (virtualCurrency)
            {
                case VirtualCurrency.Gold:
                    isEnough = glods >= Value;
                    break;
                case VirtualCurrency.Stock:
                    isEnough = stock >= Value;
                    break;
                case VirtualCurrency.Diamond:
                    isEnough = Diamond >= IntValue;
                    break;
            }
            return isEnough;
        }
        /// <summary>
        /// 消耗虚拟货币
        /// </summary>
        /// <param name="virtualCurrency">虚拟货币类型</param>
        /// <param name="Value">虚拟货币的数值</param>
        public void ConsumeVirtualCurrency(VirtualCurrency virtualCurrency, BigInteger Value, int IntValue = 0)
        {
            // Returns silently when the balance is short, so a caller that needs to know must call
            // CheckVirtualCurrency itself.
            if (!CheckVirtualCurrency(virtualCurrency, Value, IntValue, true)) { return; }
            // Both amounts are negated so that spending follows the same path as gains; consuming
            // 5 diamonds arrives as IntValue -5.
            AddVirtualCurrency(virtualCurrency, Value * (-1), IntValue * -1);
        }
        private void HoldCarShowResponse(object[] Args)
        {
            // Gold and stock are reset to zero and diamonds are kept, then both displays are told
            // to refresh.
            dataManager.glods = Zero;
            dataManager.stock = Zero;
            MsgDispatcher.SendMessageGetKey("RefreshMoney");
            MsgDispatcher.SendMessageGetKey("RefreshMarkeyValue");
        }

        private void GamePause(object[] Args)
        {
            // Args[0] true is handled as the game pausing; the stamp goes into the model and is
            // written with its next OnSave.
            if ((bool)Args[0])
            {
                dataManager.data.gameExitTime = GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt();
            }
        }

        private void GameEnterNewDay(object[] arg)
        {
            // A new day reports the milestone of the current diamond balance.
            dataManager.ReportDiamond("Day0_Item_Mag_3_");
        }

        /// <summary>
        /// 帮助界面，点击过后下次点开不出现红点
        /// </summary>
        public void SetRedPoint()
        {
            dataManager.SetRedPoint();
        }

        /// <summary>
        /// 帮助界面，获取点击过后下次点开不出现红点
        /// </summary>
        public bool GetRedPoint()
        {
            return dataManager.GetRedPoint();
        }
        #region 生命周期
        public void OnDispose()
        {
            MsgDispatcher.RemoveEventListener("HoldCarShowResponse", HoldCarShowResponse);
            MsgDispatcher.RemoveEventListener("GamePause", GamePause);
            MsgDispatcher.RemoveEventListener("GameEnterNewDay", GameEnterNewDay);
        }

        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
            // This runs before the ActiveUpdate check, so the periodic collection happens even
            // while updates are off.
            CallGC();
            if (!ActiveUpdate) return;

            if (canRefreshMoneyEvent)
            {
                if (Time.time - refreshMoneyTimer >= 0.5f)
                {
                    refreshMoneyTimer = Time.time;
                    canRefreshMoneyEvent = false;
                    MsgDispatcher.SendMessageGetKey("RefreshMoney");
                }
            }

            if (!IsChangeCurrency) { return; }
            // Changes made inside the one-second window stay flagged and are saved together in the
            // first frame after the window ends.
            if (Time.time - SaveCurrencyTimer >= 1)
            {
                SaveCurrencyTimer = Time.time;//重置时间
                dataManager.OnSave();
                IsChangeCurrency = false;//重置获取
            }
        }

        /// <summary>
        /// Time.time of the last forced collection.
        /// </summary>
        float Gctime = 0;

        void CallGC()
        {
            // Forces a full GC.Collect once every 5 seconds of game time.
            if (Time.time - Gctime >= 5)
            {
                Gctime = Time.time;
                GC.Collect();
            }
           
        }
        #endregion
    }
}
