/*
 * Shows the offline earnings popup: how long the player was away and the profit earned, both
 * passed in as open arguments. Awake binds the buttons, reads the arguments and reports whether an
 * ad video was available when the popup opened. Refresh formats the duration as hours and minutes,
 * along with the profit and the rate multiple. Claiming plays a rewarded video and, once it
 * finishes, sends "OfflineProfit_SendToStall" with true. The back button sends it with false. Both
 * paths then close the popup.
 */
using System.Numerics;
using DBTSDK;
using GameFramework;
using Proj_CarFactory.Player;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.MainMenu
{
    public partial class OfflineEarnUI : BaseUI
    {
        private BigInteger offlineProfit;
        private int OffLineTime;

        public OfflineEarnUI() : base()
        {
            this.UINode = EUINode.UIStory;
            this.OpenAnim = EUIAnim.None;
            this.CloseAnim = EUIAnim.None;
        }

        protected override void Awake()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2002);
            UIExtension.AddClick(this.btnGetOfflineEarn, this.btnGetOfflineEarn_Click);
            UIExtension.AddClick(this.btnOfflineEarnBack, this.btnOfflineEarnBack_Click);
            // Argument 0 is a float number of seconds, truncated to int. Argument 1 is the profit
            // as a BigInteger. The caller must pass them in this order.
            OffLineTime = (int)this.GetArg<float>(0);
            this.offlineProfit = this.GetArg<BigInteger>(1);

            SDKExtension.BindFunctionBtn(SDKOpenFunction.AdsVideo, this.btnGetOfflineEarn);
            // Runs before SerReport, which reads VideoIsReady to choose its event.
            DBTSDKManager.Instance.CheckVideoIsReady();
            SerReport();
        }

        void SerReport()
        {
            if (!SDKExtension.IsOpen(SDKOpenFunction.VideoIsReady))
            {
                ReportManager.ReportEvent("Day0_Offline_Show_AdDis");
                Debug.Log("上报:打开离线弹窗时，若无法获取广告");
            }
            else
            {
                ReportManager.ReportEvent("Day0_Offline_Show_Ad");
                Debug.Log("上报:打开离线弹窗时，若有广告");
            }
        }
        
        public override void Refresh()
        {
            // Hours are not capped at 24, and leftover seconds are dropped: 7384 s gives HH = 2
            // and MM = (7384 − 7200) / 60 = 3.
            int HH = OffLineTime / 3600;
            int MM = (OffLineTime - HH*3600) / 60;
            textTime_HH.text = HH.ToString();
            textTime_MM.text = MM.ToString();
            textOfflineEarnValue.text = offlineProfit.BigToString();
            // The rate text's own UILangText key is used as the format string, and offlineMultiple
            // is filled into it.
            textOfflineEarnRate.text = GameFrameEntry.GetModule<LangModule>().GetFormat(this.textOfflineEarnRate.GetComponent<UILangText>().Key, ControlBase<OfflineControl>.I.offlineMultiple);
        }

        /// <summary>
        /// With no video ready, the click does nothing and the popup stays open.
        /// </summary>
        private void btnGetOfflineEarn_Click()
        {
            // 打开视频
            if (SDKExtension.IsOpen(SDKOpenFunction.VideoIsReady))
            {
               AdsManager.Instance.ShowVide(VideFlag.Flag1, this.VideoCallBack);
            }
        }

        /// <summary>
        /// Only a finished video (isOver true) claims; otherwise nothing is sent and the popup
        /// stays open.
        /// </summary>
        void VideoCallBack(string str,bool isOver)
        {
            if (isOver)
            {
                MsgDispatcher.SendMessage("OfflineProfit_SendToStall", true); 
                UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2005);
                this.CloseSelf();
            }
        }

        private void btnOfflineEarnBack_Click()
        {
            // Sends false where a finished video sends true; the receiver decides what each means.
            MsgDispatcher.SendMessage("OfflineProfit_SendToStall", false);
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2005);
            this.CloseSelf();
        }

        public override void Dispose()
        {

        }


    }
}
