/*
 * ReportKey holds the event names to report, and many of them are prefixes to which a number or id
 * is appended. ReportManager sends events through the DBTSDK report manager under the game name.
 * On request it puts a "Day{n}" prefix in front of the key, after checking whether a new day has
 * begun.
 */
using GameFramework;
using UnityEngine;

namespace Proj_CarFactory
{ 
    public class ReportKey
    {
        public const string Day0_Item_Digit_ = "Day0_Item_Digit_";
        /// <summary>
        /// Keys starting with an underscore fit after the day prefix: with NeedDayKey and day 2
        /// this becomes Day2_Guide_Progress_ plus any appended suffix.
        /// </summary>
        public const string _Guide_Progress_ = "_Guide_Progress_";
        public const string Day0_Task_Progress_ = "Day0_Task_Progress_";
        public const string Day0_Car_Progress_ = "Day0_Car_Progress_";
        public const string Day0_CarCount_Progress_ = "Day0_CarCount_Progress_";
        public const string Day0_Relocate_Progress_ = "Day0_Relocate_Progress_";

        public const string Day0_Autoshow_Time_ = "Day0_Autoshow_Time_";
        public const string Day0_Autoshow_Time_Error = "Day0_Autoshow_Time_Error";
        public const string _Autoshow_People = "_Autoshow_People";
        public const string Day0_Autoshow_People_Error = "Day0_Autoshow_People_Error";
        public const string Day0_Autoshow_Show_AdNon = "Day0_Autoshow_Show_AdNon";
        public const string Day0_Autoshow_Show_AdDis = "Day0_Autoshow_Show_AdDis";
        /// <summary>
        /// Constants whose names end in N have values without the N, so the number appended by the
        /// caller completes the key, e.g. Day0_Autoshow_Show_Cold plus 2.
        /// </summary>
        public const string Day0_Autoshow_Show_ColdN = "Day0_Autoshow_Show_Cold";
        public const string Day0_Autoshow_Click_ColdN = "Day0_Autoshow_Click_Cold";

        public const string Day0_Market_Show_AdDis = "Day0_Market_Show_AdDis";
        public const string Day0_Market_Show_Idle = "Day0_Market_Show_Idle";
        public const string Day0_Market_Show_Work = "Day0_Market_Show_Work";
        public const string Day0_Market_Show_Rest = "Day0_Market_Show_Rest";

        public const string Day0_Market_Click_TimeA = "Day0_Market_Click_TimeA";
        public const string Day0_Market_Click_TimeB = "Day0_Market_Click_TimeB";
        public const string Day0_Market_Click_TimeN = "Day0_Market_Click_Time";
        public const string Day0_Market_Click_WorkerN = "Day0_Market_Click_Worker";
        public const string Day0_Market_Click_ManagerN = "Day0_Market_Click_Manager";

        public const string Day0_Port_Show_AdNon = "Day0_Port_Show_AdNon";
        public const string Day0_Port_Show_AdDis = "Day0_Port_Show_AdDis";
        public const string Day0_Port_Show_ColdN = "Day0_Port_Show_Cold";
        public const string Day0_Port_Click_ColdN = "Day0_Port_Click_Cold";

        public const string Day0_Offline_Show_AdDis = "Day0_Offline_Show_AdDis";
        public const string Day0_Offline_Show_Ad = "Day0_Offline_Show_Ad";
        /// <summary>
        /// OfflineControl appends its duration band from 1 to 10 to this value.
        /// </summary>
        public const string Day0_Offline_Click_OffLineN = "Day0_Offline_Click_OffLine";

        public const string Day0_Supply_Show_AdDis = "Day0_Supply_Show_AdDis";
        public const string Day0_Supply_Show_AdNon = "Day0_Supply_Show_AdNon";
        public const string Day0_Supply_Show_Ad = "Day0_Supply_Show_Ad";
        public const string Day0_Supply_Click = "Day0_Supply_Click";

        public const string Day0_Travel_Show_AdNon = "Day0_Travel_Show_AdNon";
        public const string Day0_Travel_Show_AdDis = "Day0_Travel_Show_AdDis";
        public const string Day0_Travel_Show_RedN = "Day0_Travel_Show_Red";
        public const string Day0_Travel_Click_RedN = "Day0_Travel_Click_Red";

        public const string _Item_Mag_3_n = "Day0_Item_Mag_3_";//Day0_Item_Mag_3_

        public const string Day0_Item_SumGet_3_n = "Day0_Item_SumGet_3_";

        public const string Day0_Item_SumCost_3_n = "Day0_Item_SumCost_3_";
        /// <summary>
        /// As with the other _ID constants, an id is appended after the underscore.
        /// </summary>
        public const string Day0_Invest_Buy_ID = "Day0_Invest_Buy_";



        public const string Day0_Box_Use_ID = "Day0_Box_Use_";
        public const string Day0_Box_Use_Extra_ID = "Day0_Box_UseExtra_";
        public const string Day0_Box_Buy_ID = "Day0_Box_Buy_";

        public const string Day0_Supply_Get_ID = "Day0_Supply_Get_";
        public const string Day0_Travel_Get_ID = "Day0_Travel_Get_";
    }

    /// <summary>
    /// 数据上报
    /// </summary>
    public class ReportManager
    {
        #region 上报SDK
        /// <summary>
        /// Same as the overload below, but forwards a count to OnEvenToOnlyOnce.
        /// </summary>
        public static void ReportOnceEvent(string key, int count, bool NeedDayKey = false)
        {
            if (NeedDayKey)
            {
                // The day string is placed before the key, so "Task" on day 3 becomes "Day3Task".
                key = GetDayKey() + key;
            }

            DBTSDK.ReportManager.Instance.OnEvenToOnlyOnce(AppSetting.MineGameName, key, count);
        }
        public static void ReportOnceEvent(string key, bool NeedDayKey = false)
        {
            if (NeedDayKey)
            {
                key = GetDayKey() + key;
            }

            DBTSDK.ReportManager.Instance.OnEvenToOnlyOnce(AppSetting.MineGameName, key);
        }
        /// <summary>
        /// Count defaults to 0 and is passed to the SDK's ReportEvent as given.
        /// </summary>
        public static void ReportEvent(string key, int count = 0, bool NeedDayKey = false)
        {
            if (NeedDayKey)
            {
                key = GetDayKey() + key;
            }

            DBTSDK.ReportManager.Instance.ReportEvent(AppSetting.MineGameName, key, count);
        }

        /// <summary>
        /// CheckNewDay runs first so that Day is current before it is formatted; day 3 gives
        /// "Day3", with no separator.
        /// </summary>
        static string GetDayKey()
        {
            GlobalData.CheckNewDay();
            return string.Format("Day{0}", GlobalData.Day);
        }
        #endregion
        
    }
}
