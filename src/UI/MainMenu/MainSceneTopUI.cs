/*
 * Runs the top bar that shows the player's stock, gold and diamond values from PlayerControl and
 * keeps them current through dispatcher messages. Awake binds the buttons, registers five message
 * listeners, fills the three texts and shows an effect under lightObj. Dispose undoes this: it
 * removes the listeners, closes the effect by its stored id and kills the two icon tweens. The
 * gold and diamond icons pulse on "FlyMoney" and "FlyDiamond" through tweens that are reused
 * between pulses. The market help and money info buttons act only while fewer than two windows are
 * open.
 */
using DG.Tweening;
using GameFramework;
using Proj_CarFactory.Map;
using Proj_CarFactory.Player;
using Proj_CarFactory.UI.GoldInfoUI;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.MainMenu
{
    public partial class MainSceneTopUI : BaseUI
    {
        public MainSceneTopUI() : base()
        {
            this.UINode = EUINode.UIPopup;
            this.OpenAnim = EUIAnim.None;
            this.CloseAnim = EUIAnim.None;
        }


        /// <summary>
        /// Both tweens are built with autokill off and kept, so each pulse reuses one tween per
        /// icon; each stays null until the first pulse for its icon.
        /// </summary>
        Tweener moneyBgDo;
        Tweener diamongBgDo;

        /// <summary>
        /// Peak scale of a pulse. Each half of a pulse lasts gainMoneyEffectTime (0.1 s), so a full
        /// grow-and-shrink takes 0.2 s.
        /// </summary>
        Vector3 endMoneyDoScale = new Vector3(1.4f, 1.4f);
        float gainMoneyEffectTime = 0.1f;

        /// <summary>
        /// Handle returned by EffectModule.Show in InitWeight; Dispose passes it to Close.
        /// </summary>
        int effectId;
        protected override void Awake()
        {
            // Order in Awake: click bindings, then listeners, then InitWeight, which reads the
            // values already held by PlayerControl.
            UIExtension.AddClick(this.btnHome, this.btnHome_Click);
            UIExtension.AddClick(this.btnMarketHelp, this.btnMarketHelp_Click);
            UIExtension.AddClick(this.btnMoneyInfo, this.btnMoneyInfo_Click);
            UIExtension.AddClick(this.btnAddDiamond, this.btnAddDiamond_Click);
            this.AddListener();
            InitWeight();

        }


        void AddListener()
        {
            // RemoveListener must mirror these exactly, with the same names and the same method
            // delegates, or the entries stay registered after Dispose.
            MsgDispatcher.AddEventListener("RefreshMarkeyValue", this.RefreshMarkeyValue);
            MsgDispatcher.AddEventListener("RefreshMoney", this.RefreshMoney);
            MsgDispatcher.AddEventListener("RefreshStone", this.RefreshStone);


            // The message arguments are ignored; these two messages only start an icon pulse.
            MsgDispatcher.AddEventListener("FlyMoney", this.FlyMoney);
            MsgDispatcher.AddEventListener("FlyDiamond", this.FlyDiamond);
            


        }
        /// <summary>
        /// Removes every listener added in AddListener, so no gain pulses a disposed bar.
        /// </summary>
        void RemoveListener()
        {
            MsgDispatcher.RemoveEventListener("RefreshMarkeyValue", this.RefreshMarkeyValue);
            MsgDispatcher.RemoveEventListener("RefreshMoney", this.RefreshMoney);
            MsgDispatcher.RemoveEventListener("RefreshStone", this.RefreshStone);
            MsgDispatcher.RemoveEventListener("FlyMoney", this.FlyMoney);
            MsgDispatcher.RemoveEventListener("FlyDiamond", this.FlyDiamond);
        }

        /// <summary>
        /// The tween first scales up to endMoneyDoScale; its OnComplete, once grown, retargets the
        /// same kept tween from there to Vector3.one and restarts it. A later pulse retargets it from
        /// Vector3.one to endMoneyDoScale again, so each call gives one grow-then-shrink.
        /// </summary>
        void FlyMoney(params object[] arg)
        {
            if (moneyBgDo == null)
            {
                moneyBgDo = imgGoldIcon.transform.DOScale(endMoneyDoScale, gainMoneyEffectTime).SetAutoKill(false).OnComplete(() =>
                {
                    if (imgGoldIcon.transform.localScale != Vector3.one)
                        moneyBgDo.ChangeValues(endMoneyDoScale, Vector3.one, gainMoneyEffectTime).Restart();
                });
            }
            else
            {
                moneyBgDo.ChangeValues(Vector3.one, endMoneyDoScale, gainMoneyEffectTime).Restart();
            }
        }
        /// <summary>
        /// Works like FlyMoney, but on the diamond icon with its own kept tween.
        /// </summary>
        void FlyDiamond(params object[] arg)
        {
            if (diamongBgDo == null)
            {
                diamongBgDo = imgDiamondIcon.transform.DOScale(endMoneyDoScale, gainMoneyEffectTime).SetAutoKill(false).OnComplete(() =>
                {
                    if (imgDiamondIcon.transform.localScale != Vector3.one)
                        diamongBgDo.ChangeValues(endMoneyDoScale, Vector3.one, gainMoneyEffectTime).Restart();
                });
            }
            else
            {
                diamongBgDo.ChangeValues(Vector3.one, endMoneyDoScale, gainMoneyEffectTime).Restart();
            }
        }


        void InitWeight()
        {
            // Stock and gold are formatted with BigToString, while the diamond count uses plain
            // ToString.
            textMarket.text = ControlBase<PlayerControl>.I.stock.BigToString();
            textGold.text = ControlBase<PlayerControl>.I.glods.BigToString();
            textDiamond.text = ControlBase<PlayerControl>.I.Diamond.ToString();

            // The effect is placed at local zero under lightObj on the "UIWindow" sorting layer,
            // and its id is kept so Dispose can close it.
            effectId = GameFrameEntry.GetModule<EffectModule>().Show(4001, Vector3.zero, this.lightObj.transform, SortingLayer.NameToID("UIWindow"), 3);

        }

        /// <summary>
        /// Left empty: the texts change only through the refresh messages.
        /// </summary>
        public override void Refresh()
        {

        }


        private void btnHome_Click()
        {
            GameFrameEntry.GetModule<UIModule>().Show<MainPanelUI>(false);
        }

        private void btnMarketHelp_Click()
        {
            // Acts only while GetWindowNum returns 0 or 1; with two or more windows open the click
            // does nothing.
            if(GameFrameEntry.GetModule<UIModule>().GetWindowNum() < 2)
                ControlBase<MapControl>.I.OpenCarShow();
        }

        private void btnMoneyInfo_Click()
        {
            if (GameFrameEntry.GetModule<UIModule>().GetWindowNum() < 2)
                GameFrameEntry.GetModule<UIModule>().Show<GoldInfoUI.GoldInfoUI>();
        }

        private void btnAddDiamond_Click()
        {

        }

        public override void Dispose()
        {
            // Listeners go first so that no refresh or pulse message reaches this bar once
            // teardown starts.
            RemoveListener();
            GameFrameEntry.GetModule<EffectModule>().Close(effectId);
            moneyBgDo.Kill();
            diamongBgDo.Kill();
        }

        /// <summary>
        /// Each refresh handler ignores its arguments and rereads the whole value from
        /// PlayerControl.
        /// </summary>
        void RefreshMarkeyValue(params object[] arg)
        {
            textMarket.text  = ControlBase<PlayerControl>.I.stock.BigToString();
        }

        void RefreshMoney(params object[] arg)
        {
            textGold.text = ControlBase<PlayerControl>.I.glods.BigToString();
        }

        void RefreshStone(params object[] arg)
        {
            textDiamond.text = ControlBase<PlayerControl>.I.Diamond.ToString();
        }

    }
}
