/*
 * Game-wide enums for play features, reward sources, stock investment and currencies; PlayFunc
 * values group by range, such as 101–103 and 201–203.
 */
namespace Proj_CarFactory {
    public enum PlayFunc {
        Plane = 101,
        PlaneAD_A = 102,
        PlaneAD_B = 103,
        CuBox = 201,
        SliverBox = 202,
        GoldBox = 203,
        Travel = 300,
        TaskSystem = 10000,
        Research_DiamondToGold = 10001,
        Normal = 65535,
    }

    public enum RewardType {
        AdPool,
        Free,
        Travel,
        Diamond,
        VipTime,
        StockTwo,
    }

    public enum StockInvestType {
        StockGain = 1,
        StockUpdate = 2,
    }

    public enum VirtualCurrency {
        Gold = 1,
        Stock = 2,
        Diamond = 3,
        /// <summary>
        /// Money is defined as Gold, so both are the value 1 and cannot be told apart at run time.
        /// </summary>
        Money = Gold,
    }
}
