/*
 * Links the sell-time buff to SellManager: every tick copies data.time into the sell data, and on
 * completion it zeroes the time, dismisses temporary salespeople and asks for a rate refresh.
 */
namespace Proj_CarFactory.Sell
{
    using Buff;
    using GameFramework;

    public class SellBuffOwner : BuffOwnerBase
    {
        protected override void CompleteEvent()
        {
            DataManagerPool.Instance.GetModel<SellManager>().SetTime(0);
            DataManagerPool.Instance.GetModel<SellManager>().ResetSalesPerson();
            MsgDispatcher.SendMessage("Sell_RefreshSellRate");
        }

        protected override void EveryTimeEvent(float time)
        {
            DataManagerPool.Instance.GetModel<SellManager>().SetTime(data.time);
            MsgDispatcher.SendMessage("RefreshSellCD");
        }
    }
}
