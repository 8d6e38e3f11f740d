/*
 * Loads and saves BoxData as local JSON and exposes box counts, formatted countdowns and prices.
 * On load, both countdowns are shortened by the seconds elapsed since the last save and are
 * clamped at zero. Pricing constants are read from the settings config. The copper price grows
 * geometrically with the number of copper purchases.
 */
using GameFramework;
using GameFramework.Tools;
using Proj_CarFactory.Buff;
using System;
using System.Numerics;

namespace Proj_CarFactory.Box
{
    [ModelRegister("Proj_CarFactory")]
    public class BoxManager : DataManagerBase
    {
        private BoxData data;

        /// <summary>
        /// A is the base copper price parsed from settingConfig.boxA. P is boxP divided by 10000,
        /// so a setting of 11000 gives 1.1.
        /// </summary>
        private BigInteger A;
        private float P;
        private int N1;
        private int N2;

        public int CuCount { get { return data.CuNum; } }
        public int SilverCount { get { return data.silverNum; } }
        public int GoldCount { get { return data.goldNum; } }

        public string SilverCD { get { return TimeHelper.ToHHMMSS((int)data.silverCD); } }
        public string GoldCD { get { return TimeHelper.ToHHMMSS((int)data.goldCD); } }
        
        public override void OnInit()
        {
            string jsonValue = ReadLocalData();

            data = Json.ToObject<BoxData>(jsonValue);
            // A null result means there is no usable saved state. Fresh data starts with a 12-hour
            // silver countdown and a 3-day gold countdown.
            if (data == null)
            {
                data = new BoxData();
                data.silverCD = 12 * 60 * 60;//模拟倒数定时器
                data.goldCD = 3 * 24 * 60 * 60;
            }
            else
            {
                // Example: silverCD 3600 was saved and 1000 seconds pass, so disTime is 1000 and
                // the CD becomes 2600. After 5000 seconds it becomes 0 instead of going negative.
                int disTime = GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt() - data.saveTime;
                data.silverCD = disTime > data.silverCD ? 0 : data.silverCD - disTime;
                data.goldCD = disTime > data.goldCD ? 0 : data.goldCD - disTime;
            }
            A = BigNumExtension.GetPowByString(ConfigMgr.Instance.settingConfig.boxA, true);
            P = ConfigMgr.Instance.settingConfig.boxP/10000f;
            N1 = ConfigMgr.Instance.settingConfig.boxN1;
            N2 = ConfigMgr.Instance.settingConfig.boxN2;
        }
        public override void OnRelease()
        {

        }
        public BoxData GetData()
        {
            return data;
        }
        public void SetSilverCD(float time)
        {
            data.silverCD = time;
        
        }
        public void SetGoldCD(float time)
        {
            data.goldCD = time;
        }
        /// <summary>
        /// Stamps the save time that OnInit later uses to subtract offline seconds.
        /// </summary>
        public override void OnSave()
        {
            data.saveTime = GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt();
            string jsonValue = Json.ToJson(data);
            SaveLocalData(jsonValue);
        }

        /// <summary>
        /// Price = A * P^buyTimes. With P = 1.1 and buyTimes = 2, the factor is 1.21. buyTimes only
        /// grows through AddBuyTimes.
        /// </summary>
        public BigInteger GetCuPrice()
        {
            double priceFactor = Math.Pow(P, data.buyTimes);
            return BigNumExtension.MulityWithFloat(A, priceFactor);
        }
        public void AddBuyTimes()
        {
            data.buyTimes++;
        }
        public int GetSilverPrice()
        {
            return N1;
        }
        public int GetGoldPrice()
        {
            return N2;
        }
        /// <summary>
        /// Counts as one purchase whatever num is, so adding copper boxes raises the next copper
        /// price.
        /// </summary>
        public void AddCuNum(int num = 1)
        {
            data.CuNum += num;
            AddBuyTimes();
        }
        public void AddSilverNum(int num = 1)
        {
            data.silverNum+=num;
        }
        public void AddGoldNum(int num = 1)
        {
            data.goldNum+=num;
        }
        /// <summary>
        /// There is no check against zero; the caller must ensure enough boxes are held.
        /// </summary>
        public void ReductCuNum(int num = 1)
        {
            data.CuNum -= num;
        }
        public void ReductSilverNum(int num = 1)
        {
            data.silverNum -= num;
        }
        public void ReductGoldNum(int num = 1)
        {
            data.goldNum -= num;
        }
    }

    

}
