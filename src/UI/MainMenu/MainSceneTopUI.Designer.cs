using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.MainMenu {
    partial class MainSceneTopUI {
        private GameObject objMainInfoArea;
        private Button btnHome;
        private Text textMarket;
        private Button btnMarketHelp;
        private Button btnMoneyInfo;
        private Text textGold;
        private Text textDiamond;
        private Button btnAddDiamond;
        private Image imgGoldIcon;
        private Image imgDiamondIcon;
        private GameObject lightObj;
        protected override void InitializeComponent() {
            this.objMainInfoArea = this.Get("objMainInfoArea");
            this.btnHome = this.Get<Button>("btnHome");
            this.textMarket = this.Get<Text>("textMarket");
            this.btnMarketHelp = this.Get<Button>("btnMarketHelp");
            this.btnMoneyInfo = this.Get<Button>("btnMoneyInfo");
            this.textGold = this.Get<Text>("textGold");
            this.textDiamond = this.Get<Text>("textDiamond");
            this.btnAddDiamond = this.Get<Button>("btnAddDiamond");
            this.imgGoldIcon = this.Get<Image>("imgGoldIcon");
            this.imgDiamondIcon = this.Get<Image>("imgDiamondIcon");
            this.lightObj = this.Get("lightObj");
        }
    }
}
