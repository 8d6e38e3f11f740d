/*
 * Stall states where Locked is defined as UnLock, so both are 0 and equal.
 */
using UnityEngine;

namespace Proj_CarFactory.Stall {
    public enum StallState {
        UnLock,
        Locked = UnLock,
        UnSelected,
        Selected
    }
}
