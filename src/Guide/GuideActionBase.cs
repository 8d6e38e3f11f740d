/*
 * Base behaviour for one guide step bound to its GuideData. Play moves an Active step to Runing
 * when the IsRuning hook agrees, and the two SendOver overloads finish a Runing step once its
 * completion condition is met. Finishing marks the step Over, reports it, lets GuideSystem unlock
 * follower steps, runs the OverDoSomething hook and saves. SetGuideState only changes a Lock step.
 */
using System;
using System.Numerics;
using GameFramework;
using Proj_CarFactory.UI.Guide;
using UnityEngine;

namespace Proj_CarFactory.Guide
{
	public class GuideActionBase : IGuideAction
	{
		public GuideData data { get; set; }

		/// <summary>
		/// 激活指引
		/// </summary>
		public void Play()
		{
			if (data.state == EGuideState.Active)
			{
				if (IsRuning())
				{
                    data.state = EGuideState.Runing;
                    if (data.OverType == EGuideOver.ClickTarget)
                    {
                        // The click to wait for becomes the name of the first arrow target's
                        // object, so that target must already be registered with GuideSystem.
                        data.overArgs1 = ControlBase<GuideSystem>.I.GetArrowMono(data.ArrowId[0]).Target.name;
                    }
                    ControlBase<GuideSystem>.I.SaveData();
                }
			}
		}

		/// <summary>
		/// Base returns false, so a step without an override never starts running.
		/// </summary>
		protected virtual bool IsRuning()
		{
			return false;
		}

		/// <summary>
		/// 是否完成指引
		/// </summary>
		/// <param name="eGuideOver"></param>
		/// <param name="EventStr"></param>
		public void SendOver(EGuideOver eGuideOver, string EventStr)
		{
			if (data.state != EGuideState.Runing)
			{
				return;
			}

			if (data.OverType == EGuideOver.GainMoney)
			{
				return;
			}

			bool isOver = false;
			switch (eGuideOver)
			{
				case EGuideOver.ClickTarget:
					// Cases follow the kind of signal sent, not the step's OverType; only the
					// string is compared.
					isOver = data.overArgs1.Equals(EventStr);
					break;
				case EGuideOver.Event:
					isOver = data.overArgs1.Equals(EventStr) || EventStr.Equals("GuideNullFramAction");
					break;
			}

			if (isOver)
			{
				OverGuideAction();
			}
		}
		
		public void SendOver(BigInteger bigInteger)
		{
			if (data.state != EGuideState.Runing)
			{
				return;
			}
			if (data.OverType != EGuideOver.GainMoney)
			{
				return;
			}
			if (this.data.needMoney <= bigInteger)
			{
				this.OverGuideAction();
			}
		}

		void OverGuideAction()
		{
            UnityEngine.Debug.Log(string.Format("完成指引[{0}]", data.SID));
            ReportManager.ReportOnceEvent("_Guide_Progress_" + data.SID, true);
            // Over is set before SendGuideOver so that follower steps see this one as finished.
            data.state = EGuideState.Over;
			ControlBase<GuideSystem>.I.SendGuideOver();
			OverDoSomething();
            ControlBase<GuideSystem>.I.SaveData();
        }

        protected virtual void OverDoSomething()
        {

        }

		/// <summary>
		/// 强制激活指引
		/// </summary>
		/// <param name="state"></param>
		public void SetGuideState(EGuideState state)
		{
			if (this.data.state == EGuideState.Lock)
			{
				this.data.state = state;
			}
		}

	}
}
