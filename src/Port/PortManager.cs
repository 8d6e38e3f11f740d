/*
 * Data model for the port that loads and saves PortData as JSON and stamps saveTime on every save.
 * It reads four tuning values from the settings config. The two N values are divided by 10000, so
 * a stored 15000 becomes a 1.5 multiplier. SetBuffStartMoney and SetBuffOverMoney sample the
 * player's gold at the start and end of a buff, and the difference scaled by N1 becomes the profit
 * that GetProfit returns.
 */
using GameFramework;
using GameFramework.Tools;
using Proj_CarFactory.Player;
using System.Numerics;
using UnityEngine;

namespace Proj_CarFactory.Port
{
    [ModelRegister("Proj_CarFactory")]
    public class PortManager: DataManagerBase
    {
        private PortData data;
        /// <summary>
        /// Stays 0 until the first SetBuffOverMoney call and then holds the profit from the last
        /// completed buff.
        /// </summary>
        private BigInteger profit = 0;
        private BigInteger buffStartMoney = 0;
        private BigInteger buffOverMoney = 0;


        //港口收益比例
        private float N1 = 0;

        //港口CD加速
        public float rate
        {
            get
            {
                // While data is missing or no buff time remains, the rate is 1; otherwise it is
                // N2.
                if(data!=null)
                {
                    if (data.time <= 0)
                    {
                        return 1.0f;
                    }
                    return N2;
                }
                return 1.0f;
            }
        }

        //港口广告时间
        public float T = 0;

        //港口广告CD时间
        public float T2 = 0;

        //港口开启倍率
        private float N2 = 0;

        public override void OnInit()
        {
            string str = ReadLocalData();
            data = Json.ToObject<PortData>(str);

            // Read on every load, so a config change applies on the next start.
            N2 = ConfigMgr.Instance.settingConfig.portN2 / 10000f;
            //港口广告时间
            T = ConfigMgr.Instance.settingConfig.portT;

            T2 = ConfigMgr.Instance.settingConfig.portT2;

            N1 = ConfigMgr.Instance.settingConfig.portN1/10000f;


            if (data == null)
            {
                data = new PortData();
                // A fresh save begins on a full cooldown rather than ready.
                data.CDTime = T2;
                // Stamped now, so the load does not count the time since 1970 against that cooldown.
                data.saveTime = GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt();
            }
        }

        public override void OnRelease()
        {

        }

        public override void OnSave()
        {
            data.saveTime = GameFrameEntry.GetModule<TimeModule>().GetNowTimeInt();
            string json = Json.ToJson(data);
            SaveLocalData(json);
        }

        public float AddTime()
        {
            // The buff time is set to the full T rather than added to what remains.
            data.time = T;

            return data.time;
        }

        public  void SetTime(float time)
        {
            data.time=time;
        }

        public void SetCDTime(float time)
        {
            data.CDTime = time;
        }

        public float GetCDTime()
        {
            return data.CDTime;
        }

        public PortData GetData()
        {
            return data;
        }

        public float GetOpenPortRate()
        {
            return N2;
        }

        public BigInteger GetProfit()
        {
            return profit;
        }

        /// <summary>
        /// 开启港口时存储buff开始时的梦想量
        /// </summary>
        public void SetBuffStartMoney()
        {
            buffStartMoney = PlayerControl.I.glods;
        }

        /// <summary>
        /// 结算港口时设置港口buff结束时的梦想量
        /// </summary>
        public void SetBuffOverMoney()
        {
            buffOverMoney = PlayerControl.I.glods;
            // Gold spent during the buff lowers the difference, which can become negative.
            profit =( buffOverMoney-buffStartMoney).MulityWithFloat(N1);
        }
    }
}
