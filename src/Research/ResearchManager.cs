/*
 * Loads, tracks, saves and applies research. OnInit restores purchase counts from local JSON, and
 * InitData then builds one ResearchData per config row and sorts each into a Gold, Stock or
 * Diamond table. CheckActiveResearch unlocks entries whose prerequisite was bought and whose stall
 * is open. RefreshActiveList copies Active entries into per-currency active tables ordered by
 * price, and CompleteResearch takes a bought entry out of its active table. Purchase effects are
 * kept per parking ID in ResearchResult as a five-slot array, written by ReshResearchValue and
 * read by GetResearchResult.
 */
namespace Proj_CarFactory.Research
{
    using GameFramework;
    using GameFramework.Tools;
    using System.Collections.Generic;
    using System.Linq;
    using System.Numerics;

    /// <summary>
    /// Save format made of two parallel lists, where count[i] is the number of purchases of
    /// research id[i].
    /// </summary>
    public class ResearchJsonData
    {
        public List<int> id;
        public List<int> count;
    }

    [ModelRegister("Proj_CarFactory")]
    public class ResearchManager : DataManagerBase
    {
        /// <summary>
        /// 所有研究
        /// </summary>
        private Dictionary<int, ResearchData> dicResearchs;
        /// <summary>
        /// 使用金币购买的研究列表
        /// </summary>
        private Dictionary<int, ResearchData> dicResearchByGlod;
        /// <summary>
        /// 使用股票购买的研究列表
        /// </summary>
        private Dictionary<int, ResearchData> dicResearchByStock;
        /// <summary>
        /// 使用钻石购买的研究列表
        /// </summary>
        private Dictionary<int, ResearchData> dicResearchByDiamond;

        /// <summary>
        /// 金币已激活的的研究列表
        /// </summary>
        internal Dictionary<int, ResearchData> DicActiveResearchByGlod { get; private set; }
        /// <summary>
        /// 股票已激活的的研究列表
        /// </summary>
        internal Dictionary<int, ResearchData> DicActiveResearchByStock { get; private set; }
        /// <summary>
        /// 钻石已激活的的研究列表
        /// </summary>
        internal Dictionary<int, ResearchData> DicActiveResearchByDiamond { get; private set; }

        /// <summary>
        /// 研究结果
        /// 车位ID[要调整的附加值项目一到五][调整值]
        /// </summary>
        internal Dictionary<int, float[]> ResearchResult { get; private set; }

        public override void OnInit()
        {
            // With no saved data the table stays null here, and InitData creates it empty.
            string json = ReadLocalData();
            if (!string.IsNullOrEmpty(json))
            {
                var jsonConfig = Json.ToObject<ResearchJsonData>(json);
                dicResearchs = new Dictionary<int, ResearchData>();
                if (jsonConfig != null)
                {
                    // The id and count lists are paired by index, as OnSave writes them.
                    for (int i = 0; i < jsonConfig.id.Count; i++)
                    {
                        // Every bought research is saved with its count; looping research comes back
                        // Active so it can still be bought, the rest come back Over.
                        var state = ConfigMgr.Instance.dicResearch[jsonConfig.id[i]].isloop == 0 ? ResearchState.Over : ResearchState.Active;
                        // Restored entries carry only id, state and count at this point. InitData
                        // fills in their config, and SetData then loads price and icon for the
                        // Active ones.
                        dicResearchs.Add(jsonConfig.id[i],
                            new ResearchData() { id = jsonConfig.id[i], researchState = state, ResearchCount = jsonConfig.count[i] });
                    }
                }
            }
            InitData();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // The table can be null on first run. Restored or kept entries are reused, so their
            // state and count survive SetData.
            if (dicResearchs == null)
                dicResearchs = new Dictionary<int, ResearchData>();
            dicResearchByGlod = new Dictionary<int, ResearchData>();
            dicResearchByStock = new Dictionary<int, ResearchData>();
            dicResearchByDiamond = new Dictionary<int, ResearchData>();
            DicActiveResearchByGlod = new Dictionary<int, ResearchData>();
            DicActiveResearchByStock = new Dictionary<int, ResearchData>();
            DicActiveResearchByDiamond = new Dictionary<int, ResearchData>();
            // Every config row gets one ResearchData. Rows that already have an entry update it
            // instead of replacing it.
            foreach (var item in ConfigMgr.Instance.dicResearch.Values)
            {
                ResearchData data;
                if (!dicResearchs.TryGetValue(item.id, out data))
                {
                    data = new ResearchData();
                    dicResearchs.Add(item.id, data);
                }
                data.SetData(item);
            }

            // An entry whose currency is not Gold, Stock or Diamond stays only in the full table
            // and never reaches an active table.
            foreach (var item in dicResearchs.Values)
            {
                switch (item.virtualCurrency)
                {
                    case VirtualCurrency.Gold:
                        dicResearchByGlod.Add(item.id, item);
                        break;
                    case VirtualCurrency.Stock:
                        dicResearchByStock.Add(item.id, item);
                        break;
                    case VirtualCurrency.Diamond:
                        dicResearchByDiamond.Add(item.id, item);
                        break;
                    default:
                        break;
                }
            }
            // Starts empty. Per-stall arrays are created on demand by ReshResearchValue and
            // GetResearchResult.
            ResearchResult = new Dictionary<int, float[]>();
        }

