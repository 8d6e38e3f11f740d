/*
 * String constants naming guide events, grouped under OverEvent and StarEvent so callers share one
 * spelling instead of repeating literals.
 */
namespace Proj_CarFactory.Guide {
	public class GuideConst
	{        
		public class OverEvent
		{
			public const string MoveCamerOver = "MoveCamerOver";
			public const string DialogOver = "DialogOver";
			public const string CarLvTo5 = "CarLvTo5";
			/// <summary>
			/// 1号展位开启自动生产
			/// </summary>
			public const string Car_1_AutoProduct = "Car_1_AutoProduct";
		}

		public class StarEvent
		{
			/// <summary>
			/// 打开任务面板
			/// </summary>
			public const string ShowTaskRewardUI = "ShowTaskRewardUI";
		}



	}
}
