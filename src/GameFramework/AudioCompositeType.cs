/*
 * Audio composition kinds valued 1 to 3, so the default 0 names none.
 */
using UnityEngine;

namespace GameFramework {
    public enum AudioCompositeType {
        Parallel = 1,
        Sequence = 2,
        Single = 3
    }
}
