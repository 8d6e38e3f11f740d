/*
 * Sell staff states counting up from SellWork = 1, and staff roles with explicit values 1 and 2.
 */
using Proj_CarFactory.Module;

namespace Proj_CarFactory.Sell {
    public enum SellPeopleState {
        SellWork = 1,
        SellWait,
        SellLock
    }
    public enum SellPeopleType {
        SellStaff = 1,      //销售人员
        SellManager = 2,        //销售经理 机场周围的机位【直接影响机位的销售】
    }
}
