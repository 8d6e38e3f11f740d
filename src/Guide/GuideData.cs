/*
 * Runtime state of one guide step. SID and state are held directly, while most other members read
 * through to the GuideConfig given to SetData, so SetData must run before those are read. For
 * money-finished steps, SetData also parses overArgs1 into needMoney.
 */
using System.Numerics;
using GameFramework;

namespace Proj_CarFactory.Guide
{
	public class GuideData
	{
		public int SID;
		public EGuideState state;

		private GuideConfig config;

		public EGuide eGuide { get; private set; }

		public EGuideOpen guideOpen { get; private set; }

		public int GuideList => config.guideList;
		/// <summary>
		/// True only when isFocus is exactly 1.
		/// </summary>
		public bool IsFoucs => config.isFocus == 1;

		/// <summary>
		/// 前置条件参数 前置所属集合的ID
		/// </summary>
		public int OpenArgs1 => config.openArgs1;

		/// <summary>
		/// 前置条件参数 前置Event事件
		/// </summary>
		public string OpenArgs2 => config.openArgs2;

		public int[] DialogPos => config.dialogPos;

		public string DialogContent => config.dialogContent.Value;

		public int[] FingerPos => config.fingerPos;

		public EGuideOver OverType => (EGuideOver)config.overType;

		public string overArgs1 { get; set; }

		/// <summary>
		/// 达成指定金额
		/// </summary>
		public BigInteger needMoney { get; private set; }

		public int[] ArrowId => config.arrowId;

		public void SetData(GuideConfig config)
		{
			this.config = config;
			this.SID = config.id;
			this.eGuide = (EGuide)config.eGuideType;
			this.guideOpen = (EGuideOpen)config.openType;
			// Reset from config on every SetData; Play later replaces it for click-finished steps.
			this.overArgs1 = config.overArgs1;
			if (OverType == EGuideOver.GainMoney)
			{
				this.needMoney = BigNumExtension.GetPowByString(config.overArgs1, true);
			}
		}
	}
}
