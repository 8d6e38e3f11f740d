/*
 * Shows one quality tier for a car: the tier icon, the car's output scaled by that tier's rate,
 * and the tier name, with a highlighted background when the tier is the car's current quality.
 * SetData must run before Refresh, since Refresh reads the stored id, data and config.
 */
using GameFramework;
using Proj_CarFactory.CarType;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// UI自动生成  禁止手动修改
/// </summary>
namespace Proj_CarFactory.UI.MainMenu
{
    public class AutoQualityItem : BaseItem
    {
        public Action<AutoQualityItem> onClick;
        /// <summary>
        /// The car's current quality; SetData reads a raw -1 as 1.
        /// </summary>
        private int quality = -1;
        private string qualityImg = "iconATDQ_";
        private string curQualityBg = "bgATDQ_2";
        private string QualityBg = "bgATDQ_3";
        private CarTypeItemData Data;
        private CarTypeConfig config;
        private UILangText nameLang;
        private int curId;
        protected override void Awake()
        {
            gameObject.AddClick(self_Click);
            nameLang = textQualityName.GetComponent<UILangText>();
        }

        public void SetData(int id, CarTypeItemData data)
        {
            Data = data;
            quality = data.qualityId == -1 ? 1 : data.qualityId;
            curId = id;
            config = ConfigMgr.Instance.dicCarType[data.carId];
        }
        public override void Refresh()
        {
            imgQualityIcon.SetSprite(qualityImg + curId, "PublickIcon");
            // The configured output is parsed into a big number and multiplied by this tier's
            // rate, so a rate of 2 doubles the shown output.
            textQualityValue.text = BigNumExtension.BigToString(BigNumExtension.GetPowByString(config.output, true).MulityWithFloat(ConfigMgr.Instance.dicQuality[curId].rate));
            textQualityName.text = GameFrameEntry.GetModule<LangModule>().GetFormat(nameLang.Key, ConfigMgr.Instance.dicQuality[curId].name.Value);
            var bgName = curId == quality ? curQualityBg : QualityBg;
            imgAutoQualityBg.SetSprite(bgName, "PublickBK");

            // Only non-current rows are set white; the current row keeps the text colour it
            // already had.
            if (curId != quality)
            {
                textQualityName.color = Color.white;
                textQualityValue.color = Color.white;
            }
            // A car with no quality (-1) compared as quality 1 above, so this removes the
            // highlight that tier 1 would otherwise get.
            if (Data.qualityId == -1)
            {
                imgAutoQualityBg.SetSprite(QualityBg, "PublickBK");
                textQualityName.color = Color.white;
                textQualityValue.color = Color.white;
            }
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
            imgAutoQualityBg = Get<Image>("imgAutoQualityBg");
            imgQualityIcon = Get<Image>("imgQualityIcon");
            textQualityName = Get<Text>("textQualityName");
            textQualityValue = Get<Text>("textQualityValue");
        }
        private Image imgAutoQualityBg;
        private Image imgQualityIcon;
        private Text textQualityName;
        private Text textQualityValue;

        protected override void InitializeSkin()
        {
        }

        #endregion 自动生成
    }
}
