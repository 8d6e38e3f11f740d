namespace Proj_CarFactory {
    /// <summary>
    /// None is zero, and the members after it take implicit values from 1 up to 8.
    /// </summary>
    public enum ResearchType
    {
        None = 0,   //无
        WorkTime,   //工作时间
        ProfitMultiple, //收益倍数
        StockMultiple,  //股票倍数
        LvCost, //等级花费
        AddProfitMultiple,  //增加第几位的收益倍数
        ParkingLv,  //停机位等级
        GlodReward, //金币奖励
        AutoProduce,    //机位自动生产周期 
    }
    /// <summary>
    /// Values start at 1, so zero is not a state.
    /// </summary>
    public enum ResearchState
    {
        Lock = 1,
        Active = 2,
        Over = 3,
    }
}
