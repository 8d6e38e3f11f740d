/*
 * Module lock modes, Normal and Cycle, valued 1 and 2.
 */
using UnityEngine;

namespace Proj_CarFactory.Module {
    public enum ModuleLockType {
        Normal = 1,
        Cycle = 2
    }
}
