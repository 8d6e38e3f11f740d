/*
 * Voice kinds Music and Sound, valued 1 and 2, so 0 names neither.
 */
using UnityEngine;

namespace GameFramework {
    public enum VoiceType {
        Music = 1,
        Sound = 2
    }
}
