/*
 * Guide step enums: EGuide starts at 1, EGuideOpen and EGuideOver pick what starts and ends a
 * step, and EGuideState counts 0 to 3 from Lock to Over.
 */
using Proj_CarFactory.TaskSystem;
using System.Numerics;
using UnityEngine;

namespace Proj_CarFactory.Guide {
    public enum EGuide {
        DiglogAndArrow = 1,
        Diglog = 2,
        Arrow = 3,
        MoveCamera = 4,
        SendEvent = 5,
        NullFram = 6,
    }
    public enum EGuideOpen {
        GuideOver = 1, //引导开启后，播放动画
        Event = 2, //事件触发后播放动画
    }
    public enum EGuideOver {
        ClickTarget = 1,
        GainMoney = 2,
        Event = 3,
    }
    public enum EGuideState {
        Lock,
        Active,
        Runing,
        Over,
    }
}
