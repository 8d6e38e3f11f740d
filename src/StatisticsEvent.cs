namespace Proj_CarFactory
{
	/// <summary>
	/// The ids fall into three groups: 1 to 4 count events, 999 is kept for testing, and 1000 and
	/// up are current values.
	/// </summary>
	public enum StatisticsEvent {
		None = 0,
        ReBuildCount = 1,       //机位升级++
        SellCount = 2,          //机位销售++
        Aircraft = 3,           //玩家当前选的飞行器等级不为0，1分钟产生1个
        GlobalTravel = 4,       //统计次数
        GameValue = 999,        //保留做测试用
        GameCurrGlods = 1000,   //玩家当前可用的金币数(不是最高数量)
        GameCurrStock = 1001,   //玩家当前可用的股票数(不是最高数量)
        CurrWorldCarShowCount = 1002,   //车展当前等级
        OpenStallCount = 1003,  //摊位开启个数
        StallLV = 1004,         //摊位等级
        StallGetCount = 1005,   //一键领取摊位个数
        ResearchStateBtId = 1006,   //玩家研发对应的状态
        GuideStateByID = 1007,  //统计引导id
	}
}
