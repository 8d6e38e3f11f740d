/*
 * Supplies getters for statistics events whose value is read from live game state instead of being
 * counted. Each getter takes an object[] of arguments and returns a boxed result, and
 * GameStatisticsControl registers them against their events at init. Getters that need an argument
 * return 0 when Args is null or empty; otherwise they unbox Args[0] as an int, and the yes-or-no
 * checks report 1 or 0.
 */
using GameFramework;
using Proj_CarFactory.CarShow;
using Proj_CarFactory.Guide;
using Proj_CarFactory.Player;
using Proj_CarFactory.Research;
using Proj_CarFactory.Stall;

namespace Proj_CarFactory.GameStatistics
{
    /// <summary>
    /// 游戏事件不支持+=的数值注册procedure重置函数类
    /// </summary>
    public class GameEventValueExpansion
    {
        //当前数值
        public static object GetCurrGlods(object[] Args)
        {
            return ControlBase<PlayerControl>.I.glods;
        }

        //当前数值
        public static object GetCurrStock(object[] Args)
        {
            return ControlBase<PlayerControl>.I.stock;
        }

        //当前数值
        public static object GetCurrWorldCarShowCount(object[] Args)
        {
            return DataManagerPool.Instance.GetModel<CarShowManager>().GetData().times;
        }

        public static object GetOpenStallCount(object[] Args)
        {
            if (Args == null || Args.Length == 0)
            {
                return 0;
            }
            // Unboxing throws InvalidCastException unless Args[0] holds a boxed int; a boxed long
            // or short does not convert.
            int needOpenCount = (int)Args[0];
            // Threshold check: with openStallNum 3, an argument of 2 or 3 gives 1, and 4 gives 0.
            return ControlBase<StallGroup>.I.openStallNum >= needOpenCount ? 1 : 0;
        }

        public static object GetStallLV(object[] Args)
        {
            if (Args == null || Args.Length == 0)
            {
                return 0;
            }
            var needStallIndex = (int)Args[0];
            return ControlBase<StallGroup>.I.GetCarLevel(needStallIndex);
        }

        public static object GetStallGetCount(object[] Args)
        {
            if (Args == null || Args.Length == 0)
            {
                return 0;
            }

            return ControlBase<StallGroup>.I.CollectTimes;
        }

        public static object GetResearchStateBtId(object[] Args)
        {
            if (Args == null || Args.Length == 0)
            {
                return 0;
            }

            var Id = (int)Args[0];
            // Gives 1 once the research with this id is finished, else 0.
            return ControlBase<ResearchControl>.I.IsResearchOver(Id) ? 1 : 0;
        }

        public static object GetGuideStateBtId(object[] Args)
        {
            if (Args == null || Args.Length == 0)
            {
                return 0;
            }

            var Id = (int)Args[0];
            return ControlBase<GuideSystem>.I.GetGuideState(Id) == EGuideState.Over ? 1 : 0;
        }

    }
}
