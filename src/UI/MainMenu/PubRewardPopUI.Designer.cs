using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.MainMenu {
    partial class PubRewardPopUI {
        private GameObject objAirborneSupplyArea;
        private Image imgAirborneSupply;
        private Text textAirborneSupplyTip;
        private Button btnAirborneSupplyAd;
        private Button btnAirborneSupply;
        private Text textAirborneSupply;
        private GridLayoutGroup objAirborneSupply;
        private GridLayoutGroup objAirborneSupplyRow;
        private GameObject RewardItem;
        private Button btnAirborneSupplyBack;
        private GameObject imgAirborneSupplyBg;
        private GameObject btnAirborneSupplyForNotAd;
        protected override void InitializeComponent() {
            this.objAirborneSupplyArea = this.Get("objAirborneSupplyArea");
            this.imgAirborneSupply = this.Get<Image>("imgAirborneSupply");
            this.textAirborneSupplyTip = this.Get<Text>("textAirborneSupplyTip");
            this.btnAirborneSupplyAd = this.Get<Button>("btnAirborneSupplyAd");
            this.btnAirborneSupply = this.Get<Button>("btnAirborneSupply");
            this.textAirborneSupply = this.Get<Text>("textAirborneSupply");
            this.objAirborneSupply = this.Get<GridLayoutGroup>("objAirborneSupply");
            this.objAirborneSupplyRow = this.Get<GridLayoutGroup>("objAirborneSupplyRow");
            this.RewardItem = this.Get("RewardItem");
            this.btnAirborneSupplyBack = this.Get<Button>("btnAirborneSupplyBack");
            this.imgAirborneSupplyBg = this.Get("imgAirborneSupplyBg");
            this.btnAirborneSupplyForNotAd = this.Get("btnAirborneSupplyForNotAd");
        }
    }
}
