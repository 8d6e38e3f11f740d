/*
 * Controller that buys research entries, whose tables are held by ResearchManager. Both public
 * completion methods set a spending budget in AllCost from a game statistic. They then hand
 * candidates to the private CompleteResearch, which takes items in list order until the budget or
 * the diamond balance runs out, applies each item's effect, refreshes the active lists and charges
 * the player once for the total. The one-click path repeats for up to six passes while each pass
 * buys something, and it refuses diamonds. Listeners reset research on the car-show message and
 * recheck the active lists when a stall changes its car type.
 */
using DG.Tweening;
using GameFramework;
using GameFramework.Tools;
using Proj_CarFactory;
using Proj_CarFactory.Items;
using Proj_CarFactory.Player;
using Proj_CarFactory.Stall;
using Proj_CarFactory.UI.MainMenu;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;

namespace Proj_CarFactory.Research
{
    /// <summary>
    /// 研究控制器
    /// </summary>
    public class ResearchControl : ControlBase<ResearchControl>, IControl
    {
        private ResearchManager dataManager;
        /// <summary>
        /// Budget for the current purchase; each pass reduces it, so all passes of one click share
        /// it.
        /// </summary>
        private BigInteger AllCost = BigInteger.Zero;
        /// <summary>
        /// Counts the passes of the current one-click run, which stops after the sixth.
        /// </summary>
        private int OnceAllResearchCount;
        /// <summary>
        /// 是否开启数据层自己的轮询
        /// </summary>
        public bool ActiveUpdate { get; set; }

        /// <summary>
        /// 获取研究通过金钱激活的所有研究
        /// </summary>
        public Dictionary<int, ResearchData> ResearchByGlod => dataManager.DicActiveResearchByGlod;
        /// <summary>
        /// 获取研究通过股票激活的所有研究
        /// </summary>
        public Dictionary<int, ResearchData> ResearchByStock => dataManager.DicActiveResearchByStock;
        /// <summary>
        /// 获取研究通过钻石激活的所有研究
        /// </summary>
        public Dictionary<int, ResearchData> ResearchByDiamond => dataManager.DicActiveResearchByDiamond;



        #region 生命周期函数
        public void OnInit()
        {
            ActiveUpdate = false;
            dataManager = DataManagerPool.Instance.GetModel<ResearchManager>();
            dataManager.AddResearchValue();

            MsgDispatcher.AddEventListener("HoldCarShowResponse", HoldCarShowResponse);
            MsgDispatcher.AddEventListener("Stall_ChooseCarTypeResponse", ChooseCarTypeResponse);
        }




        #endregion

        /// <summary>
        /// 开始研究
        /// </summary>
        public void StartResearch()
        {
            dataManager.CheckActiveActiveAllList();
        }

