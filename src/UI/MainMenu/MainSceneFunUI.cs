/*
 * Drives the main-scene function bar: shortcut buttons that open other windows, the
 * production-rate label, the active-task banner, and a settings pop-out with music and sound
 * toggles. Awake registers message listeners, click handlers, hint events and a per-frame update.
 * Dispose undoes each of these registrations. The panel hides itself when another window opens and
 * shows itself again when only one window remains. The task banner is rebuilt from
 * TaskSystemControl both on the Logic_TaskReshUI message and after a task reward is claimed. The
 * production label polls StallGroup efficiency about once per second.
 */
using Proj_CarFactory.Items;
using Proj_CarFactory.TaskSystem;
using UnityEngine;
using UnityEngine.UI;
using Proj_CarFactory.UI;
using GameFramework;
using Proj_CarFactory.Guide;
using Proj_CarFactory.HintPoint;
using Proj_CarFactory.Module;
using Proj_CarFactory.Player;
using Object = UnityEngine.Object;
using GlobalData = GameFramework.GlobalData;
using Proj_CarFactory.Stall;
using System;
using System.Collections.Generic;
using DG.Tweening;

namespace Proj_CarFactory.UI.MainMenu
{
    public class MainSceneFunUI : BaseUI
    {
        #region AutoGenerate
        #pragma warning disable 414

        /// <summary>
        /// Sprite names in the PublickIcon atlas. RefreshAudio and the two toggle handlers switch
        /// between the On and Off variants.
        /// </summary>
        const string iconAudioEffect_On = "iconAudioEffect_Open";
        const string iconAudioEffect_Off = "iconAudioEffect_Close";
        const string iconAudioBGM_On = "iconAudioBGM_Open";
        const string iconAudioBGM_Off = "iconAudioBGM_Close";
        /// <summary>
        /// Windows, by their instance name, whose opening does not hide this panel; see OpenUI.
        /// </summary>
        private string[] activeUINames = {"InvestUI(Clone)" };
        


        #pragma warning restore 414
        #endregion

        #region testData
        /// <summary>
        /// Filled only by btnStartGame_Click and cleared in Dispose.
        /// </summary>
        List<RewardItemData> tempReward = null;

        #endregion

        private const string langComplete = "CF.Public.Complete";
        /// <summary>
        /// Target scale for closing the settings pop-out: only Y is collapsed to zero, so it folds
        /// vertically.
        /// </summary>
        readonly Vector3 hide = new Vector3(1, 0, 1);
        float timer = 0;
        string effcientTxt = "0";
        /// <summary>
        /// Last efficiency value written to the label. It starts at BigInteger zero, so the first
        /// poll that sees a nonzero rate rewrites the text.
        /// </summary>
        System.Numerics.BigInteger effcoemtBig;
        /// <summary>
        /// A single reusable scale tween for objSetting, created paused in Awake with auto-kill off
        /// so it can be restarted on each toggle. Dispose kills it.
        /// </summary>
        private Tweener tweener;

        private GameObject objFunctionArea;
        private Button btnInvest;
        private Button btnLevelUp;
        private Button btnTreasureBox;
        private Image imgBtnTreasureBoxTip;
        private Button btnStartGame;
        private Button btnGlobalTravel;
        private GameObject objMainSceneMore;
        private Button btnobjMainMore;
        private GameObject objSetting;
        private Button btnAudioEffect;
        private Button btnAudioBGM;
        private Button btnTaskInfo;
        private Text textTaskInfo;
        private GameObject objProductInfoArea;
        private Text textProductRate;
        private Button btnCloseSettingBtn;
        /// <summary>
        /// Parent of the task banner. Logic_TaskReshUI shows it only while a task is active.
        /// </summary>
        private GameObject btnTaskInfoFa;

        public MainSceneFunUI()
        {
            UINode = EUINode.UIWindow;

            OpenAnim = EUIAnim.None;

            CloseAnim = EUIAnim.None;
        }

