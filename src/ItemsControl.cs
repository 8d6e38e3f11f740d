/*
 * Gives item and currency operations one entry point. The currency methods forward their arguments
 * to PlayerControl unchanged. The item methods build a new ItemsFactory from the item id and an
 * optional parameter and call Buy, Add or Use on the item it exposes. GetItem reads the item
 * config table without logging misses.
 */
using GameFramework;
using System.Numerics;
using Proj_CarFactory.Items;
using Proj_CarFactory.Player;

namespace Proj_CarFactory
{
    public class ItemsControl: ControlBase<ItemsControl>,  IControl
    {
        public bool ActiveUpdate { get; set; }
        public void OnDispose()
        {
            
        }

        public void OnInit()
        {
            
        }

        public void Updata(float elapseSeconds, float realElapseSeconds)
        {

        }
        
        #region 虚拟货币 
        /// <summary>
        /// 增加虚拟货币
        /// </summary>
        /// <param name="virtualCurrency"></param>
        /// <param name="BigValue"></param>
        /// <param name="IntValue"></param>
        /// <param name="ReshVirtualCurrency"></param>
        public void AddVirtualCurrency(VirtualCurrency virtualCurrency,BigInteger BigValue,int IntValue = 0, bool ReshVirtualCurrency = true)
        {
            // The enum overload forwards with no range check, unlike the int overload below.
            ControlBase<PlayerControl>.I.AddVirtualCurrency(virtualCurrency, BigValue, IntValue, ReshVirtualCurrency);
        }
        /// <summary>
        /// 增加虚拟货币
        /// </summary>
        /// <param name="virtualCurrencyID">1_游戏币，2_股份，3_钻石</param>
        /// <param name="BigValue"></param>
        /// <param name="IntValue"></param>
        /// <param name="ReshVirtualCurrency"></param>
        public void AddVirtualCurrency(int virtualCurrencyID, BigInteger BigValue, int IntValue = 0, bool ReshVirtualCurrency = true)
        {
            // Ids outside the Money to Diamond enum range are dropped silently, with no log or
            // error; for example, 4 does nothing.
            if (virtualCurrencyID >= (int)VirtualCurrency.Money && virtualCurrencyID <= (int)VirtualCurrency.Diamond)
            {
                ControlBase<PlayerControl>.I.AddVirtualCurrency((VirtualCurrency)virtualCurrencyID, BigValue, IntValue, ReshVirtualCurrency);
            }
        }
        /// <summary>
        /// 检查扣除虚拟货币
        /// </summary>
        /// <param name="virtualCurrency"></param>
        /// <param name="Value"></param>
        /// <param name="IntValue"></param>
        /// <returns></returns>
        public bool CheckVirtualCurrency(VirtualCurrency virtualCurrency, BigInteger Value, int IntValue = 0, bool isShowTips = false)
        {
            // Returns PlayerControl's answer and passes isShowTips through, so any tip display
            // happens there.
            return ControlBase<PlayerControl>.I.CheckVirtualCurrency(virtualCurrency, Value, IntValue, isShowTips);
        }

        /// <summary>
        /// 扣除虚拟货币
        /// </summary>
        /// <param name="virtualCurrency"></param>
        /// <param name="Value"></param>
        /// <param name="IntValue"></param>
        public void ConsumeVirtualCurrency(VirtualCurrency virtualCurrency, BigInteger Value, int IntValue = 0)
        {
            ControlBase<PlayerControl>.I.ConsumeVirtualCurrency(virtualCurrency, Value, IntValue);
        }
        #endregion


        /// <summary>
        /// 通用购买
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="param"></param>
        public void BuyItem(int itemId, object param=null)
        {
            // A new factory is built on every call; the item id decides which item object handles
            // Buy, and param is passed through as given.
            IFactory factory = new ItemsFactory(itemId, param);
            factory.item.Buy();
        }
        /// <summary>
        /// 通用增加
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="param"></param>
        public void AddItem(int itemId, object param = null)
        {
            IFactory factory = new ItemsFactory(itemId, param);
            factory.item.Add();
        }

        /// <summary>
        /// 使用物品 例如广告
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="param"></param>
        public void UseItem(int itemId, object param = null)
        {
            IFactory factory = new ItemsFactory(itemId, param);
            factory.item.Use();
        }
        /// <summary>
        /// 获取物品配置
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public ItemsConfig GetItem(int itemId)
        {
            // A missing id leaves itemsConfig at its default value, which is returned without
            // logging.
            ConfigMgr.Instance.dicItems.TryGetValue(itemId, out ItemsConfig itemsConfig);
            return itemsConfig;
        }
    }
}
