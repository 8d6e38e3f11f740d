using System;
using GameFramework;
using GameFramework.Tools;

namespace Proj_CarFactory.Travel
{
    /// <summary>
    /// Save data of the travel wheel: energy, claimed red packets today, and the times the
    /// hourly refill and the daily reset were last counted.
    /// </summary>
    public class TravelData
    {
        public int Power;
        public int redNum;
        public int lastAddTime;
        public string day;
    }

    /// <summary>
    /// Travel energy: starts full, refills powerHourAdd per hour up to fullPower, and gets extra
    /// from the daily red packets (redPackage for the last one, redPackageAD for the others).
    /// </summary>
    [ModelRegister("Proj_CarFactory")]
    public class TravelManager : DataManagerBase
    {
        private TravelData data;

        public int fullPower => ConfigMgr.Instance.settingConfig.FullPower;
        public int powerHourAdd => ConfigMgr.Instance.settingConfig.powerHourAdd;
        public int redPacketCount => ConfigMgr.Instance.settingConfig.RedPacketCount;
        public int redPackage => ConfigMgr.Instance.settingConfig.redPackage;
        public int redPackageAD => ConfigMgr.Instance.settingConfig.redPackageAD;

        private static int Now => GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt();
        private static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        public override void OnInit()
        {
            data = Json.ToObject<TravelData>(ReadLocalData()) ?? new TravelData { Power = fullPower, lastAddTime = Now, day = Today };
        }

        public override void OnSave()
        {
            SaveLocalData(Json.ToJson(data));
        }

        /// <summary>
        /// The data after the hourly refill and the daily red-packet reset are applied.
        /// </summary>
        public TravelData GetTravelData()
        {
            int now = Now;
            if (data.Power >= fullPower)
            {
                data.lastAddTime = now;
            }
            else if (now - data.lastAddTime >= 3600)
            {
                int hours = (now - data.lastAddTime) / 3600;
                data.Power = Math.Min(fullPower, data.Power + hours * powerHourAdd);
                data.lastAddTime = data.Power >= fullPower ? now : data.lastAddTime + hours * 3600;
            }
            if (data.day != Today)
            {
                data.day = Today;
                data.redNum = 0;
            }
            return data;
        }

        /// <summary>
        /// Claims the next red packet.
        /// </summary>
        public void AddPower()
        {
            TravelData d = GetTravelData();
            d.Power += d.redNum == redPacketCount - 1 ? redPackage : redPackageAD;
            d.redNum++;
            OnSave();
        }

        /// <summary>
        /// Spends cost energy; false (nothing spent) when there is not enough.
        /// </summary>
        public bool UsePower(int cost)
        {
            TravelData d = GetTravelData();
            if (d.Power < cost)
            {
                return false;
            }
            d.Power -= cost;
            OnSave();
            return true;
        }
    }
}
