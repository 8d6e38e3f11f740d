/*
 * A claimable energy red-packet entry in a list. SetData picks the energy amount from the
 * TravelManager that Awake fetched, stores a RedPacketState and calls Refresh, which redraws the
 * icon, the claim button and the no-ad fallback button from that state. Both buttons go to
 * btnGetERP_Click, which plays a rewarded video only in CanGet with video open and ready, and
 * otherwise shows a tip. When the video reports completion, VideoCallBack passes the item's Id to
 * onClick and switches the item to HadGet.
 */
using DBTSDK;
using GameFramework;
using Proj_CarFactory.ColorArt;
using Proj_CarFactory.Player;
using Proj_CarFactory.Travel;
using Proj_CarFactory.UI.TipUI;
using System;
using UnityEngine;

namespace Proj_CarFactory.UI.MainMenu
{
    /// <summary>
    /// 能源红包项页面
    /// </summary>
    public class EnergyRedPacketItem : BaseItem
    {
        private const string langEnergypackNot = "CF.Tips.EnergypackNot";
        private const string langADNotReady = "CF.Tips.ADNotReady";
        /// <summary>
        /// Called with this item's Id only after a video finishes; the owner grants the energy, and
        /// Dispose clears it.
        /// </summary>
        public Action<int> onClick;
        private int Id;
        private int energyValue;
        private RedPacketState state;
        private TravelManager travelMag;
        private UnityEngine.GameObject imgERPItemBg;
        private UnityEngine.UI.Text textERPAddInfo;
        private UnityEngine.UI.Image imgRedPacketIcon;
        private UnityEngine.UI.Button btnGetERP;
        private UnityEngine.UI.Button btnGetERPForNotAD;
        private UnityEngine.UI.Text textGetERPAD;
        private UnityEngine.UI.Text textGetERP;

