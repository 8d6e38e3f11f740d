/*
 * Keeps nine per-stall multipliers in static lists: profit, permanent profit, work time and
 * upgrade cost. The Resh methods rebuild the lists from research results, map, sell and port rates
 * and the speed-up table, then send messages so listeners recompute. The getters take 1-based
 * stall ids, step down to a list index, and return 1 when that index is past the list.
 * GetStallOnceProfitRate combines a stall's profit multiplier with the current stock and with the
 * car quality and stall level. The lists stay null until a Resh method first runs, so
 * InitGlobaDataManager must run before any getter.
 */
using UnityEngine;
using GameFramework;
using System.Collections.Generic;
using System.Numerics;
using Proj_CarFactory.Research;
using Proj_CarFactory.Map;
using Proj_CarFactory.CarType;
using Proj_CarFactory.Stall;
using Proj_CarFactory.Port;
using Proj_CarFactory.Sell;

namespace Proj_CarFactory
{ 
    public class GlobaDataManager
    {
        /// <summary>
        /// Every list holds this many entries, where list index i belongs to stall id i + 1.
        /// </summary>
        public const int StallCount = 9;

        /// <summary>
        /// 常规产能加成
        /// </summary>
        static List<float> StallMultiple;
        /// <summary>
        /// 永久产能加成
        /// </summary>
        static List<float> StallForeverMultiple;
        /// <summary>
        ///股份倍率
        /// </summary>
        public static float StockMultiple { get;private set; }

        /// <summary>
        /// 工作时长倍率
        /// </summary>
        static List<float> workTimeMultiple;

        /// <summary>
        /// 升级花费倍率
        /// </summary>
        static List<float> LvCostMultiple;

        /// <summary>
        /// 初始化,在PlayerInit中执行
        /// </summary>
        public static void InitGlobaDataManager()
        {
            // Each refresh creates its list on its first call, so after this call every getter has
            // a list to read.
            ReshStallMultiple();
            ReshWorkTimeMultiple();
            ReshLvCostMultiple();
        }

        /// <summary>
        /// 刷新产能总倍率
        /// </summary>
        public static void ReshStallMultiple()
        {
            // Both lists are created once, filled with nine 1s, and later refreshes overwrite
            // their entries in place.
            if (StallMultiple == null)
            {
                StallMultiple = new List<float>() { 1,1,1,1,1,1,1,1,1 };
            }
            if (StallForeverMultiple == null)
            {
                StallForeverMultiple = new List<float>() { 1, 1, 1, 1, 1, 1, 1, 1, 1 };
            }

            // Research results read with id 0 apply to every stall, while those read with i + 1
            // apply to one stall.
            float platformBasicsRate = ControlBase<ResearchControl>.I.GetResult(0, ResearchType.ProfitMultiple);
            float platformExtRate = ControlBase<ResearchControl>.I.GetResult(0, ResearchType.AddProfitMultiple);
            float playerProfitRate = platformBasicsRate * platformExtRate;

            float mapRate = ControlBase<MapControl>.I.mapData.rate;
            float sellForeverRate = ControlBase<SellControl>.I.GetForeverRate();
            float sellRate = ControlBase<SellControl>.I.GetTempRate();
            // The port rate is fixed at 1, so it leaves both products below unchanged.
            float portRate = 1f;

            // billRate leaves out the temporary sell rate, while allRate adds it to the permanent
            // one; with player 2, map 1.5, permanent 1 and temporary 0.5, billRate is 3 and
            // allRate is 2 × 1.5 × 1.5 = 4.5.
            float billRate = playerProfitRate * mapRate * sellForeverRate * portRate;

            float allRate = playerProfitRate * mapRate * (sellForeverRate + sellRate) * portRate;


            for (int i = 0; i < StallCount; i++)
            {
                float stallRate = ControlBase<ResearchControl>.I.GetResult(i + 1, ResearchType.ProfitMultiple);
                // Each stall gets the shared rate times its own research result, so a stall
                // research of 2 doubles that stall alone.
                StallMultiple[i] = allRate * stallRate;

                StallForeverMultiple[i] = billRate * stallRate;
            }


            // This is sent only after all nine entries are written, so listeners read a complete
            // set.
            MsgDispatcher.SendMessage("Globa_RefreshStallAddUpCacheMoney");
        }

        /// <summary>
        /// Takes a 0-based index and steps it up to a stall id, then returns quality rate × stall
        /// level, the same product GetStallOnceProfitRate uses.
        /// </summary>
        private float GetCarTypeRate(int stallId)
        {
            stallId++;
            StallItemData stall = DataManagerPool.Instance.GetModel<StallManager>().GetStallItemDataById(stallId);
            CarTypeItemData carTypedata = DataManagerPool.Instance.GetModel<CarTypeManager>().GetCarTypeDataById(stall.id, stall.carTypeId);

            // The dictionary indexer throws if the car type's quality id has no entry.
            float qualityRate = ConfigMgr.Instance.dicQuality[carTypedata.qualityId].rate;
                 
            float proidRate = 1 * qualityRate * stall.level;

            return proidRate;
        }