        /// <summary>
        /// 获取默认研究结果
        /// </summary>
        private float[] GetDefultResearchResult()
        {
            // Starting values for a stall with no research: slot three at 0 and the other four at
            // 1. A slot changes only when ReshResearchValue applies research to it.
            return new float[] { 1, 1f, 0f, 1f, 1f };
        }

        /// <summary>
        /// 检查研究状态
        /// </summary>
        internal void CheckResearchState()
        {
            // Uses the same unlock rules as CheckActiveResearch, but across all research
            // regardless of currency and without rebuilding the active tables. Newly active
            // entries reach those tables only through RefreshActiveList.
            foreach (var item in dicResearchs.Values)
            {
                if (item.researchState != ResearchState.Lock) continue;
                if (item.PreID == 0 && ResearchHelp.GetStallStateById(item.parkingID))
                {
                    item.Active();
                    continue;
                }
                ResearchData preData;
                // The prerequisite may belong to any currency. A PreID with no entry leaves the
                // item locked.
                dicResearchs.TryGetValue(item.PreID, out preData);
                if (preData == null) continue;
                // Unlocks once the prerequisite has been bought at least once and the
                // prerequisite's own stall is open.
                if (preData.ResearchCount >= 1 && ResearchHelp.GetStallStateById(preData.parkingID))
                {
                    item.Active();
                }
            }
        }

        /// <summary>
        /// 增加每个研究已完成的数值
        /// </summary>
        internal void AddResearchValue()
        {
            // Rebuilds the bonus arrays from the saved counts. Calling it again without clearing
            // ResearchResult would apply every bonus a second time.
            foreach (var item in dicResearchs.Values)
            {
                for (int i = 0; i < item.ResearchCount; i++)
                {
                    // Applies the bonus once per completion, as buying it does: count 3 at value 0.1
                    // adds 0.3, and a multiplier compounds.
                    ReshResearchValue(item.parkingID, item.researchType, item.value);
                }
            }
        }

        /// <summary>
        /// 刷新研究附加值
        /// </summary>
        /// <param name="parkingID"></param>
        /// <param name="researchType"></param>
        /// <param name="value"></param>
        internal void ReshResearchValue(int parkingID, ResearchType researchType, float value)
        {
            float[] data;
            // The stall's array is created with default values on first use.
            if (!ResearchResult.TryGetValue(parkingID, out data))
            {
                data = GetDefultResearchResult();
                ResearchResult.Add(parkingID, data);
            }
            var type = (int)researchType;

            // Type numbers are one-based slot positions, and a type above the array length changes
            // nothing.
            if (type > data.Length) return;
            // LvCost is a reduction: a value of 0.2 multiplies the slot by 0.8.
            if (researchType == ResearchType.LvCost) value = 1 - value;
            // StockMultiple and AddProfitMultiple add to their slot; the rest multiply theirs.
            if (researchType == ResearchType.StockMultiple || researchType == ResearchType.AddProfitMultiple)
            {
                // Example: two purchases at 0.5 on a slot starting at 1 give 2.
                data[type - 1] += value;
            }
            else
            {
                // Example: two purchases at 1.2 on a slot at 1 give 1.44.
                data[type - 1] *= value;
            }
        }

