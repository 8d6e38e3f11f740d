/*
 * Hint condition set to 1 when PlayerControl.CheckVirtualCurrency passes for ten times the price
 * of any stock research, and 0 otherwise.
 */
using GameFramework;
using Proj_CarFactory.Research;
using Proj_CarFactory.Player;

namespace Proj_CarFactory.HintPoint
{
    public class ScienceStockHintCondition : HintPointCondition
    {
        public ScienceStockHintCondition(UIMonitorConfigConfig _config, int _guid = 0, object _param = null) :
            base(_config, _guid, _param)
        {
            TipsEvent(_config.tipsEvent[0]);
        }

        protected override void ConditionChange(params object[] arg)
        {
            condition = 0;
            foreach (var research in ControlBase<ResearchControl>.I.ResearchByStock.Values)
            {
                // Both price parts are multiplied by ten, unlike the gold check, and the loop
                // stops at the first passing research.
                if (ControlBase<PlayerControl>.I.CheckVirtualCurrency(research.virtualCurrency,
                    research.PriceBigNum*10,
                    research.PriceInt*10,false))
                {
                    condition++;
                    break;
                }
            }
        }
    }
}
