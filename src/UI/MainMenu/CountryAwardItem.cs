/*
 * Displays one reward entry with its description, icon and amount, plus a selection mask and a
 * highlight effect that a parent list can toggle. SetData looks up the item config for the reward
 * and refreshes. Refresh chooses the text and which icon shows from the item's type and subType,
 * building amounts from paramMin and paramMax, the stall production speed or the player's stock.
 * Car-chip rewards instead show the car's icon and a badge for its current quality.
 */
using GameFramework;
using Proj_CarFactory.CarType;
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
    public class CountryAwardItem : BaseItem
    {
        public System.Action<CountryAwardItem> onClick;
        private StallManager stallManager;
        private const float iconHeight = 80;

        public RewardConfig rewardData;
        public ItemsConfig itemData;
        /// <summary>
        /// Handle returned by EffectModule.Show; it stays 0 until AddChoiseEffect runs, and
        /// RemoveChoiseEffect closes nothing while it is 0.
        /// </summary>
        int effect_Item_Num;
        protected override void Awake()
        {
            gameObject.AddClick(self_Click);
            stallManager = DataManagerPool.Instance.GetModel<StallManager>();
        }

        public void SetData(RewardConfig reward)
        {
            rewardData = reward;
            itemData = ControlBase<ItemsControl>.I.GetItem(rewardData.itemId);
            Refresh();
        }


        /// <summary>
        /// Marked obsolete with error set to true, so any call to it fails to compile; Refresh's
        /// subType 7 branch draws the same car-chip view.
        /// </summary>
        [Obsolete("所有的道具都重新配置", true)]
        public void RefreshCarQuality(int carTypeId)
        {
            if (carTypeId == rewardData.itemId)
            {
                CarTypeConfig curCarConfig = ConfigMgr.Instance.dicCarType[rewardData.itemId];
                CarTypeItemData curCarData = DataManagerPool.Instance.GetModel<CarTypeManager>().GetCarTypeDataById(curCarConfig.stallId, curCarConfig.id);
                textCountryAward.text = curCarConfig.name.Value + itemData.name.Value;
                imgCarChipQuality.SetSprite("quality_" + (curCarData.qualityId == -1 ? 1 : curCarData.qualityId), "QualityIcon");
                imgCar.SetSprite(curCarConfig.icon, System.Convert.ToInt32(curCarConfig.icon[0].ToString()) + "CarIcon");
            }
        }

        public override void Refresh()
        {
            textCountryName.text = GameFrameEntry.GetModule<LangModule>().Get(rewardData.des);
            imgCountryAwardIcon.SetSprite(itemData.icon, "PublickIcon");
            switch (itemData.type)
            {
                case 0:
                    switch (itemData.subType)
                    {
                        //出货货值
                        case 1:
                            imgCarChipQuality.gameObject.SetActive(false);
                            imgCountryAwardIcon.gameObject.SetActive(true);
                            // The shown amount is the production speed for paramMin, raised to 100
                            // when it is lower.
                            if (stallManager.GetProductSpeedWhole(rewardData.paramMin) < 1 * 100)
                            {
                                textCountryAward.text = itemData.name.Value + "x" + (System.Numerics.BigInteger.One * 100).BigToString();
                            }
                            else
                            {
                                textCountryAward.text = itemData.name.Value + "x" + stallManager.GetProductSpeedWhole(rewardData.paramMin).BigToString();
                            }
                            break;
                        //当前黄金库存
                        case 2:
                            imgCarChipQuality.gameObject.SetActive(false);
                            imgCountryAwardIcon.gameObject.SetActive(true);
                            // The random factor between paramMin and paramMax is in thousandths of
                            // the stock: a factor of 250 with stock 10000 gives 2500, while stock
                            // 2000 gives 500 and the text shows 1000.
                            System.Numerics.BigInteger stockReward = System.Numerics.BigInteger.Multiply(RandomHelper.Random(rewardData.paramMin, rewardData.paramMax), PlayerControl.I.stock) / 1000;
                            if (stockReward < 1 * 1000)
                            {

                                textCountryAward.text = itemData.name.Value + "x" + (System.Numerics.BigInteger.One * 1000).BigToString();
                            }
                            else
                            {
                                // The number shown is the one compared above, so it is never below 1000.
                                textCountryAward.text = itemData.name.Value + "x" + stockReward.BigToString();

                            }
                            break;
                        //速度
                        case 3:
                            imgCarChipQuality.gameObject.SetActive(false);
                            imgCountryAwardIcon.gameObject.SetActive(true);
                            // Speed rewards print paramMin as it stands, without big-number
                            // formatting.
                            textCountryAward.text = itemData.name.Value + "x" + rewardData.paramMin;
                            break;
                        default:
                            imgCarChipQuality.gameObject.SetActive(false);
                            imgCountryAwardIcon.gameObject.SetActive(true);
                            // Unlisted subtypes pass name.Value to LangModule.Get, unlike the
                            // branches above that print name.Value directly.
                            textCountryAward.text = GameFrameEntry.GetModule<LangModule>().Get(itemData.name.Value) + "x" + rewardData.paramMin;
                            break;
                    }
                    break;
                case 1:
                    // Switches on the subType of the item fetched again by rewardData.itemId, the
                    // same id SetData used for itemData.
                    switch (ControlBase<ItemsControl>.I.GetItem(rewardData.itemId).subType)
                    {
                        case 4:
                        case 5:
                        case 6:
                            imgCarChipQuality.gameObject.SetActive(false);
                            imgCountryAwardIcon.gameObject.SetActive(true);
                            textCountryAward.text = itemData.name.Value + "x" + rewardData.paramMin;
                            imgCountryAwardIcon.SetSprite(itemData.icon, "PublickIcon");
                            break;
                        case 7:
                            imgCarChipQuality.gameObject.SetActive(true);
                            imgCountryAwardIcon.gameObject.SetActive(false);
                            // For car chips the reward's itemId is looked up as a car type id, and
                            // its stall and id then fetch the player's car data.
                            CarTypeConfig config = ConfigMgr.Instance.dicCarType[rewardData.itemId];
                            CarTypeItemData data = DataManagerPool.Instance.GetModel<CarTypeManager>().GetCarTypeDataById(config.stallId, config.id);
                            textCountryAward.text = config.name.Value + itemData.name.Value;
                            // A car without quality (-1) shows the quality 1 badge.
                            imgCarChipQuality.SetSprite("quality_" + (data.qualityId == -1 ? 1 : data.qualityId), "QualityIcon");
                            // The atlas follows the icon's first digit: icon "2x" loads from atlas
                            // "2CarIcon".
                            imgCar.SetSprite(config.icon, System.Convert.ToInt32(config.icon[0].ToString()) + "CarIcon");
                            break;
                        case 1:
                        case 2:
                        case 3:
                        case 8:
                            // These subtypes change nothing here, so the text, icon and visibility
                            // from an earlier Refresh or the prefab remain.
                            break;
                        default:
                            imgCarChipQuality.gameObject.SetActive(false);
                            imgCountryAwardIcon.gameObject.SetActive(true);
                            textCountryAward.text = GameFrameEntry.GetModule<LangModule>().Get(itemData.name.Value) + "x" + rewardData.paramMin;
                            break;
                    }
                    break;
            }
        }

        public void AddChoiseEffect()
        {
            // Shows effect 8003 on the reward icon and stores its handle; a second call replaces
            // the stored handle.
            effect_Item_Num = GameFrameEntry.GetModule<EffectModule>().Show(8003, imgCountryAwardIcon.gameObject.transform);
        }

        public void RemoveChoiseEffect()
        {
            if (effect_Item_Num != 0)
            {
                GameFrameEntry.GetModule<EffectModule>().Close(effect_Item_Num);
            }
        }

        private void self_Click()
        {
            onClick?.Invoke(this);
        }


        public override void Dispose()
        {
            onClick = null;
            // Dispose also passes any stored effect handle to RemoveChoiseEffect.
            RemoveChoiseEffect();
        }
        public void SetMaskImageActive(bool isOn)
        {
            // The mask is toggled through the Image's enabled flag, not its GameObject, and
            // GetMaskImageActive reads that same flag back.
            imgItemSelectMask.enabled = isOn;
        }

        public void SetItemActive(bool isOn)
        {
            // Hides or shows the award content object, separately from the mask.
            objCountryAward.SetActive(isOn);
        }

        public bool GetMaskImageActive()
        {
            return imgItemSelectMask.enabled;
        }
        #region 自动生成

        protected override void InitializeComponent()
        {
            objCountryAward = Get("objCountryAward");
            imgItemSelectMask = Get<Image>("imgItemSelectMask");
            textCountryName = Get<Text>("textCountryName");
            imgCountryAwardIcon = Get<Image>("imgCountryAwardIcon");
            textCountryAward = Get<Text>("textCountryAward");
            imgCarChipQuality = Get<Image>("imgCarChipQuality");
            imgCar = Get<Image>("imgCar");
        }
        private GameObject objCountryAward;
        private Image imgItemSelectMask;
        private Text textCountryName;
        private Image imgCountryAwardIcon;
        private Text textCountryAward;
        private Image imgCarChipQuality;
        private Image imgCar;

        protected override void InitializeSkin()
        {
        }

        #endregion 自动生成
    }
}
