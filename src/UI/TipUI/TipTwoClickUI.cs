/*
 * A tip popup with a message and OK and Back buttons. Awake reads five positional arguments: the
 * text, the OK Action, the Back Action, and the in and out animations. It then plays the in
 * animation through TipControl. OK only runs its callback and leaves the popup open. Back runs its
 * callback, plays the out animation, waits for it, sends "TipUI_Close" and closes.
 */
using System;
using GameFramework;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.TipUI
{
    public class TipTwoClickUI : BaseUI
    {
        private string tips;

        /// <summary>
        /// OK按钮回调
        /// </summary>
        private Action OKClick;
        
        /// <summary>
        /// Back按钮回调
        /// </summary>
        private Action BackClick;

        /// <summary>
        /// 弹出动画
        /// </summary>
        TipAnima tipAnimaIn;

        /// <summary>
        /// 消失动画
        /// </summary>
        TipAnima tipAnimaOut;


        private Text  textTip;
        private Image objTip;
        private Button btnOKClick;
        private Button btnBackClick;

        public TipTwoClickUI()
        {
            UINode = EUINode.UITip;
            OpenAnim = EUIAnim.None;
            CloseAnim =  EUIAnim.None;
        }
        
        protected override void Awake()
        {
            btnOKClick.AddClick(btnOKClick_Click);
            btnBackClick.AddClick(btnBackClick_Click);

            // The caller must pass arguments in exactly this order, because each one is fetched by
            // its index.
            tips = GetArg<string>(0);
            OKClick = GetArg<Action>(1);
            BackClick = GetArg<Action>(2);
            tipAnimaIn = GetArg<TipAnima>(3);
            tipAnimaOut = GetArg<TipAnima>(4);
            
            textTip.text = tips;
            TipControl.I.PlayTipAnima(objTip.gameObject.transform, tipAnimaIn, ShowUIType.ShowIn,
                TipControl.I.animaInTime);
        }

        public override void Refresh()
        {
            
        }

        private void btnOKClick_Click()
        {
            // The popup stays open after OK. A null callback is simply skipped.
            OKClick?.Invoke();
        }

        private void btnBackClick_Click()
        {
            // The Back callback runs before the exit animation starts, so it sees the popup still
            // on screen. A second tap during the exit animation does nothing.
            btnBackClick.interactable = false;
            BackClick?.Invoke();
            TipUI_PlayCloseAnima(TipControl.I.animaOutTime);
        }

        private async void TipUI_PlayCloseAnima(float playTime)
        {
            TipControl.I.PlayTipAnima(objTip.gameObject.transform, tipAnimaOut, ShowUIType.ShowOut, playTime);
            // "TipUI_Close" is sent only after playTime has elapsed, once the out animation has
            // run, and CloseSelf follows it.
            await new WaitForSeconds(playTime);
            MsgDispatcher.SendMessage("TipUI_Close");
            CloseSelf();
        }

        public override void Dispose()
        {
            
        }
        
        
        protected override void InitializeComponent()
        {
            textTip= Get<Text>("textTip");
            objTip= Get<Image>("objTip");
            btnOKClick= Get<Button>("btnOKClick");
            btnBackClick= Get<Button>("btnBackClick");
        }
    }
}
