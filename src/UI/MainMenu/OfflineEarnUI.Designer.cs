using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.MainMenu {
    partial class OfflineEarnUI {
        private GameObject objOfflineEarnArea;
        private Button btnGetOfflineEarn;
        private Text textOfflineEarnRate;
        private Button btnOfflineEarnBack;
        private Text textTime_HH;
        private Text textTime_MM;
        private Text textOfflineEarnValue;
        protected override void InitializeComponent() {
            this.objOfflineEarnArea = this.Get("objOfflineEarnArea");
            this.btnGetOfflineEarn = this.Get<Button>("btnGetOfflineEarn");
            this.textOfflineEarnRate = this.Get<Text>("textOfflineEarnRate");
            this.btnOfflineEarnBack = this.Get<Button>("btnOfflineEarnBack");
            this.textTime_HH = this.Get<Text>("textTime_HH");
            this.textTime_MM = this.Get<Text>("textTime_MM");
            this.textOfflineEarnValue = this.Get<Text>("textOfflineEarnValue");
        }
    }
}
