/*
 * Extension methods on StatisticsEvent that forward to the GameStatisticsControl singleton. Event
 * counts are reported, reset and read there. Each event can also have one registered function,
 * which GameValue calls to compute a value on demand.
 */
namespace Proj_CarFactory
{
    using GameFramework;
    using Proj_CarFactory.GameStatistics;
    using System;
    public static class GameStatisticsExpansion
    {
        public static void RegisteredValueFunc(this StatisticsEvent statisticsEvent, Func<object[],object> func)
        {
            // Registration is first-wins: a second function for the same event is logged as an
            // error and dropped.
            if (ControlBase<GameStatisticsControl>.I.dicGameEventValues.ContainsKey(statisticsEvent))
            {
                CLog.Error($"[{statisticsEvent}]重复注册ValueFunc函数");
                return;
            }
            ControlBase<GameStatisticsControl>.I.dicGameEventValues.Add(statisticsEvent,func);
        }

        /// <summary>
        /// 统计埋点
        /// </summary>
        public static void AddEventCount(this StatisticsEvent statisticsEvent, int count = 1)
        {
            // count defaults to 1, so a bare call reports a single occurrence.
            ControlBase<GameStatisticsControl>.I.ReportEvent(statisticsEvent, count);
        }

        /// <summary>
        /// 统计埋点
        /// </summary>
        public static void ResetEventCount(this StatisticsEvent statisticsEvent)
        {
            ControlBase<GameStatisticsControl>.I.ResetEventCount(statisticsEvent);
        }

        /// <summary>
        /// 统计埋点
        /// </summary>
        public static int EventCount(this StatisticsEvent statisticsEvent)
        {
            return ControlBase<GameStatisticsControl>.I.GetEventCount(statisticsEvent);
        }

        /// <summary>
        /// 游戏数值
        /// </summary>
        public static object GameValue(this StatisticsEvent statisticsEvent, params object[] Args)
        {
            // Args reach the function unchanged. An event with no registered function logs a
            // warning and yields null, so callers must handle a null result.
            if (ControlBase<GameStatisticsControl>.I.dicGameEventValues.TryGetValue(statisticsEvent, out var func))
            {
                return func(Args);
            }
            CLog.Warning($"[{statisticsEvent}]没有注册对应的获取游戏数值函数");
            return null;
        }
    }
}
