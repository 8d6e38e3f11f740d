/*
 * Hint condition set to 1 once TravelControl power reaches 20, so power 19 gives 0 and power 20
 * gives 1. The base TipsEvent re-evaluates it on each event.
 */
using GameFramework;
using Proj_CarFactory.Travel;

namespace Proj_CarFactory.HintPoint
{
    public class TravelHintCondition : HintPointCondition
    {
        public TravelHintCondition(UIMonitorConfigConfig _config, int _guid = 0, object _param = null) : base(_config,
            _guid, _param)
        {
            TipsEvent(_config.tipsEvent[0]);
        }

        protected override void ConditionChange(params object[] arg)
        {
            condition = ControlBase<TravelControl>.I.power < 20 ? 0 : 1;
        }
    }
}
