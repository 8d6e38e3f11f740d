/*
 * GameObject extension shortcuts that forward a button, with its guid and optional param, to
 * HitPointControl to attach or remove its hint dot.
 */
using UnityEngine;

namespace Proj_CarFactory.HintPoint
{
    public static class HintPointExtend
    {
        public static void AttachHintEvent(this GameObject thisButton, int guid = 0, object param = null)
        {
            GameFramework.ControlBase<HitPointControl>.I.AttachHintPoint(thisButton, guid, param);
        }

        public static void RemoveHintEvent(this GameObject thisButton, int guid = 0)
        {
            GameFramework.ControlBase<HitPointControl>.I.RemoveHintEvent(thisButton, guid);
        }
    }
}
