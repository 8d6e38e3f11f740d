/*
 * Arrow-and-dialog guide step. IsRuning returns false until every arrow id in data resolves to an
 * arrow object. Once all of them exist, it activates each arrow, shows the dialog guide and
 * reports running. OverDoSomething hides the arrows that still resolve, then runs the base
 * completion logic.
 */
using GameFramework;
using UnityEngine;

namespace Proj_CarFactory.Guide
{
    public class DiglogArrowAction : GuideActionBase
    {
        public DiglogArrowAction(GuideData guideData)
        {
            data = guideData;
        }

        protected override bool IsRuning()
        {
            foreach (var arrowId in data.ArrowId)
            {
                if (ControlBase<GuideSystem>.I.GetArrowMono(arrowId) == null)
                {
                    return false;
                }
            }

            // Activation happens only after the full check, so a partly available set of arrows is
            // never switched on.
            for (int i = 0; i < data.ArrowId.Length; i++)
            {
                ControlBase<GuideSystem>.I.GetArrowMono(data.ArrowId[i]).Active(true);
            }

            ControlBase<GuideSystem>.I.ShowDiglogGuide(data);
            return true;
        }

        protected override void OverDoSomething()
        {
            for (int i = 0; i < data.ArrowId.Length; i++)
            {
                // The null-conditional skips arrows that no longer resolve when the step
                // completes.
                ControlBase<GuideSystem>.I.GetArrowMono(data.ArrowId[i])?.Active(false);
            }

            base.OverDoSomething();
        }
    }
}
