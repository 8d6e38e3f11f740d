/*
 * Guide step that, when played, dispatches the message named by OpenArgs2 and always starts
 * running.
 */
using GameFramework;
using UnityEngine;

namespace Proj_CarFactory.Guide
{
	public class GuideSennEventAction : GuideActionBase
	{
		public GuideSennEventAction(GuideData guideData)
		{
			this.data = guideData;
		}

		protected override bool IsRuning()
		{
			MsgDispatcher.SendMessage(data.OpenArgs2);
			return true;
		}
	}
}