        protected override void Awake()
        {
            // The two buttons share one handler, so Refresh decides through visibility which
            // button the player can reach.
            UIExtension.AddClick(this.gameObject, this.self_Click);
            UIExtension.AddClick(this.btnGetERP, this.btnGetERP_Click);
            UIExtension.AddClick(this.btnGetERPForNotAD, this.btnGetERP_Click);

            travelMag = DataManagerPool.Instance.GetModel<TravelManager>();
        }
        /// <summary>
        /// 设置能源红包具体值
        /// </summary>
        /// <param name="Id">Id</param>
        /// <param name="state">状态</param>
        public void SetData(int Id, RedPacketState state)
        {
            this.Id = Id;
            // Only the last index takes redPackage, and every other index takes redPackageAD; with
            // redPacketCount 3, Id 2 gets redPackage while Ids 0 and 1 get redPackageAD.
            if (Id == travelMag.redPacketCount - 1)
            {
                energyValue = travelMag.redPackage;
            }
            else
            {
                energyValue = travelMag.redPackageAD;
            }
            this.state = state;
            // The format pattern comes from the key on the label's own UILangText, so the label's
            // localized text is filled with energyValue.
            this.textERPAddInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(textERPAddInfo.GetComponent<UILangText>().Key, energyValue);
            Refresh();
        }
        /// <summary>
        /// 刷新界面
        /// </summary>
        public override void Refresh()
        {
            switch (state)
            {
                case RedPacketState.CanGet:              //可领取能源礼包
                    imgRedPacketIcon.color = Color.white;
                    btnGetERP.gameObject.SetActive(true);
                    btnGetERP.SetGray(false);
                    // Restores the label colour that an earlier DisGet refresh turned gray.
                    textGetERP.GetComponent<UIColorArtText>().SetDefaultColor();
                    SDKExtension.BindFunctionBtn(SDKOpenFunction.AdsVideo, this.btnGetERP);
                    DBTSDKManager.Instance.CheckVideoIsReady();
                    // With video ads closed, the fallback button is shown and the ad label greyed;
                    // clicks still reach btnGetERP_Click, which then shows the not-ready tip. With
                    // them open, both are reset from an earlier state.
                    if (!SDKExtension.IsOpen(SDKOpenFunction.AdsVideo))
                    {
                        btnGetERPForNotAD.gameObject.SetActive(true);
                        textGetERPAD.color = Color.gray;
                    }
                    else
                    {
                        btnGetERPForNotAD.gameObject.SetActive(false);
                        textGetERPAD.color = Color.white;
                    }
                    break;
                case RedPacketState.HadGet:              //已领取能源礼包
                    // btnGetERP is hidden, not destroyed, so a later CanGet or DisGet refresh can show
                    // it again.
                    if (btnGetERP != null)
                    {
                        //这里之前写成直接摧毁父物体，导致没有考虑到至少还有一个红包在，显示不出来状态，所以要隐藏自身
                        btnGetERP.gameObject.SetActive(false);
                    }
                    btnGetERPForNotAD.gameObject.SetActive(false);
                    break;
                case RedPacketState.DisGet:              //不可领取能源礼包
                    // DisGet keeps the button visible but grayed, and a click on it is answered
                    // with the langEnergypackNot tip.
                    imgRedPacketIcon.color = Color.gray;
                    btnGetERP.gameObject.SetActive(true);
                    btnGetERP.SetGray(true);
                    textGetERP.color = Color.gray;
                    textGetERPAD.color = Color.gray;
                    if (!SDKExtension.IsOpen(SDKOpenFunction.AdsVideo))
                    {
                        btnGetERPForNotAD.gameObject.SetActive(true);
                        textGetERPAD.color = Color.gray;
                    }
                    else
                    {
                        btnGetERPForNotAD.gameObject.SetActive(false);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// itemSelf点击
        /// </summary>
        private void self_Click()
        {
        }
        /// <summary>
        /// 领取能源红包
        /// </summary>
        private void btnGetERP_Click()
        {
            // HadGet and any state not listed here do nothing on click.
            switch (state)
            {
                case RedPacketState.CanGet:              //可领取能源礼包
                    if (SDKExtension.IsOpen(SDKOpenFunction.AdsVideo) )
                    {
                        // When the video function is open but not ready, the not-ready tip shows.
                        if (SDKExtension.IsOpen(SDKOpenFunction.VideoIsReady))
                        {
                            // Nothing is granted here, because the reward and the state change
                            // wait for VideoCallBack.
                            AdsManager.Instance.ShowVide(VideFlag.Flag1, VideoCallBack);
                        }
                        else
                        {
                            ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(langADNotReady), TipAnima.TipAnima_Alpha, TipAnima.TipAnima_Alpha);
                        }
                    }
                    else
                    {

                        ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(langADNotReady), TipAnima.TipAnima_Alpha, TipAnima.TipAnima_Alpha);
                    }
                    break;
                case RedPacketState.DisGet:              //不可领取能源礼包
                    ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(langEnergypackNot), TipAnima.TipAnima_Alpha, TipAnima.TipAnima_Alpha);
                    break;
                case RedPacketState.HadGet:              //已领取能源礼包
                    break;
            }
        }
        /// <summary>
        /// 看完广告回调
        /// </summary>
        /// <param name="str">广告位标记</param>
        private void VideoCallBack(string str, bool isOver)
        {
            // A video that did not finish leaves the state CanGet, so the player can try again.
            if (isOver)
            {
                // The owner is notified before the item switches to HadGet and redraws.
                this.onClick?.Invoke(Id);
                this.state = RedPacketState.HadGet;
                Refresh();
            }
        }
        public override void Dispose()
        {
            // Only the callback is dropped, and the button listeners added in Awake stay attached.
            this.onClick = null;
        }
        /// <summary>
        /// The arguments are ignored.
        /// </summary>
        public void EnergyRedPacketItem_Get(params object[] obj)
        {
            // Resets the item to claimable and redraws it; a button hidden by an earlier HadGet
            // is shown again.
            this.state = RedPacketState.CanGet;
            Refresh();
        }

        protected override void InitializeComponent()
        {
            imgERPItemBg = this.Get("imgERPItemBg");
            textERPAddInfo = this.Get<UnityEngine.UI.Text>("textERPAddInfo");
            imgRedPacketIcon = this.Get<UnityEngine.UI.Image>("imgRedPacketIcon");
            btnGetERP = this.Get<UnityEngine.UI.Button>("btnGetERP");
            btnGetERPForNotAD = this.Get<UnityEngine.UI.Button>("btnGetERPForNotAD");
            textGetERPAD = this.Get<UnityEngine.UI.Text>("textGetERPAD");
            textGetERP = this.Get<UnityEngine.UI.Text>("textGetERP");
        }

        protected override void InitializeSkin()
        {
        }
    }
}
