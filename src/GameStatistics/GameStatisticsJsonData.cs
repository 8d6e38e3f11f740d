/*
 * Wrapper holding every counter as a list, the shape written as JSON.
 */
using System.Collections.Generic;

namespace Proj_CarFactory.GameStatistics
{
    public class GameStatisticsJsonData
    {
        public List<GameStatisticsData> datas = new List<GameStatisticsData>();
    }
}
