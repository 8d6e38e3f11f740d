/*
 * Stores money, stones and market value in a GlobaData record and sends a refresh message after
 * each change. Money and market value are kept as strings: they are parsed to BigInteger through
 * GetPowByString for arithmetic and written back with ToString. Stones are a plain int.
 */
using UnityEngine;

using GameFramework;
using System.Numerics;
using Proj_CarFactory.CarType;

namespace Proj_CarFactory
{ 
    [ModelRegister("Proj_CarFactory")]
    public class GlobaManager : DataManagerBase
    {
        private float earningRatio = 0f;//收益率

        private GlobaData data;
        /// <summary>
        /// 当前的钱数
        /// </summary>
        BigInteger curMoney;

        public override void OnInit()
        {
        }

        public override void OnRelease()
        {
        }

        public override void OnSave()
        {
        }

        public  void AddMoney(BigInteger add)
        {
            // Money is parsed, added to, and stored back as a string, so each call costs a parse
            // and a format.
            data.money = (data.money.GetPowByString(true) + add).ToString();

            MsgDispatcher.SendMessage("RefreshMoney");
        }
        public  void ReductMoney(BigInteger reduct)
        {
            // Uses the same round trip as AddMoney; no lower bound is checked here.
            data.money = (data.money.GetPowByString(true) - reduct).ToString();

            MsgDispatcher.SendMessageGetKey("RefreshMoney");
        }
        public  BigInteger GetMoney()
        {
            return data.money.GetPowByString();
        }
        public  void AddStone(int add)
        {
            data.stone += add;
            MsgDispatcher.SendMessageGetKey("RefreshStone");
        }
        public  void ReductStone(int reduct)
        {
            data.stone -= reduct;
            MsgDispatcher.SendMessageGetKey("RefreshStone");
        }
        public  int GetStone()
        {
            return data.stone;
        }

        public float GetEarningRatio()
        {
            return earningRatio;
        }

        public BigInteger GetBatLevelUpPrice(int id, int bat = 1)
        {
            return BigInteger.One;
        }
        /// <summary>
        /// 收益率
        /// </summary>
        /// <returns></returns>
        public BigInteger GetMarkeyProfitRate()
        {
            // Integer division truncates: a market value of 250 gives 2, and anything below 100
            // gives 0.
            return data.markeyValue.GetPowByString() / 100;
        }

        public BigInteger GetMarketValue()
        {
            return data.markeyValue.GetPowByString();
        }

        /// <summary>
        /// Resets market value to "1" and sends RefreshMarkeyValue so displays update.
        /// </summary>
        public void CarShowChangeMarketValue()
        {
            data.markeyValue = "1";
            MsgDispatcher.SendMessageGetKey("RefreshMarkeyValue");
        }

        public void CarShowChangeMoney()
        {
            // Resets money to "0" and sends the same RefreshMoney message that the money methods
            // use.
            data.money = "0";
            MsgDispatcher.SendMessageGetKey("RefreshMoney");
        }
    }
}
