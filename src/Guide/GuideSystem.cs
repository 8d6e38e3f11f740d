/*
 * Drives the guide. OnInit builds one action per step from GuideManager's data, keyed by SID, and
 * a registry of arrow targets keyed by id fills as targets start. A Lock step becomes Active
 * through SendGuideOver, once the step named by its OpenArgs1 is Over, or through SendStarEvnet
 * when its OpenArgs2 matches. An Active step starts running in a play pass deferred to the end of
 * the frame, and a running step finishes through SendGuideOverEvent, SendClickTarget or SendMoney.
 * Nothing plays until StartGuideSystem sets IsStar; after that, every unlock pass, target
 * registration and step completion schedules another play pass. OnDispose nulls both dictionaries.
 */
using GameFramework;
using Proj_CarFactory.UI;
using Proj_CarFactory.UI.Guide;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Proj_CarFactory.Guide
{
    public class GuideSystem : ControlBase<GuideSystem>, IControl
    {
        GuideManager dataManager;
        Dictionary<int, IArrowTargetMono> dicArrow;
        Dictionary<int, IGuideAction> dicGuideAction;

        public bool ActiveUpdate { get; set; }
        public bool IsAllOver { get; private set; } = false;
        public void OnInit()
        {
            this.ActiveUpdate = false;
            this.dataManager = DataManagerPool.Instance.GetModel<GuideManager>();

            dicGuideAction = new Dictionary<int, IGuideAction>();
            dicArrow = new Dictionary<int, IArrowTargetMono>();
            CreateGuideAction();
        }

        /// <summary>
        /// 创建指引行为
        /// </summary>
        void CreateGuideAction()
        {
            // Steps whose eGuide matches no case get no action, so GetGuideState reports them as
            // Lock and logs an error.
            foreach (var item in dataManager.dicGuides.Values)
            {
                switch (item.eGuide)
                {
                    case EGuide.DiglogAndArrow:
                        dicGuideAction.Add(item.SID, new DiglogArrowAction(item));
                        break;
                    case EGuide.Diglog:
                        dicGuideAction.Add(item.SID, new DiglogGuideAction(item));
                        break;
                    case EGuide.Arrow:
                        // The arrow step waits for its targets like the dialog one; GuideUI hides the dialog box.
                        dicGuideAction.Add(item.SID, new DiglogArrowAction(item));
                        break;
                    case EGuide.MoveCamera:
                        dicGuideAction.Add(item.SID, new GuideMoveCameraAction(item));
                        break;
                    case EGuide.SendEvent:
                        dicGuideAction.Add(item.SID, new GuideSennEventAction(item));
                        break;
                    case EGuide.NullFram:
                        dicGuideAction.Add(item.SID, new GuideNullFramAction(item));
                        break;
                    default:
                        break;
                }
            }

            Debug.Log("指引个数：" + dicGuideAction.Count);
        }

        /// <summary>
        /// 游戏核心逻辑完成后 确定进行指引的条件
        /// </summary>
        public void StartGuideSystem()
        {
            // IsStar is set first so that the pass scheduled by SendGuideOver is not skipped;
            // arrow targets that registered earlier only added themselves to the registry.
            IsStar = true;
            SendGuideOver();
            ActiveUpdate = true;
        }

        float waitTime;
        bool CheckPlay = false;
        /// <summary>
        /// Returns unless ActiveUpdate and CheckPlay are both set; once Time.time passes waitTime,
        /// it logs and clears CheckPlay.
        /// </summary>
        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
            if (!ActiveUpdate)
            {
                return;
            }

            if (!CheckPlay)
            {
                return;
            }

            if (Time.time > waitTime)
            {
                CLog.Log("Play指引");
                CheckPlay = false;
            }
        }

        bool IsStar;
        /// <summary>
        /// 状态改变时 进行指引计算
        /// </summary>
        void SetGuideToRuning()
        {
            // Calls made before StartGuideSystem, such as targets registering in Start, change
            // nothing.
            if (!IsStar) { return; }
            CheckAllOver();
            // 下一帧处理 避免其他派发事件处理不及时 导致提早进行指引
            WaitNextFram();
        }

        WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
        /// <summary>
        /// async void: several passes may be pending at once, each calling Play on every action.
        /// Play ignores steps that are not Active, so a repeat pass does not restart running steps.
        /// </summary>
        async void WaitNextFram()
        {
            await waitForEndOfFrame;
            CLog.Log("Play指引");
            foreach (var item in dicGuideAction.Values)
            {
                item.Play();
            }
        }

        public async void ShowDiglogGuide(GuideData data)
        {
            CLog.Log(string.Format("打开对话框[{0}]", data.SID));
            // The step's ArrowId needs at least one entry; an unregistered target gives null.
            IArrowTargetMono guide = GetArrowMono(data.ArrowId[0]);
            // (9999, 9999) is passed on when the target is missing or has no UI position.
            Vector2 FousePos = Vector2.one * 9999;
            if (guide != null && guide.UserUIPos)
            {
                FousePos = guide.ScreenPos;
            }
            GuideUI ui = GameFrameEntry.GetModule<UIModule>().GetUI<GuideUI>();
            if (ui == null)
            {
                ui = GameFrameEntry.GetModule<UIModule>().Show<GuideUI>();
            }
            // The caller regains control here; Refresh runs once the UI reports ready.
            await ui.Await();
            ui.Refresh(data, FousePos);
        }

        public void CloseGuideDialogCallBack()
        {
        }

        public void MoveCamera(int SID, float Y)
        {
        }

        public void AddArrowMono(IArrowTargetMono guideArrowMono)
        {
            // An id of -1 keeps a target out of the registry.
            if (guideArrowMono.Id == -1)
            {
                return;
            }
            // A later target with the same id replaces the earlier one.
            if (dicArrow.ContainsKey(guideArrowMono.Id))
            {
                dicArrow.Remove(guideArrowMono.Id);
            }
            dicArrow.Add(guideArrowMono.Id, guideArrowMono);
            // Registration schedules a play pass once the guide has started.
            this.SetGuideToRuning();
        }

        public void RemoveArrowMono(IArrowTargetMono guideArrowMono)
        {
            if (dicArrow.ContainsKey(guideArrowMono.Id))
            {
                dicArrow.Remove(guideArrowMono.Id);
            }
        }

        public IArrowTargetMono GetArrowMono(int SID)
        {
            IArrowTargetMono mono = null;
            dicArrow.TryGetValue(SID, out mono);
            return mono;
        }

        /// <summary>
        /// 激活字符串事件指引
        /// </summary>
        public void SendGuideOverEvent(string str)
        {
            GuideOverEvent(EGuideOver.Event, str);
        }

        /// <summary>
        /// 获取金钱达到指定值达成指引
        /// </summary>
        public void SendMoney(System.Numerics.BigInteger AddMoney)
        {
            foreach (var item in this.dicGuideAction.Values)
            {
                // Every action gets the amount; only a Runing GainMoney step compares it to
                // needMoney.
                item.SendOver(AddMoney);
            }
        }

        /// <summary>
        /// 获取点击达成指引
        /// </summary>
        public void SendClickTarget(GameObject obj)
        {
            // Matching is by GameObject name, so objects sharing a name count as the same target.
            GuideOverEvent(EGuideOver.ClickTarget, obj.name);
        }

        void GuideOverEvent(EGuideOver eGuideOver, string EventStr)
        {
            foreach (var item in this.dicGuideAction.Values)
            {
                item.SendOver(eGuideOver, EventStr);
            }
        }

        /// <summary>
        /// 指引完成后检测是否有满足条件的指引开启
        /// </summary>
        public void SendGuideOver()
        {
            foreach (var item in dicGuideAction.Values)
            {
                if (item.data.state == EGuideState.Lock && item.data.guideOpen == EGuideOpen.GuideOver)
                {
                    bool lastGuide = true;
                    // An OpenArgs1 of 0 counts as Over in GetGuideState, so such steps unlock on
                    // the first pass.
                    if (GetGuideState(item.data.OpenArgs1) != EGuideState.Over)
                    {
                        lastGuide = false;
                    }
                    if (lastGuide)
                    {
                        CLog.Log(string.Format("激活指引[{0}]", item.data.SID));
                        item.SetGuideState(EGuideState.Active);
                    }
                }
            }
            // Schedules a pass even when nothing unlocked.
            SetGuideToRuning();
        }

        /// <summary>
        /// 触发特定事件激活指引
        /// </summary>
        public void SendStarEvnet(string EventStr)
        {
            foreach (var item in dicGuideAction.Values)
            {
                // Unlocking by event does not check any earlier step, unlike SendGuideOver.
                if (item.data.state == EGuideState.Lock && item.data.guideOpen == EGuideOpen.Event && item.data.OpenArgs2.Equals(EventStr))
                {
                    item.SetGuideState(EGuideState.Active);
                }
            }
            SetGuideToRuning();
        }

        public EGuideState GetGuideState(int GuideId)
        {
            // 0 means no prerequisite.
            if (GuideId == 0)
            {
                return EGuideState.Over;
            }

            if (dicGuideAction.TryGetValue(GuideId, out IGuideAction action))
            {
                return action.data.state;
            }
            CLog.Error(string.Format("指引ID[{0}]错误，在指引集合中未找到对应ID", GuideId));
            // An unknown id reads as Lock, so steps depending on it stay locked.
            return EGuideState.Lock;
        }

        void CheckAllOver()
        {
            var AllOver = true;
            foreach (GuideData item in dataManager.dicGuides.Values)
            {
                if (item.state != EGuideState.Over)
                {
                    AllOver = false;
                    break;
                }
            }
            Debug.Log("allOver:" + AllOver);
            IsAllOver = AllOver;
            if (IsAllOver)
            {
                // Closes the guide UI once every step is Over.
                GameFrameEntry.GetModule<UIModule>().Close<GuideUI>();
            }
        }

        /// <summary>
        /// 测试接口：完成所有指引
        /// </summary>
        public void Test_OverAllGuide()
        {
            // Marks steps Over directly, skipping the per-step reporting and OverDoSomething that
            // a normal finish runs.
            foreach (GuideData item in dataManager.dicGuides.Values)
            {
                item.state = EGuideState.Over;
            }
            IsAllOver = true;
            foreach (IArrowTargetMono item in dicArrow.Values)
            {
                item.Active(false);
            }
            GameFrameEntry.GetModule<UIModule>().Close<GuideUI>();
            SaveData();
        }

        public void SaveData()
        {
            // Writes every guide step to local storage through GuideManager.OnSave.
            dataManager.OnSave();
        }

        public void OnDispose()
        {
            // Members using these dictionaries cannot be used again until OnInit recreates them.
            dicArrow.Clear();
            dicGuideAction.Clear();
            dicArrow = null;
            dicGuideAction = null;
            this.dataManager = null;
        }
    }
}
