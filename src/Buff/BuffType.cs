/*
 * Buff kinds with explicit values 1 and 2, so the default 0 names none.
 */
namespace Proj_CarFactory.Buff {
    public enum BuffType {
        SellTime = 1,
        Port = 2
    }
}
