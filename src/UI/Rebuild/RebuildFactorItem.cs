/*
 * One progress row for a single rebuild requirement, chosen by the id given to SetData. Id 0
 * compares the current world's car show count with RebuildCount, id 1 compares gold with NeedGold,
 * and any other id compares stock with NeedStock. Refresh clamps the ratio to at most 1 for the
 * fill bar, sets IsOver when the bar is full and writes "current/needed". SetOverStyle instead
 * shows an empty bar with a dash placeholder.
 */
using System.Numerics;
using GameFramework;
using Proj_CarFactory.Map;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.Rebuild
{
    public class RebuildFactorItem : BaseItem
    {
        private string titleKey;
        private int id;
        public bool IsOver = false;
        
        private Text txtFactorName;
        private Image imgFactorPb;
        private Text txtFPValue;
        
        protected override void Awake()
        {
        }

        public void SetData(int index,string titleKey)
        {
            this.titleKey = titleKey;
            id = index;
        }

        public override void Refresh()
        {
            float value = 1;
            string  strValue = "";
            if (id == 0)
            {
                int carShowCount = System.Convert.ToInt32(StatisticsEvent.CurrWorldCarShowCount.GameValue());
                int needCarShowCount = ControlBase<MapControl>.I.mapData.RebuildCount;
                // Multiplying by 1f forces float division, so 3 of 5 gives 0.6 rather than 0. A
                // zero requirement with a nonzero count gives infinity, which the clamp below
                // turns into 1.
                value = carShowCount / (needCarShowCount * 1f);
                strValue = string.Format("{0}/{1}",carShowCount, ControlBase<MapControl>.I.mapData.RebuildCount);
            }
            else
            {
                var current = new BigInteger(0);
                var count = new BigInteger(0);
                if (id == 1)
                {
                    current = (BigInteger)StatisticsEvent.GameCurrGlods.GameValue();
                    count = ControlBase<MapControl>.I.mapData.NeedGold;
                }
                else
                {
                    current = (BigInteger)StatisticsEvent.GameCurrStock.GameValue();
                    count = ControlBase<MapControl>.I.mapData.NeedStock;
                }
                // Division reduces the BigInteger pair to the float used for the fill bar.
                value = BigNumExtension.Division(current, count);
                strValue = BigNumExtension.BigToString(current) + "/"+BigNumExtension.BigToString(count);
            }

            // Only the upper end is clamped. For example, 7 of 5 (1.4) becomes a full bar of 1.
            value = value >= 1 ? 1f : value;
            
            imgFactorPb.fillAmount = value;
            // IsOver is true only for an exactly full bar, which includes every clamped overshoot.
            IsOver = value == 1;
            txtFPValue.text = strValue;
            txtFactorName.text = GameFrameEntry.GetModule<LangModule>().Get(titleKey);
        }

        /// <summary>
        /// 重建完成
        /// </summary>
        public void SetOverStyle()
        {
            // No requirement data is read here, so this works even on the last map.
            imgFactorPb.fillAmount = 0;
            txtFactorName.text = GameFrameEntry.GetModule<LangModule>().Get(titleKey);
            txtFPValue.text = "——/——";
        }
        
        
        public override void Dispose()
        {
            
        }

        protected override void InitializeComponent()
        {
            txtFactorName = Get<Text>("txtFactorName");
            imgFactorPb = Get<Image>("imgFactorPb");
            txtFPValue = Get<Text>("txtFPValue");
        }

        protected override void InitializeSkin()
        {
        }
        
    }
}
