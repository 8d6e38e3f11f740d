/*
 * Hint condition set to 1 when MapControl.CheckReBuild returns true; every configured event runs
 * the base TipsEvent and recomputes the same check.
 */
using GameFramework;
using Proj_CarFactory.Map;


namespace Proj_CarFactory.HintPoint
{
    public class RebuildHintCondition : HintPointCondition
    {
        public RebuildHintCondition(UIMonitorConfigConfig _config, int _guid = 0, object _param = null) :
            base(_config, _guid, _param)
        {
            //执行监听
            TipsEvent(_config.tipsEvent);
        }

        protected override void ConditionChange(params object[] arg)
        {
            condition = ControlBase<MapControl>.I.CheckReBuild() ? 1 : 0;
        }
    }
}
