/*
 * Audio playback modes valued 1 to 4: once, loop, fade and looped fade.
 */
using UnityEngine;

namespace GameFramework {
    public enum AudioActionType {
        Once = 1,
        Loop = 2,
        Fade = 3,
        LoopFade = 4
    }
}
