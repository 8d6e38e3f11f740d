/*
 * Runs the sell feature: on init it resumes the sell boost, then handles requests to hire
 * salespeople or managers and exposes the current rates. The remaining boost carries across
 * sessions by subtracting the time passed since the last save. Any remainder is handed to the buff
 * system, which then counts it down through SellBuffOwner.
 */
namespace Proj_CarFactory.Sell
{
    using Buff;
    using GameFramework;
    using UnityEngine;

    public class SellControl : ControlBase<SellControl>, IControl
    {
        private SellManager sellMgr;
        public bool ActiveUpdate
        {
            get; set;
        }

        public float foreverRate { get { return sellMgr.foreverRate; } }
        public float tempRate { get { return sellMgr.tempRate; } }

        public int sellNr1 { get { return sellMgr.sellNr1; } }
        public int sellNr2 { get { return sellMgr.sellNr2; } }
        /// <summary>
        /// Manager places still free, meaning the cap sellNr1 minus managers already hired.
        /// </summary>
        public int ReachNumber { get { return sellMgr.sellNr1 - sellMgr.GetSellData().salesManager.Count; } }

        public void OnDispose()
        {
            MsgDispatcher.RemoveEventListener("AddSalesPersonRequest", AddSalesPersonRequest);
            MsgDispatcher.RemoveEventListener("AddSalesManagerRequest", AddSalesManagerRequest);
        }

        public void OnInit()
        {
            sellMgr = DataManagerPool.Instance.GetModel<SellManager>();

            var data = sellMgr.GetSellData();
            // Time passed since the last save, in GetNowTimeInt units, measured from the stamp
            // written by OnSave.
            var offsetTime = GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt() - data.saveTime;
            if (offsetTime >= data.time)
            {
                sellMgr.ResetSalesPerson();
                sellMgr.SetTime(0);
            }
            else
            {
                // Example: 100 saved with 30 passed leaves 70 for the new buff.
                var newTime = data.time - offsetTime;
                // The stored time is zeroed and re-added through AddBuff, so the buff drives the
                // countdown from here on.
                sellMgr.SetTime(0);
                MsgDispatcher.SendMessage("AddBuff", BuffType.SellTime, newTime);
            }

            MsgDispatcher.AddEventListener("AddSalesPersonRequest", AddSalesPersonRequest);
            MsgDispatcher.AddEventListener("AddSalesManagerRequest", AddSalesManagerRequest);
        }

        public void Updata(float elapseSeconds, float realElapseSeconds)
        {

        }

        private void AddSalesPersonRequest(object[] arg)
        {
            var index = System.Convert.ToInt32(arg[0]);
            sellMgr.AddSalesPerson(index);
            MsgDispatcher.SendMessage("Sell_RefreshSellRate", index, SellPeopleType.SellStaff);
            GlobaDataManager.ReshStallMultiple();
        }

        private void AddSalesManagerRequest(object[] arg)
        {
            var index = System.Convert.ToInt32(arg[0]);
            sellMgr.AddSalesManager(index);
            MsgDispatcher.SendMessage("Sell_RefreshSellRate", index, SellPeopleType.SellManager);
            GlobaDataManager.ReshStallMultiple();
        }

        public float GetTempRate()
        {
            // The temporary rate counts only while more than 0.1 of boost time remains, otherwise
            // it is 0.
            if (sellMgr.GetSellData().time > 0.1f)
                return tempRate;
            else
                return 0;
        }

        public float GetForeverRate()
        {
            // Without remaining boost time this returns 1 rather than the manager-based rate.
            if (sellMgr.GetSellData().time > 0.1f)
                return foreverRate;
            else
                return 1;
        }
    }
}
