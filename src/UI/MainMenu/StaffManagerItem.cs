/*
 * Drives one slot in a list of sales staff or sales managers. SetData stores the slot index and
 * type and calls Refresh, which loads the portrait for index plus one, asks SellManager for the
 * slot's state, and sets the matching buttons, timer, grey tint and particle effect. The main
 * button offers a rewarded video when the slot is waiting and a video is ready; otherwise it shows
 * a tip. A completed video reports an event and sends an add request carrying the index, while
 * clicking the slot itself only forwards to onClick.
 */
using System;
using System.Numerics;
using DBTSDK;
using DG.Tweening;
using GameFramework;
using Proj_CarFactory.CarType;
using Proj_CarFactory.Sell;
using Proj_CarFactory.UI.MainMenu;
using Proj_CarFactory.UI.TipUI;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.MainMenu
{
    public class StaffManagerItem : BaseItem
    {
        /// <summary>
        /// item状态
        /// </summary>
        public SellPeopleState sellState { get; private set; }

        /// <summary>
        /// 点击事件
        /// </summary>
        public Action<StaffManagerItem> onClick;

        /// <summary>
        /// Cached in Awake and used for slot states, sell data and the counts in event names.
        /// </summary>
        private SellManager sellMgr;

        /// <summary>
        /// 销售专员等级图片
        /// </summary>
        private const string staffImgName = "iconSell_Staff_";
        /// <summary>
        /// 销售经理图片
        /// </summary>
        private const string managerImgName = "iconSell_Manager_";

        /// <summary>
        /// Localization keys for the tips shown by btnStaffManager1_Click.
        /// </summary>
        private const string langSellStaffZeroTime = "CF.Tips.SellStaffZeroTime";
        private const string langADNotReady = "CF.Tips.ADNotReady";

        /// <summary>
        /// Handle of the effect shown under this item, with 0 treated as none. Refresh closes the
        /// old handle before it shows another.
        /// </summary>
        private int effectId;


        /// <summary>
        /// Zero-based slot index, used for sprite names, state lookups and the add request message.
        /// </summary>
        private int index;
        
        /// <summary>
        /// Selects staff or manager sprites, state lookup, rate text, tips and the add request
        /// message.
        /// </summary>
        private SellPeopleType sellType;

        /// <summary>
        /// time底框
        /// </summary>
        private Image imgClock;
        
        /// <summary>
        /// 点击按钮
        /// </summary>
        private Button btnStaffManager1;
        
        /// <summary>
        /// 按钮绘制
        /// </summary>
        private Image imgStaffManager1;
        
        /// <summary>
        /// 时间
        /// </summary>
        private Text textStaffManager1;
        
        /// <summary>
        /// 头像
        /// </summary>
        private Image iconImg;
        
        /// <summary>
        /// 未看过广告
        /// </summary>
        private Button btnStaffManagerForNotAd;
        
        /// <summary>
        /// 未看过广告
        /// </summary>
        private Image iconImgNotAd;
        
        /// <summary>
        /// 已观看广告
        /// </summary>
        private Button btnStaffManagerAfterAd;
        
        /// <summary>
        /// 已观看广告
        /// </summary>
        private Image iconImgAfterAd;
        
        protected override void Awake()
        {
            // The main button and the no-ad button share one handler, while the root click only
            // notifies onClick.
            UIExtension.AddClick(gameObject, self_Click);
            UIExtension.AddClick(btnStaffManager1,btnStaffManager1_Click);
            UIExtension.AddClick(btnStaffManagerForNotAd,btnStaffManager1_Click);
            // The slot starts locked until Refresh asks SellManager, so a click before the first
            // Refresh is handled as locked.
            sellState = SellPeopleState.SellLock;
            sellMgr=DataManagerPool.Instance.GetModel<SellManager>();
        }

        public void SetData(int _index,SellPeopleType sellPeopleType)
        {
            index = _index;
            sellType = sellPeopleType;
            Refresh();
        }

        public override void Refresh()
        {
            switch (sellType)
            {
                case SellPeopleType.SellStaff:
                    // Sprite names are one-based: index 0 loads iconSell_Staff_1 from the Guide
                    // atlas into all three portrait images.
                    UIExtension.SetSprite(iconImg, staffImgName+(index+1), "Guide");
                    UIExtension.SetSprite(iconImgNotAd, staffImgName+(index+1), "Guide");
                    UIExtension.SetSprite(iconImgAfterAd, staffImgName+(index+1), "Guide");
                    sellState = sellMgr.CanStaffClick(index);
                    // The format key is read from the UILangText component on the text itself and
                    // filled with the staff rate.
                    textStaffManager1.text =
                        GameFrameEntry.GetModule<LangModule>()
                            .GetFormat(textStaffManager1.GetComponent<UILangText>().Key,
                                DataManagerPool.Instance.GetModel<SellManager>().sellAddStaffRate);
                    break;
                case SellPeopleType.SellManager:
                    UIExtension.SetSprite(iconImg, managerImgName+(index+1), "Guide");
                    UIExtension.SetSprite(iconImgNotAd, managerImgName+(index+1), "Guide");
                    UIExtension.SetSprite(iconImgAfterAd, managerImgName+(index+1), "Guide");
                    sellState = sellMgr.CanManagerClick(index);
                    textStaffManager1.text = GameFrameEntry.GetModule<LangModule>().GetFormat(textStaffManager1.GetComponent<UILangText>().Key, DataManagerPool.Instance.GetModel<SellManager>().sellAddManagerRate);
                    break;
            }

            switch (sellState)
            {
                // Working: shows the after-ad button, hides the clock and timer text, restores the
                // portrait, then closes any previous effect before showing effect 5001, so only
                // one handle is tracked.
                case SellPeopleState.SellWork:
                    btnStaffManagerAfterAd.gameObject.SetActive(true);
                    UIExtension.SetGray(btnStaffManager1, false);
                    imgClock.gameObject.SetActive(false);
                    UIExtension.SetGray(iconImg, false);
                    iconImg.color = Color.white;
                    imgStaffManager1.gameObject.SetActive(false);
                    textStaffManager1.gameObject.SetActive(false);
                    if (effectId != 0)
                    {
                        GameFrameEntry.GetModule<EffectModule>().Close(effectId);
                    }
                    effectId = GameFrameEntry.GetModule<EffectModule>().Show(5001, transform);

                    break;
                // Waiting: the portrait gets a grey tint without greyscale, the clock and text are
                // shown, and the button is bound to the video-ads function. Effect 5002 appears
                // only when a video is already ready.
                case SellPeopleState.SellWait:
                    btnStaffManagerAfterAd.gameObject.SetActive(false);
                    UIExtension.SetGray(btnStaffManager1, false);
                    imgClock.gameObject.SetActive(true);
                    UIExtension.SetGray(iconImg, false);
                    iconImg.color = Color.gray;
                    imgStaffManager1.gameObject.SetActive(true);
                    textStaffManager1.gameObject.SetActive(true);
                    
                    SDKExtension.BindFunctionBtn(SDKOpenFunction.AdsVideo, btnStaffManager1);
                    // Checks video readiness before the VideoIsReady flag is read below.
                    DBTSDKManager.Instance.CheckVideoIsReady();
                    if (effectId != 0)
                    {
                        GameFrameEntry.GetModule<EffectModule>().Close(effectId);
                    }

                    if (SDKExtension.IsOpen(SDKOpenFunction.VideoIsReady))
                    {
                        effectId = GameFrameEntry.GetModule<EffectModule>().Show(5002, transform);
                    }

                    break;
                // Locked: the button image and the portrait are both greyed and tinted, and any
                // effect is closed without a replacement.
                case SellPeopleState.SellLock:
                    btnStaffManagerAfterAd.gameObject.SetActive(false);
                    UIExtension.SetGray(btnStaffManager1.image, true);
                    imgClock.gameObject.SetActive(true);
                    iconImg.color = Color.gray;
                    UIExtension.SetGray(iconImg, true);
                    imgStaffManager1.gameObject.SetActive(true);
                    textStaffManager1.gameObject.SetActive(true);
                    if (effectId != 0)
                    {
                        GameFrameEntry.GetModule<EffectModule>().Close(effectId);
                    }
                    break;
            }
            
            
        }
        
        /// <summary>
        /// 自身点击（主舞台跳转需要）
        /// </summary>
        private void self_Click()
        {
            onClick?.Invoke(this);
        }
        
        /// <summary>
        /// 按钮点击
        /// </summary>
        private void btnStaffManager1_Click()
        {
            // A video starts only when the ads function is open, a video is ready and the state is
            // SellWait. With ads open but no video, or with ads off, the per-type tips below are
            // shown.
            if (SDKExtension.IsOpen(SDKOpenFunction.AdsVideo))
            {
                if (SDKExtension.IsOpen(SDKOpenFunction.VideoIsReady))
                {
                    switch (sellState)
                    {
                        case SellPeopleState.SellWork:
                            break;
                        case SellPeopleState.SellWait:
                            AdsManager.Instance.ShowVide(VideFlag.Flag1, VideoCallBack);
                            break;
                        case SellPeopleState.SellLock:
                            ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(langSellStaffZeroTime));
                            break;
                    }
                }
                else
                {
                    // A staff slot whose sell data time is above 0.1 gets the not-ready tip. At
                    // 0.1 or below, for example 0.05, it gets the zero-time tip.
                    switch (sellType)
                    {
                        case SellPeopleType.SellStaff:
                            if (sellMgr.GetSellData().time>0.1f)
                            {
                                ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(langADNotReady));
                            }
                            else
                            {
                                ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(langSellStaffZeroTime));
                            }
                            break;
                        case SellPeopleType.SellManager:
                            // With ads on but no video ready, managers get the not-ready tip, as with ads off.
                            ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(langADNotReady));
                            break;
                        default:
                            ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(langADNotReady));
                            break;
                    }
                }
            }
            else
            {
                // With the ads function off, the tip is chosen the same way as when no video is
                // ready.
                switch (sellType)
                {
                    case SellPeopleType.SellStaff:
                        if (sellMgr.GetSellData().time>0.1f)
                        {
                            ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(langADNotReady));
                        }
                        else
                        {
                            ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(langSellStaffZeroTime));
                        }
                        break;
                    case SellPeopleType.SellManager:
                        ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(langADNotReady));
                        break;
                    default:
                        ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(langADNotReady));
                        break;
                }
            }
        }

        /// <summary>
        /// 视频回调
        /// </summary>
        /// <param name="str"></param>
        /// <param name="isOver"></param>
        private void VideoCallBack(string str, bool isOver)
        {
            // Only a fully watched video adds the person; any other result does nothing.
            if (isOver)
            {
                switch (sellType)
                {
                    case SellPeopleType.SellStaff:
                        // The event name ends with the current count, so with 2 persons it is
                        // Day0_Market_Click_Worker2. The count is read before the add request is
                        // sent.
                        ReportManager.ReportEvent("Day0_Market_Click_Worker"+sellMgr.personsCount);
                        CLog.Log($"上报:点击销售弹窗的销售专员视按钮并正常播放时，若已激活销售专员为{sellMgr.personsCount}");
                        MsgDispatcher.SendMessage("AddSalesPersonRequest", index);
                        break;
                    case SellPeopleType.SellManager:
                        ReportManager.ReportEvent("Day0_Market_Click_Manager"+sellMgr.managerCount);
                        CLog.Log($"上报:点击销售弹窗的销售经理视按钮并正常播放时，若已激活销售经理为{sellMgr.managerCount}");
                        MsgDispatcher.SendMessage("AddSalesManagerRequest", index);
                        break;
                }

                // The sell statistic is counted once for each completed video, whatever the slot
                // type.
                GameStatisticsExpansion.AddEventCount(StatisticsEvent.SellCount, 1);
            }
        }

        public override void Dispose()
        {
            onClick = null;
            // Closes the last tracked effect handle so the effect does not outlive the item.
            GameFrameEntry.GetModule<EffectModule>().Close(effectId);
        }

        protected override void InitializeComponent()
        {
            imgClock = this.Get<Image>("imgClock");
            btnStaffManager1 = this.Get<Button>("btnStaffManager1");
            imgStaffManager1 = this.Get<Image>("imgStaffManager1");
            textStaffManager1 = this.Get<Text>("textStaffManager1");
            iconImg = this.Get<Image>("iconImg");
            btnStaffManagerForNotAd = this.Get<Button>("btnStaffManagerForNotAd");
            iconImgNotAd = this.Get<Image>("iconImgNotAd");
            btnStaffManagerAfterAd = this.Get<Button>("btnStaffManagerAfterAd");
            iconImgAfterAd = this.Get<Image>("iconImgAfterAd");
        }

        protected override void InitializeSkin()
        {

        }
    }
}
