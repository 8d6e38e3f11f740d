/*
 * Hint condition set to 1 when PlayerControl.CheckVirtualCurrency passes for the listed price of
 * any gold research, and 0 otherwise. The constructor evaluates it once under the first event key.
 */
using System.Numerics;
using GameFramework;
using Proj_CarFactory.Research;
using Proj_CarFactory.Player;

namespace Proj_CarFactory.HintPoint
{
    public class ScienceGoldHintCondition : HintPointCondition
    {
        public ScienceGoldHintCondition(UIMonitorConfigConfig _config, int _guid = 0, object _param = null) :
            base(_config, _guid, _param)
        {
            TipsEvent(_config.tipsEvent[0]);
        }

        protected override void ConditionChange(params object[] arg)
        {
            condition = 0;
            foreach (var research in ControlBase<ResearchControl>.I.ResearchByGlod.Values)
            {
                if (ControlBase<PlayerControl>.I.CheckVirtualCurrency(research.virtualCurrency,research.PriceBigNum,
                    research.PriceInt,false))
                {
                    // The loop breaks at the first passing research, so the value never exceeds 1.
                    condition++;
                    break;
                }
            }
        }
    }
}
