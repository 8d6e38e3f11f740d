/*
 * Shows one car type in a selection list and handles its selection. Awake sets onClick to Choose,
 * so a click runs Choose unless onClick is replaced, and SetData stores the data and refreshes at
 * once. A car with quality -1 is drawn gray with placeholder text and ignores clicks.
 */
using GameFramework;
using Proj_CarFactory.CarType;
using Proj_CarFactory.Guide;
using Proj_CarFactory.Map;
using Proj_CarFactory.Player;
using Proj_CarFactory.Stall;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// UI自动生成  禁止手动修改
/// </summary>
namespace Proj_CarFactory.UI.MainMenu
{
    public class CarTypeItem : BaseItem
    {
        public System.Action<CarTypeItem> onClick;
        private CarTypeItemData Data;
        /// <summary>
        /// Set by SetGuideId; when true, Choose also reports the click to the guide system.
        /// </summary>
        private bool send;
        private string unlockTxt = "?????";
        protected override void Awake()
        {
            onClick = Choose;
            gameObject.AddClick(self_Click);
        }

        public void SetData(CarTypeItemData data)
        {
            Data = data;
            Refresh();
        }
        public void SetGuideId()
        {
            send = true;

        }
        public override void Refresh()
        {
            string spriteName = ConfigMgr.Instance.dicCarType[Data.carId].icon;
            imgCarType.SetSprite(spriteName, Convert.ToInt32(spriteName[0].ToString()) + "CarIcon",true);
            if (Data.qualityId == -1)
            {
                imgCarTypeItemBg.SetGrayByUIMark(true);
                imgCarType.SetGrayByUIMark(true);
                textCarTypePayValue.text = unlockTxt;
            }
            else
            {
                imgCarTypeItemBg.SetGrayByUIMark(false);
                imgCarType.SetGrayByUIMark(false);
                // Unlocked cars show their configured output as a formatted big number.
                textCarTypePayValue.text = ConfigMgr.Instance.dicCarType[Data.carId].output.GetPowByString(true).BigToString();
            }
        }

        private void Choose(CarTypeItem _data)
        {
            if (Data.qualityId == -1)
            {
                return;
            }
            if (send)
            {
                GuideSystem.I.SendClickTarget(gameObject);
            }
            // Both messages go out before the gold is deducted; the stall message key ends with
            // the stall id, e.g. "ChangeStallState2" for stall 2.
            MsgDispatcher.SendMessage("ChooseCarType", Data);
            MsgDispatcher.SendMessage("ChangeStallState" + ConfigMgr.Instance.dicCarType[Data.carId].stallId, DataManagerPool.Instance.GetModel<StallManager>().GetStallItemDataById(ConfigMgr.Instance.dicCarType[Data.carId].stallId));
            CarTypeConfig config = ConfigMgr.Instance.dicCarType[Data.carId];
            // The price index is stallId - 1, so a car on stall 2 is charged stallUnLockPrice[1].
            System.Numerics.BigInteger needPrice = MapControl.I.mapData.stallUnLockPrice[config.stallId - 1];
            PlayerControl.I.ConsumeVirtualCurrency(VirtualCurrency.Gold, needPrice);
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2014);
            GameFrameEntry.GetModule<UIModule>().Close<SelectAutoTypeUI>();
        }

        private void self_Click()
        {
            onClick?.Invoke(this);
        }

        public override void Dispose()
        {
            onClick = null;
        }

        #region 自动生成

        protected override void InitializeComponent()
        {
            imgCarTypeItemBg = Get<Image>("imgCarTypeItemBg");
            imgCarType = Get<Image>("imgCarType");
            imgCarTypePayIcon = Get<Image>("imgCarTypePayIcon");
            textCarTypePayValue = Get<Text>("textCarTypePayValue");
        }
        private Image imgCarTypeItemBg;
        private Image imgCarType;
        private Image imgCarTypePayIcon;
        private Text textCarTypePayValue;

        protected override void InitializeSkin()
        {
        }

        #endregion 自动生成
    }
}