        /// <summary>
        /// 获取研究信息
        /// </summary>
        /// <param name="ResearchId"></param>
        /// <param name="virtualCurrency"></param>
        /// <returns></returns>
        internal List<ResearchData> GetResearchData(List<int> ResearchId, VirtualCurrency virtualCurrency)
        {
            List<ResearchData> listResearchData = new List<ResearchData>();
            // Only active entries of that currency can be returned. Other IDs are logged and
            // skipped, so the result can be shorter than the input.
            var dic = GetActiveResearchByCurrency(virtualCurrency);
            for (int i = 0; i < ResearchId.Count; i++)
            {
                if (dic.ContainsKey(ResearchId[i]))//从该货币购买的激活研究列表中寻找
                    listResearchData.Add(dic[ResearchId[i]]);
                else
                    CLog.Error($"在[{virtualCurrency}]激活的研究列表为找到此ID[{ResearchId[i]}]");
            }
            return listResearchData;
        }

        /// <summary>
        /// 完成研究
        /// </summary>
        /// <param name="data"></param>
        internal void CompleteResearch(ResearchData data, VirtualCurrency virtualCurrency)
        {
            var dic = GetActiveResearchByCurrency(virtualCurrency);
            // The entry must still be in the active table for that currency, otherwise nothing
            // changes. A looping research stays Active after removal and returns to the table at
            // the next RefreshActiveList.
            if (dic.ContainsKey(data.id))
            {
                data.Complete();
                dic.Remove(data.id);
            }
        }

        /// <summary>
        /// 手动检查研究激活状态
        /// </summary>
        internal void CheckActiveResearch(VirtualCurrency virtualCurrency)
        {
            // Unlike CheckResearchState, the prerequisite is looked up only in this currency's
            // table, so a prerequisite of another currency never unlocks the entry here.
            var dic = GetResearchByCurrency(virtualCurrency);
            var keys = dic.Keys.ToList();
            for (int i = 0; i < keys.Count; i++)
            {
                var data = dic[keys[i]];
                if (data.researchState != ResearchState.Lock) continue;
                if (data.PreID == 0 && ResearchHelp.GetStallStateById(data.parkingID))
                {
                    data.Active();
                    continue;
                }
                ResearchData preData;
                dic.TryGetValue(data.PreID, out preData);
                if (preData == null) continue;
                if (preData.ResearchCount >= 1 && ResearchHelp.GetStallStateById(preData.parkingID))
                {
                    data.Active();
                }
            }
            // Pulls the newly activated entries into the sorted active table.
            RefreshActiveList(virtualCurrency);
        }

        /// <summary>
        /// Runs the unlock check and active-table rebuild for Gold, then Stock, then Diamond.
        /// </summary>
        public void CheckActiveActiveAllList()
        {
            CheckActiveResearch(VirtualCurrency.Gold);
            CheckActiveResearch(VirtualCurrency.Stock);
            CheckActiveResearch(VirtualCurrency.Diamond);
        }

        /// <summary>
        /// 刷新已激活列表
        /// </summary>
        internal void RefreshActiveList(VirtualCurrency virtualCurrency)
        {
            var activeDic = GetActiveResearchByCurrency(virtualCurrency);
            var dic = GetResearchByCurrency(virtualCurrency);
            foreach (var item in dic.Values)
            {
                // Entries are only added here. Removal from the active table happens in
                // CompleteResearch.
                if (item.researchState == ResearchState.Active && !activeDic.ContainsKey(item.id))
                {
                    activeDic.Add(item.id, item);
                }
            }

            switch (virtualCurrency)
            {
                case VirtualCurrency.Gold:
                    // A new dictionary replaces the table, filled in ascending price order. Gold
                    // and Stock compare the parsed big-number price, and Diamond compares the
                    // integer price. References to the old table no longer see later changes.
                    DicActiveResearchByGlod = activeDic.OrderBy(o => o.Value.PriceBigNum).ToDictionary(p => p.Key, o => o.Value);
                    break;
                case VirtualCurrency.Stock:
                    DicActiveResearchByStock = activeDic.OrderBy(o => o.Value.PriceBigNum).ToDictionary(p => p.Key, o => o.Value);
                    break;
                case VirtualCurrency.Diamond:
                    DicActiveResearchByDiamond = activeDic.OrderBy(o => o.Value.PriceInt).ToDictionary(p => p.Key, o => o.Value);
                    break;
                default:
                    break;
            }

            // Pool values are refreshed for all three currencies, not only the one passed in.
            RefreshActiveResearchSumValue();
        }

