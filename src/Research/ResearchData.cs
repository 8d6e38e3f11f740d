/*
 * Holds one research entry's runtime state on top of its config row: lock, active or over state,
 * how often it was bought, its scaled effect value, and, once active, its price and display info.
 * SetData must run first, because almost every property reads the config. After that, Active,
 * Complete and SetCurrSumValue move the entry through its states, and each is guarded by the
 * current state.
 */
namespace Proj_CarFactory.Research
{
    using System.Numerics;
    using GameFramework;

    public class ResearchData
    {
        public int id;
        /// <summary>
        /// Number of times this research was bought. It is saved and restored by the manager, and
        /// for looping research it keeps rising while the state stays Active.
        /// </summary>
        public int ResearchCount = 0;

        public int PreID => config.PreID;
        public ResearchType researchType => (ResearchType)config.rType;

        public bool IsLoopResearch { get; private set; }

        public int parkingID => config.parkingID;

        public int level => config.level;
        public VirtualCurrency virtualCurrency => (VirtualCurrency)config.moneyID;

        public int PriceInt => config.priceInt;
        /// <summary>
        /// Parsed from the config string by GetPrice for non-Diamond currencies only. Diamond
        /// entries leave it at its default and are priced by PriceInt instead.
        /// </summary>
        public BigInteger PriceBigNum { get; private set; }

        public float value { get; set; }
        private ResearchConfig config;

        /// <summary>
        /// 当前无形资产池数值
        /// </summary>
        private float currSumValue;

        public float CurrSumValue => currSumValue;

        ResearchTypeConfig InfoConfig;

        public string Icon => InfoConfig.icon;
        public ResearchState researchState = ResearchState.Lock;

        public void SetData(ResearchConfig ResConfig)
        {
            this.config = ResConfig;
            // Restored entries already carry their id, while new ones take it from the config.
            if (id != config.id)
                id = config.id;

            // The config stores the effect in ten-thousandths, so 2500 becomes 0.25.
            value = config.value / 10000f;
            IsLoopResearch = config.isloop == 0 ? false : true;
            // Only entries already active, such as looping research restored from a save, load
            // their price and icon here.
            if (researchState == ResearchState.Active)
            {
                GetPrice();
                GetInfoData();
            }
        }

        /// <summary>
        /// 检查是否是研究激活状态
        /// </summary>
        public void CheckActive()
        {
            // Only root research with no prerequisite unlocks here, and only once its parking
            // stall is unlocked; Active loads its price and icon.
            if (researchState == ResearchState.Lock && PreID == 0 && ResearchHelp.GetStallStateById(parkingID))
            {
                Active();
            }
        }

        /// <summary>
        /// 激活此研究
        /// </summary>
        public void Active()
        {
            // Entries already Active are not reloaded, and Over entries cannot be reopened.
            if (researchState != ResearchState.Lock) return;
            researchState = ResearchState.Active;
            GetPrice();
            GetInfoData();
        }

        /// <summary>
        /// 提升一级
        /// </summary>
        public void Complete()
        {
            // Only Active research can be completed. A looping entry stays Active so it can be
            // bought again.
            if (researchState != ResearchState.Active) return;
            ResearchCount++;
            if (!IsLoopResearch)
            {
                researchState = ResearchState.Over;
            }
        }

        public void SetCurrSumValue(float value)
        {
            // Ignored unless the entry is Active, so Locked and Over entries keep their last pool
            // value.
            if (researchState != ResearchState.Active) return;
            currSumValue = value;
        }

        private void GetPrice()
        {
            if (virtualCurrency != VirtualCurrency.Diamond)
            {
                PriceBigNum = config.priceBigNum.GetPowByString(true);
            }
        }

        private void GetInfoData()
        {
            // Builds the type-config key from the type, whether the parking ID is 0, and a
            // trailing 1. For example, type 3 on parking 0 gives 311, and on any other parking
            // gives 301.
            InfoConfig = ResearchHelp.GetResearchTypeConfig((int)researchType * 100 + (parkingID == 0 ? 1 : 0) * 10 + 1);
        }
    }
}
