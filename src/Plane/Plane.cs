/*
 * Plane-related types: animator parameter kinds, a contract for a plane's move paths, collider and
 * speeds, its flight states, and a local reward type.
 */
using UnityEngine;

namespace Proj_CarFactory.Plane {
    public enum AnimatorSetType {
        AnimaFloat,
        AnimaInt,
        AnimaBool,
        AnimaTrigger
    }

    public interface IPlane {
        PlaneManager planeMgr { get; set; }
        GameObject Plane { get; set; }
        Vector3[] moveInPath { get; set; }
        Vector3[] moveOutPath { get; set; }
        BoxCollider collider { get; set; }
        int startIndex { get; set; }
        float inSpeed { get; set; }
        float outSpeed { get; set; }
    }

    public enum PlaneState {
        /// <summary>
        /// EnumDescription attaches a text label to each state, here matching each member name.
        /// </summary>
        [EnumDescription("FlyOut")]
        FlyOut,
        [EnumDescription("FlyIn")]
        FlyIn,
        [EnumDescription("FlyIdel")]
        FlyIdel,
    }

    /// <summary>
    /// Separate from Proj_CarFactory.RewardType; inside this namespace the short name RewardType
    /// resolves to this enum.
    /// </summary>
    public enum RewardType {
        AdPool,
        Free,
    }
}
