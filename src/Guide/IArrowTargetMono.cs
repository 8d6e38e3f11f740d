/*
 * Contract for an arrow target exposing an id, screen position, UI-position flag, GameObject and
 * an activation toggle.
 */
using UnityEngine;

namespace Proj_CarFactory.Guide {
    public interface IArrowTargetMono {
        int Id { get ;}
        Vector2 ScreenPos { get ;}
        bool UserUIPos { get; }
        GameObject Target { get; }
        void Active(bool active);
    }
}
