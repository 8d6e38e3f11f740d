/*
 * Guide step that starts running at once and finishes itself about 0.1 seconds later by passing
 * the reserved event string to its own SendOver.
 */
using GameFramework;
using System;
using UnityEngine;

namespace Proj_CarFactory.Guide
{
	public class GuideNullFramAction : GuideActionBase
	{
		public GuideNullFramAction(GuideData guideData)
		{
			this.data = guideData;
		}

		protected override bool IsRuning()
		{
			SendOverAfterDelay();
			return true;
		}

		private async void SendOverAfterDelay()
		{
            await new WaitForSeconds(0.1f);
            SendOver(EGuideOver.Event, "GuideNullFramAction");
        }
	}
}
