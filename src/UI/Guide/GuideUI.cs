/*
 * Shows a tutorial overlay on the alert layer: a dialog box with text, and a focus image placed
 * over a target. Refresh uses the GuideData kind to choose which parts are visible, then places
 * them. Positions come either from the data's configured values or from a screen point converted
 * into this panel's local space.
 */
using DG.Tweening;
using GameFramework;
using Proj_CarFactory.Guide;
using Proj_CarFactory.UI.Guide;
using Proj_CarFactory.UI.TipUI;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.Guide
{
    public class GuideUI : BaseUI
    {
        public GuideUI()
        {
            base.UINode = EUINode.UIAlert;
            base.OpenAnim = EUIAnim.None;
            base.CloseAnim = EUIAnim.None;
        }

        protected override void Awake()
        {
        }

        /// <summary>
        /// Returns at once on null data. When FousePos.x is exactly 9999, the focus position comes
        /// from FingerPos; any other value is treated as a screen point and converted through the
        /// UI camera. The dialog is positioned and filled for every kind, even Arrow, where it is
        /// hidden. The Diglog kind returns before ImgFocus is moved.
        /// </summary>
        public void Refresh(GuideData data,Vector2 FousePos)
        {
            if (data==null)
            {
                return;
            }
            switch (data.eGuide)
            {
                case EGuide.Arrow:
                    DialogBox.gameObject.SetActive(false);
                    break;
                case EGuide.DiglogAndArrow:
                    DialogBox.gameObject.SetActive(true);
                    break;
                case EGuide.Diglog:
                    DialogBox.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }
            Vector2 p;
            if (FousePos.x == 9999f)
            {
                p = new Vector2(data.FingerPos[0], data.FingerPos[1]);
            }
            else
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, FousePos, GameFrameEntry.GetModule<GameFramework.UIModule>().UICamera, out p);
            }
            DialogBox.anchoredPosition = new Vector2(data.DialogPos[0], data.DialogPos[1]);
            txtDialog.text = data.DialogContent;
            if (data.eGuide == EGuide.Diglog)
            {
                return;
            }
            ImgFocus.anchoredPosition = p;
        }

        public override void Refresh()
        {
        }

        public override void Dispose()
        {

        }

        protected override void InitializeComponent()
        {
            DialogBox = this.Get<RectTransform>("DialogBox");
            txtDialog = this.Get<Text>("txtDialog");
            ImgFocus = this.Get<RectTransform>("ImgFocus");
        }
        private RectTransform DialogBox;
        private Text txtDialog;
        private RectTransform ImgFocus;
    }
}
