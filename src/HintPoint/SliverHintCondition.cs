/*
 * Hint condition whose value is the box control's SliverCount, evaluated once in the constructor
 * under the first configured event key.
 */
using GameFramework;
using Proj_CarFactory.Box;

namespace Proj_CarFactory.HintPoint
{
    public class SliverHintCondition : HintPointCondition
    {
        public SliverHintCondition(UIMonitorConfigConfig _config, int _guid = 0, object _param = null) : base(_config,
            _guid, _param)
        {
            TipsEvent(_config.tipsEvent[0]);
        }

        protected override void ConditionChange(params object[] arg)
        {
            condition = ControlBase<BoxControl>.I.SliverCount;
        }
    }
}
