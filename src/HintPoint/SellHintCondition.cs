/*
 * Hint condition for the sell node whose value is SellControl.ReachNumber. After the constructor,
 * its single handler recomputes it only the first time it receives true.
 */
using GameFramework;
using Proj_CarFactory.Sell;

namespace Proj_CarFactory.HintPoint
{
    public class SellHintCondition : HintPointCondition
    {
        /// <summary>
        /// Set on the first event whose first argument is true; after that, every event clears the
        /// value.
        /// </summary>
        private bool show;

        public SellHintCondition(UIMonitorConfigConfig _config, int _guid = 0, object _param = null) : base(_config,
            _guid, _param)
        {
            TipsEvent(_config.tipsEvent[0]);
        }

        protected override void RegisteredEvents()
        {
            actions.Add(Click);
        }

        private async void Click(params object[] arg)
        {
            bool onOff = false;
            if (arg != null && arg.Length > 0)
            {
                // The first argument must be a bool, or this cast throws.
                onOff = (bool) arg[0];
            }

            if (arg != null && onOff && !show)
            {
                show = true;
                ConditionChange(null);
            }
            else
            {
                condition = 0;
            }

            await ControlBase<HitPointControl>.I.CheckHintCount(config.nodeId, guid);
        }

        protected override void ConditionChange(params object[] arg)
        {
            condition = ControlBase<SellControl>.I.ReachNumber;
        }
    }
}
