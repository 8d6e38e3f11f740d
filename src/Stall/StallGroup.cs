/*
 * Ties the Stall components in the scene to the per-stall data held by StallManager. OnInit
 * fetches the manager and subscribes the handlers to dispatcher messages. InitData needs OnInit to
 * have run first: it collects the Stall components under the "StallBase" object, numbers them from
 * 1 in child order and binds each one to the manager's data with the same id. The handlers then
 * switch car types, unlock the following stall, toggle auto-collection, reset all stalls and
 * credit offline earnings, mostly saving through the manager. Offline profit is kept in fields so
 * it is applied whichever of InitData and its message comes first, and OnDispose removes the
 * listeners OnInit added.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using GameFramework;
using Proj_CarFactory.CarType;
using Proj_CarFactory.Player;
using System.Numerics;

namespace Proj_CarFactory.Stall
{
    public class StallGroup : ControlBase<StallGroup>, IControl
    {
        /// <summary>
        /// 各Stall的管理类
        /// </summary>
        private Stall[] stallList;
        /// <summary>
        /// 各Stall的数据集合
        /// </summary>
        private Dictionary<int, StallItemData> stallDic;

        public StallManager stallMgr;
        /// <summary>
        /// 各Stall上的Stall对象
        /// </summary>
        public Dictionary<int, Stall> stallMonoDic { get; private set; }
        /// <summary>
        /// 是否激活各车场状态更新
        /// </summary>
        public bool ActiveUpdate { get; set; }
        /// <summary>
        /// 当前开启车场
        /// </summary>
        public int openStallNum => stallMgr.GetOpenCarNum();
        /// <summary>
        /// 当前已解锁车场
        /// </summary>
        public int unlockStallNum => stallMgr.GetUnLockCarNum();

        /// <summary>
        /// Count held in the manager's saved data; the "ClearCollectTimes" message sets it back to
        /// 0.
        /// </summary>
        public int CollectTimes => stallMgr.GetCollectTimes();

        /// <summary>
        /// Per-second output summed over stalls in the Loop collect state, scaled by 1.
        /// </summary>
        public BigInteger efficient => stallMgr.GetProductSpeedWhole();

        /// <summary>
        /// 获取车的级别,没有则返回0
        /// </summary>
        /// <param name="stallid">车场ID</param>
        /// <returns>车等级</returns>
        public int GetCarLevel(int stallid)
        {
            var data = stallMgr.GetStallItemDataById(stallid);
            // An unknown id and a stall that is not in the Selected state both give level 0.
            if (data == null || data.stallState != StallState.Selected)
            {
                return 0;
            }
            return data.level;
        }
        public void OnInit()
        {
            ActiveUpdate = false;
            // The manager is fetched before any listener is added, since every handler works
            // through stallMgr.
            stallMgr = DataManagerPool.Instance.GetModel<StallManager>();

            MsgDispatcher.AddEventListener(nameof(ChooseCarType), ChooseCarType);
            MsgDispatcher.AddEventListener(nameof(HoldCarShowResponse),HoldCarShowResponse);
            MsgDispatcher.AddEventListener("Research_ParkingLv", Research_ParkingLv);
            MsgDispatcher.AddEventListener("Research_AutoProduce", Research_AutoProduce);
            MsgDispatcher.AddEventListener("OfflineProfit_StallGet", OfflineProfit_StallGet);
            MsgDispatcher.AddEventListener("CarTypeQualityLevelUp", CarTypeQualityLevelUp);
            MsgDispatcher.AddEventListener("ClearCollectTimes", ClearCollectTimes);
            MsgDispatcher.AddEventListener("Globa_RefreshStallAddUpCacheMoney", RefreshStallAddUpCacheMoney);
            // Both messages only drop the cached per-stall payouts, so the next payout is
            // recomputed with current rates.
            MsgDispatcher.AddEventListener("RefreshMarkeyValue", RefreshStallAddUpCacheMoney);

        }

        private void ClearCollectTimes(object[] arg)
        {
            stallMgr.ClearCollectTimes();
        }

        private void CarTypeQualityLevelUp(object[] arg)
        {
            CarTypeItemData itemData = arg[0] as CarTypeItemData;
            CarTypeConfig carTypeConfig = ConfigMgr.Instance.dicCarType[itemData.carId];
            // The stall is found through the car type's configured stallId, and its effect
            // refreshes only when that stall currently holds this car.
            if (stallMgr.GetStallItemDataById(carTypeConfig.stallId).carTypeId == itemData.carId)
            {
                // An id with no view leaves stall null, and the ?. call then skips the refresh.
                stallMonoDic.TryGetValue(carTypeConfig.stallId, out Stall stall);
                stall?.RefreshEffect();
            }
        }

        void RefreshStallAddUpCacheMoney(object[] arg)
        {
            RemoveAddUpCacheMoney();
        }

        public void RemoveAddUpCacheMoney(int id)
        {

        }


        public void RemoveAddUpCacheMoney()
        {
            stallMgr.RemoveAddUpCacheMoney();
        }

        public void InitData()
        {
            // GetComponentsInChildren returns the components in hierarchy order, and that order
            // decides the ids given below.
            var stalls = GameObject.Find("StallBase").GetComponentsInChildren<Stall>();

            // The manager's own dictionary, not a copy; it is fetched again after a reset in
            // HoldCarShowResponse.
            stallDic = stallMgr.GetStallDic();
            stallMonoDic = new Dictionary<int, Stall>();
            for (int i = 0; i < stalls.Length; i++)
            {
                // Ids start at 1, so the first child becomes stall 1, and the child order must
                // match the stall ids in the data.
                stallMonoDic.Add(i + 1, stalls[i]);
            }

            foreach (var item in stallMonoDic)
            {
                // Every view id needs an entry in the data, or the indexer throws.
                item.Value.InitData(stallDic[item.Key]);
            }

            // Offline profit that arrived before the views existed is credited here.
            if (stallOfflineProfit != null && stallOfflineProfit.Count != 0)
            {
                AddOfflinePorfit();
            }
        }

        private void HoldCarShowResponse(object[] arg)
        {
            // The manager rebuilds its default data first, and each view is then disposed and
            // rebound to the fresh item of its id.
            stallMgr.ClearStall();
            stallDic.Clear();
            stallDic = stallMgr.GetStallDic();
            foreach (var item in stallMonoDic)
            {
                item.Value.Dispose();
                item.Value.InitData(stallDic[item.Key]);
            }
            // Sent only after every stall has been reset.
            MsgDispatcher.SendMessage("Module_Open");
        }

        private void ChooseCarType(object[] arg)
        {
            CarTypeItemData itemData = arg[0] as CarTypeItemData;
            stallMonoDic[ConfigMgr.Instance.dicCarType[itemData.carId].stallId].ChangeCarType(ConfigMgr.Instance.dicCarType[itemData.carId]);
            // Choosing a car for stall n unlocks stall n + 1; the last stall has no successor,
            // which ContainsKey guards.
            int unlockid = ConfigMgr.Instance.dicCarType[itemData.carId].stallId + 1;
            if (stallMonoDic.ContainsKey(unlockid))
            {
                stallMonoDic[unlockid].Unlock();
            }
            stallMgr.OnSave();
        }
        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
        }

        private void Research_ParkingLv(object[] arg)
        {
            int stallId = Convert.ToInt32(arg[0]); // 车场id
            int addlevel = Convert.ToInt32(arg[1]);
            // Levels without refreshing the stall view; the research already paid for them.
            DataManagerPool.Instance.GetModel<StallManager>().LevelUp(stallId, addlevel,false,false);
        }

        private void Research_AutoProduce(object[] arg)
        {
            int stallId = Convert.ToInt32(arg[0]); // 车场id
            // Throws if the id has no view in stallMonoDic.
            stallMonoDic[stallId].ChangeAutoCollect();
            stallMgr.OnSave();
        }

        public void OnDispose()
        {
            MsgDispatcher.RemoveEventListener(nameof(ChooseCarType), ChooseCarType);
            MsgDispatcher.RemoveEventListener(nameof(HoldCarShowResponse), HoldCarShowResponse);
            MsgDispatcher.RemoveEventListener("Research_ParkingLv", Research_ParkingLv);
            MsgDispatcher.RemoveEventListener("Research_AutoProduce", Research_AutoProduce);
            MsgDispatcher.RemoveEventListener("OfflineProfit_StallGet", OfflineProfit_StallGet);
            MsgDispatcher.RemoveEventListener("CarTypeQualityLevelUp", CarTypeQualityLevelUp);
            MsgDispatcher.RemoveEventListener("ClearCollectTimes", ClearCollectTimes);
            MsgDispatcher.RemoveEventListener("Globa_RefreshStallAddUpCacheMoney", RefreshStallAddUpCacheMoney);
            MsgDispatcher.RemoveEventListener("RefreshMarkeyValue", RefreshStallAddUpCacheMoney);
        }
        public StallState GetStallState(int stallId)
        {
            return stallMgr.GetStallState(stallId);
        }

        #region 离线收益

        private Dictionary<int, BigInteger> stallOfflineProfit;
        private bool isMultiple;


        void AddOfflinePorfit()
        {
            // Ids are walked from 1 up to the number of entries, and the walk stops at the first
            // stall not in the Selected state. With three entries and stall 2 unselected, only
            // stall 1 is credited, even if stall 3 is selected.
            for (int i = 1; i <= stallOfflineProfit.Count; i++)
            {
                if (stallMonoDic[i].data.stallState==StallState.Selected)
                {
                    // With isMultiple set, each amount is multiplied by the offline multiple of
                    // OfflineControl before it is added.
                    stallMonoDic[i].AddUpMoneyByBig(isMultiple ? stallOfflineProfit[i] * OfflineControl.I.offlineMultiple : stallOfflineProfit[i]);
                    continue;
                }
                else
                {
                    break;
                }
            }
        }

        public void OfflineProfit_StallGet(params object[] obj)
        {
            // The first argument maps stall id to earned amount; the second must be a bool, or the
            // cast throws.
            stallOfflineProfit = obj[0] as Dictionary<int, BigInteger>;
            isMultiple = (bool)obj[1];
            // Without views yet, InitData credits the stored profit later.
            if (stallMonoDic!=null&& stallMonoDic.Count!=0)
            {
                AddOfflinePorfit();
            }
        }
        #endregion

        /// <summary>
        /// The summed per-second output is multiplied by time, so time 60 gives the output of one
        /// minute.
        /// </summary>
        public BigInteger GetProductSpeedWhole(float time=1)
        {
            return stallMgr.GetProductSpeedWhole(time);
        }
    }
}