        /// <summary>
        /// 刷新工作时长倍率,在初始化和研发表和车位威望发生变化时调用
        /// </summary>
        public static void ReshWorkTimeMultiple()
        {
            if (workTimeMultiple == null)
            {
                workTimeMultiple = new List<float>() {1,1,1,1,1,1,1,1,1 };
            }

            float allRate = ControlBase<ResearchControl>.I.GetResult(0, ResearchType.WorkTime);
            for (int i = 0; i < StallCount; i++)
            {
                int speedRateLv = 0;

                StallItemData stallItem = DataManagerPool.Instance.GetModel<StallManager>().GetStallItemDataById(i + 1);
                // Walks the speed-up entries in the dictionary's enumeration order, keeps type[i]
                // from the last entry whose id is at most the stall level, and stops at the first
                // higher id; with ids 10, 20 and 30 and level 25 it keeps entry 20's value, so the
                // entries must come in ascending id order.
                foreach (var item in ConfigMgr.Instance.dicSpeedUp.Values)
                {
                    if (stallItem.level >= item.id)
                    {
                        speedRateLv = item.type[i];
                    }
                    else
                    {
                        break;
                    }
                }
                // Each speed-up level halves the work time: level 0 gives 1 and level 2 gives
                // 0.25.
                float speedRate = Mathf.Pow(0.5f, speedRateLv);

                float stallRate = ControlBase<ResearchControl>.I.GetResult(i + 1, ResearchType.WorkTime);
                workTimeMultiple[i] = allRate * stallRate * speedRate;
            }

            // Work time affects both production time and accumulated cached money, so both
            // refreshes are requested.
            MsgDispatcher.SendMessage("Globa_RefreshStallProductTime");
            MsgDispatcher.SendMessage("Globa_RefreshStallAddUpCacheMoney");
        }

        /// <summary>
        /// 刷新升级花费倍率,在初始化和研发表发生变化时调用
        /// </summary>
        public static void ReshLvCostMultiple()
        {
            if (LvCostMultiple == null)
            {
                LvCostMultiple = new List<float>() { 1, 1, 1, 1, 1, 1, 1, 1, 1 };
            }

            // This list is only recomputed here, and no message is sent, so readers pick up new
            // values on their next call.
            float allRate = ControlBase<ResearchControl>.I.GetResult(0, ResearchType.LvCost);
            for (int i = 0; i < StallCount; i++)
            {
                
                float stallRate = ControlBase<ResearchControl>.I.GetResult(i + 1, ResearchType.LvCost);
                LvCostMultiple[i] = allRate * stallRate ;
            }
        }

        /// <summary>
        /// Takes a 1-based stall id and returns stock × multiplier as a BigInteger; it also updates
        /// StockMultiple as a side effect.
        /// </summary>
        static BigInteger GetStallMultiple(int index,bool IsForeverMultiple = false)
        {
            index--;//index从1开始，基础倍率从0开始
            if (index >= StallMultiple.Count)
            {
                // The index past the list is logged, and 1 is returned instead of a stock-based
                // value.
                CLog.Log(string.Format("[{0}]:索引大于StallMultiple集合[{1}]",index, StallMultiple.Count));
                return 1;
            }

            double mulit = IsForeverMultiple ? StallForeverMultiple[index] : StallMultiple[index];
            BigInteger curCache = (BigInteger)GameStatisticsExpansion.GameValue(StatisticsEvent.GameCurrStock);
            // The StockRate setting is in ten-thousandths, so 500 adds 0.05 to the research
            // result.
            StockMultiple = ControlBase<ResearchControl>.I.GetResult(0, ResearchType.StockMultiple)+ConfigMgr.Instance.settingConfig.StockRate/10000f;
            BigInteger Stock = curCache.MulityWithFloat(StockMultiple);
            // With stock 1000 and StockMultiple 1.2, Stock is 1200, and a profit multiplier of 2
            // then gives 2400; a product below 100 is raised to 100.
            Stock = Stock < 100 ? 100 : Stock;//保底100股份
            
            BigInteger baseMutile = Stock.MulityWithFloat(mulit);

            return baseMutile;
        }
        /// <summary>
        /// 获取工作时间倍率
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static double GetWorkTimeMultiple(int index)
        {
            index--;//车位是从1开始

            // Same bound check as GetStallMultiple: a stall id past nine is logged and gives 1.
            if (index >= workTimeMultiple.Count)
            {
                CLog.Log(string.Format("[{0}]:索引大于workTimeMultiple集合[{1}]", index, workTimeMultiple.Count));
                return 1;
            }
            return workTimeMultiple[index];
        }
 
        /// <summary>
        /// 获取升级花费倍率
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static double GetLvCostMultiple(int index)
        {
            // Stall ids start at 1, as in GetWorkTimeMultiple.
            index--;
            if (index >= LvCostMultiple.Count)
            {
                CLog.Log(string.Format("[{0}]:索引大于LvCostMultiple集合[{1}]", index, LvCostMultiple.Count));
                return 1;
            }
            return LvCostMultiple[index];
        }

        /// <summary>
        /// 获取一次点击的总倍率加成　通过股份计算
        /// </summary>
        /// <param name="stallId"></param>
        /// <returns></returns>
        public static BigInteger GetStallOnceProfitRate(int stallId, bool IsForeverMultiple = false)
        {
            // stallId is 1-based here and is passed unchanged to both the stall lookup and
            // GetStallMultiple.
            StallItemData stallItem = DataManagerPool.Instance.GetModel<StallManager>().GetStallItemDataById(stallId);
            CarTypeItemData carTypeItem = DataManagerPool.Instance.GetModel<CarTypeManager>().GetCarTypeDataById(stallItem.id, stallItem.carTypeId);

            // With quality rate 1.5 and stall level 4, carRate is 6, so a stall multiplier of 2400
            // yields 14400.
            double carRate = 1 * ConfigMgr.Instance.dicQuality[carTypeItem.qualityId].rate * stallItem.level;

            return GetStallMultiple(stallId, IsForeverMultiple).MulityWithFloat(carRate);
        }

        /// <summary>
        /// 获取整体倍率
        /// </summary>
        /// <returns></returns>
        public static float GetSaleRate()
        {
            // Returns the port model's rate unchanged.
            float rate = 1f * DataManagerPool.Instance.GetModel<PortManager>().rate;
            return rate;
        }
    }
}
