/*
 * Holds four BaseUI windows: a sales panel, a stall level-up step picker, a harbor buff countdown
 * and a supply panel that only binds its parts. SellUI reads SellManager through DataManagerPool
 * and builds one StaffManagerItem per staff and manager slot from the SellControl counts. It
 * redraws the work time, the rate and the ad button when MsgDispatcher sends RefreshSellCD,
 * Sell_RefreshSellRate or Sell_RefreshStaff. StallUpdateUI keeps the chosen step in bat and
 * broadcasts it as Stall_BatSwitch. UtilityUI polls the Port buff every frame and closes itself
 * once the buff is gone or has run out.
 */
using DG.Tweening;
using GameFramework;
using Proj_CarFactory.Buff;
using Proj_CarFactory.ColorArt;
using Proj_CarFactory.Sell;
using Proj_CarFactory.Stall;
using Proj_CarFactory.UI.TipUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Proj_CarFactory.UI.MainMenu
{
    public class SellUI : BaseUI
    {
        public SellUI()
        {
            this.UINode = EUINode.UIWindow;
            base.OpenAnim = EUIAnim.None;
            base.CloseAnim = EUIAnim.None;
        }
        /// <summary>
        /// Number of manager slots; SetSellPeople creates one item for each, keyed from 0 to this
        /// count minus one.
        /// </summary>
        private int itemManagerCount
        {
            get
            {
                return GameFramework.ControlBase<Proj_CarFactory.Sell.SellControl>.I.sellNr1;
            }
        }
        /// <summary>
        /// Number of staff slots. Other methods index itemStaffDic with 0 to Count-1, which works
        /// because SetSellPeople fills the keys contiguously from zero.
        /// </summary>
        private int itemStaffCount
        {
            get
            {
                return GameFramework.ControlBase<Proj_CarFactory.Sell.SellControl>.I.sellNr2;
            }
        }
        /// <summary>
        /// Buttons and listeners are wired, and sellMgr and cd are set, before InitWidget so that
        /// the first draw can read them. Both ad buttons share one click handler, so the non-ad
        /// button also goes through the ad checks in btnAddSellTime_Click.
        /// </summary>
        protected override void Awake()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2001);
            this.btnAddSellTimeNotAD.AddClick(new System.Action(this.btnAddSellTime_Click));
            this.btnAddSellTime.AddClick(new System.Action(this.btnAddSellTime_Click));
            this.btnSellBack.AddClick(new System.Action(this.btnSellBack_Click));
            MsgDispatcher.AddEventListener("RefreshSellCD", new MsgDispatcher.EventHandler(this.RefreshSellCD));
            MsgDispatcher.AddEventListener("Sell_RefreshSellRate", new MsgDispatcher.EventHandler(this.Sell_RefreshSellRate));
            MsgDispatcher.AddEventListener("Sell_RefreshStaff", new MsgDispatcher.EventHandler(this.Sell_RefreshStaff));
            this.sellMgr = DataManagerPool.Instance.GetModel<SellManager>();
            this.cd = this.textSellWorkTime.GetComponent<UILangText>();
            this.InitWidget();
        }
        /// <summary>
        /// Fills each localized label by formatting the Key stored on that label's UILangText with
        /// a live value. It then builds the slot items and draws the rate with an empty argument
        /// array, so no single item is targeted. Finally it sends the open report and sets the ad
        /// button state.
        /// </summary>
        private void InitWidget()
        {
            this.textSellWorkTime.text = GameFrameEntry.GetModule<LangModule>().GetFormat(this.cd.Key, new object[]
            {
                TimeHelper.ToHHMMSS((int)this.sellMgr.GetSellData().time)
            });
            this.textAddSellTime.text = GameFrameEntry.GetModule<LangModule>().GetFormat(this.textAddSellTime.GetComponent<UILangText>().Key, new object[]
            {
                this.sellMgr.sellAddSellTime
            });
            this.textSellWorkInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(this.textSellWorkInfo.GetComponent<UILangText>().Key, new object[]
            {
                this.sellMgr.sellAddSellTime
            });
            this.textSellAddStaffInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(this.textSellAddStaffInfo.GetComponent<UILangText>().Key, new object[]
            {
                this.sellMgr.sellAddStaffRate
            });
            this.textSellAddManagerInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(this.textSellAddManagerInfo.GetComponent<UILangText>().Key, new object[]
            {
                this.sellMgr.sellAddManagerRate
            });
            // Copies the already formatted text instead of formatting it again, so the two labels
            // match.
            this.textAddSellTimeNotAd.text = this.textAddSellTime.text;
            this.SetSellPeople();
            this.Sell_RefreshSellRate(new object[0]);
            this.SetReport();
            this.RefreshButton();
        }
        /// <summary>
        /// Reports exactly one open event, checked in this order: no video ready, idle (time under
        /// 0.1 s), working below the cap, and otherwise resting at or above the cap. The cap is
        /// sellBuffTimeUpper hours converted to seconds. With sellBuffTimeUpper = 2 the cap is
        /// 7200, so a time of 3600 reports Work and 7200 reports Rest.
        /// </summary>
        private void SetReport()
        {
            if (!SDKExtension.IsOpen(DBTSDK.SDKOpenFunction.VideoIsReady))
            {
                ReportManager.ReportEvent("Day0_Market_Show_AdDis", 0, false);
                CLog.Log(new object[]
                {
                    "上报:打开销售弹窗时，若无法获取广告"
                });
                return;
            }
            if (this.sellMgr.GetSellData().time < 0.1f)
            {
                ReportManager.ReportEvent("Day0_Market_Show_Idle", 0, false);
                CLog.Log(new object[]
                {
                    "上报:打开销售弹窗时，若可获取广告且工作时间=0]"
                });
                return;
            }
            if (this.sellMgr.GetSellData().time < (float)this.sellMgr.sellBuffTimeUpper * 3600f)
            {
                ReportManager.ReportEvent("Day0_Market_Show_Work", 0, false);
                CLog.Log(new object[]
                {
                    "上报:打开销售弹窗时，若可获取广告且工作时间∈[0,22)"
                });
                return;
            }
            ReportManager.ReportEvent("Day0_Market_Show_Rest", 0, false);
            CLog.Log(new object[]
            {
                "上报:打开销售弹窗时，若可获取广告且工作时间∈[22,24)"
            });
        }
        /// <summary>
        /// Recreates both dictionaries, then instantiates the StaffManagerItem template once per
        /// slot under its container and tags each copy with its index and type.
        /// </summary>
        private void SetSellPeople()
        {
            this.itemStaffDic = new Dictionary<int, StaffManagerItem>();
            this.itemManagerDic = new Dictionary<int, StaffManagerItem>();
            for (int i = 0; i < this.itemStaffCount; i++)
            {
                StaffManagerItem staffManagerItem = new StaffManagerItem();
                staffManagerItem.Instantiate(this.StaffManagerItem, this.objSellAddStaff.transform);
                staffManagerItem.SetData(i, SellPeopleType.SellStaff);
                this.itemStaffDic.Add(i, staffManagerItem);
            }
            for (int j = 0; j < this.itemManagerCount; j++)
            {
                StaffManagerItem managerItem = new StaffManagerItem();
                managerItem.Instantiate(this.StaffManagerItem, this.objSellAddManager.transform);
                managerItem.SetData(j, SellPeopleType.SellManager);
                this.itemManagerDic.Add(j, managerItem);
            }
        }
        /// <summary>
        /// Sets canAddTime and the button's look. With ads off, the button is hidden and canAddTime
        /// is left as it was. At or above the cap, the button is greyed and hidden, and canAddTime
        /// becomes false. Otherwise the SDK binding and readiness check run once, guarded by
        /// isAddTimeBtn, and the label keeps its default colour only when a video is ready; if not,
        /// it turns grey.
        /// </summary>
        private void RefreshButton()
        {
            if (!SDKExtension.IsOpen(DBTSDK.SDKOpenFunction.AdsVideo))
            {
                this.btnAddSellTime.gameObject.SetActive(false);
                return;
            }
            if (this.sellMgr.GetSellData().time >= (float)this.sellMgr.sellBuffTimeUpper * 3600f)
            {
                this.canAddTime = false;
                this.btnAddSellTime.image.SetGray(true);
                this.textAddSellTime.color = Color.gray;
                this.btnAddSellTime.gameObject.SetActive(false);
                return;
            }
            this.canAddTime = true;
            this.textAddSellTime.GetComponent<Proj_CarFactory.ColorArt.UIColorArtText>().SetDefaultColor();
            if (!this.isAddTimeBtn)
            {
                SDKExtension.BindFunctionBtn(DBTSDK.SDKOpenFunction.AdsVideo, this.btnAddSellTime, new object[0]);
                DBTSDK.DBTSDKManager.Instance.CheckVideoIsReady();
                this.isAddTimeBtn = true;
            }
            if (SDKExtension.IsOpen(DBTSDK.SDKOpenFunction.VideoIsReady))
            {
                this.textAddSellTime.GetComponent<Proj_CarFactory.ColorArt.UIColorArtText>().SetDefaultColor();
                return;
            }
            this.textAddSellTime.color = Color.gray;
        }
        /// <summary>
        /// Handles RefreshSellCD. The button state is recomputed only below the cap, so at the cap
        /// it stays as RefreshButton last left it. The work time text is redrawn on every message.
        /// </summary>
        private void RefreshSellCD(object[] arg)
        {
            if (this.sellMgr.GetSellData().time < (float)this.sellMgr.sellBuffTimeUpper * 3600f)
            {
                this.RefreshButton();
            }
            this.textSellWorkTime.text = GameFrameEntry.GetModule<LangModule>().GetFormat(this.cd.Key, new object[]
            {
                TimeHelper.ToHHMMSS((int)this.sellMgr.GetSellData().time)
            });
        }
        /// <summary>
        /// When arguments are present, they are read as an index convertible to int followed by a
        /// SellPeopleType, and only that one item is re-set. The rate label shows sellMgr.rate once
        /// time exceeds 0.1 s and x1 otherwise. Every staff item still in SellLock is refreshed
        /// afterwards.
        /// </summary>
        private void Sell_RefreshSellRate(params object[] arg)
        {
            if (arg != null && arg.Length > 0)
            {
                int index = Convert.ToInt32(arg[0]);
                SellPeopleType sellPeopleType = (SellPeopleType)arg[1];
                if (sellPeopleType != SellPeopleType.SellStaff)
                {
                    if (sellPeopleType == SellPeopleType.SellManager)
                    {
                        this.itemManagerDic[index].SetData(index, SellPeopleType.SellManager);
                    }
                }
                else
                {
                    this.itemStaffDic[index].SetData(index, SellPeopleType.SellStaff);
                }
            }
            if (this.sellMgr.GetSellData().time > 0.1f)
            {
                this.textSellRateValue.text = "x" + this.sellMgr.rate;
            }
            else
            {
                this.textSellRateValue.text = "x1";
            }
            for (int i = 0; i < this.itemStaffDic.Count; i++)
            {
                if (this.itemStaffDic[i].sellState == SellPeopleState.SellLock)
                {
                    this.itemStaffDic[i].Refresh();
                }
            }
        }
        /// <summary>
        /// Refreshes every staff item whatever its state; manager items are not touched.
        /// </summary>
        private void Sell_RefreshStaff(params object[] obj)
        {
            for (int i = 0; i < this.itemStaffDic.Count; i++)
            {
                this.itemStaffDic[i].Refresh();
            }
        }
        public override void Refresh()
        {
        }
        /// <summary>
        /// Checks in this order: if ads are unavailable it shows the not-ready tip; if the cap is
        /// reached it shows the time-limit tip; a video is shown only when one is ready. If no
        /// video is ready, the click does nothing.
        /// </summary>
        private void btnAddSellTime_Click()
        {
            if (!SDKExtension.IsOpen(DBTSDK.SDKOpenFunction.AdsVideo))
            {
                TipControl.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get("CF.Tips.ADNotReady"), TipAnima.TipAnima_Alpha, TipAnima.TipAnima_Alpha);
                return;
            }
            if (!this.canAddTime)
            {
                TipControl.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get("CF.Tips.SellUpTime"), TipAnima.TipAnima_Alpha, TipAnima.TipAnima_Alpha);
                return;
            }
            if (SDKExtension.IsOpen(DBTSDK.SDKOpenFunction.VideoIsReady))
            {
                DBTSDK.AdsManager.Instance.ShowVide(DBTSDK.VideFlag.Flag1, new Action<string, bool>(this.VideoCallBack_AddSellTIme));
            }
        }
        /// <summary>
        /// Acts only when isOver is true. The first-time check reads clickADBtn_AddTime before
        /// AddClickADBtn_AddTime increments it, so moving that call earlier would change which
        /// event fires. The event name ends with the whole hours of time; for example, 5400 seconds
        /// gives the suffix 1.
        /// </summary>
        private void VideoCallBack_AddSellTIme(string str, bool isOver)
        {
            if (isOver)
            {
                if (this.sellMgr.GetSellData().time < 0.1f)
                {
                    if (this.sellMgr.GetSellData().clickADBtn_AddTime < 1)
                    {
                        ReportManager.ReportOnceEvent("Day0_Market_Click_TimeA", false);
                        CLog.Log(new object[]
                        {
                            "上报:点击销售弹窗的工作时间视按钮并正常播放时，若工作时间首次=0"
                        });
                    }
                    else
                    {
                        ReportManager.ReportEvent("Day0_Market_Click_TimeB", 0, false);
                        CLog.Log(new object[]
                        {
                            "上报:点击销售弹窗的工作时间视按钮并正常播放时，若工作时间非首次=0"
                        });
                    }
                }
                GameStatisticsExpansion.AddEventCount(StatisticsEvent.SellCount, 1);
                ReportManager.ReportEvent("Day0_Market_Click_Time" + (int)(this.sellMgr.GetSellData().time / 3600f), 0, false);
                CLog.Log(new object[]
                {
                    "上报 当前销售时间" + (int)(this.sellMgr.GetSellData().time / 3600f)
                });
                this.sellMgr.AddClickADBtn_AddTime();
                GameFrameEntry.GetModule<EffectModule>().Show(8002, Vector3.zero, this.btnAddSellTime.gameObject.transform, -1, -1);
                // The time extension is requested through the AddBuff message; afterwards the
                // label and button are redrawn from sellMgr.
                MsgDispatcher.SendMessage("AddBuff", new object[]
                {
                    BuffType.SellTime
                });
                this.textSellWorkTime.text = GameFrameEntry.GetModule<LangModule>().GetFormat(this.cd.Key, new object[]
                {
                    TimeHelper.ToHHMMSS((int)this.sellMgr.GetSellData().time)
                });
                this.RefreshButton();
            }
        }
        private void btnSellBack_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2005);
            base.CloseSelf();
        }
        /// <summary>
        /// Mirrors the three registrations in Awake; the message names and handlers must match
        /// those used there.
        /// </summary>
        public override void Dispose()
        {
            this.itemStaffDic.Clear();
            this.itemManagerDic.Clear();
            MsgDispatcher.RemoveEventListener("RefreshSellCD", new MsgDispatcher.EventHandler(this.RefreshSellCD));
            MsgDispatcher.RemoveEventListener("Sell_RefreshSellRate", new MsgDispatcher.EventHandler(this.Sell_RefreshSellRate));
            MsgDispatcher.RemoveEventListener("Sell_RefreshStaff", new MsgDispatcher.EventHandler(this.Sell_RefreshStaff));
        }
        protected override void InitializeComponent()
        {
            this.objSellArea = Get("objSellArea");
            this.textSellRateValue = this.Get<Text>("textSellRateValue");
            this.textSellWorkTime = this.Get<Text>("textSellWorkTime");
            this.textSellWorkInfo = this.Get<Text>("textSellWorkInfo");
            this.objSellAddStaff = Get("objSellAddStaff");
            this.textSellAddStaffInfo = this.Get<Text>("textSellAddStaffInfo");
            this.btnAddSellTime = this.Get<Button>("btnAddSellTime");
            this.textAddSellTime = this.Get<Text>("textAddSellTime");
            this.textSellAddManagerInfo = this.Get<Text>("textSellAddManagerInfo");
            this.btnSellBack = this.Get<Button>("btnSellBack");
            this.StaffManagerItem = Get("StaffManagerItem");
            this.objSellAddManager = Get("objSellAddManager");
            this.textAddSellTimeNotAd = this.Get<Text>("textAddSellTimeNotAd");
            this.btnAddSellTimeNotAD = this.Get<Button>("btnAddSellTimeNotAD");
        }
        private SellManager sellMgr;
        private Dictionary<int, StaffManagerItem> itemManagerDic;
        private Dictionary<int, StaffManagerItem> itemStaffDic;
        private const string langAddSellTimeTip = "CF.Tips.SellUpTime";
        private const string langADNotReady = "CF.Tips.ADNotReady";
        /// <summary>
        /// UILangText on the work time label; its Key is the format string used for every time
        /// redraw.
        /// </summary>
        private UILangText cd;
        /// <summary>
        /// Guards RefreshButton so that the SDK button binding and readiness check happen only once
        /// for this window.
        /// </summary>
        private bool isAddTimeBtn;
        private GameObject objSellArea;
        private Text textSellRateValue;
        private Text textSellWorkTime;
        private Text textSellWorkInfo;
        private GameObject objSellAddStaff;
        private Text textSellAddStaffInfo;
        private Button btnAddSellTime;
        private Text textAddSellTime;
        private Text textSellAddManagerInfo;
        private Button btnSellBack;
        private GameObject StaffManagerItem;
        private GameObject objSellAddManager;
        private Text textAddSellTimeNotAd;
        private Button btnAddSellTimeNotAD;
        /// <summary>
        /// Read by btnAddSellTime_Click and set by RefreshButton.
        /// </summary>
        private bool canAddTime = true;
    }

    public class StallUpdateUI : BaseUI
    {
        public StallUpdateUI()
        {
            this.UINode = EUINode.UIWindow;
            base.OpenAnim = EUIAnim.None;
            base.CloseAnim = EUIAnim.None;
        }

        /// <summary>
        /// Sends both open messages, then subscribes to Stall_LevelUpOver. The list group starts at
        /// scale zero, and one paused tween with auto-kill off is created for btnStallUp_Click to
        /// reuse. The step values from StallManager replace the field defaults before the labels
        /// are drawn. The stored switch value then selects the matching toggle: the first equal
        /// value wins, and if none matches, no toggle is turned on.
        /// </summary>
        protected override void Awake()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2001);
            this.btnStallUp.AddClick(new Action(this.btnStallUp_Click));
            this.btnAutoUpdateBack.AddClick(new Action(this.btnAutoUpdateBack_Click));
            this.toggleUp1.AddChange(new UnityEngine.Events.UnityAction<bool, Toggle>(this.ToggleChange1));
            this.toggleUp2.AddChange(new UnityEngine.Events.UnityAction<bool, Toggle>(this.ToggleChange2));
            this.toggleUp3.AddChange(new UnityEngine.Events.UnityAction<bool, Toggle>(this.ToggleChange3));
            this.toggleUpMax.AddChange(new UnityEngine.Events.UnityAction<bool, Toggle>(this.ToggleChangeMax));
            MsgDispatcher.SendMessage("StallLevelUpUIOpen");
            MsgDispatcher.SendMessage("StallLevelUpUIOpen_byPlane");
            MsgDispatcher.AddEventListener("Stall_LevelUpOver", new MsgDispatcher.EventHandler(this.Stall_LevelUpOver));
            this.objUpdateListGroup.GetComponent<RectTransform>().localScale = Vector3.zero;
            this.tweener = this.objUpdateListGroup.transform.DOScale(this.toscale, this.time).Pause<Tweener>().SetAutoKill(false);
            this.stallManager = DataManagerPool.Instance.GetModel<StallManager>();
            this.levelUP1 = this.stallManager.stalllevelUP1;
            this.levelUP2 = this.stallManager.stalllevelUP2;
            this.levelUP3 = this.stallManager.stalllevelUP3;
            this.levelUPMax = this.stallManager.stalllevelUPMax;
            this.texttoggleUp1.text = "+" + this.levelUP1;
            this.texttoggleUp1mask.text = "+" + this.levelUP1;
            this.texttoggleUp2.text = "+" + this.levelUP2;
            this.texttoggleUp2mask.text = "+" + this.levelUP2;
            this.texttoggleUp3.text = "+" + this.levelUP3;
            this.texttoggleUp3mask.text = "+" + this.levelUP3;
            this.texttoggleUpMax.text = "+Max";
            this.texttoggleUpMaxmask.text = "+Max";
            this.bat = this.stallManager.GetStallSwitch();
            if (this.bat == this.levelUP1)
            {
                this.toggleUp1.isOn = true;
                // The handler is also called directly, so the labels, bat and the broadcast are
                // set during Awake.
                this.ToggleChange1(true, this.toggleUp1);
                return;
            }
            if (this.bat == this.levelUP2)
            {
                this.toggleUp2.isOn = true;
                this.ToggleChange2(true, this.toggleUp2);
                return;
            }
            if (this.bat == this.levelUP3)
            {
                this.toggleUp3.isOn = true;
                this.ToggleChange3(true, this.toggleUp3);
                return;
            }
            if (this.bat == this.levelUPMax)
            {
                this.toggleUpMax.isOn = true;
                this.ToggleChangeMax(true, this.toggleUpMax);
                return;
            }
        }

        /// <summary>
        /// Re-broadcasts the current step after a level-up finishes, so listeners receive the
        /// selection again.
        /// </summary>
        private void Stall_LevelUpOver(params object[] arg)
        {
            MsgDispatcher.SendMessage("Stall_BatSwitch", new object[]
            {
                this.bat
            });
        }

        /// <summary>
        /// Swaps the label for its mask variant according to show, then stores and broadcasts
        /// levelUP1. ToggleChange2, ToggleChange3 and ToggleChangeMax follow the same steps with
        /// their own values.
        /// </summary>
        private void ToggleChange1(bool show, Toggle toggle)
        {
            this.texttoggleUp1.gameObject.SetActive(show);
            this.texttoggleUp1mask.gameObject.SetActive(!show);
            this.textStallUpValue.text = "+" + this.levelUP1;
            this.bat = this.levelUP1;
            MsgDispatcher.SendMessage("Stall_BatSwitch", new object[]
            {
                this.levelUP1
            });
        }

        private void ToggleChange2(bool show, Toggle toggle)
        {
            this.texttoggleUp2.gameObject.SetActive(show);
            this.texttoggleUp2mask.gameObject.SetActive(!show);
            this.textStallUpValue.text = "+" + this.levelUP2;
            this.bat = this.levelUP2;
            MsgDispatcher.SendMessage("Stall_BatSwitch", new object[]
            {
                this.levelUP2
            });
        }

        private void ToggleChange3(bool show, Toggle toggle)
        {
            this.texttoggleUp3.gameObject.SetActive(show);
            this.texttoggleUp3mask.gameObject.SetActive(!show);
            this.textStallUpValue.text = "+" + this.levelUP3;
            this.bat = this.levelUP3;
            MsgDispatcher.SendMessage("Stall_BatSwitch", new object[]
            {
                this.levelUP3
            });
        }

        /// <summary>
        /// Shows a fixed +Max label; the value sent is levelUPMax, which is -1 until Awake loads it
        /// from StallManager.
        /// </summary>
        private void ToggleChangeMax(bool show, Toggle toggle)
        {
            this.texttoggleUpMax.gameObject.SetActive(show);
            this.texttoggleUpMaxmask.gameObject.SetActive(!show);
            this.textStallUpValue.text = "+Max";
            this.bat = this.levelUPMax;
            MsgDispatcher.SendMessage("Stall_BatSwitch", new object[]
            {
                this.levelUPMax
            });
        }
        public override void Refresh() { }

        #region 按钮
        /// <summary>
        /// 升级按钮
        /// </summary>
        private void btnStallUp_Click()
        {
            // Restarts the shared tween from the current scale toward toscale, then flips the
            // target. On the first click the scale goes from 0 to one, toscale becomes zero and
            // big becomes true; the second click shrinks it to zero and sets toscale back to one.
            this.tweener.ChangeValues(this.objUpdateListGroup.transform.localScale, this.toscale, this.time).Restart(true, -1f);
            this.toscale = ((this.big) ? Vector3.one : Vector3.zero);
            this.big = !this.big;
        }
        private void btnAutoUpdateBack_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2005);
            MsgDispatcher.SendMessage("StallLevelUpUIClose");
            MsgDispatcher.SendMessage("StallLevelUpUIClose_byPlane");
            // Passes this button to GuideSystem as the click target before the window closes.
            GameFramework.ControlBase<Proj_CarFactory.Guide.GuideSystem>.I.SendClickTarget(this.btnAutoUpdateBack.gameObject);
            CloseSelf();
        }
        #endregion
        public override void Dispose()
        {
            MsgDispatcher.RemoveEventListener("Stall_LevelUpOver", new MsgDispatcher.EventHandler(this.Stall_LevelUpOver));
            // Kill is needed because SetAutoKill(false) keeps the tween alive after it finishes.
            this.tweener.Kill();
        }
        protected override void InitializeComponent()
        {
            this.objUpdateArea = Get("objUpdateArea");
            this.objUpdateListGroup = Get("objUpdateListGroup");
            this.toggleUp1 = this.Get<Toggle>("toggleUp1");
            this.texttoggleUp1 = this.Get<Text>("texttoggleUp1");
            this.texttoggleUp1mask = this.Get<Text>("texttoggleUp1mask");
            this.toggleUp2 = this.Get<Toggle>("toggleUp2");
            this.texttoggleUp2 = this.Get<Text>("texttoggleUp2");
            this.texttoggleUp2mask = this.Get<Text>("texttoggleUp2mask");
            this.toggleUp3 = this.Get<Toggle>("toggleUp3");
            this.texttoggleUp3 = this.Get<Text>("texttoggleUp3");
            this.texttoggleUp3mask = this.Get<Text>("texttoggleUp3mask");
            this.toggleUpMax = this.Get<Toggle>("toggleUpMax");
            this.texttoggleUpMax = this.Get<Text>("texttoggleUpMax");
            this.texttoggleUpMaxmask = this.Get<Text>("texttoggleUpMaxmask");
            this.btnStallUp = this.Get<Button>("btnStallUp");
            this.textStallUpValue = this.Get<Text>("textStallUpValue");
            this.btnAutoUpdateBack = this.Get<Button>("btnAutoUpdateBack");
        }
        private Tweener tweener;
        private Proj_CarFactory.Stall.StallManager stallManager;
        private int bat;
        private bool big;
        private GameObject objUpdateArea;
        private GameObject objUpdateListGroup;
        private Toggle toggleUp1;
        private Text texttoggleUp1;
        private Text texttoggleUp1mask;
        private Toggle toggleUp2;
        private Text texttoggleUp2;
        private Text texttoggleUp2mask;
        private Toggle toggleUp3;
        private Text texttoggleUp3;
        private Text texttoggleUp3mask;
        private Toggle toggleUpMax;
        private Text texttoggleUpMax;
        private Text texttoggleUpMaxmask;
        private Button btnStallUp;
        private Text textStallUpValue;
        private Button btnAutoUpdateBack;
        /// <summary>
        /// Next scale target for btnStallUp_Click, alternating together with big.
        /// </summary>
        private Vector3 toscale = Vector3.one;
        /// <summary>
        /// Tween duration in seconds.
        /// </summary>
        private float time = 0.25f;
        /// <summary>
        /// These four are defaults only; Awake overwrites all of them from StallManager.
        /// </summary>
        private int levelUP1 = 1;
        private int levelUP2 = 10;
        private int levelUP3 = 25;
        private int levelUPMax = -1;
    }

    public class UtilityUI : BaseUI
    {
        public UtilityUI()
        {
            this.UINode = EUINode.UIPopup;
            base.OpenAnim = EUIAnim.None;
            base.CloseAnim = EUIAnim.None;
        }

        /// <summary>
        /// Starts the per-frame countdown first, then sets buffTime from the Port buff's time
        /// truncated to a whole number.
        /// </summary>
        protected override void Awake()
        {
            this.UtilityUI_ShowHarborTime();
            this.buffTime = (int)GameFramework.ControlBase<Proj_CarFactory.Buff.BuffControl>.I.buffs[Proj_CarFactory.Buff.BuffType.Port].data.time;
        }

        public void UtilityUI_ShowHarborTime()
        {
            this.textHarborTime.gameObject.SetActive(true);
            UpdateManager.AddHandle(new UpdateManager.UpdateHandle(this.SetHarborTimeUpdate));
        }

        /// <summary>
        /// Runs every frame through UpdateManager. Closes when the Port buff is missing or its time
        /// is 0.01 or less. Otherwise it shows "0", then ToHHMMSS of the whole part, then ms, which
        /// is the fraction times 60 padded to two digits. A time of 125.5 gives ms 30 and ":30";
        /// 125.125 gives 7 and ":07".
        /// </summary>
        public void SetHarborTimeUpdate()
        {
            if (!GameFramework.ControlBase<Proj_CarFactory.Buff.BuffControl>.I.buffs.ContainsKey(Proj_CarFactory.Buff.BuffType.Port))
            {
                this.CloseSelf();
                return;
            }
            this.buffTime = GameFramework.ControlBase<Proj_CarFactory.Buff.BuffControl>.I.buffs[Proj_CarFactory.Buff.BuffType.Port].data.time;
            this.ms = (int)((this.buffTime - (int)this.buffTime) * 60f);
            if (GameFramework.ControlBase<Proj_CarFactory.Buff.BuffControl>.I.buffs[Proj_CarFactory.Buff.BuffType.Port].data.time > 0.01f)
            {
                this.textHarborTime.text = string.Concat(new object[]
                {
                    "0",
                    TimeHelper.ToHHMMSS((int)this.buffTime),
                    (this.ms < 10) ? ":0" : ":",
                    this.ms
                });
                return;
            }
            this.textHarborTime.gameObject.SetActive(false);
            this.CloseSelf();
        }
        private void UtilityUI_CloseUI(params object[] obj)
        {
            this.CloseSelf();
        }
        public override void Refresh() { }
        public override void Dispose()
        {
            // Removes the per-frame handle added in UtilityUI_ShowHarborTime, so the countdown
            // stops after the window is disposed.
            UpdateManager.RemoveHandle(new UpdateManager.UpdateHandle(this.SetHarborTimeUpdate));
        }
        protected override void InitializeComponent()
        {
            this.textHarborTime = this.Get<Text>("textHarborTime");
        }
        private float buffTime;
        private Text textHarborTime;
        /// <summary>
        /// Overwritten on every update before it is read.
        /// </summary>
        private int ms = 60;
    }

    public class AirborneSupplyUI : BaseUI
    {
        /// <summary>
        /// Binds five child components by name; no listeners are attached.
        /// </summary>
        protected override void InitializeComponent()
        {
            this.objAirborneSupplyArea = this.Get("objAirborneSupplyArea");
            this.imgAirborneSupply = this.Get<Image>("imgAirborneSupply");
            this.textAirborneSupplyTip = this.Get<Text>("textAirborneSupplyTip");
            this.btnAirborneSupply = this.Get<Button>("btnAirborneSupply");
            this.btnAirborneSupplyBack = this.Get<Button>("btnAirborneSupplyBack");
        }
        private GameObject objAirborneSupplyArea;
        private UnityEngine.UI.Image imgAirborneSupply;
        private Text textAirborneSupplyTip;
        private Button btnAirborneSupply;
        private Button btnAirborneSupplyBack;
    }
}
