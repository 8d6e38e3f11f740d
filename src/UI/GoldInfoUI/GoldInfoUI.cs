/*
 * Shows the player's gold and the stalls' gold per second in a UIWindow node, both formatted by
 * BigToString, with "/s" after the rate. Awake wires the close button, subscribes to the
 * "RefreshMoney" message and fills both texts once; Dispose unsubscribes, so the texts follow
 * every dispatch until disposal.
 */
using GameFramework;
using Proj_CarFactory.Player;
using Proj_CarFactory.Stall;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.GoldInfoUI
{
    /// <summary>
    /// Gold details opened from the HUD's money button: the gold held and the gold made per second.
    /// </summary>
    public class GoldInfoUI : BaseUI
    {
        private Text textGold;
        private Text textProductRate;
        private Button btnClose;

        public GoldInfoUI()
        {
            UINode = EUINode.UIWindow;
        }

        protected override void Awake()
        {
            btnClose.AddClick(CloseSelf);
            MsgDispatcher.AddEventListener("RefreshMoney", RefreshMoney);
            RefreshMoney();
        }

        private void RefreshMoney(params object[] arg)
        {
            textGold.text = PlayerControl.I.glods.BigToString();
            textProductRate.text = StallGroup.I.efficient.BigToString() + "/s";
        }

        public override void Dispose()
        {
            MsgDispatcher.RemoveEventListener("RefreshMoney", RefreshMoney);
        }

        protected override void InitializeComponent()
        {
            textGold = Get<Text>("textGold");
            textProductRate = Get<Text>("textProductRate");
            btnClose = Get<Button>("btnClose");
        }
    }
}
