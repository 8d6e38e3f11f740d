/*
 * Builds or refreshes a buff owner in the caller's dictionary. The BuffData already stored for the
 * type is reused and marked Use. The sell or port manager supplies a new whole time, which also
 * becomes the time left. The data is then handed to the owner, and the owner is returned.
 */
namespace Proj_CarFactory
{
    using Buff;
    using System.Collections.Generic;
    using GameFramework;
    using Proj_CarFactory.Sell;
    using Proj_CarFactory.Port;
    public class BuffUtil
    {
        /// <summary>
        /// 创建BUFF
        /// </summary>
        /// <param name="buffType"></param>
        /// <param name="buffDic"></param>
        public static BuffOwnerBase CreateBuff(BuffType buffType, ref Dictionary<BuffType, BuffOwnerBase> buffDic, float defultTime)
        {
            BuffData buffData;
            // Reusing the stored data keeps one BuffData per type, so a repeat call refreshes the
            // running buff's times instead of adding a second entry.
            if(buffDic.ContainsKey(buffType))
            {
                buffData = buffDic[buffType].data;
            }
            else
            {
                buffData = new BuffData();
            }
            buffData.type = buffType;
            buffData.buffState = BuffState.Use;
            switch (buffType)
            {
                case BuffType.SellTime:
                    // SellBuffUpper is multiplied by 3600 before it is compared with data.time.
                    // With an upper of 2 the cap is 7200, and a buff at or above it gets no new
                    // time.
                    if(buffData.time >= (ConfigMgr.Instance.settingConfig.SellBuffUpper * 3600))
                    {
                        break;
                    }
                    if(!buffDic.ContainsKey(buffType))
                    {
                        var sell = new SellBuffOwner();
                        buffDic.Add(buffType, sell);
                    }
                    // -1 stands for no requested length and becomes 7200 before it is passed to
                    // SellManager.AddTime.
                    if(defultTime == -1)
                    {
                        defultTime = 7200;
                    }
                    buffData.wholeTime = DataManagerPool.Instance.GetModel<SellManager>().AddTime(defultTime);
                    buffData.time = buffData.wholeTime;
                    // Sent after the times are set, so listeners that refresh the sell rate read
                    // the updated buff.
                    MsgDispatcher.SendMessage("Sell_RefreshSellRate");
                    break;
                case BuffType.Port:
                    if (!buffDic.ContainsKey(buffType))
                    {
                        var port = new PortBuffOwner();
                        buffDic.Add(buffType, port);
                    }
                    buffData.wholeTime = DataManagerPool.Instance.GetModel<PortManager>().AddTime();
                    buffData.time = buffData.wholeTime;
                    break;
            }
            buffDic[buffType].AddBuff(buffData);
            return buffDic[buffType];

        }
    }

}
