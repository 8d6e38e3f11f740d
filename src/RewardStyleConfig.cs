/*
 * One reward display row whose identity is count, not an id column.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class RewardStyleConfig : BaseConfig {


        public override object UniqueID => count;

        public int count{get;set;}

        public int rewardItemsRow{get;set;}

        public int contentRow{get;set;}

        public int rowSize{get;set;}

        public int colSize{get;set;}

        /// <summary>
        /// itemScale is the only fractional field; the rest are ints.
        /// </summary>
        public double itemScale{get;set;}

        public int fontSize{get;set;}

    }
}
