/*
 * Persists car-show state (countdown, run count, last stock value) as local JSON and computes
 * stock projections. The gain from the next show is A * (last car-show gold)^B, where A and B are
 * scaled down from integer settings. ProfitRate and NextProfitRate multiply the current and
 * projected stock by the global stock multiple. On load, the countdown is cut by the seconds spent
 * offline and clamped at zero.
 */
using Proj_CarFactory.Player;
using GameFramework;
using GameFramework.Tools;
using System.Numerics;


namespace Proj_CarFactory.CarShow
{
    [ModelRegister("Proj_CarFactory")]
    public class CarShowManager : DataManagerBase
    {
        private CarShowData data;
        private BigInteger lastStocks;

        private float A;
        private float B;
        public float hintRate;
        public BigInteger nextStok { get { return PlayerControl.I.stock + stockGain; } }
        private BigInteger stockGain
        {
            get { return BigNumExtension.MulityWithFloat(BigNumExtension.Pow(DataManagerPool.Instance.GetModel<PlayerManager>().GetLastCarShowCollectGold(), B), A) ; }
        }
        public BigInteger ProfitRate
        {
            get { return BigNumExtension.MulityWithFloat(PlayerControl.I.stock, GlobaDataManager.StockMultiple); }
        }
        public BigInteger NextProfitRate
        {
            get { return BigNumExtension.MulityWithFloat(nextStok, GlobaDataManager.StockMultiple); }
        }

        public override void OnInit()
        {
            // A is CarShowA / 10000 and B is CarShowB / 10000000, so a CarShowB of 5000000 gives
            // an exponent of 0.5.
            A = ConfigMgr.Instance.settingConfig.CarShowA / 10000f;
            B = ConfigMgr.Instance.settingConfig.CarShowB / 10000000f;
            hintRate = ConfigMgr.Instance.settingConfig.hintPointCarShowN / 10000f;

            string jsonValue = ReadLocalData();

            data = Json.ToObject<CarShowData>(jsonValue);

            if (data == null)
            {
                data = new CarShowData();
                data.countDown = 0;
            }
            else
            {
                int disTime = GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt() - data.saveTime;
                data.countDown = disTime > data.countDown ? 0 : data.countDown - disTime;
            }
            // lastStocks is held in memory as a BigInteger and stored in the data as a string,
            // which OnSave writes back.
            lastStocks = BigNumExtension.GetPowByString(data.CarShowLateStocks, false);
        }
        public override void OnRelease()
        {

        }
        public override void OnSave()
        {
            data.saveTime = GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt();
            data.CarShowLateStocks = lastStocks.ToString();
            string jsonValue = Json.ToJson(data);
            SaveLocalData(jsonValue);
        }
        public CarShowData GetData()
        {
            return data;
        }
        public void SetCountDown(float _time)
        {
            data.countDown = _time;
        }
        public void ReductCD()
        {
            data.countDown--;
        }
        public void AddTimes()
        {
            data.times++;
        }
        public void ResetTimes()
        {
            data.times = 0;
        }
        public void SetLastStocks(BigInteger bigInteger)
        {
            lastStocks = bigInteger;
        }
        public BigInteger GetLastStocks()
        {
            return lastStocks;
        }
        /// <summary>
        /// The int cast binds before the division, giving whole 6-hour (21600 s) blocks plus one. A
        /// countDown of 30000 gives 1 + 1 = 2, and exactly 21600 also gives 2. Anything under 0.01
        /// gives 0.
        /// </summary>
        public int GetColdN()
        {
            if (data.countDown <= 0.01f)
                return 0;

            return (int)data.countDown / 21600 + 1;
        }
    }
}
