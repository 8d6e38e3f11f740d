/*
 * One saved counter: the event it belongs to and its current count.
 */
using GameFramework;

namespace Proj_CarFactory.GameStatistics
{
    /// <summary>
    /// 游戏统计数据
    /// </summary>
    public class GameStatisticsData
    {
        public StatisticsEvent StatisticsEvent;
        public int count;
    }
}
