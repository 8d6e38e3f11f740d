/*
 * Virtual currency subtypes valued 1 to 3, so the default 0 names none.
 */
using Proj_CarFactory.Module;

namespace Proj_CarFactory.Items {
    public enum VirtualSubType {
        Golds = 1,
        stocks = 2,
        Diamonds = 3
    }
}
