/*
 * Buff owner for the port. On start it sends "Port_StartCD" and records the starting gold. Each
 * tick it copies the remaining buff time into PortManager and broadcasts it. On completion it
 * zeroes that time and settles the profit.
 */
using GameFramework;

namespace Proj_CarFactory.Port
{
    public class PortBuffOwner : BuffOwnerBase
    {
        protected override void StartUseEvent()
        {
            base.StartUseEvent();
            MsgDispatcher.SendMessage("Port_StartCD");
            DataManagerPool.Instance.GetModel<PortManager>().SetBuffStartMoney();
        }

        protected override void CompleteEvent()
        {
            DataManagerPool.Instance.GetModel<PortManager>().SetTime(0);

            DataManagerPool.Instance.GetModel<PortManager>().SetBuffOverMoney();
        }

        protected override void EveryTimeEvent(float time)
        {
            DataManagerPool.Instance.GetModel<PortManager>().SetTime(data.time);
            MsgDispatcher.SendMessage("RefreshPortCD",data);
        }
    }
}
