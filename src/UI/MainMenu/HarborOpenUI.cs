/*
 * A window that shows the open-port rate and a countdown of the port cooldown. Once the cooldown
 * is below 0.01 s the player can open the port. While it runs, a rewarded video can be watched
 * that sends Port_ReadyAD. Awake wires the buttons, binds the video button to the ads function,
 * subscribes to the Port_RefreshPortCDTime and Port_Ready messages, then calls LoadData. LoadData
 * fills the rate and timer, picks the button state in CanOpenPort and reports an analytics event.
 * Opening the port broadcasts messages, adds a Port buff, scales the main UIs up to 4 and closes;
 * Dispose unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

using GameFramework;

using Proj_CarFactory.Port;
using Proj_CarFactory.Map;
using Proj_CarFactory.UI.TipUI;
using Proj_CarFactory.Buff;
using Proj_CarFactory.ColorArt;
using DG.Tweening;

namespace Proj_CarFactory.UI.MainMenu
{
    public class HarborOpenUI : BaseUI
    {
        PortManager portMgr;

        /// <summary>
        /// CanOpenPort swaps these tip keys onto textNextFreeTip: the first when the cooldown is
        /// over, the second while it runs.
        /// </summary>
        const string tipNormalLang = "CF.HarborOpen.NextFreeTipOpen";
        const string tipADLang     = "CF.HarborOpen.NextFreeTip";

        /// <summary>
        /// Language key of the tip shown when Open is pressed before the cooldown ends.
        /// </summary>
        const string langTimeDown  = "CF.Tips.TimeDown";

        GameObject objHarborOpenArea;
        Text textHarborOpenValue;
        Text textNextFreeTime_H;
        Text textNextFreeTime_M;
        Text textNextFreeTime_S;
        Button btnHarborOpenAd;
        Button btnHarborOpen;
        UILangText textHarborOpenAd;
        Text textNextFreeTip;
        Button btnHarborOpenBack;
        Text textHarborOpen;
        #region 模板方法

        public HarborOpenUI()
        {
            UINode = EUINode.UIWindow;
            OpenAnim = EUIAnim.None;
            CloseAnim = EUIAnim.None;
        }

        protected override void Awake()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2001);

            btnHarborOpenAd.AddClick(btnHarborOpenAd_Click);
            btnHarborOpen.AddClick(btnHarborOpen_Click);
            btnHarborOpenBack.AddClick(btnHarborOpenBack_Click);

            portMgr = DataManagerPool.Instance.GetModel<PortManager>();



            // Binds the video button to the ads-video function and asks for video readiness to be
            // checked; SetReport, CanOpenPort and the video click all test VideoIsReady later.
            SDKExtension.BindFunctionBtn(DBTSDK.SDKOpenFunction.AdsVideo, btnHarborOpenAd);
            DBTSDK.DBTSDKManager.Instance.CheckVideoIsReady();

            // Awake adds these listeners and Dispose removes them; without the removal the
            // handlers would stay registered after the window closes.
            AddEventListener();
            LoadData();
        }

        private void AddEventListener()
        {
            MsgDispatcher.AddEventListener("Port_RefreshPortCDTime", Port_RefreshPortCDTime);
            MsgDispatcher.AddEventListener("Port_Ready", Port_Ready);
        }

        private void RemoveEventListener()
        {
            MsgDispatcher.RemoveEventListener("Port_RefreshPortCDTime", Port_RefreshPortCDTime);
            MsgDispatcher.RemoveEventListener("Port_Ready", Port_Ready);
        }

        public override void Refresh()
        {

        }

        public void LoadData()
        {
            textHarborOpenValue.text = portMgr.GetOpenPortRate().ToString();

            // The handler unboxes obj[0] as a float, so the cooldown must arrive as a boxed float.
            Port_RefreshPortCDTime(DataManagerPool.Instance.GetModel<PortManager>().GetCDTime());

            CanOpenPort();

            SetReport();
        }

        private void SetReport()
        {
            // Exactly one event is sent, in three cases: no cooldown; a cooldown but no video
            // ready; a cooldown with a video ready, split into bucket 1 or 2.
            if(portMgr.GetCDTime() < 0.01F)
            {
                ReportManager.ReportEvent("Day0_Port_Show_AdNon", 0, false);

                CLog.Log("上报:打开港口弹窗时，若冷却时间=0");
            }
            else if(!SDKExtension.IsOpen(DBTSDK.SDKOpenFunction.VideoIsReady))
            {
                ReportManager.ReportEvent("Day0_Port_Show_AdDis", 0, false);
                CLog.Log("上报:打开港口弹窗时，若冷却时间>0但无法获取广告");
            }
            else
            {
                // The bucket comes from whole hours of cooldown: 5400 s gives 5400/3600 = 1, which
                // is below 2, so suffix 1; 9000 s gives 2, so suffix 2.
                ReportManager.ReportEvent("Day0_Port_Show_Cold" + ((int)portMgr.GetCDTime() / (60 * 60) < 2 ? 1 : 2), 0, false);
                CLog.Log("上报:打开港口弹窗时，若冷却时间∈(x,y]h且可获取广告区间: " + ((int)portMgr.GetCDTime() / (60 * 60) < 2 ? 1 : 2));
            }
        }

        public void Port_RefreshPortCDTime(params object[] obj)
        {
            // Fractional seconds are truncated, then split into h/m/s. For example 3725.9 becomes
            // 3725, giving 1 h, (3725-3600)/60 = 2 m, and 3725-3600-120 = 5 s. Hours are not
            // capped at 24.
            int totalSeconds = (int)(float)obj[0];
            int hours = totalSeconds / 3600;
            int minutes = (totalSeconds - (hours * 3600)) / 60;
            int seconds = totalSeconds - (hours * 3600) - (minutes * 60);

            SetLastTime(hours, minutes, seconds);
        }

        public void Port_Ready(params object[] obj)
        {
            // On a Port_Ready message only the button state is re-evaluated; the timer text is
            // left to the countdown message.
            CanOpenPort();
        }

        private void SetLastTime(int hh, int mm, int ss)
        {
            // Single digits get a leading zero, so 5 shows as "05" and 12 as "12"; three-digit
            // hours show every digit.
            textNextFreeTime_H.text = (hh < 10 ? "0" : "") + hh;
            textNextFreeTime_M.text = (mm < 10 ? "0" : "") + mm;
            textNextFreeTime_S.text = (ss < 10 ? "0" : "") + ss;
        }

        private void CanOpenPort()
        {
            // The 0.01 s threshold treats tiny float remainders as zero. The click handler uses <=
            // against the same value.
            if (portMgr.GetCDTime() < 0.01F)
            {
                btnHarborOpen.gameObject.SetActive(true);

                btnHarborOpen.SetGray(false);
                textHarborOpen.GetComponent<UIColorArtText>().SetDefaultColor();

                textNextFreeTip.GetComponent<UILangText>().Key = tipNormalLang;

                //时间清零
                SetLastTime(0, 0, 0);
            }
            else
            {
                // While cooling down with the ads function open, the Open button is hidden and the
                // video text colour shows whether a video is ready. With ads off, the Open button
                // stays visible but grayed.
                textNextFreeTip.GetComponent<UILangText>().Key = tipADLang;

                if (SDKExtension.IsOpen(DBTSDK.SDKOpenFunction.AdsVideo))
                {
                    btnHarborOpen.gameObject.SetActive(false);

                    if (SDKExtension.IsOpen(DBTSDK.SDKOpenFunction.VideoIsReady))
                    {
                        textHarborOpenAd.GetComponent<UIColorArtText>().SetDefaultColor();
                    }
                    else
                    {
                        //置灰处理
                        textHarborOpenAd.GetComponent<Text>().color = Color.gray;
                    }
                }
                else
                {
                    btnHarborOpen.gameObject.SetActive(true);

                    btnHarborOpen.SetGray(true);

                    //置灰处理
                    textHarborOpen.color = Color.gray;
                }
            }
        }

        private void btnHarborOpen_Click()
        {
            // The cooldown is rechecked at click time because the button can still be shown,
            // grayed, while cooling down.
            if(portMgr.GetCDTime() <= 0.01F)
            {
                // The order is: broadcast the open, add the Port buff, mark the port active, show
                // UtilityUI, then enlarge the main-scene UIs to 4 over 0.3 s. HarborEarnUI scales
                // them back to 1.
                MsgDispatcher.SendMessage("btnHarborOpen");
                
                //发flag
                MsgDispatcher.SendMessage("AddBuff", BuffType.Port);

                MsgDispatcher.SendMessage("Port_Active", true);

                GameFrameEntry.GetModule<UIModule>().Show<UtilityUI>();
                GameFrameEntry.GetModule<UIModule>().GetUI<MainSceneTopUI>().gameObject.transform.DOScale(4.0f, 0.3f);
                GameFrameEntry.GetModule<UIModule>().GetUI<MainSceneFunUI>().gameObject.transform.DOScale(4.0f, 0.3f);

                MapControl.I.OpenPortCloseHintPoint();

                CloseSelf();
            }
            else
            {
                ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(langTimeDown), TipAnima.TipAnima_Alpha, TipAnima.TipAnima_Alpha);
            }
        }

        private void btnHarborOpenAd_Click()
        {
            // With no video ready the click does nothing, and CanOpenPort has grayed the text in
            // that state.
            if(SDKExtension.IsOpen(DBTSDK.SDKOpenFunction.VideoIsReady))
            {
                DBTSDK.AdsManager.Instance.ShowVide(DBTSDK.VideFlag.Flag3, VideoCallBack);
            }
        }

        private void VideoCallBack(string str, bool isOver)
        {
            // Only a fully watched video counts, reporting the cooldown bucket by the same hour
            // rule as SetReport. This method does not update the timer or buttons itself; they
            // change only through the message listeners.
            if (isOver)
            {
                ReportManager.ReportEvent("Day0_Port_Click_Cold" + ((int)portMgr.GetCDTime() / (60 * 60) < 2 ? 1 : 2), 0, false);
                CLog.Log("上报:点击港口弹窗的减冷却按钮时并正常播放时，若冷却时间∈(x,y]h 冷却:" + ((int)portMgr.GetCDTime() / (60 * 60) < 2 ? 1 : 2));

                MsgDispatcher.SendMessage("Port_ReadyAD");
            }
        }

        private void btnHarborOpenBack_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2005);

            CloseSelf();
        }


        public override void Dispose()
        {
            // Removes the two listeners added in Awake.
            RemoveEventListener();
        }

        protected override void InitializeComponent()
        {
            this.objHarborOpenArea = Get("objHarborOpenArea");
            this.textHarborOpenValue = this.Get<Text>("textHarborOpenValue");
            this.textNextFreeTime_H = this.Get<Text>("textNextFreeTime_H");
            this.textNextFreeTime_M = this.Get<Text>("textNextFreeTime_M");
            this.textNextFreeTime_S = this.Get<Text>("textNextFreeTime_S");
            this.btnHarborOpenAd = this.Get<Button>("btnHarborOpenAd");
            this.btnHarborOpen = this.Get<Button>("btnHarborOpen");
            this.textHarborOpenAd = this.Get<UILangText>("textHarborOpenAd");
            this.textNextFreeTip = this.Get<Text>("textNextFreeTip");
            this.btnHarborOpenBack = this.Get<Button>("btnHarborOpenBack");
            this.textHarborOpen = this.Get<Text>("textHarborOpen");
        }

        #endregion
    }

}