        protected override void Awake()
        {
            AddEventListener();
            btnInvest.AddClick(btnInvest_Click);
            btnLevelUp.AddClick(btnLevelUp_Click);
            btnTreasureBox.AddClick(btnTreasureBox_Click);
            
            btnStartGame.AddClick(btnStartGame_Click);
            btnGlobalTravel.AddClick(btnGlobalTravel_Click);
            btnobjMainMore.AddClick(btnobjMainMore_Click);
            // The close button and the "more" button share one toggle, so either one folds the
            // pop-out when it is open.
            btnCloseSettingBtn.AddClick(btnobjMainMore_Click);
            btnAudioBGM.AddClick(btnAudioBGM_Click);
            btnAudioEffect.AddClick(btnAudioEffect_Click);
            
            btnTaskInfo.AddClick(btnTaskInfo_Click);
            

            // Seeds the label immediately, because Update waits more than a second before its
            // first poll.
            textProductRate.text = BigNumExtension.BigToString(StallGroup.I.efficient) + "/s";
            UpdateManager.AddHandle(Update);
            btnTreasureBox.gameObject.AttachHintEvent(HintPointType.ChestButton, null);
            btnInvest.gameObject.AttachHintEvent(HintPointType.InvestButton, null);
            btnGlobalTravel.gameObject.AttachHintEvent(HintPointType.InvestButton, null);
            
            SetPosByScreen();
            RefreshAudio();
            Logic_TaskReshUI();
            // The tween is built here and later re-targeted with ChangeValues, so
            // btnobjMainMore_Click must not run before Awake.
            tweener = objSetting.transform.DOScale(Vector3.one, 0.3f).SetAutoKill(false).Pause();
            // The start button is hidden at open.
            btnStartGame.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shifts the task banner vertically by how much the UI root's height/width ratio differs
        /// from 1.77. The ratio is truncated to a whole percent. For example, a 1080x2340 root
        /// gives 216, and (216-177)*4.35 moves the banner up 169.65 units. A 1080x1920 root gives
        /// 177 and no shift. If no object named UIRoot(Clone) exists, nothing moves.
        /// </summary>
        private void SetPosByScreen()
        {
            //处理TaskUI位置
            int referenceRatio = 177;
            GameObject uiRoot = GameObject.Find("UIRoot(Clone)");

            if (uiRoot != null)
            {
                float height = uiRoot.GetComponent<RectTransform>().rect.height;
                float width = uiRoot.GetComponent<RectTransform>().rect.width;

                int ratio = (int)((height) / (width) * 100);

                Vector2 pos = btnTaskInfo.gameObject.GetComponent<RectTransform>().anchoredPosition;
                pos.y += (ratio - referenceRatio) * 4.35f;
                btnTaskInfo.gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
            }
        }

        /// <summary>
        /// Must be paired with RemoveEventListener in Dispose, since the dispatcher holds these
        /// delegates.
        /// </summary>
        private void AddEventListener()
        {
            MsgDispatcher.AddEventListener("OpenUI", OpenUI);
            MsgDispatcher.AddEventListener("CloseUI", CloseUI);
            MsgDispatcher.AddEventListener("Logic_TaskReshUI", Logic_TaskReshUI);
        }

        private void RemoveEventListener()
        {
            MsgDispatcher.RemoveEventListener("OpenUI", OpenUI);
            MsgDispatcher.RemoveEventListener("CloseUI", CloseUI);
            MsgDispatcher.RemoveEventListener("Logic_TaskReshUI", Logic_TaskReshUI);
        }

        

        public override void Refresh()
        {

        }

        /// <summary>
        /// Only volumes at the extremes change the icons. A volume between 0.01 and 0.99 leaves
        /// whatever sprite is already shown.
        /// </summary>
        void RefreshAudio()
        {
            if (GlobalData.MusicGameVolume < 0.01f)
            {
                btnAudioBGM.image.SetSprite(iconAudioBGM_Off, "PublickIcon", false);
            }
            else if (GlobalData.MusicGameVolume > 0.99f)
            {
                btnAudioBGM.image.SetSprite(iconAudioBGM_On, "PublickIcon", false);
            }

            if (GlobalData.SoundGameVolume < 0.01f)
            {
                btnAudioEffect.image.SetSprite(iconAudioEffect_Off, "PublickIcon", false);
            }
            else if (GlobalData.SoundGameVolume > 0.99f)
            {
                btnAudioEffect.image.SetSprite(iconAudioEffect_On, "PublickIcon", false);
            }
        }

        /// <summary>
        /// The message arguments are ignored. The banner text is the task description plus a
        /// suffix. Stock tasks show player stock against the BigInteger target, other tasks show
        /// progress against TargetInt, for example "Des(3/10)". A task in the Over state instead
        /// gets a green localized "complete" tag. Any other state adds no suffix.
        /// </summary>
        private void Logic_TaskReshUI(params object[] obj)
        {
            if (TaskSystemControl.I.ActiveTask != null)
            {
                btnTaskInfoFa.gameObject.SetActive(true);

                textTaskInfo.text = TaskSystemControl.I.ActiveTask.Des;

                if (TaskSystemControl.I.ActiveTask.eTask == ETask.Stock)
                {
                    if (TaskSystemControl.I.ActiveTask.taskState == TaskState.Active)
                    {
                        textTaskInfo.text += "(" + BigNumExtension.BigToString(PlayerControl.I.stock)
                           + "/" + BigNumExtension.BigToString(TaskSystemControl.I.ActiveTask.TargetBigNum) + ")";
                    }
                    else if (TaskSystemControl.I.ActiveTask.taskState == TaskState.Over)
                    {
                        textTaskInfo.text += "<color=#32EC23>("+ GameFrameEntry.GetModule<LangModule>().Get(langComplete) + ")</color>";
                    }

                }
                else
                {
                    if (TaskSystemControl.I.ActiveTask.taskState == TaskState.Active)
                    {
                        textTaskInfo.text += "(" + TaskSystemControl.I.ActiveTask.progress + "/" + TaskSystemControl.I.ActiveTask.TargetInt + ")";
                    }

                    else if (TaskSystemControl.I.ActiveTask.taskState == TaskState.Over)
                    {
                        textTaskInfo.text += "<color=#32EC23>(" + GameFrameEntry.GetModule<LangModule>().Get(langComplete) + ")</color>";
                    }
                }
            }
            else
            {
                btnTaskInfoFa.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Clicks do nothing unless the module-open check returns false and the active task is
        /// Over. Claiming the reward refreshes the banner, and the guide is told about the click
        /// only while guide steps remain.
        /// </summary>
        private void btnTaskInfo_Click()
        {
            if (ModuleOpenControl.GetShowTips(ModuleOpenConst.Task))
            {
                return;
            }

            if (TaskSystemControl.I.ActiveTask.taskState == TaskState.Over)
            {
                TaskSystemControl.I.ReceiveTaskReward();
                Logic_TaskReshUI();

                if (!GuideSystem.I.IsAllOver)
                {
                    GuideSystem.I.SendClickTarget(btnTaskInfo.gameObject);
                }
            }
        }

        /// <summary>
        /// Polls production about once per second instead of every frame. The text is rebuilt only
        /// when the BigInteger value changed, so an idle rate costs no string allocation.
        /// </summary>
        private void Update()
        {
            // The timer is reset to zero before this frame's deltaTime is added, so the polling
            // interval is slightly more than one second.
            if (timer > 1)
            {
                timer = 0;
                // The comparison avoids rebuilding the string when the rate is unchanged.
                if (effcoemtBig != StallGroup.I.efficient)
                {
                    effcoemtBig = StallGroup.I.efficient;
                    effcientTxt = BigNumExtension.BigToString(effcoemtBig);
                    textProductRate.text = effcientTxt + "/s";

                }
            }
            timer += Time.deltaTime;
        }

        private void btnInvest_Click()
        {
            if (ModuleOpenControl.GetShowTips(ModuleOpenConst.invest))
            {
                return;
            }

            GuideSystem.I.SendClickTarget(btnInvest.gameObject);
            GameFrameEntry.GetModule<UIModule>().Show<InvestUI>();
        }

        private void btnLevelUp_Click()
        {
            GuideSystem.I.SendClickTarget(btnLevelUp.gameObject);
            GameFrameEntry.GetModule<UIModule>().Show<StallUpdateUI>();
        }

        private void btnTreasureBox_Click()
        {
            if (ModuleOpenControl.GetShowTips(ModuleOpenConst.Box))
            {
                return;
            }

            GameFrameEntry.GetModule<UIModule>().Show<AutoTypeDrawUI>();

        }

        /// <summary>
        /// Adds each listed reward to ItemsControl, then broadcasts GainCarTypeData with two car
        /// configs for stall 3, the value true and PlayFunc.Travel.
        /// </summary>
        private async void btnStartGame_Click()
        {
            tempReward = new List<RewardItemData>
            {
                new RewardItemData((int)RewardType.Diamond, "183726316737613135"),
                new RewardItemData((int)RewardType.VipTime, 99999),
                new RewardItemData((int)RewardType.StockTwo, "18372631673123123"),
                new RewardItemData(4001, 999),
                new RewardItemData(5001, 999),
                new RewardItemData(6001, 999)
            };

            foreach (var reward in tempReward)
            {
                ItemsControl.I.AddItem(reward.itemId, reward.itemCount);
            }

            List<CarTypeConfig> cfgs = new List<CarTypeConfig>();
            CarTypeConfig cfg = new CarTypeConfig();
            cfg.id = 301;
            cfg.stallId = 3;
            cfgs.Add(cfg);
            CarTypeConfig cfg2 = new CarTypeConfig();
            cfg2.id = 302;
            cfg2.stallId = 3;
            cfgs.Add(cfg2);
            MsgDispatcher.SendMessage("GainCarTypeData", cfgs, true, PlayFunc.Travel);

            await new WaitForSeconds(0.1f);
        }

        void btnGlobalTravel_Click()
        {
            if (ModuleOpenControl.GetShowTips(ModuleOpenConst.Wheel))
            {
                return;
            }
            GameFrameEntry.GetModule<UIModule>().Show<GlobalTravelUI>();

        }

        /// <summary>
        /// Opening activates the pop-out, restarts the tween from the current scale to full size,
        /// and shows the close button. Closing tweens to the hide scale and deactivates both only
        /// when the tween completes.
        /// </summary>
        async void btnobjMainMore_Click()
        {
            if (!objSetting.activeInHierarchy)
            {
                objSetting.SetActive(!objSetting.activeInHierarchy);
                // OnComplete(null) clears the deactivate callback left by a previous close.
                // Without it, the pop-out would hide itself again at the end of the open tween.
                tweener.ChangeValues(objSetting.GetComponent<RectTransform>().localScale, Vector3.one, 0.3f).OnComplete(null).Restart();
                btnCloseSettingBtn.gameObject.SetActive(objSetting.activeInHierarchy);
            }
            else
            {
                tweener.ChangeValues(objSetting.GetComponent<RectTransform>().localScale, hide, 0.3f).OnComplete(() =>
                {
                    objSetting.SetActive(!objSetting.activeInHierarchy);
                    btnCloseSettingBtn.gameObject.SetActive(objSetting.activeInHierarchy);
                }).Restart();
            }
        }
        
        /// <summary>
        /// This toggles only between 0 and 1. A volume strictly between 0.01 and 0.99 makes the
        /// click do nothing. After each change the new value is broadcast as GlobalVolumeChange.
        /// </summary>
        private void btnAudioBGM_Click()
        {
            if (GlobalData.MusicGameVolume < 0.01f)
            {
                GlobalData.MusicGameVolume = 1;
                btnAudioBGM.image.SetSprite(iconAudioBGM_On, "PublickIcon", false);
                MsgDispatcher.SendMessage("GlobalVolumeChange", VoiceType.Music, GlobalData.MusicGameVolume);
            }
            else if (GlobalData.MusicGameVolume > 0.99f)
            {
                GlobalData.MusicGameVolume = 0;
                btnAudioBGM.image.SetSprite(iconAudioBGM_Off, "PublickIcon", false);
                MsgDispatcher.SendMessage("GlobalVolumeChange", VoiceType.Music, GlobalData.MusicGameVolume);
            }
        }

        /// <summary>
        /// Same toggle as btnAudioBGM_Click, applied to sound-effect volume.
        /// </summary>
        private void btnAudioEffect_Click()
        {
            if (GlobalData.SoundGameVolume < 0.01f)
            {
                GlobalData.SoundGameVolume = 1;
                btnAudioEffect.image.SetSprite(iconAudioEffect_On, "PublickIcon", false);
                MsgDispatcher.SendMessage("GlobalVolumeChange", VoiceType.Sound, GlobalData.SoundGameVolume);
            }
            else if (GlobalData.SoundGameVolume > 0.99f)
            {
                GlobalData.SoundGameVolume = 0;
                btnAudioEffect.image.SetSprite(iconAudioEffect_Off, "PublickIcon", false);
                MsgDispatcher.SendMessage("GlobalVolumeChange", VoiceType.Sound, GlobalData.SoundGameVolume);
            }
        }

        /// <summary>
        /// If the first argument is a BaseUI whose object name is in activeUINames, the panel stays
        /// visible. Otherwise it hides once more than one window is open. This reads obj[0], so the
        /// OpenUI message must carry at least one argument.
        /// </summary>
        private void OpenUI(params object[] obj)
        {
            
            if (obj[0] is BaseUI ui)
            {
                foreach (var uiName in activeUINames)
                {
                    if (ui.gameObject.name == uiName)
                    {
                        return;
                    }
                }
            }

            if (GameFrameEntry.GetModule<UIModule>().GetWindowNum() > 1)
            {
                SetActive(false);
            }

           
            return;
        }

        /// <summary>
        /// This mirrors OpenUI: the panel reappears once fewer than two windows remain.
        /// </summary>
        private void CloseUI(params object[] obj)
        {
            if (GameFrameEntry.GetModule<UIModule>().GetWindowNum() < 2)
            {
                SetActive(true);
            }
        }

        /// <summary>
        /// Removes the listeners, update handle and hint events added in Awake, using the same hint
        /// types, and kills the reusable tween.
        /// </summary>
        public override void Dispose()
        {
            
            RemoveEventListener();
            UpdateManager.RemoveHandle(Update);
            btnTreasureBox.gameObject.RemoveHintEvent(HintPointType.ChestButton);
            btnInvest.gameObject.RemoveHintEvent(HintPointType.InvestButton);
            btnGlobalTravel.gameObject.RemoveHintEvent(HintPointType.InvestButton);
            tempReward = null;
            tweener.Kill();
        }

        

        /// <summary>
        /// Awake and the handlers dereference these fields, so each child name must exist in the
        /// window.
        /// </summary>
        protected override void InitializeComponent()
        {
            objFunctionArea = Get("objFunctionArea");
            btnInvest = this.Get<Button>("btnInvest");
            btnLevelUp = this.Get<Button>("btnLevelUp");
            btnTreasureBox = this.Get<Button>("btnTreasureBox");
            imgBtnTreasureBoxTip = this.Get<Image>("imgBtnTreasureBoxTip");
            btnStartGame = this.Get<Button>("btnStartGame");
            btnGlobalTravel = this.Get<Button>("btnGlobalTravel");
            objMainSceneMore = Get("objMainSceneMore");
            btnobjMainMore = this.Get<Button>("btnobjMainMore");
            objSetting = Get("objSetting");
            btnAudioEffect = this.Get<Button>("btnAudioEffect");
            btnAudioBGM = this.Get<Button>("btnAudioBGM");
            btnTaskInfo = this.Get<Button>("btnTaskInfo");
            textTaskInfo = this.Get<Text>("textTaskInfo");
            objProductInfoArea = Get("objProductInfoArea");
            textProductRate = this.Get<Text>("textProductRate");
            btnCloseSettingBtn = this.Get<Button>("btnCloseSettingBtn");
            btnTaskInfoFa = Get("btnTaskInfoFa");
        }
    }
}
