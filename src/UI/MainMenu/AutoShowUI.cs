/*
 * Shows a car show window with market value and profit rate before and after the show, the
 * countdown to the next show, and a video-ad button that shortens that countdown. Awake wires the
 * buttons, subscribes to the "CarShowCD", "RefreshMoney" and "CarShowCDComplete" dispatcher
 * messages (Dispose removes all three), draws everything through InitWight and sends analytics
 * events. The countdown is always read from CarShowManager data. The show can be held only once
 * that countdown is at or below zero, and a finished ad sends "CarShowCDReduct" and redraws
 * through InitWight.
 */
using DBTSDK;
using GameFramework;
using Proj_CarFactory.CarShow;
using Proj_CarFactory.ColorArt;
using Proj_CarFactory.Player;
using Proj_CarFactory.UI.TipUI;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.MainMenu
{
    public class AutoShowUI : BaseUI
    {
        
        private const string langTimeDown = "CF.Tips.TimeDown";
        
        private UILangText CDTxt;
        
        private UILangText adCDTxt;

        /// <summary>
        /// 上报Key
        /// </summary>
        private string reportKey;

        private GameObject objAutoShow;

        /// <summary>
        /// 标题
        /// </summary>
        private Image imgCaption;

        /// <summary>
        /// 车展前市值
        /// </summary>
        private Text textBeforeMarketValue;

        /// <summary>
        /// 车展前收益率
        /// </summary>
        private Text textBeforeProfitRate;

        /// <summary>
        /// 车展后市值
        /// </summary>
        private Text textAfterMarketValue;

        /// <summary>
        /// 车展后收益率
        /// </summary>
        private Text textAfterProfitRate;
        
        /// <summary>
        /// 车展倒计时
        /// </summary>
        private Text textTimeDownValue;
        
        /// <summary>
        /// 车展倒计时
        /// </summary>
        private Button btnTimeCountDown;

        /// <summary>
        /// 免费倒计时冷却
        /// </summary>
        private Text textCutTimeCount;
        
        /// <summary>
        /// 返回按钮
        /// </summary>
        private Button btnAutoShowBack;

        /// <summary>
        /// 倒计时广告
        /// </summary>
        private Button btnTimeCountDownWatchAd;

        /// <summary>
        /// 广告冷却
        /// </summary>
        private Text textCutTimeCountAd;

        private string fuhao = "%";

        public AutoShowUI()
        {
            UINode = EUINode.UIWindow;
            OpenAnim = EUIAnim.None;
            CloseAnim = EUIAnim.None;
        }

        protected override void Awake()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, new [] { 2001});
            // CDTxt and adCDTxt must be fetched before InitWight runs, because InitWight formats
            // both countdown texts through their Key values.
            CDTxt = textTimeDownValue.GetComponent<UILangText>();
            adCDTxt = textCutTimeCountAd.GetComponent<UILangText>();
            btnTimeCountDown.AddClick(btnTimeCountDown_Click);
            btnAutoShowBack.AddClick(btnAutoShowBack_Click);
            btnTimeCountDownWatchAd.AddClick(btnTimeCountDownWatchAd_Click);
            SDKOpenFunction.AdsVideo.BindFunctionBtn(btnTimeCountDownWatchAd);
            DBTSDKManager.Instance.CheckVideoIsReady();
            MsgDispatcher.AddEventListener("CarShowCD", CarShowCD);
            MsgDispatcher.AddEventListener("RefreshMoney",RefreshMoney);
            MsgDispatcher.AddEventListener("CarShowCDComplete",CarShowCDComplete);
            InitWight();
            // The threshold here is below 0.01, not at or below zero as in InitWight. A countdown
            // of 0.005 reports AdNon, while InitWight still treats it as running. A countdown of
            // 100 with no ready video reports AdDis instead.
            if (DataManagerPool.Instance.GetModel<CarShowManager>().GetData().countDown < 0.01f)
            {
                ReportManager.ReportEvent("Day0_Autoshow_Show_AdNon", 0, false);
            }
            else if (!SDKOpenFunction.VideoIsReady.IsOpen())
            {
                ReportManager.ReportEvent("Day0_Autoshow_Show_AdDis", 0, false);
            }

            int coldCount = DataManagerPool.Instance.GetModel<CarShowManager>().GetColdN();
            // With a ready video and a cold count of 2, this sends "Day0_Autoshow_Show_Cold2".
            if (SDKOpenFunction.VideoIsReady.IsOpen() && coldCount !=0)
            {
                ReportManager.ReportEvent($"Day0_Autoshow_Show_Cold{DataManagerPool.Instance.GetModel<CarShowManager>().GetColdN()}", 0, false);
            }

            // Unlike the Show_Cold event, this one depends only on a nonzero cold count, whether
            // or not a video is ready.
            if (coldCount != 0)
            {
                ReportManager.ReportEvent($"Day0_Autoshow_Click_Cold{DataManagerPool.Instance.GetModel<CarShowManager>().GetColdN()}", 0, false);
            }
        }

        private void InitWight()
        {
            textBeforeMarketValue.text = BigNumExtension.BigToString(PlayerControl.I.stock);
            // Rates are scaled by 100 before formatting. A ProfitRate of 0.25 turns into
            // BigToString(25) followed by "%".
            textBeforeProfitRate.text = BigNumExtension.BigToString(ControlBase<CarShowControl>.I.ProfitRate*100)+"%";
            textAfterMarketValue.text = BigNumExtension.BigToString(ControlBase<CarShowControl>.I.nextStok);
            textAfterProfitRate.text = BigNumExtension.BigToString(ControlBase<CarShowControl>.I.NextProfitRate*100)+"%";


            textTimeDownValue.text = GameFrameEntry.GetModule<LangModule>().
                GetFormat(CDTxt.Key, TimeHelper.ToHHMMSS((int)DataManagerPool.Instance.GetModel<CarShowManager>().GetData().countDown));
            textCutTimeCountAd.text = GameFrameEntry.GetModule<LangModule>().
                GetFormat(adCDTxt.Key, 12);


            
            // There are three display states. When the countdown is done, the hold button is shown
            // in normal colours. When it is running and the ad function is open, the hold button
            // is hidden and the ad text is greyed only if no video is ready. Otherwise the hold
            // button stays visible but grey.
            if (DataManagerPool.Instance.GetModel<CarShowManager>().GetData().countDown <= 0 )
            {
                btnTimeCountDown.gameObject.SetActive(true);
                btnTimeCountDown.image.SetGrayByUIMark(false);
                textCutTimeCount.GetComponent<UIColorArtText>()?.SetDefaultColor();
            }
            else
            {
                if (SDKOpenFunction.AdsVideo.IsOpen())
                {
                    if (SDKOpenFunction.VideoIsReady.IsOpen())
                    {
                        textCutTimeCountAd.GetComponent<UIColorArtText>().SetDefaultColor();
                    }
                    else
                    {
                        textCutTimeCountAd.color = Color.gray;
                    }
                    btnTimeCountDown.gameObject.SetActive(false);
                }
                else
                {
                
                    btnTimeCountDown.gameObject.SetActive(true);
                    btnTimeCountDown.SetGray(true);
                    textCutTimeCount.color = Color.gray;
                }
                
            }
        }
        /// <summary>
        /// Writes the same four values as InitWight, but pads the rate with spaces around the
        /// number and sign, for example " 25 %".
        /// </summary>
        private void RefreshMoney(object[] arg)
        {
            textBeforeMarketValue.text = BigNumExtension.BigToString(PlayerControl.I.stock);
            textBeforeProfitRate.text = " "+BigNumExtension.BigToString(ControlBase<CarShowControl>.I.ProfitRate*100) + " " +fuhao;
            textAfterMarketValue.text = BigNumExtension.BigToString(ControlBase<CarShowControl>.I.nextStok);
            textAfterProfitRate.text = " "+BigNumExtension.BigToString(ControlBase<CarShowControl>.I.NextProfitRate*100) + " " +fuhao;
        }
        
        /// <summary>
        /// 车展倒计时
        /// </summary>
        /// <param name="arg"></param>
        private void CarShowCD(object[] arg)
        {
            textTimeDownValue.text = GameFrameEntry.GetModule<LangModule>().
                GetFormat(CDTxt.Key, TimeHelper.ToHHMMSS((int)DataManagerPool.Instance.GetModel<CarShowManager>().GetData().countDown));
        }
        
        /// <summary>
        /// 倒计时结束
        /// </summary>
        /// <param name="arg"></param>
        private void CarShowCDComplete(object[] arg)
        {
            textTimeDownValue.text = TimeHelper.ToHHMMSS(0);
            // Visibility is recomputed from the stored countdown, so the hold button only appears
            // if the data has actually reached zero or below.
            btnTimeCountDown.gameObject.SetActive(DataManagerPool.Instance.GetModel<CarShowManager>().GetData().countDown <= 0);
        }
        
        public override void Refresh()
        {
            
        }

        private void btnTimeCountDown_Click()
        {
            // This once-only event is sent on any tap, before the countdown is checked.
            ReportManager.ReportOnceEvent("_Autoshow_People",true);
            if (DataManagerPool.Instance.GetModel<CarShowManager>().GetData().countDown <= 0)
            {
                // The key embeds GetDigit of the current stock, so each stock magnitude reports
                // under its own event name.
                reportKey = $"Day0_Autoshow_Time_{BigNumExtension.GetDigit(PlayerControl.I.stock)}";
                ReportManager.ReportEvent(reportKey, 0, false);
                UIAudioManager.Instance.Play(AudioCompositeType.Parallel, new [] { 2010 });
                // The request is dispatched before the window closes, so the message is sent while
                // this window is still open.
                MsgDispatcher.SendMessage("HoldCarShowRequest");
                CloseSelf();
            }
            else
            {
                ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(langTimeDown),
                    TipAnima.TipAnima_Alpha, TipAnima.TipAnima_Alpha);
            }
        }
        
        
        private void btnTimeCountDownWatchAd_Click()
        {
            // Taps do nothing unless a video is ready.
            if (SDKOpenFunction.VideoIsReady.IsOpen())
            {
                AdsManager.Instance.ShowVide(VideFlag.Flag3,VideoCallBack);
            }
        }

        private void VideoCallBack(string str, bool isOver)
        {
            // The countdown is reduced only when isOver is true. The string argument is not read.
            if (isOver)
            {
                MsgDispatcher.SendMessage("CarShowCDReduct",43200);
                // Redrawing picks up the new countdown and switches between the hold button and
                // the ad button.
                InitWight();
            }
        }
        private void btnAutoShowBack_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, new []{2005});
            CloseSelf();
        }

        public override void Dispose()
        {
            // Each listener added in Awake is removed here, using the same message name and
            // handler.
            MsgDispatcher.RemoveEventListener("CarShowCD", CarShowCD);
            MsgDispatcher.RemoveEventListener("CarShowCDComplete",CarShowCDComplete);
            MsgDispatcher.RemoveEventListener("RefreshMoney",RefreshMoney);
            
        }
        
        /// <summary>
        /// Child lookups go by name, so the names must match the objects in the window's prefab.
        /// </summary>
        protected override void InitializeComponent()
        {
            objAutoShow= Get("objAutoShow");
            imgCaption= Get<Image>("imgCaption");
            textBeforeMarketValue= Get<Text>("textBeforeMarketValue");
            textBeforeProfitRate= Get<Text>("textBeforeProfitRate");
            textAfterMarketValue= Get<Text>("textAfterMarketValue");
            textAfterProfitRate= Get<Text>("textAfterProfitRate");
            textTimeDownValue= Get<Text>("textTimeDownValue");
            btnTimeCountDown= Get<Button>("btnTimeCountDown");
            textCutTimeCount= Get<Text>("textCutTimeCount");
            btnAutoShowBack= Get<Button>("btnAutoShowBack");
            btnTimeCountDownWatchAd= Get<Button>("btnTimeCountDownWatchAd");
            textCutTimeCountAd= Get<Text>("textCutTimeCountAd");
        }
    }
}
