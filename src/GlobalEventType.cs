/*
 * Collects the string keys for game events in one place, and every value is identical to its
 * constant name. Senders and listeners match events by the string, so referring to a constant
 * instead of a literal turns a misspelled key into a compile error rather than an event no one
 * receives. The only use shown here is GamePause, which MineGameMain sends when focus changes.
 */
namespace Proj_CarFactory
{
    /// <summary>
    /// Only const strings are declared, so the class holds no state and its members are read
    /// through the type name.
    /// </summary>
    public class GlobalEventType
    {
        /// <summary>
        /// MineGameMain.OnApplicationFocus sends this with one bool that is true when the app loses
        /// focus. It does not send it while EnterGame is false or GlobalData.IsLookVideo is true.
        /// </summary>
        public const string GamePause = "GamePause";
        /// <summary>
        /// 刷新UI现金
        /// </summary>
        public const string RefreshMoney = "RefreshMoney";
        /// <summary>
        /// 刷新UI宝石
        /// </summary>
        public const string RefreshStone = "RefreshStone";
        /// <summary>
        /// 获得离线收益
        /// </summary>
        public const string GainProfit = "GainProfit";
        /// <summary>
        /// 飘字加钱动画
        /// </summary>
        public const string FlyMoney = "FlyMoney";
        /// <summary>
        /// 飘字加钻石动画
        /// </summary>
        public const string FlyDiamond = "FlyDiamond";

        /// <summary>
        /// Changing a value, and not only a name, breaks any code that matches on the literal
        /// string, so keep each value equal to its name.
        /// </summary>
        public const string ChangeStallState = "ChangeStallState";
        public const string MainPanel_StartGame = "MainPanel_StartGame";
        public const string ChooseCarType = "ChooseCarType";
        /// <summary>
        /// The Stall_ prefix is part of the string itself, so it must be spelled in full wherever
        /// the key is matched by value.
        /// </summary>
        public const string Stall_ChooseCarTypeResponse = "Stall_ChooseCarTypeResponse";
        public const string CarTypeQualityLevelUp = "CarTypeQualityLevelUp";
        public const string StallLevelUp = "StallLevelUp";

        /// <summary>
        /// Open and close keys each have their own string, so a listener on the open key never
        /// receives a close.
        /// </summary>
        public const string StallLevelUpUIOpen = "StallLevelUpUIOpen";
        public const string StallLevelUpUIClose = "StallLevelUpUIClose";
        /// <summary>
        /// The _byPlane variants are separate keys from the plain open and close ones above, and a
        /// listener on one does not receive the other.
        /// </summary>
        public const string StallLevelUpUIOpen_byPlane = "StallLevelUpUIOpen_byPlane";
        public const string StallLevelUpUIClose_byPlane = "StallLevelUpUIClose_byPlane";



        /// <summary>
        /// 车展开关。
        /// </summary>
        public const string Stall_BatSwitch = "Stall_BatSwitch";
        /// <summary>
        /// 提升等级完成。
        /// </summary>
        public const string Stall_LevelUpOver = "Stall_LevelUpOver";

        /// <summary>
        /// 重置展位UI
        /// </summary>
        public const string Stall_ReSetStallUI = "Stall_ReSetStallUI";
        /// <summary>
        /// If two constants shared a value, one event would reach both sets of listeners, so any
        /// new key needs a string not used elsewhere in this class.
        /// </summary>
        public const string ClearCollectTimes = "ClearCollectTimes";
        public const string CarShowCDComplete = "CarShowCDComplete";
        public const string CarShowCD = "CarShowCD";
        public const string CarShowCDReduct = "CarShowCDReduct";

        /// <summary>
        /// The Request and Response keys are distinct strings, so the code that sends a request and
        /// the code that answers it subscribe to different events.
        /// </summary>
        public const string HoldCarShowRequest = "HoldCarShowRequest";
        public const string HoldCarShowResponse = "HoldCarShowResponse";

        public const string CollectGoldZero = "CollectGoldZero";
        /// <summary>
        /// The value is spelled RefreshMarkeyValue exactly, and matching code has to use that same
        /// spelling.
        /// </summary>
        public const string RefreshMarkeyValue = "RefreshMarkeyValue";
        /// <summary>
        /// 刷新详细页面
        /// </summary>
        public const string Rebuild = "Rebuild";
        /// <summary>
        /// 刷新白银箱子
        /// </summary>
        public const string SilverCD = "SilverCD";
        /// <summary>
        /// These keys are separate from SilverCD and GoldCD, which carry their own strings.
        /// </summary>
        public const string RefreshCu = "RefreshCu";
        public const string RefreshSilver = "RefreshSilver";
        /// <summary>
        /// 刷新黄金箱子
        /// </summary>
        public const string GoldCD = "GoldCD";
        public const string RefreshGold = "RefreshGold";
        public const string CuprumOpen = "CuprumOpen";
        public const string SilverOpen = "SilverOpen";
        public const string GoldOpen = "GoldOpen";
        public const string BuyCuBox = "BuyCuBox";
        public const string BuySilverBox = "BuySilverBox";
        public const string BuyGoldBox = "BuyGoldBox";
        /// <summary>
        /// This is a single key of its own, distinct from BuyCuBox and CuprumOpen.
        /// </summary>
        public const string Box_GainCuAndOpen = "Box_GainCuAndOpen";

