/*
 * Stores and saves the sell state: remaining boost time, the save timestamp, an ad-click counter,
 * and the indices of hired managers and temporary salespeople. OnInit reads the config factors
 * from which the rate is built, with a permanent part from the base plus managers and a temporary
 * part from salespeople. Every change to the hired lists refreshes stall multiples. OnSave stamps
 * the current time so SellControl can subtract the time passed on the next load.
 */
namespace Proj_CarFactory.Sell
{
    using GameFramework;
    using GameFramework.Tools;
    using System.Collections.Generic;

    public class SellData
    {
        public float time;//剩余有效时间
        public int saveTime; //时间戳 保存的时候记录当前时间
        public int clickADBtn_AddTime = 0;//点击“时间段舆论”广告按钮 时记录

        /// <summary>
        /// Indices of hired places. CanManagerClick and CanStaffClick decide each place's state by
        /// membership in these lists.
        /// </summary>
        public List<int> salesManager = new List<int>();
        public List<int> salesPerson = new List<int>();
    }

    [ModelRegister("Proj_CarFactory")]
    public class SellManager : DataManagerBase
    {
        private SellData data;

        /// <summary>
        /// Example: base 0.5, two managers at 0.1 and three salespeople at 0.05 give 0.7 + 0.15 =
        /// 0.85.
        /// </summary>
        public float rate => foreverRate + tempRate;
        public float foreverRate => (rateBase + data.salesManager.Count * sellN1);
        public float tempRate => (data.salesPerson.Count * sellN2);

        public float rateBase { get; private set; }
        public float sellN1 { get; private set; }
        public int sellNr1 { get; private set; }

        public float sellN2 { get; private set; }
        public int sellNr2 { get; private set; }

        public int sellBuffTimeUpper;

        public int managerCount => data.salesManager.Count;
        public int personsCount => data.salesPerson.Count;

        public float sellAddStaffRate = 1f;
        public float sellAddManagerRate = 1f;
        public int sellAddSellTime = 1;

        public override void OnInit()
        {
            // Config factors are stored in ten-thousandths, so 5000 becomes 0.5.
            rateBase = ConfigMgr.Instance.settingConfig.Selln0 / 10000f;
            sellN1 = ConfigMgr.Instance.settingConfig.Selln1 / 10000f;
            sellNr1 = ConfigMgr.Instance.settingConfig.Sellnr1;
            sellN2 = ConfigMgr.Instance.settingConfig.Selln2 / 10000f;
            sellNr2 = ConfigMgr.Instance.settingConfig.Sellnr2;
            sellBuffTimeUpper = ConfigMgr.Instance.settingConfig.SellBuffUpper;
            sellAddStaffRate = sellN2;
            sellAddManagerRate = sellN1;
            sellAddSellTime = ConfigMgr.Instance.settingConfig.SellAddSellTime;

            var json = ReadLocalData();
            data = Json.ToObject<SellData>(json);
            // When parsing gives no object, play starts with no staff and no boost time.
            if (data == null)
            {
                data = new SellData();
            }
        }

        public override void OnRelease()
        {
        }

        public override void OnSave()
        {
            data.saveTime = GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt();
            var json = Json.ToJson(data);
            SaveLocalData(json);
        }

        public SellData GetSellData() { return data; }

        /// <summary>
        /// The same index can be added twice, and it then counts twice in the rates.
        /// </summary>
        public void AddSalesPerson(int index)
        {
            data.salesPerson.Add(index);
            GlobaDataManager.ReshStallMultiple();
        }

        public void AddSalesManager(int index)
        {
            data.salesManager.Add(index);
            GlobaDataManager.ReshStallMultiple();
        }

        public void ResetSalesPerson()
        {
            // Only temporary salespeople are dismissed, and managers stay.
            data.salesPerson.Clear();
            GlobaDataManager.ReshStallMultiple();
            MsgDispatcher.SendMessage("Sell_RefreshStaff");
        }

        public float AddTime(float time)
        {
            // Returns the new total, so adding 30 to 20 gives 50.
            data.time += time;
            return data.time;
        }

        public void SetTime(float time)
        {
            data.time = time;
        }

        public SellPeopleState CanManagerClick(int index)
        {
            if (data.salesManager.Contains(index))
                return SellPeopleState.SellWork;
            else
                return SellPeopleState.SellWait;
        }

        public SellPeopleState CanStaffClick(int index)
        {
            if (data.salesPerson.Contains(index))
                return SellPeopleState.SellWork;
            else
            {
                // A salesperson place that is not hired is open only while more than 0.1 of boost
                // time remains, otherwise it is locked.
                if (GetSellData().time > 0.1f)
                    return SellPeopleState.SellWait;
                else
                    return SellPeopleState.SellLock;
            }
        }

        public void AddClickADBtn_AddTime()
        {
            data.clickADBtn_AddTime++;
        }
    }
}