        /// <summary>
        /// 刷新已激活项目的当前无形资产池数值
        /// </summary>
        internal void RefreshActiveResearchSumValue()
        {
            // Each active entry receives the current value of its stall's slot for its type, for
            // example 1.44 after two 1.2 multipliers.
            foreach (var item in DicActiveResearchByGlod.Values)
            {
                item.SetCurrSumValue(GetResearchResult(item.parkingID, item.researchType));
            }

            foreach (var item in DicActiveResearchByStock.Values)
            {
                item.SetCurrSumValue(GetResearchResult(item.parkingID, item.researchType));
            }

            foreach (var item in DicActiveResearchByDiamond.Values)
            {
                item.SetCurrSumValue(GetResearchResult(item.parkingID, item.researchType));
            }
        }

        /// <summary>
        /// 获取研究结果
        /// </summary>
        /// <param name="parkingID"></param>
        /// <param name="researchType"></param>
        /// <returns></returns>
        internal float GetResearchResult(int parkingID, ResearchType researchType)
        {
            float[] data;
            if (!ResearchResult.TryGetValue(parkingID, out data))
            {
                data = GetDefultResearchResult();
                ResearchResult.Add(parkingID, data);
            }
            var type = (int)researchType;
            // Uses the same slot mapping as ReshResearchValue, and an out-of-range type reads as
            // 0. The call also creates a default array for a stall seen for the first time.
            if (type > data.Length) return 0;
            return data[type - 1];
        }

        /// <summary>
        /// 按货币类型获取当前已激活研究列表
        /// </summary>
        /// <param name="virtualCurrency"></param>
        /// <returns></returns>
        internal Dictionary<int, ResearchData> GetActiveResearchByCurrency(VirtualCurrency virtualCurrency)
        {
            // Stays null for any currency other than Gold, Stock or Diamond.
            Dictionary<int, ResearchData> dic = null;
            switch (virtualCurrency)
            {
                case VirtualCurrency.Gold:
                    dic = DicActiveResearchByGlod;
                    break;
                case VirtualCurrency.Stock:
                    dic = DicActiveResearchByStock;
                    break;
                case VirtualCurrency.Diamond:
                    dic = DicActiveResearchByDiamond;
                    break;
                default:
                    break;
            }
            return dic;
        }

        /// <summary>
        /// 按货币类型获取研究列表
        /// </summary>
        /// <param name="virtualCurrency"></param>
        /// <returns></returns>
        private Dictionary<int, ResearchData> GetResearchByCurrency(VirtualCurrency virtualCurrency)
        {
            Dictionary<int, ResearchData> dic = null;
            switch (virtualCurrency)
            {
                case VirtualCurrency.Gold:
                    dic = dicResearchByGlod;
                    break;
                case VirtualCurrency.Stock:
                    dic = dicResearchByStock;
                    break;
                case VirtualCurrency.Diamond:
                    dic = dicResearchByDiamond;
                    break;
                default:
                    break;
            }
            return dic;
        }

        /// <summary>
        /// 某研究是否已完成
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal bool IsResearchOver(int id)
        {
            ResearchData data;
            if (dicResearchs.TryGetValue(id, out data))
            {
                // Looping research never reaches Over, so this stays false for it however often it
                // was bought.
                return data.researchState == ResearchState.Over;
            }
            return false;
        }

        /// <summary>
        /// 重置研发
        /// </summary>
        internal void ResetResearch()
        {
            // A reset keeps only Diamond research. Those entries, with their state and count, move
            // into a new table, and InitData rebuilds every other row from config as a fresh
            // locked entry with count 0.
            ResearchResult.Clear();
            var dicDiamond = GetResearchByCurrency(VirtualCurrency.Diamond);
            dicResearchs = new Dictionary<int, ResearchData>();
            foreach (var item in dicDiamond.Values)
            {
                dicResearchs.Add(item.id, item);
            }
            InitData();
        }

        public override void OnRelease()
        {

        }

        public override void OnSave()
        {
            List<int> id = new List<int>();
            List<int> count = new List<int>();
            // Only research bought at least once is written. Entries that were merely active
            // reload as Lock and must be unlocked again.
            var keys = dicResearchs.Keys.ToList();
            for (int i = 0; i < keys.Count; i++)
            {
                var data = dicResearchs[keys[i]];
                if (data.ResearchCount >= 1)
                {
                    id.Add(data.id);
                    count.Add(data.ResearchCount);
                }
            }
            var json = Json.ToJson(new ResearchJsonData() { id = id, count = count });
            SaveLocalData(json);
        }
    }
}
