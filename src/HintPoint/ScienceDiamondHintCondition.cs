/*
 * Hint condition set to 1 when PlayerControl.CheckVirtualCurrency passes for ten times the price
 * of any diamond research, and 0 otherwise.
 */
using System.Numerics;
using GameFramework;
using Proj_CarFactory.Research;
using Proj_CarFactory.Player;

namespace Proj_CarFactory.HintPoint
{
    public class ScienceDiamondHintCondition : HintPointCondition
    {
        public ScienceDiamondHintCondition(UIMonitorConfigConfig _config, int _guid = 0, object _param = null) :
            base(_config, _guid, _param)
        {
            TipsEvent(_config.tipsEvent[0]);
        }

        protected override void ConditionChange(params object[] arg)
        {
            condition = 0;
            foreach (var research in ControlBase<ResearchControl>.I.ResearchByDiamond.Values)
            {
                // Both price parts are scaled by ten, so a research priced 50 is checked against
                // 500. The break stops at the first match, keeping the value at 1.
                if (ControlBase<PlayerControl>.I.CheckVirtualCurrency(research.virtualCurrency,
                    research.PriceBigNum * 10,
                    research.PriceInt*10,false))
                {
                    condition++;
                    break;
                }
            }
        }
    }
}
