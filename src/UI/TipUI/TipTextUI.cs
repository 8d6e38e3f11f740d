/*
 * Shows a stack of short text toasts. Each PushTip clones the objTip template, fills in the text
 * and queues the clone. Every clone fades in, stays for a while, then fades out and is destroyed
 * by its own timer. When a fourth tip is queued, the oldest fades out early and the rest slide up
 * one tip height per place. The queue holds live tips oldest first and is emptied on Dispose.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GameFramework;
using System.Collections.Generic;
using DG.Tweening;


namespace Proj_CarFactory.UI.TipUI
{
    /// <summary>
    /// 仅显示TIP文字
    /// </summary>
    public class TipTextUI : BaseUI
    {
        public TipTextUI()
        {
            UINode = EUINode.UITip;
            OpenAnim = EUIAnim.None;
            CloseAnim = EUIAnim.None;
        }

        #region 声明变量
        /// <summary>
        /// Tip的动画
        /// </summary>
        private TipAnima tipAnimaIn;
        private TipAnima tipAnimaOut;

        private float animaInTime;
        private float animaOutTime;
        private float animaStayTime;

        private Queue<GameObject> tipObjs;


        /// <summary>
        /// 显示文本
        /// </summary>
        private Text textTip;
        /// <summary>
        /// tip背景
        /// </summary>
        private Image objTip;

        #endregion

        #region 事件监听
        protected override void Awake()
        {
            // TipControl opens this UI with Alpha for both arguments.
            tipAnimaIn = GetArg<TipAnima>(0);
            tipAnimaOut = GetArg<TipAnima>(1);

            animaInTime = TipControl.I.animaInTime;
            // Fixed at 0.1s: PopTip fades out over this time and waits as long before destroying.
            animaOutTime = 0.1f;
            animaStayTime = TipControl.I.stayTime;

            tipObjs = new Queue<GameObject>();
        }

        public override void Refresh()
        {
        }

        public void PushTip(string str)
        {
            if(objTip == null)
            {
                return;
            }
            // Instantiate copies the template's position under this UI, so each new tip appears
            // where objTip sits.
            GameObject cloneTip = UnityEngine.Object.Instantiate(objTip.gameObject, this.gameObject.transform);

            if (cloneTip != null)
            {
                cloneTip.SetActive(true);
                Text textTip = cloneTip.GetComponentInChildren<Text>();
                if (textTip)
                {
                    textTip.text = str;
                }
                //控制Tip状态
                SetTipQueueState(cloneTip);

            }
        }
        /// <summary>
        /// 控制单个Tip状态
        /// </summary>
        private void SetTipQueueState(GameObject obj)
        {
            tipObjs.Enqueue(obj);
            TipUIUpdate(obj);

            // tipMaxCount is 3, so this fires when the fourth tip arrives. PopTip is async, so the
            // oldest tip stays in the queue, and in the layout below, until its 0.1s fade ends.
            if (tipObjs.Count >= TipControl.I.tipMaxCount + 1)
            {
                PopTip(tipObjs.Peek());
            }

            // Example with A, B and C queued and D new: tipIndex starts at 3, so A moves to
            // objTip's y plus 3 heights, B to plus 2 and C to plus 1. D is skipped and stays at
            // the template's spot.
            int tipIndex = tipObjs.Count - 1;
            foreach (GameObject curBack in tipObjs)
            {
                if (curBack != obj)
                {

                    RectTransform backRect = objTip.gameObject.GetComponent<RectTransform>();
                    curBack.transform.DOLocalMoveY(backRect.anchoredPosition.y + backRect.rect.height * tipIndex, animaInTime);
                    tipIndex--;
                }
            }
        }
        private async void PopTip(GameObject obj)
        {
            TipControl.I.PlayTipAnima(obj.gameObject.transform, tipAnimaOut, ShowUIType.ShowOut, animaOutTime);
            await new WaitForSeconds(animaOutTime);

            // Dequeue removes the front element, so it runs only while obj is still that front: a
            // tip popped by the limit and again by its own timer is removed once. A disposed UI
            // has no queue left.
            if (tipObjs != null && tipObjs.Count != 0 && tipObjs.Peek() == obj)
            {
                tipObjs.Dequeue();
            }
            UnityEngine.Object.Destroy(obj);
        }

        private async void TipUIUpdate(GameObject obj)
        {
            if (obj != null)
            {
                TipControl.I.PlayTipAnima(obj.gameObject.transform, tipAnimaIn, ShowUIType.ShowIn, TipControl.I.animaInTime);
            }

            //动画显示完成，等待Tip停留时间
            if (obj != null)
            {
                // Unity's == reports a destroyed GameObject as null, so the checks between waits
                // stop the sequence for a tip the limit has already destroyed.
                await new WaitForSeconds(TipControl.I.animaInTime);
            }

            //等待动画效果完成，判断GameObject是否存在
            if (obj != null)
            {
                await new WaitForSeconds(TipControl.I.stayTime);
            }

            //Tip停留时间结束，取消显示
            if (obj != null)
            {
                // A tip lives about animaInTime plus stayTime plus the 0.1s fade.
                PopTip(obj);
            }
        }
        public override void Dispose()
        {
            tipObjs.Clear();
            tipObjs = null;
        }
        #endregion

        #region 界面绑定
        protected override void InitializeComponent()
        {
            textTip = Get<Text>("textTip");
            objTip = Get<Image>("objTip");
        }

        #endregion
    }

}
