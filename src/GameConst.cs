namespace Proj_CarFactory
{
    /// <summary>
    /// Audio ids (AudioConfig) of the stall level-up sounds.
    /// </summary>
    public enum AudioName
    {
        LVSpeedUp = 2007,
        StallLvUp = 2008,
    }

    /// <summary>
    /// Audio ids (AudioConfig) of the travel and red-packet screens.
    /// </summary>
    public enum ENUM_SoundEffect
    {
        Open = 2012,
        Close = 2013,
        StepClick = 2015,
    }

    /// <summary>
    /// Effect ids (EffectConfig) of the travel screen.
    /// </summary>
    public static class EffectConst
    {
        public const int redRing = 8004;
        public const int stepClickEnergy = 8005;
    }

    /// <summary>
    /// Hint guids of the main-screen buttons; nonzero, so each button gets its own condition.
    /// </summary>
    public static class HintPointType
    {
        public const int ChestButton = 1;
        public const int InvestButton = 2;
    }

    /// <summary>
    /// Hint guid of scene module dots (ModleHint).
    /// </summary>
    public enum HintType
    {
        SysModuleDotState = 1,
    }

    /// <summary>
    /// ItemsConfig subType of currency items (type 0), as RewardItem reads it.
    /// </summary>
    public enum CurrencyType
    {
        Gold = 1,
        Energy = 2,
        Diamond = 3,
    }

    /// <summary>
    /// ItemsConfig subType of car items (type 1), as RewardItem reads it.
    /// </summary>
    public enum CarItemType
    {
        NormalFrag = 7,
        RepeatFrag = 8,
        Car = 11,
        EBumper = 12,
        EEngine = 13,
    }

    /// <summary>
    /// ItemsConfig subType of currency items (type 0), as RewardUtil reads it.
    /// </summary>
    public enum ItemsSubType
    {
        OfflineEarning = 1,
        StockIncrease = 2,
        Gem = 3,
    }

    /// <summary>
    /// ItemsConfig subType of box items (type 1), as RewardUtil reads it.
    /// </summary>
    public enum ItemsBoxSubType
    {
        CuBox = 4,
        SliverBox = 5,
        GoldBox = 6,
        RepeatChipCarTypeBox = 7,
        RepeatChipQualityBox = 8,
        CommonChipBox = 11,
        GemGive = 12,
        SeniorWorker = 13,
        Manager = 14,
    }
}
