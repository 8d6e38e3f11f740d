/*
 * A window that shows the port's current profit. Awake plays an opening sound and wires both
 * buttons to the same close path. It also fetches the PortManager model and tweens the main-scene
 * top and function UIs back to scale 1 over 0.3 s. Finally it turns off the map's port-open hint
 * point. Refresh writes the profit as text, and closing plays a sound and closes the window.
 */
using DG.Tweening;
using GameFramework;
using Proj_CarFactory;
using Proj_CarFactory.Map;
using Proj_CarFactory.Port;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.MainMenu
{
    public class HarborEarnUI : BaseUI
    {
        PortManager portMgr;

        GameObject objHarborEarnArea;
        Text textHarborEarnValue;
        Image imgHarborEarnIcon;
        Button btnHarborEarn;
        Button btnHarborEarnBack;
        #region 模板方法

        public HarborEarnUI()
        {
            UINode = EUINode.UIWindow;
            OpenAnim = EUIAnim.None;
            CloseAnim = EUIAnim.None;
        }
        protected override void Awake()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2002);
            btnHarborEarn.AddClick(btnHarborEarn_Click);
            btnHarborEarnBack.AddClick(btnHarborEarnBack_Click);

            // Refresh dereferences this model, so it relies on Awake having run first.
            portMgr = DataManagerPool.Instance.GetModel<PortManager>();

            // This undoes the scale-up to 4 that HarborOpenUI applies to these UIs when the port
            // is opened.
            GameFrameEntry.GetModule<UIModule>().GetUI<MainSceneTopUI>().gameObject.transform.DOScale(1.0f, 0.3f);
            GameFrameEntry.GetModule<UIModule>().GetUI<MainSceneFunUI>().gameObject.transform.DOScale(1.0f, 0.3f);

            MapControl.I.ClosePortOpenHintPoint();
        }

        public override void Refresh()
        {
            // The profit is formatted with BigToString before display.
            textHarborEarnValue.text = portMgr.GetProfit().BigToString();

        }

        private void btnHarborEarn_Click()
        {
            // The main button behaves exactly like the back button.
            btnHarborEarnBack_Click();
        }

        private void btnHarborEarnBack_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2005);

            CloseSelf();
        }


        public override void Dispose()
        {

        }

        protected override void InitializeComponent()
        {
            this.objHarborEarnArea = Get("objHarborEarnArea");
            this.textHarborEarnValue = this.Get<Text>("textHarborEarnValue");
            this.imgHarborEarnIcon = this.Get<Image>("imgHarborEarnIcon");
            this.btnHarborEarn = this.Get<Button>("btnHarborEarn");
            this.btnHarborEarnBack = this.Get<Button>("btnHarborEarnBack");
        }
        #endregion
    }
}
