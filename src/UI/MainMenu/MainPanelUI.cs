/*
 * Runs the main menu panel. Awake attaches a click handler to each button, and every handler plays
 * the same click sound. The start button broadcasts MainPanel_StartGame with the isInit flag and
 * then closes the panel. The privacy and user-agreement buttons share one handler, which records
 * the red point in PlayerControl and re-evaluates the red-dot marker. The share button looks up a
 * localized title and passes it with the fixed store URL to AppUserManager.
 */
using DBTSDK;
using GameFramework;
using Proj_CarFactory.Player;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.MainMenu
{
    public class MainPanelUI : BaseUI
    {
        private const string Share_Url = "https://itunes.apple.com/app/id0000000000";

        private Button btnStartGame;
        private Button btnPivacyBtn;
        private Button btnUserDeal;
        private Button GDPRBtn;
        private GameObject redPoint;
        private Button btnShare;
        private Button btnFeedBack;
        private GameObject logo;

        /// <summary>
        /// Defaults to true, but Awake replaces it with the first open argument, and
        /// btnStartGame_Click sends it as the MainPanel_StartGame payload.
        /// </summary>
        private bool isInit = true;

        public MainPanelUI()
        {
            UINode = EUINode.UITip;
            OpenAnim = EUIAnim.None;
            CloseAnim = EUIAnim.None;
        }

        protected override void Awake()
        {
            // Both the privacy and user-agreement buttons route to PDRYBtnClick, so opening either
            // one clears the same red point.
            btnStartGame.AddClick(btnStartGame_Click);
            btnPivacyBtn.AddClick(PDRYBtnClick);
            btnUserDeal.AddClick(PDRYBtnClick);
            btnShare.AddClick(OnShareBtnClick);
            GDPRBtn.AddClick(PlayAudio);
            btnFeedBack.AddClick(PlayAudio);
            SDKExtension.BindFunctionBtn(SDKOpenFunction.ShowPolicy, btnPivacyBtn);
            SDKExtension.BindFunctionBtn(SDKOpenFunction.ShowUserProtocol, btnUserDeal);
            SDKExtension.BindFunctionBtn(SDKOpenFunction.GDPRUser, GDPRBtn);
            SDKExtension.BindFunctionBtn(SDKOpenFunction.ShowShare, btnShare);
            SDKExtension.BindFunctionBtn(SDKOpenFunction.ShowFeedback, btnFeedBack);
            CheckRedPoint();
            // GetArg<bool>(0) requires the opener to pass a bool as the first argument.
            isInit = this.GetArg<bool>(0);
            AppUserManager.Instance.ShowUpdateDalogStatic();
            logo.SetActive(false);

        }

        private void PlayAudio()
        { 
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2005);
        }

        private void OnShareBtnClick()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2005);
            string title = GameFrameEntry.GetModule<LangModule>().Get("CF.Share_Title");
            AppUserManager.Instance.ShowShare(title, Share_Url);
        }

        private void PDRYBtnClick()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2005);
            PlayerControl.I.SetRedPoint();
            CheckRedPoint();
        }

        /// <summary>
        /// The marker is visible while PlayerControl reports no red point. After PDRYBtnClick calls
        /// SetRedPoint, this re-check hides it if GetRedPoint then returns true.
        /// </summary>
        void CheckRedPoint()
        {
            redPoint.gameObject.SetActive(!PlayerControl.I.GetRedPoint());
        }

        public override void Refresh()
        {

        }

        private void btnStartGame_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2005);
            MsgDispatcher.SendMessage("MainPanel_StartGame", isInit);
            CloseSelf();
        }

        public override void Dispose()
        {

        }

        /// <summary>
        /// Awake dereferences every field filled here, so each child name must exist in the panel.
        /// </summary>
        protected override void InitializeComponent()
        {
            btnStartGame = this.Get<Button>("btnStartGame");
            btnPivacyBtn = this.Get<Button>("btnPivacyBtn");
            btnUserDeal = this.Get<Button>("btnUserDeal");
            GDPRBtn = this.Get<Button>("GDPRBtn");
            redPoint = Get("redPoint");
            btnShare = this.Get<Button>("btnShare");
            btnFeedBack = this.Get<Button>("btnFeedBack");
            logo = Get("logo");
        }
    }
}
