/*
 * 2D or 3D audio mode, valued 1 and 2; 0 names neither.
 */
using UnityEngine;

namespace GameFramework {
    public enum AudioMode {
        A2D = 1,
        A3D = 2
    }
}
