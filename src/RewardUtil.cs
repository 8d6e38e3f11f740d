/*
 * Turns a reward config entry into a RewardItemData. It looks up the item config and switches on
 * the item's type and subtype. Offline earnings, stock and gems get computed amounts; several box
 * subtypes get the entry's id and paramMin, and duplicate-chip boxes get a one-entry car type
 * list. Three box subtypes leave the result null, and every other case falls back to the entry's
 * own id and paramMin.
 */
using System.Collections.Generic;
using System.Numerics;
using GameFramework;
using Proj_CarFactory.Items;
using Proj_CarFactory.Player;
using Proj_CarFactory.Stall;

namespace Proj_CarFactory
{
    public static class RewardUtil
    {
        /// <summary>
        /// 获取奖励物品
        /// </summary>
        public static RewardItemData GetReward(RewardConfig config)
        {
            // GetItem returns a default value for an unknown id, and its type is read right after.
            ItemsConfig itemConfig = ControlBase<ItemsControl>.I.GetItem(config.itemId);
            RewardItemData reward = null;

            switch (itemConfig.type)
            {
                case (int)ItemType.Item:
                    switch (itemConfig.subType)
                    {
                        case (int)ItemsSubType.OfflineEarning:
                            {
                                // A stall id is drawn at random from the configured range, and the
                                // reward is that stall's whole production speed.
                                int stallId = RandomHelper.Random(config.paramMin, config.paramMax);
                                BigInteger profitMulti = DataManagerPool.Instance.GetModel<StallManager>().GetProductSpeedWhole(stallId);
                                // The floor is 100, so a speed of 40 becomes 100.
                                profitMulti = profitMulti < 1 * 100 ? 1 * 100 : profitMulti;//保底1倍整个场地收益
                                reward = new RewardItemData(itemConfig.id, profitMulti);
                            }
                            break;
                        case (int)ItemsSubType.StockIncrease:
                            {
                                // The parameter is in thousandths of current stock: 50 gives 0.05,
                                // so 100000 stock yields 5000, and anything under 1000 is raised
                                // to 1000.
                                float modulus = RandomHelper.Random(config.paramMin, config.paramMax) * 0.001f;
                                BigInteger stockNum = ControlBase<PlayerControl>.I.stock.MulityWithFloat(modulus);
                                stockNum =stockNum<1*1000? 1 * 1000 : stockNum;//保底1千股份
                                reward = new RewardItemData(itemConfig.id, stockNum);
                            }
                            break;
                        case (int)ItemsSubType.Gem:
                            {
                                // Both bounds are converted to int before a gem count is drawn
                                // between them.
                                int gem = System.Convert.ToInt32(config.paramMax);
                                gem = RandomHelper.Random(System.Convert.ToInt32(config.paramMin), gem);
                                reward = new RewardItemData(itemConfig.id, gem);
                            }
                            break;
                        default:
                            // Built from config.id, the reward entry's own id, rather than the
                            // item id, with paramMin as the amount.
                            reward = new RewardItemData(config.id, config.paramMin);
                            break;
                    }
                    break;
                case (int)ItemType.Box:
                    switch (itemConfig.subType)
                    {
                        // These three subtypes leave reward null, and null is returned.
                        case (int)ItemsBoxSubType.CommonChipBox:
                            break;
                        case (int)ItemsBoxSubType.GemGive:
                            break;
                        case (int)ItemsBoxSubType.SeniorWorker:
                            break;
                        case (int)ItemsBoxSubType.Manager:
                        case (int)ItemsBoxSubType.CuBox:
                        case (int)ItemsBoxSubType.SliverBox:
                        case (int)ItemsBoxSubType.GoldBox:
                            {
                                reward = new RewardItemData(config.id, config.paramMin);
                            }
                            break;
                        case (int)ItemsBoxSubType.RepeatChipCarTypeBox:
                        case (int)ItemsBoxSubType.RepeatChipQualityBox:
                            {
                                List<CarTypeConfig> list = new List<CarTypeConfig>();
                                // The item's id is used as a car type id; the indexer throws if no
                                // car type has that id, and the result is a one-entry list.
                                CarTypeConfig normalConfig = ConfigMgr.Instance.dicCarType[itemConfig.id];
                                list.Add(normalConfig);
                                reward = new RewardItemData(itemConfig.id, list);
                            }
                            break;
                        default:
                            reward = new RewardItemData(config.id, config.paramMin);
                            break;
                    }
                    break;
                default:
                    // Any item type other than Item or Box uses the same fallback of the entry's
                    // id and paramMin.
                    reward = new RewardItemData(config.id, config.paramMin);
                    break;
            }

            return reward;
        }
    }
}
