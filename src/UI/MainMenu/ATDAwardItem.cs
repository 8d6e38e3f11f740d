/*
 * A list item that passes itself to the onClick delegate when its own game object is clicked.
 * InitializeComponent looks up its child widgets by name. Refresh and InitializeSkin do nothing
 * here. Dispose drops the delegate so the item no longer calls its owner.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using GameFramework;


namespace Proj_CarFactory.UI.MainMenu
{
    public class ATDAwardItem : BaseItem
    {
        /// <summary>
        /// The owner sets this; passing the item lets one handler serve many items.
        /// </summary>
        public Action<ATDAwardItem> onClick;

        GameObject imgATDAwardBg;
        Image imgATDAwardIcon;
        Text textATDAward;
        Text textATDAwardNumber;
        Text textATDAwardPayTimeDown;
        Button btnATDAwardPay;
        Image imgATDAwardPayIcon;
        ContentSizeFitter textATDAwardPayValue;
        #region 模板方法

        protected override void Awake()
        {
            gameObject.AddClick(self_Click);
        }


        public override void Refresh()
        {
            
        }

        private void self_Click()
        {
            // With no subscriber the click is ignored.
            if (onClick != null)
            {
                onClick(this);
            }
        }


        private void btnATDAwardPay_Click()
        {

        }

        public override void Dispose()
        {
            // Clearing the delegate releases the owner's handler.
            this.onClick = null;
        }

        protected override void InitializeComponent()
        {
            this.imgATDAwardBg = Get("imgATDAwardBg");
            this.imgATDAwardIcon = this.Get<Image>("imgATDAwardIcon");
            this.textATDAward = this.Get<Text>("textATDAward");
            this.textATDAwardNumber = this.Get<Text>("textATDAwardNumber");
            this.textATDAwardPayTimeDown = this.Get<Text>("textATDAwardPayTimeDown");
            this.btnATDAwardPay = this.Get<Button>("btnATDAwardPay");
            this.imgATDAwardPayIcon = this.Get<Image>("imgATDAwardPayIcon");
            this.textATDAwardPayValue = this.Get<ContentSizeFitter>("textATDAwardPayValue");
        }

        protected override void InitializeSkin()
        {

        }
        #endregion
    }
}
