/*
 * Shows a single-button tip box. Awake reads the text, the callback and the two animation choices
 * in the order TipControl's ShowTip passes them, then plays the in animation on the box. A tap
 * runs the callback and plays the out animation. It then sends "TipUI_Close" so TipControl allows
 * the next box, and closes the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GameFramework;
using DG.Tweening;
namespace Proj_CarFactory.UI.TipUI
{
    /// <summary>
    /// 一键按钮（显示图片/文本）
    /// </summary>
    public class TipOneClickUI : BaseUI
    {
        public TipOneClickUI()
        {
            UINode = EUINode.UITip;
            // The framework's own open and close animations are off; PlayTipAnima on objTip does
            // the animating.
            OpenAnim = EUIAnim.None;
            CloseAnim = EUIAnim.None;
        }

        #region 私有变量
        /// <summary>
        /// tip文字
        /// </summary>
        private string tips;
        /// <summary>
        /// OK点击事件
        /// </summary>
        private Action OKClick;
        /// <summary>
        /// Tip的动画
        /// </summary>
        private TipAnima tipAnimaIn;
        private TipAnima tipAnimaOut;
        #endregion


        /// <summary>
        /// 显示文本
        /// </summary>
        private Text textTip;
        /// <summary>
        /// tip背景
        /// </summary>
        private Image objTip;
        /// <summary>
        /// "OK"按钮
        /// </summary>
        private Button btnOKClick;


        #region 事件监听
        protected override void Awake()
        {
            btnOKClick.AddClick(btnOKClick_Click);
            // These argument indexes must match the order of the Show call in TipControl.
            tips = GetArg<string>(0);             
            OKClick       = GetArg<Action>(1);
            tipAnimaIn    = GetArg<TipAnima>(2);
            tipAnimaOut       = GetArg<TipAnima>(3);
            textTip.text = tips;

            TipControl.I.PlayTipAnima(objTip.gameObject.transform, tipAnimaIn, ShowUIType.ShowIn, TipControl.I.animaInTime);
        }

        public override void Refresh()
        {
        }
        private void btnOKClick_Click()
        {
            // A second tap during the close animation does nothing.
            btnOKClick.interactable = false;
            // The callback runs at the tap, before the out animation starts, not after the box has
            // closed.
            OKClick?.Invoke();
            TipUI_PlayCloseAnima(TipControl.I.animaOutTime);
        }
        private async void TipUI_PlayCloseAnima(float playTime)
        {
            // The tween runs for the same out time that is waited before closing.
            TipControl.I.PlayTipAnima(objTip.gameObject.transform, tipAnimaOut, ShowUIType.ShowOut, playTime);
            await new WaitForSeconds(playTime);

            // This is sent before CloseSelf, so TipControl's isShowTip is already cleared by the
            // time this box is gone.
            MsgDispatcher.SendMessage("TipUI_Close");
            CloseSelf();
        }
        public override void Dispose()
        {
            
        }
        #endregion

        #region 界面绑定
        protected override void InitializeComponent()
        {
            textTip = Get<Text>("textTip");
            objTip = Get<Image>("objTip");
            btnOKClick = Get<Button>("btnOKClick");
        }
        #endregion
    }

}
