/*
 * Dialog-only guide step: IsRuning shows the dialog guide for its data and reports running on the
 * first call.
 */
using GameFramework;
using UnityEngine;

namespace Proj_CarFactory.Guide
{
    public class DiglogGuideAction : GuideActionBase
    {
        public DiglogGuideAction(GuideData guideData)
        {
            data = guideData;
        }

        protected override bool IsRuning()
        {
            ControlBase<GuideSystem>.I.ShowDiglogGuide(data);
            return true;
        }

    }
}
