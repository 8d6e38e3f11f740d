/*
 * Moves a progress slider to values broadcast on the Logic_LoadingProgress message and closes this
 * UI when the slider animation ends. Awake subscribes to the message, each message retargets one
 * reusable tween, and Dispose unsubscribes and kills that tween.
 */
using System;
using DG.Tweening;
using GameFramework;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.MainMenu
{
    public class LoadingUI : BaseUI
    {
        private Tweener tweener;

        private Slider progress;

        public LoadingUI()
        {
            UINode = EUINode.UIStory;
            OpenAnim = EUIAnim.None;
            CloseAnim = EUIAnim.None;
        }
        
        protected override void Awake()
        {
            CLog.Log("---------------------------------------------------------加载loadingUI");
            MsgDispatcher.AddEventListener("Logic_LoadingProgress",LoadingProgress);
        }
        
        public override void Refresh()
        {
            
        }

        private void LoadingProgress(object[] arg)
        {
            float value = Convert.ToSingle(arg[0]);
            // A lower value snaps at once: with the slider at 0.8, a message of 0.5 sets it to
            // 0.5, while a rise from 0.4 to 0.9 animates over 0.3 seconds.
            if (progress.value > value)
            {
                progress.value = value;
            }
            if (tweener == null)
            {
                // SetAutoKill(false) keeps the tween after it completes so later messages can
                // reuse it through ChangeValues and Restart, and each completion closes the UI.
                tweener=progress.DOValue(value, 0.3f, false).SetAutoKill(false).OnComplete(() =>
                {
                    CloseSelf();
                });
            }
            else
            {
                tweener.ChangeValues(progress.value,value, 0.3f).OnComplete(() =>
                {
                    CloseSelf();
                }).Restart();
            }
        }

        public override void Dispose()
        {
            MsgDispatcher.RemoveEventListener("Logic_LoadingProgress",LoadingProgress);
            tweener.Kill();
        }

        protected override void InitializeComponent()
        {
            progress = this.Get<Slider>("progress");
        }
    }
}
