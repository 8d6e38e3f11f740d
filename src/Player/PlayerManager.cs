/*
 * Data model that loads and saves PlayerData as JSON through ReadLocalData and SaveLocalData. It
 * keeps gold and stock as live BigInteger fields, which are converted from the saved strings on
 * load and back to strings on save. It also tracks consumed diamonds, a running total of gold
 * collected since the last "CollectGoldZero" message and a help-screen red point flag.
 * ReportDiamond maps a value to a milestone index with LocalitonReport and sends an event only
 * when that index changes. Balance changes reach disk only through OnSave, which PlayerControl
 * calls.
 */
using GameFramework;
using GameFramework.Tools;
using System.Numerics;

namespace Proj_CarFactory.Player
{
    [ModelRegister("Proj_CarFactory")]
    public class PlayerManager : DataManagerBase
    {
        internal PlayerData data;
        internal BigInteger glods;
        internal BigInteger stock;
        /// <summary>
        /// Thresholds for milestone indices 1 to 6; above 500, LocalitonReport switches to fixed
        /// steps of 1000 and 10000.
        /// </summary>
        int[] reportArray = new int[]{ 10, 50, 100, 200, 300, 500 };

        public override void OnInit()
        {
            string str = ReadLocalData();
            if (!string.IsNullOrEmpty(str))
            {
                // If the saved text parses to null, the check below still builds a fresh record.
                data = Json.ToObject<PlayerData>(str);
            }
            if (data == null)
            {
                data = new PlayerData();
                // The three slots are the last milestone for the balance report, the gain report
                // and the consumption report, in that order; ReportDiamond indexes them directly.
                data.diamondReportTimes.Add(0);
                data.diamondReportTimes.Add(0);
                data.diamondReportTimes.Add(0);
            }
            // From here on, the BigInteger fields are the live balances; data.Glod and data.Stock
            // are rewritten only in OnSave.
            glods = GameFramework.BigNumExtension.GetPowByString(data.Glod);
            stock = GameFramework.BigNumExtension.GetPowByString(data.Stock);
            MsgDispatcher.AddEventListener("CollectGoldZero", CollectGoldZero);
        }

        /// <summary>
        /// 消耗钻石
        /// </summary>
        public void ConsumeDiamond(int num)
        {
            // PlayerControl passes a negative num, so subtracting it raises the consumed total.
            data.consumeDiamond -= num;
        }

        public override void OnRelease()
        {
            MsgDispatcher.RemoveEventListener("CollectGoldZero", CollectGoldZero);
        }

        public override void OnSave()
        {
            // The balances are turned into decimal strings just before serializing, so the string
            // fields are stale between saves.
            data.Glod = glods.ToString();
            data.Stock = stock.ToString();
            string str = Json.ToJson(data);
            SaveLocalData(str);
        }

        /// <summary>
        /// An event is sent only when the milestone index moves. For example, a balance going from
        /// 40 to 60 moves the index from 1 to 2 and sends "Day0_Item_SumGet_3_60". An unknown name
        /// does nothing.
        /// </summary>
        public void ReportDiamond(string str)
        {
            int index = 0;
            switch (str)
            {
                case "Day0_Item_Mag_3_":
                    index = LocalitonReport(data.Diamond, data.diamondReportTimes[0]);
                    if (index != data.diamondReportTimes[0])
                    {
                        // The balance report uses ReportEvent, while the gain and cost reports use
                        // ReportOnceEvent.
                        ReportManager.ReportEvent("Day0_Item_Mag_3_" + data.Diamond, 0, false);
                        data.diamondReportTimes[0] = index;
                    }
                    break;
                case "Day0_Item_SumGet_3_":
                    index = LocalitonReport(data.Diamond, data.diamondReportTimes[1]);
                    if (index != data.diamondReportTimes[1])
                    {
                        ReportManager.ReportOnceEvent("Day0_Item_SumGet_3_" + data.Diamond, false);
                        data.diamondReportTimes[1] = index;
                    }
                    break;
                case "Day0_Item_SumCost_3_":
                    // The cost report measures the consumed total, not the current balance.
                    index = LocalitonReport(data.consumeDiamond, data.diamondReportTimes[2]);
                    if (index != data.diamondReportTimes[2])
                    {
                        ReportManager.ReportOnceEvent("Day0_Item_SumCost_3_" + data.consumeDiamond, false);
                        data.diamondReportTimes[2] = index;
                    }
                    break;
            }

        }

        /// <summary>
        /// 记录汽车展示区域上个时间段获利梦想
        /// </summary>
        public void LastCarShowCollectGold(BigInteger BigValue)
        {
            // An empty total is set to "0" first, so the parse below always has a value.
            if (string.IsNullOrEmpty(data.lastTimeCarShowGlod))
            {
                CollectGoldZero();
            }
            // The running total is kept as a string in data so that it is saved along with
            // everything else.
            BigInteger Glod = GameFramework.BigNumExtension.GetPowByString(data.lastTimeCarShowGlod);

            Glod += BigValue;

            data.lastTimeCarShowGlod = Glod.ToString();
        }
        /// <summary>
        /// 重新获得数量 
        /// </summary>
        private void CollectGoldZero(params object[] obj)
        {
          
            // Also registered as the "CollectGoldZero" listener, which is why it takes params
            // object[].
            data.lastTimeCarShowGlod = "0"; ;
        }

        public BigInteger GetLastCarShowCollectGold()
        {
            return GameFramework.BigNumExtension.GetPowByString(data.lastTimeCarShowGlod);
        }
        /// <summary>
        /// 帮助界面，点击过后下次点开不出现红点
        /// </summary>
        public void SetRedPoint()
        {
            data.clickRedPoint = true;
        }
        /// <summary>
        /// 帮助界面，点击过后下次点开不出现红点
        /// </summary>
        public bool GetRedPoint()
        {
            return data.clickRedPoint;
        }


        /// <summary>
        /// Up to 500 the result counts the thresholds the value reaches: 0 below 10, 2 at 60 and 6
        /// at 500. From 501 to 10000 it is (param-1000)/1000+6; integer division truncates toward
        /// zero, so 501 to 1999 all give 6, and 2500 gives 7. Above 10000 it is
        /// (param-10000)/10000+16, so 25000 gives 17.
        /// </summary>
        public int LocalitonReport(int param, int index)
        {
            int IndexParam = 0;
            if (param <= reportArray[reportArray.Length - 1])
            {
                for (int i = 0; i < reportArray.Length; i++)
                {
                    if (param < reportArray[i])
                    {
                        break;
                    }
                    IndexParam = i + 1;
                }
            }
            else if (param <= 10000)
            {
                IndexParam = (param - 1000) / 1000 + 6;
            }
            else
            {
                IndexParam = (param - 10000) / 10000 + 16;
            }
            return IndexParam;
        }

    }
}