        public const string GainCarTypeData = "GainCarTypeData";
        public const string NewCarTypePaper = "NewCarTypePaper";
        public const string AddBuff = "AddBuff";
        public const string RemoveBuff = "RemoveBuff";
        public const string RefreshSellCD = "RefreshSellCD";
        public const string Sell_RefreshSellRate = "Sell_RefreshSellRate";
        /// <summary>
        /// 增加销售员
        /// </summary>
        public const string AddSalesPersonRequest = "AddSalesPersonRequest";
        /// <summary>
        /// It is paired with AddSalesPersonRequest by name, but the two strings differ, so each
        /// needs its own listener.
        /// </summary>
        public const string AddSalesPersonResponse = "AddSalesPersonResponse";
        /// <summary>
        /// 增加销售经理
        /// </summary>
        public const string AddSalesManagerRequest = "AddSalesManagerRequest";
        public const string AddSalesManagerResponse = "AddSalesManagerResponse";
        /// <summary>
        /// 刷新销售上限和当前销售数量
        /// </summary>
        public const string Sell_RefreshStaff = "Sell_RefreshStaff";


        //港口消息

        /// <summary>
        /// 消息队列CD时间刷新
        /// </summary>
        public const string RefreshPortCD = "RefreshPortCD";
        /// <summary>
        /// 刷新港口的cd时间
        /// </summary>
        public const string Port_RefreshPortCDTime = "Port_RefreshPortCDTime";
        /// <summary>
        /// 船准备就绪
        /// </summary>
        public const string Port_Ready = "Port_Ready";
        /// <summary>
        /// 船准备就绪——已经看了广告
        /// </summary>
        public const string Port_ReadyAD = "Port_ReadyAD";
        /// <summary>
        /// 船去港口
        /// </summary>
        public const string Port_Active = "Port_Active";
        /// <summary>
        /// 正式开始CD
        /// </summary>
        public const string Port_StartCD = "Port_StartCD";
        /// <summary>
        /// 消息公告牌
        /// </summary>
        public const string btnHarborOpen = "btnHarborOpen";


        /// <summary>
        /// 刷新研究科技
        /// </summary>
        public const string Research_ReshActiverResearch = "Research_ReshActiverResearch";
        /// <summary>
        /// Research raised a stall's level; carries the stall id and the levels added.
        /// </summary>
        public const string Research_ParkingLv = "Research_ParkingLv";
        /// <summary>
        /// 自动生产
        /// </summary>
        public const string Research_AutoProduce = "Research_AutoProduce";

        public const string Plane_Click = "Plane_Click";
        public const string RewardUIClose = "RewardUIClose";
        /// <summary>
        /// 飞机的状态
        /// </summary>
        public const string Plane_FlyState = "Plane_FlyState";

        /// <summary>
        /// 飞机迷雾状态
        /// </summary>
        public const string Plane_Fog = "Plane_Fog";

        /// <summary>
        /// 开启主界面遮罩
        /// </summary>
        public const string MainSceneUI_ChangeUIMask = "MainSceneUI_ChangeUIMask";


        /// <summary>
        /// 领取能源礼包
        /// </summary>
        public const string EnergyRedPacketItem_Get = "EnergyRedPacketItem_Get";
        /// <summary>
        /// 工具界面
        /// </summary>
        public const string UtilityUI_ShowHarborTime = "UtilityUI_ShowHarborTime";
        public const string UtilityUI_CloseUI = "UtilityUI_CloseUI";
      

        /// <summary>
        /// 退出动画
        /// </summary>
        public const string TipUI_PlayCloseAnima = "TipUI_PlayCloseAnima";
        /// <summary>
        /// TipUI_PlayCloseAnima, TipUI_Close and TipUI_HadClosed are three distinct keys, so
        /// listeners on each fire independently.
        /// </summary>
        public const string TipUI_Close = "TipUI_Close";
        public const string TipUI_HadClosed = "TipUI_HadClosed";


        /// <summary>
        /// 离线收益获得
        /// </summary>
        public const string OfflineProfit_SendToStall = "OfflineProfit_SendToStall";
        /// <summary>
        /// It is paired with OfflineProfit_SendToStall by name but is a separate string.
        /// </summary>
        public const string OfflineProfit_StallGet = "OfflineProfit_StallGet";

        
        /// <summary>
        /// 旅游点击
        /// </summary>
        public const string Travel_Click = "Travel_Click";
        public const string Travel_ClickResult = "Travel_ClickResult";
        public const string Travel_RefreshRedPackage = "Travel_RefreshRedPackage";
        public const string Travel_RefreshReward = "Travel_RefreshReward";
        public const string Travel_ChangeEnergyUI = "Travel_ChangeEnergyUI";

        /// <summary>
        /// The Globa_ prefix is spelled the same way in the value.
        /// </summary>
        public const string Globa_RefreshStallProductTime = "Globa_RefreshStallProductTime";
        public const string Globa_RefreshStallAddUpCacheMoney = "Globa_RefreshStallAddUpCacheMoney";

        /// <summary>
        /// 尝试开启模块
        /// </summary>
        public const string Module_Open = "Module_Open";
        /// <summary>
        /// 开启模块成功
        /// </summary>
        public const string Module_OpenResponse = "Module_OpenResponse";
        /// <summary>
        /// 开启模块注意力点
        /// </summary>
        public const string Module_OpenHintPoint = "Module_OpenHintPoint";


        /// <summary>
        /// Declaration order has no effect on const fields, so new keys can go anywhere in the
        /// class.
        /// </summary>
        public const string Logic_LoadingProgress = "Logic_LoadingProgress";
        public const string Logic_TaskReshUI = "Logic_TaskReshUI";


    }
}
