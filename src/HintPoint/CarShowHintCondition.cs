/*
 * Hint condition for the car show node. It is set to 1 while player stock, scaled by hintRate, is
 * still below nextStok. The constructor evaluates it once, passing every configured event name as
 * the arguments. The handler for the first configured event recomputes the value and redraws the
 * dot; the handler for the second clears it.
 */
using GameFramework;
using Proj_CarFactory.Box;
using Proj_CarFactory.CarShow;
using Proj_CarFactory.Player;

namespace Proj_CarFactory.HintPoint
{
    public class CarShowHintCondition : HintPointCondition
    {
        public CarShowHintCondition(UIMonitorConfigConfig _config, int _guid = 0, object _param = null)
            : base(_config, _guid, _param)
        {
            TipsEvent(_config.tipsEvent);
        }

        protected override void RegisteredEvents()
        {
            actions.Add(RefreshStock);
            actions.Add(Click);
        }

        /// <summary>
        /// Writes condition directly and asks HitPointControl to redraw, bypassing the per-event
        /// table that TipsEvent keeps.
        /// </summary>
        private async void RefreshStock(params object[] arg)
        {
            condition = 0;
            if (ControlBase<PlayerControl>.I.stock.MulityWithFloat(ControlBase<CarShowControl>.I.hintRate) <
                ControlBase<CarShowControl>.I.nextStok)
            {
                condition = 1;
            }

            await ControlBase<HitPointControl>.I.CheckHintCount(config.nodeId, guid);
        }

        private async void Click(params object[] arg)
        {
            condition = 0;
            await ControlBase<HitPointControl>.I.CheckHintCount(config.nodeId, guid);
        }

        protected override void ConditionChange(params object[] arg)
        {
            condition = 0;
            if (ControlBase<PlayerControl>.I.stock.MulityWithFloat(ControlBase<CarShowControl>.I.hintRate) <
                ControlBase<CarShowControl>.I.nextStok)
            {
                condition = 1;
            }
        }
    }
}
