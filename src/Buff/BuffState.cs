/*
 * Two buff states, Use and UnUse, valued 0 and 1.
 */
namespace Proj_CarFactory.Buff {
    public enum BuffState {
        Use,
        UnUse
    }
}
