/*
 * Looks up research tables by id, logging an error when an id is missing and then returning the
 * default value. GetStallStateById treats id 0 as always active and otherwise checks whether the
 * stall is Selected.
 */
using GameFramework;

namespace Proj_CarFactory
{ 
    public class ResearchHelp
    {
        public static ResearchTypeConfig GetResearchTypeConfig(int id)
        {
            ResearchTypeConfig config;

            // After a miss, config keeps its default value and is still returned, so callers must
            // handle it.
            if (!ConfigMgr.Instance.dicResearchType.TryGetValue(id, out config))
            {
                CLog.Error(string.Format("在研究类型表中未找到ID为[{0}]的数据", id));
            }

            return config;
        }
        public static ResearchConfig GetResearchConfig(int id)
        {
            ResearchConfig config;

            if (!ConfigMgr.Instance.dicResearch.TryGetValue(id, out config))
            {
                CLog.Error(string.Format("在研究表中未找到ID为[{0}]的数据", id));
            }

            return config;
        }

        public static bool GetStallStateById(int stallId)
        {
            // Id 0 is the stall-independent case and counts as active without a lookup.
            if (stallId == 0)
            {
                return true;
            }
            return ControlBase<Stall.StallGroup>.I.GetStallState(stallId) == Stall.StallState.Selected;
        }
    }
}