        /// <summary>
        /// 完成研究
        /// </summary>
        /// <param name="id">研究的ID</param>
        /// <param name="virtualCurrency">需要支出的货币种类</param>
        public void CompleteResearch(int id, VirtualCurrency virtualCurrency)
        {
            // The id must be in the active set for that currency; otherwise it logs and returns
            // without saving.
            if (!dataManager.GetActiveResearchByCurrency(virtualCurrency).ContainsKey(id))
            {
               CLog.Error($"当前的[{virtualCurrency}]激活研究集合不包含此ID[{id}]");
                return;
            }
            // A single purchase may spend the whole current stock or gold statistic; the diamond
            // branch of the batch method ignores AllCost and checks the balance instead.
            if(virtualCurrency==VirtualCurrency.Stock)
            {
                AllCost = (BigInteger)GameStatisticsExpansion.GameValue(StatisticsEvent.GameCurrStock);
            }
            else
            {
                AllCost = (BigInteger)GameStatisticsExpansion.GameValue(StatisticsEvent.GameCurrGlods);
            }
            // The single id is wrapped in a list so that it goes through the same batch path.
            List<ResearchData> list = dataManager.GetResearchData(new List<int> { id }, virtualCurrency);
            //如果更新成功
            if (CompleteResearch(list,virtualCurrency))
            {
                // Only diamond purchases send a per-id report event.
                if (virtualCurrency==VirtualCurrency.Diamond)
                {
                    ReportManager.ReportEvent("Day0_Invest_Buy_" + id, 0, false);
                }
                MsgDispatcher.SendMessage("Research_ReshActiverResearch", virtualCurrency);
            }
            // The save happens whether or not anything was bought.
            dataManager.OnSave();
        }
        /// <summary>
        /// 一键完成研究
        /// </summary>
        /// <param name="virtualCurrency">货币类型</param>
        /// <param name="IsEquals">研究类型是否等于researchType</param>
        public void ComleteAllResearch(VirtualCurrency virtualCurrency, bool IsEquals, ResearchType researchType = ResearchType.None)
        {
            OnceAllResearchCount = 0;
            // Returns before any budget, message or save.
            if (virtualCurrency==VirtualCurrency.Diamond)//钻石不能一键研究
            {
                return;
            }
            AllCost = BigInteger.Zero;
            if (virtualCurrency == VirtualCurrency.Stock)
            {
                // Stock is capped at the statistic scaled by 0.1, while gold may use its full
                // statistic.
                AllCost = ((BigInteger)GameStatisticsExpansion.GameValue(StatisticsEvent.GameCurrStock)).MulityWithFloat(0.1f);
            }
            else
            {
                AllCost = (BigInteger)GameStatisticsExpansion.GameValue(StatisticsEvent.GameCurrGlods);
            }

            OnceAllResearch(virtualCurrency, IsEquals, researchType);
           MsgDispatcher.SendMessage("Research_ReshActiverResearch", virtualCurrency);
            dataManager.OnSave();
        }
        /// <summary>
        /// 一次全部研究
        /// </summary>
        private void OnceAllResearch(VirtualCurrency virtualCurrency, bool IsEquals, ResearchType researchType = ResearchType.None)
        {

             // Counted on entry, so the first pass is 1 and the recursion stops after pass 6.
             OnceAllResearchCount++;
            Dictionary<int, ResearchData> activeResearch = dataManager.GetActiveResearchByCurrency(virtualCurrency);
          
            List<ResearchData> candidates = new List<ResearchData>();
            foreach (var item in activeResearch.Values)
            {
                // With None, every entry qualifies; otherwise IsEquals true keeps only the given
                // type and false keeps every other type.
                if (researchType == ResearchType.None || (IsEquals && item.researchType == researchType || (!IsEquals && item.researchType != researchType)))
                {
                    candidates.Add(item);
                }
            }

            // Each new pass rebuilds the candidates from the active set as refreshed by the
            // previous pass, and it stops once a pass buys nothing.
            if (CompleteResearch(candidates, virtualCurrency) && OnceAllResearchCount<6)//如果成功则继续
            {
                OnceAllResearch(virtualCurrency, IsEquals, researchType);
            }
        }
        /// <summary>
        /// 完成指定研究并且自动购买
        /// </summary>
        /// <param name="researchList">需要研究的类型</param>
        /// <param name="virtualCurrency">消耗的货币种类</param>
        /// <returns>是否可以购买</returns>
        private bool CompleteResearch(List<ResearchData> researchList, VirtualCurrency virtualCurrency)
        {
            var selected = new List<ResearchData>();

            int ConsumeDiamond = 0;//定义总共消耗了多少钻石

            BigInteger ConsumeCurrency = BigInteger.Zero;//定义消耗的货币总量
            bool anySelected = false;
            if (virtualCurrency == VirtualCurrency.Diamond)//钻石
            {
                foreach (var item in researchList)
                {
                    // The check covers the running diamond total plus this price, and the first
                    // item that fails ends the loop. For example, with a balance of 10 and prices
                    // 4, 8, 2, only the first item is bought, because 4+8 fails.
                    if(! PlayerControl.I.CheckVirtualCurrency(virtualCurrency, ConsumeCurrency, ConsumeDiamond + item.PriceInt, true))
                    {
                        break;
                    }
                    ConsumeDiamond += item.PriceInt;
                    selected.Add(item);
                    anySelected = true;
                }
            }
            else//股票和金钱
            {
                foreach (var item in researchList)
                {
                    // The first item over budget ends the loop, and later cheaper items are not
                    // tried. For example, AllCost 100 with prices 30, 50, 40 buys two items and
                    // charges 80.
                    if (AllCost < ConsumeCurrency + item.PriceBigNum)
                    {
                        break;
                    }
                    //加入消耗
                    ConsumeCurrency += item.PriceBigNum;
                    selected.Add(item);
                    anySelected = true;
                }
            }
            for (int i = 0; i < selected.Count; i++)
            {
                // Effects are applied item by item before the single charge at the end.
                dataManager.CompleteResearch(selected[i], virtualCurrency);

                dataManager.ReshResearchValue(selected[i].parkingID, selected[i].researchType, selected[i].value);
                switch (selected[i].researchType)
                {
                    case ResearchType.ProfitMultiple:
                    case ResearchType.AddProfitMultiple:
                        GlobaDataManager.ReshStallMultiple();
                        break;
                    case ResearchType.WorkTime:
                        GlobaDataManager.ReshWorkTimeMultiple();
                        break;
                    case ResearchType.StockMultiple:
                        GlobaDataManager.ReshStallMultiple();//股票升级需要刷新这个倍数
                        break;
                    case ResearchType.LvCost:
                        GlobaDataManager.ReshLvCostMultiple();
                        break;
                    case ResearchType.ParkingLv:
                        MsgDispatcher.SendMessage("Research_ParkingLv", selected[i].parkingID, (int)selected[i].value);
                        break;
                    case ResearchType.GlodReward:
                        // The reward passes the entry's value times 3600 to GetProductSpeedWhole,
                        // e.g. a value of 2 becomes 7200, and shows the popup with the resulting
                        // gold.
                        BigInteger RewardValue = StallGroup.I.GetProductSpeedWhole(selected[i].value * 3600);

                        ItemsControl.I.AddVirtualCurrency(VirtualCurrency.Gold, RewardValue, 0, false);

                        var items = new List<RewardItemData>();
                        items.Add(new RewardItemData(ItemConst.golds, RewardValue));
                        GameFrameEntry.GetModule<UIModule>().Show<PubRewardPopUI>(items, PlayFunc.Research_DiamondToGold);
                        break;
                    case ResearchType.AutoProduce:
                        MsgDispatcher.SendMessage("Research_AutoProduce", selected[i].parkingID);
                        break;
                    default:
                        break;
                }
            }
            // The active lists are refreshed once, after all selected items are applied.
            dataManager.CheckActiveResearch(virtualCurrency);
            // Lowered so that the next recursive pass sees only what remains of the budget.
            AllCost -= ConsumeCurrency;//一键研究扣钱
            // Both totals are charged in one call, and both are zero when nothing was selected.
            PlayerControl.I.ConsumeVirtualCurrency(virtualCurrency, ConsumeCurrency, ConsumeDiamond);
            return anySelected;
        }
        /// <summary>
        /// 提供给车位系统获取 车位三种研究的结果
        /// </summary>
        /// <param name="researchType">查询的研究类型</param>
        public float GetResult(int parkingID, ResearchType researchType)
        {
            return dataManager.GetResearchResult(parkingID, researchType);
        }

        /// <summary>
        /// 提供给UI层为获取京华Icon什么时候解锁
        /// </summary>
        /// <param name="id">研究ID</param>
        public bool IsResearchOver(int id)
        {
            return dataManager.IsResearchOver(id);
        }
        /// <summary>
        /// 选车界面响应
        /// </summary>
        private void HoldCarShowResponse(object[] Args)
        {
            // On the car-show message, ResearchManager resets its research.
            dataManager.ResetResearch();
        }

        private void ChooseCarTypeResponse(object[] Args)
        {
            CLog.Log("车位发生变化");
            // On a stall car-type change, ResearchManager rechecks all its active lists.
            dataManager.CheckActiveActiveAllList();
        }

        #region 生命周期
        public void Updata(float elapseSeconds, float realElapseSeconds)
        {

        }



        public void OnDispose()
        {
            // Clears the model reference before removing the listeners.
            dataManager = null;
            MsgDispatcher.RemoveEventListener("HoldCarShowResponse", HoldCarShowResponse);
            MsgDispatcher.RemoveEventListener("Stall_ChooseCarTypeResponse", ChooseCarTypeResponse);
        }
        #endregion
    }
}
