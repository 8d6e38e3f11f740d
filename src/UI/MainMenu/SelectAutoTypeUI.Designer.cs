using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.MainMenu {
    partial class SelectAutoTypeUI {
        private GameObject objSelectAutoType;
        private ScrollRect scrollViewCarTypes;
        private GameObject contentCarTypes;
        private Button btnSelectAutoTypeBack;
        private GameObject CarTypeItem;
        protected override void InitializeComponent() {
            this.objSelectAutoType = this.Get("objSelectAutoType");
            this.scrollViewCarTypes = this.Get<ScrollRect>("scrollViewCarTypes");
            this.contentCarTypes = this.Get("contentCarTypes");
            this.btnSelectAutoTypeBack = this.Get<Button>("btnSelectAutoTypeBack");
            this.CarTypeItem = this.Get("CarTypeItem");
        }
    }
}
