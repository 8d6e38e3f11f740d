using GameFramework;
namespace Proj_CarFactory
{
    public class ItemConst
    {
        //货币
        public const int golds = 1;
        /// <summary>
        /// The currency ids 1 to 3 match the ids accepted by ItemsControl.AddVirtualCurrency.
        /// </summary>
        public const int stocks = 2;
        public const int diamond = 3;

        /// <summary>
        /// 铜宝箱
        /// </summary>
        public const int CuItemId = 4001;
        /// <summary>
        /// 银宝箱
        /// </summary>
        public const int SliverItemId = 5001;
        /// <summary>
        /// 金宝箱
        /// </summary>
        public const int GoldItemId = 6001;

        /// <summary>
        /// 扭蛋券
        /// </summary>
        public const int ChipId = 7001;

        /// <summary>
        /// 同一车型碎片
        /// </summary>
        public const int RepeatChipId = 8001;
    }
}
