/*
 * Hint condition for the port node, set to 1 when both PortControl timers T and T2 are at or below
 * zero. The constructor evaluates it once with all configured event names as arguments. Handlers
 * bind in order to the first three configured events and each redraws directly. The first lights
 * the dot when PortManager's cooldown has run out; the second and third clear it.
 */
using GameFramework;
using Proj_CarFactory.Box;
using Proj_CarFactory.Port;
using UnityEngine;

namespace Proj_CarFactory.HintPoint
{
    public class PortHintCondition : HintPointCondition
    {
        public PortHintCondition(UIMonitorConfigConfig _config, int _guid = 0, object _param = null)
            : base(_config, _guid, _param)
        {
            TipsEvent(_config.tipsEvent);
        }

        protected override void RegisteredEvents()
        {
            actions.Add(Ready);
            actions.Add(Remove);
            actions.Add(ClickAddBuff);
        }

        private async void Ready(params object[] arg)
        {
            // A cooldown of exactly 0 counts as ready.
            if (DataManagerPool.Instance.GetModel<PortManager>().GetCDTime() > 0)
            {
                condition = 0;
            }
            else
            {
                condition = 1;
            }

            await ControlBase<HitPointControl>.I.CheckHintCount(config.nodeId, guid);
        }

        private async void Remove(params object[] arg)
        {
            condition = 0;
            await ControlBase<HitPointControl>.I.CheckHintCount(config.nodeId, guid);
        }


        protected override void ConditionChange(params object[] arg)
        {
            condition =
                ControlBase<PortControl>.I.T <= 0 && ControlBase<PortControl>.I.T2 <= 0
                    ? 1
                    : 0;
        }

        private async void ClickAddBuff(params object[] arg)
        {
            condition = 0;
            await ControlBase<HitPointControl>.I.CheckHintCount(config.nodeId, guid);
        }
    }
}
