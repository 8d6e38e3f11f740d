/*
 * Keeps one counter per statistics event, loads them from local JSON at init and writes them all
 * back on save. Entries are created on first use by GetGameStatisticsData, so adding to, reading
 * or resetting an unseen event first makes a zero entry. Events whose enum value is 1000 or more
 * are game values, not counts: adding warns and is skipped, reading returns 0 and resetting does
 * nothing.
 */
using GameFramework;
using System.Collections.Generic;
using System.Linq;

namespace Proj_CarFactory.GameStatistics
{
    [ModelRegister("Proj_CarFactory")]
    public class GameStatisticsManager : DataManagerBase
    {
        Dictionary<StatisticsEvent, GameStatisticsData> datas;

        public override void OnInit()
        {
            datas = new Dictionary<StatisticsEvent, GameStatisticsData>();
            string jsonstr = ReadLocalData();
            // Missing or empty saved data leaves the dictionary empty; counters then start at zero
            // as they are used.
            if (!string.IsNullOrEmpty(jsonstr))
            {
                var data = GameFramework.Tools.Json.ToObject<GameStatisticsJsonData>(jsonstr);
                if (data != null)
                {
                    foreach (var item in data.datas)
                    {
                        // Dictionary.Add throws ArgumentException if the saved list holds two
                        // entries for one event.
                        datas.Add(item.StatisticsEvent, item);
                    }
                }
            }
        }

        internal void AddEventStatistics(StatisticsEvent statisticsEvent, int count = 1)
        {
            if ((int)statisticsEvent >= 1000)
            {
                CLog.Warning(string.Format("上报事件[{0}]属于游戏数值属性", statisticsEvent));
                return;
            }
            GameStatisticsData data = GetGameStatisticsData(statisticsEvent);
            // Adds rather than sets: a count of 3 plus the default 1 gives 4.
            data.count += count;
        }

        internal int GetEventStatistics(StatisticsEvent statisticsEvent)
        {
            if ((int)statisticsEvent >= 1000)
            {
                return 0;
            }
            GameStatisticsData data = GetGameStatisticsData(statisticsEvent);
            return data.count;
        }

        internal void ResetEventStatistics(StatisticsEvent statisticsEvent)
        {
            if ((int)statisticsEvent >= 1000)
            {
                return;
            }
            GameStatisticsData data = GetGameStatisticsData(statisticsEvent);
            data.count = 0;
        }

        GameStatisticsData GetGameStatisticsData(StatisticsEvent statisticsEvent)
        {
            if (!datas.TryGetValue(statisticsEvent, out GameStatisticsData data))
            {
                data = new GameStatisticsData();
                data.StatisticsEvent = statisticsEvent;
                datas.Add(statisticsEvent, data);
            }
            return data;
        }

        public override void OnRelease()
        {
        }

        public override void OnSave()
        {
            // Saves every entry, including ones that were only read or reset.
            var json = GameFramework.Tools.Json.ToJson(new GameStatisticsJsonData()
            {
                datas = datas.Values.ToList()
            });
            SaveLocalData(json);
        }
    }
}
