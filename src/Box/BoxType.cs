/*
 * Names three box kinds, numbered from zero in declared order.
 */
using UnityEngine;

namespace Proj_CarFactory.Box {
    public enum BoxType {
        Cu,
        Silver,
        Gold
    }
}
