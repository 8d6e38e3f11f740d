/*
 * Guide step that asks GuideSystem to move the camera when played and always starts running.
 */
using GameFramework;
using UnityEngine;

namespace Proj_CarFactory.Guide
{
	public class GuideMoveCameraAction : GuideActionBase
	{
		public GuideMoveCameraAction(GuideData guideData)
		{
			this.data = guideData;
		}

		protected override bool IsRuning()
		{
			ControlBase<GuideSystem>.I.MoveCamera(data.SID, 10f);
			return true;
		}
	}
}
