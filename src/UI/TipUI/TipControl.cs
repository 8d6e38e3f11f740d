/*
 * Routes tip requests to three tip UIs and animates them. A text-only call opens TipTextUI once
 * and pushes each message into it. A call with buttons opens a one-button or two-button box only
 * if no box is already up. The isShowTip flag set when a box opens is cleared by the "TipUI_Close"
 * message the box sends as it closes, and leave, set on dispose, stops later pushes. PlayTipAnima
 * holds the in and out tweens the tip UIs call, and the timing properties read the settings config
 * on each access.
 */
using System;
using System.Reflection;
using DG.Tweening;
using GameFramework;
using UnityEngine;
using UnityEngine.UI;
namespace Proj_CarFactory.UI.TipUI
{
    /// <summary>
    /// 一键继续，默认可通过返回键关闭
    /// </summary>
    public class TipControl : ControlBase<TipControl> , IControl
    {
        public bool ActiveUpdate { get; set; }

        private bool isShowTip = false;
        private bool isShowTextTip = false;

        public float animaInTime => (float)ConfigMgr.Instance.settingConfig.TipUIAnimaInTime;
        public float animaOutTime => (float)ConfigMgr.Instance.settingConfig.TipUIAnimaOutTime;
        public float stayTime => (float)ConfigMgr.Instance.settingConfig.TipUIAnimaStayTime;
        /// <summary>
        /// This is the most tips TipTextUI keeps at once; a push that brings the count to four
        /// starts fading out the oldest.
        /// </summary>
        public int tipMaxCount => 3;

        public const TipAnima DefaultTipAnima = TipAnima.TipAnima_Alpha;
        public void OnInit()
        {
            this.isShowTip = false;
            this.isShowTextTip = false;
            MsgDispatcher.AddEventListener("TipUI_Close", TipUI_Close);
        }

        public async void ShowTip(string tips, TipAnima tipAnimaIn = DefaultTipAnima, TipAnima tipAnimaOut = DefaultTipAnima)
        {
            // Only the first text tip opens TipTextUI, and it always opens with Alpha in and out,
            // whatever was passed; later calls push straight into the open UI.
            if(this.isShowTextTip == false)
            {
                this.isShowTextTip = true;
                GameFrameEntry.GetModule<UIModule>().Show<TipTextUI>(TipAnima.TipAnima_Alpha, TipAnima.TipAnima_Alpha);
                await new WaitForEndOfFrame();
                await new WaitForEndOfFrame();
            }
            // This also covers a dispose that happened while the first call was still waiting its
            // two frames.
            if(this.leave == false)
            {
                GameFrameEntry.GetModule<UIModule>().GetUI<TipTextUI>().PushTip(tips);
            }
        }
        public void ShowTip(string tips, Action OKClick, TipAnima tipAnimaIn = DefaultTipAnima, TipAnima tipAnimaOut = DefaultTipAnima)
        {
            // One-button and two-button boxes share this flag, so a request made while either is
            // open is dropped, not queued.
            if (this.isShowTip == false)
            {
                GameFrameEntry.GetModule<UIModule>().Show<TipOneClickUI>(tips, OKClick, tipAnimaIn, tipAnimaOut);
                this.isShowTip = true;
            }
        }
        public void ShowTip(string tips, Action OKClick, Action BackClick, TipAnima tipAnimaIn = DefaultTipAnima, TipAnima tipAnimaOut = DefaultTipAnima)
        {
            if(this.isShowTip == false)
            {
                GameFrameEntry.GetModule<UIModule>().Show<TipTwoClickUI>(tips, OKClick, BackClick, tipAnimaIn, tipAnimaOut);
                this.isShowTip = true;
            }
        }

        void TipUI_Close(params object[] obj)
        {
            // A closed one-click or two-click box lets the next one show.
            this.isShowTip = false;
        }



        #region 动画
        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="transformUI">播放对象</param>
        /// <param name="tipAnima">动画类型</param>
        /// <param name="showType">动画模式：in/out</param>
        /// <param name="playTime">持续时间</param>
        public void PlayTipAnima(Transform transformUI, TipAnima tipAnima, ShowUIType showType, float playTime)
        {
            switch (showType)
            {
                case ShowUIType.ShowIn:
                    switch (tipAnima)
                    {
                        case TipAnima.TipAnima_None: break;
                        case TipAnima.TipAnima_Scale:
                            // Each in-scale case sets the start value before tweening the axis up
                            // to 1; without it the tween would start from the current scale.
                            transformUI.localScale = Vector2.zero;
                            transformUI.DOScale(1, playTime);
                            break;
                        case TipAnima.TipAnima_ScaleX:
                            transformUI.localScale = new Vector2(0, 1);
                            transformUI.DOScaleX(1, playTime);
                            break;
                        case TipAnima.TipAnima_ScaleY:
                            transformUI.localScale = new Vector2(1, 0);
                            transformUI.DOScaleY(1, playTime);
                            break;
                        case TipAnima.TipAnima_Alpha:
                            //获取图片
                            Graphic[] graph = transformUI.GetComponentsInChildren<Graphic>();
                            // The list includes the object's own Graphic and its active children.
                            // From() makes each fade run from alpha 0 up to the alpha the Graphic
                            // has now.
                            int i = graph.Length;
                            while (--i >= 0)
                            {
                                graph[i].DOFade(0, playTime).From();
                            }
                            break;
                    }
                    break;
                case ShowUIType.ShowOut:
                    switch (tipAnima)
                    {
                        case TipAnima.TipAnima_None: break;
                        case TipAnima.TipAnima_Scale:
                            // Out tweens set no start value; they run from whatever scale or alpha
                            // the object has and end at 0.
                            transformUI.DOScale(0, playTime);
                            break;
                        case TipAnima.TipAnima_ScaleX:
                            transformUI.DOScaleX(0, playTime);
                            break;
                        case TipAnima.TipAnima_ScaleY:
                            transformUI.DOScaleY(0, playTime);
                            break;
                        case TipAnima.TipAnima_Alpha:
                            //获取图片
                            Graphic[] graph = transformUI.GetComponentsInChildren<Graphic>();
                            int i = graph.Length;
                            while (--i >= 0)
                            {
                                graph[i].DOFade(0, playTime);
                            }
                            break;
                    }
                    break;
            }
        }
        #endregion

        #region 反射深拷贝
        public T DeepCopyByReflection<T>(T obj)
        {
            //如果是字符串或值类型则直接返回
            if (obj is string || obj.GetType().IsValueType) return obj;

            // Activator throws unless the type has a public parameterless constructor.
            object retval = Activator.CreateInstance(obj.GetType());
            // Static fields are included and written back with their own value. Private fields
            // declared in base classes are not returned by GetFields.
            FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static);
            foreach (var field in fields)
            {
                // Each value is assigned as is, so reference-typed fields of the copy point to the
                // same objects as the source. A field that refuses the write, such as a const, is
                // skipped silently.
                try { field.SetValue(retval, field.GetValue(obj)); }
                catch { }
            }
            return (T)retval;
        }

        #endregion

        public void Updata(float elapseSeconds, float realElapseSeconds)
        {

        }

        public void OnDispose()
        {
            this.leave = true;
            MsgDispatcher.RemoveEventListener("TipUI_Close", TipUI_Close);
        }

        /// <summary>
        /// Only OnDispose sets this; the text ShowTip checks it after its frame waits.
        /// </summary>
        bool leave;
    }
}
