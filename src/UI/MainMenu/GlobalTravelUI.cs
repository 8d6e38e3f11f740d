/*
 * Drives a reward wheel window: twelve slots around the border of a 4 by 4 grid light up one after
 * another, land on the reward the travel logic picked, and the reward is then granted once or
 * twice. A start click sends "Travel_Click" with 2 or 1; when energy is out, it opens the red
 * packet window instead while packets remain. A RewardConfig arriving with the
 * "Travel_ClickResult" message starts StartGlobalTravel, which animates the spin and grants the
 * reward. The energy bar and button states are recomputed on "Travel_ChangeEnergyUI", which the
 * red packet window also sends. isStartGlobalTravel locks input while a spin runs, and isDispose,
 * set by Dispose, stops a spin that is still awaiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using DG.Tweening;
using GameFramework;
using Proj_CarFactory;
using Proj_CarFactory.Items;
using Proj_CarFactory.Player;
using Proj_CarFactory.Stall;
using Proj_CarFactory.Travel;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.MainMenu
{
    public class GlobalTravelUI : BaseUI
    {
        private TravelManager travelManager;
        private StallManager stallManager;

        /// <summary>
        /// 风火轮是否正在转动，当转动时不允许点击
        /// </summary>
        private bool isStartGlobalTravel = false;

        /// <summary>
        /// Set by Dispose. The start and red packet clicks, SetEnergyUI and each step of a running
        /// spin check it, so none of them act on the cleared slot list.
        /// </summary>
        private bool isDispose = false;

        /// <summary>
        ///是否开启双倍
        /// </summary>
        private bool isDouble = false;

        /// <summary>
        /// 是否显示双倍
        /// </summary>
        private bool canDouble = true;

        /// <summary>
        /// 是否显示开始旅行
        /// </summary>
        private bool canTravel = true;

        /// <summary>
        /// 体力的上限
        /// </summary>
        private int allEnergy = 20;
        /// <summary>
        /// 体力的当前数量
        /// </summary>
        private int presentEnergy;

        /// <summary>
        /// 临时记录双倍
        /// </summary>
        private bool tempDouble;

        /// <summary>
        /// 消耗的体力值
        /// </summary>
        private const int useEnergy = 1;

        /// <summary>
        /// 双倍的倍率
        /// </summary>
        private const int useMultiple = 2;

        /// <summary>
        /// 风火轮初始转动的频率Ft
        /// </summary>
        private const float ft = 0.02f;
        /// <summary>
        /// 风火轮初始转动频率加速的计数Fc
        /// </summary>
        private const int fc = 2;

        /// <summary>
        /// 风火轮第二阶段转动的速度
        /// </summary>
        private const float st = 0.3f;
        /// <summary>
        /// 风火轮第二阶段转动频率加速的计数
        /// </summary>
        private const int sc = 7;

        /// <summary>
        /// 风火轮转动结束时的频率
        /// </summary>
        private const float et = 0.8f;

        /// <summary>
        ///  风火轮转动结束时刻的计数
        /// </summary>
        private const int ec = 9;

        /// <summary>
        /// 投入一个获得一倍的文本的Key
        /// </summary>
        private const string oneEnergyLang = "CF.GlobalTravel.OneEnergy";
        /// <summary>
        /// 投入两个获得双倍的文本的Key
        /// </summary>
        private const string doubleEnergyLang = "CF.GlobalTravel.DoubleEnergy";

        /// <summary>
        /// 转盘的旋转特效流水
        /// </summary>
        private int effect_Start_Num = 0;
        /// <summary>
        /// 全球旅行奖池的选项容器的区域
        /// </summary>
        private List<CountryAwardItem> maskList;

        /// <summary>
        /// 上次转盘的位置
        /// </summary>
        int lastStartNum = 0;

        #region Variable
        /// <summary>
        /// 全球旅行的转盘区域
        /// </summary>
        private GameObject objTurnplateArea;
        /// <summary>
        /// 全球旅行奖池的区域
        /// </summary>
        private GameObject objGlobalTravelArea;
        /// <summary>
        /// 热量条中，热量的比例
        /// </summary>
        private Slider sliderEnergyPercent;
        /// <summary>
        /// 热量条中，热量的比例文本
        /// </summary>
        private Text textEnergyPercent;
        /// <summary>
        /// 热量回复的提示文本
        /// </summary>
        private CanvasRenderer objEnergyreRecoverTip;
        /// <summary>
        /// 双倍能量按钮
        /// </summary>
        private Button btnDoubleEnergy;
        /// <summary>
        /// 双倍能量文本
        /// </summary>
        private Text textDoubleEnergy;
        /// <summary>
        /// 双倍能量的文本
        /// </summary>
        private Text textDoubel;
        /// <summary>
        /// 全球旅行的提示文本
        /// </summary>
        private Text textGlobalTravelTip;
        /// <summary>
        /// 开始全球旅行按钮
        /// </summary>
        private Button btnStartGlobalTravel;
        /// <summary>
        /// 返回主页面按钮
        /// </summary>
        private Button btnGlobalTravelBack;
        /// <summary>
        /// 获取能量红包按钮
        /// </summary>
        private Button btnRedPacket;
        /// <summary>
        /// 全球旅行奖池的选项
        /// </summary>
        private GameObject CountryAwardItem;
        /// <summary>
        /// 热量回复的提示文本
        /// </summary>
        private Text textEnergyreRecoverTip;
        /// <summary>
        /// 热量不足的提示文本
        /// </summary>
        private Text textAppleTip;

        #endregion

        public GlobalTravelUI()
        {
            UINode = EUINode.UIWindow;
            OpenAnim = EUIAnim.None;
            CloseAnim = EUIAnim.None;
        }

        protected override void Awake()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, (int)ENUM_SoundEffect.Open);
            textAppleTip.gameObject.SetActive(false);
            travelManager = DataManagerPool.Instance.GetModel<TravelManager>();
            stallManager = DataManagerPool.Instance.GetModel<StallManager>();
            // Replaces the default cap of 20 with the manager's full power. Travel_ChangeEnergyUI
            // divides by this cap for the slider.
            allEnergy = travelManager.fullPower;
            AddEventListener();
            btnDoubleEnergy.AddClick(btnDoubleEnergy_Click);
            btnStartGlobalTravel.AddClick(btnStartGlobalTravel_Click);
            btnGlobalTravelBack.AddClick(btnGlobalTravelBack_Click);
            btnRedPacket.AddClick(btnRedPacket_Click);
            // Fills the recovery tip by formatting the text's language key with the hourly energy
            // gain.
            textEnergyreRecoverTip.text = GameFrameEntry.GetModule<LangModule>().GetFormat(textEnergyreRecoverTip.GetComponent<UILangText>().Key, travelManager.powerHourAdd);
            Init();
        }

        /// <summary>
        /// UI显示后执行
        /// </summary>
        public override void Refresh()
        {
        }

        #region 自定义方法

        /// <summary>
        /// All three handlers stay registered until Dispose calls RemoveEventListener. The energy
        /// message can also come from the red packet window.
        /// </summary>
        private void AddEventListener()
        {
            MsgDispatcher.AddEventListener("Travel_RefreshReward", RefreshItemData);
            MsgDispatcher.AddEventListener("Travel_ClickResult", Travel_ClickResult);
            MsgDispatcher.AddEventListener("Travel_ChangeEnergyUI", Travel_ChangeEnergyUI);
        }

        private void RemoveEventListener()
        {
            MsgDispatcher.RemoveEventListener("Travel_ClickResult", Travel_ClickResult);
            MsgDispatcher.RemoveEventListener("Travel_ChangeEnergyUI", Travel_ChangeEnergyUI);
            MsgDispatcher.RemoveEventListener("Travel_RefreshReward", RefreshItemData);
        }

        private void RefreshItemData(params object[] obj)
        {
            // Slot i of the ring gets the pool entry keyed by i plus the first key, so the keys
            // must run on without gaps from the first one. For example, keys 5001 to 5012 fill
            // slots 0 to 11 in order.
            var travelInfo = PlayFuncControl.I.GetRewardPool(PlayFunc.Travel);
            for (int i = 0; i < travelInfo.Count; i++)
            {
                maskList[i].SetData(travelInfo[i + travelInfo.First().Key]);
            }
        }


        /// <summary>
        /// 初始化界面
        /// </summary>
        void Init()
        {
            maskList = new List<CountryAwardItem>();

            #region 创建并添加风火轮选项
            List<CountryAwardItem> countryAwardItems = new List<CountryAwardItem>();
            // Builds sixteen items. Reading the indices row by row as a 4 by 4 grid, indices 5, 6,
            // 9 and 10 form the inner square and are hidden.
            for (int i = 0; i < 16; i++)
            {
                CountryAwardItem item = new CountryAwardItem();
                item.Instantiate(CountryAwardItem, objTurnplateArea.transform);
                if (i == 5 || i == 6 || i == 9 || i == 10)
                {
                    item.SetItemActive(false);
                }
                countryAwardItems.Add(item);
            }
            // maskList walks the border of that grid: top row left to right, right column down,
            // bottom row right to left, left column up. The twelve slots' list order is the spin
            // order.
            maskList.Add(countryAwardItems[0]);
            maskList.Add(countryAwardItems[1]);
            maskList.Add(countryAwardItems[2]);
            maskList.Add(countryAwardItems[3]);
            maskList.Add(countryAwardItems[7]);
            maskList.Add(countryAwardItems[11]);
            maskList.Add(countryAwardItems[15]);
            maskList.Add(countryAwardItems[14]);
            maskList.Add(countryAwardItems[13]);
            maskList.Add(countryAwardItems[12]);
            maskList.Add(countryAwardItems[8]);
            maskList.Add(countryAwardItems[4]);
            #endregion
            RefreshItemData();
            // Energy is read before the saved double choice is applied. With only 1 energy,
            // Travel_ChangeEnergyUI switches TravelControl.I.isDouble off, so the next line
            // restores single mode instead of double.
            Travel_ChangeEnergyUI();
            SetEnergyUI(TravelControl.I.isDouble);
            // Keeps the handle of the ring effect on the start button so Dispose can close it. A
            // handle of 0 is treated as none.
            effect_Start_Num = GameFrameEntry.GetModule<EffectModule>().Show(EffectConst.redRing, UnityEngine.Vector3.zero, btnStartGlobalTravel.gameObject.transform, SortingLayer.NameToID("UIWindow"), 14);

        }

        #region Button Event
        /// <summary>
        /// 双倍按钮的点击事件
        /// </summary>
        private void btnDoubleEnergy_Click()
        {
            // Turning double on needs canDouble, which is set when energy covers two. Turning it
            // off is always allowed, but SetEnergyUI ignores both while a spin runs.
            if (!isDouble)
            {
                if (canDouble)
                {
                    SetEnergyUI(true);
                }
            }
            else
            {
                SetEnergyUI(false);
            }
        }

        /// <summary>
        /// 开始全球旅行按钮的点击事件
        /// </summary>
        private void btnStartGlobalTravel_Click()
        {
            if (isDispose || isStartGlobalTravel)
            {
                return;
            }
            // Out of energy: while packets remain, the click opens the red packet window instead.
            // Once all are opened, the click does nothing.
            if (!canTravel && travelManager.GetTravelData().redNum != travelManager.redPacketCount)
            {
                GameFrameEntry.GetModule<UIModule>().Show<EnergyRedPacketUI>();
                return;
            }
            else if (!canTravel)
            {
                return;
            }
            // Snapshots the choice sent with this click, so the granted count follows the
            // multiplier sent here, 2 or 1, rather than isDouble at grant time.
            tempDouble = isDouble;
            if (isDouble)
            {
                MsgDispatcher.SendMessage("Travel_Click", 2);
            }
            else
            {
                MsgDispatcher.SendMessage("Travel_Click", 1);
            }
            // Clears the highlight left on the slot where the previous spin landed.
            maskList[lastStartNum].RemoveChoiseEffect();
            GameFrameEntry.GetModule<EffectModule>().Show(EffectConst.stepClickEnergy, UnityEngine.Vector3.zero, btnStartGlobalTravel.gameObject.transform);
        }
        /// <summary>
        /// 返回按钮的点击事件
        /// </summary>
        private void btnGlobalTravelBack_Click()
        {
            // Closing is refused while a spin runs.
            if (isStartGlobalTravel)
            {
                return;
            }
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, (int)ENUM_SoundEffect.Close);
            CloseSelf();
        }

        /// <summary>
        ///  获取能量红包按钮的点击事件
        /// </summary>
        private void btnRedPacket_Click()
        {
            if (isDispose || isStartGlobalTravel)
            {
                return;
            }
            GameFrameEntry.GetModule<UIModule>().Show<EnergyRedPacketUI>();
        }


        #endregion

        /// <summary>
        /// Closes the ring effect only if Show returned a handle and unhooks the three messages.
        /// Setting isDispose makes a running spin stop at its next check, and lastStartNum returns
        /// to slot 0.
        /// </summary>
        public override void Dispose()
        {
            if (effect_Start_Num != 0)
            {
                GameFrameEntry.GetModule<EffectModule>().Close(effect_Start_Num);
            }

            RemoveEventListener();
            isDispose = true;
            lastStartNum = 0;
            maskList.Clear();
        }

        /// <summary>
        /// Ignored while closing or spinning. Otherwise it sets the multiplier text, swaps the
        /// label's language key, and writes the choice both here and to TravelControl.I.isDouble,
        /// which Init reads back the next time the window opens.
        /// </summary>
        private void SetEnergyUI(bool setDouble)
        {
            if (isDispose || isStartGlobalTravel)
            {
                return;
            }
            if (setDouble)
            {
                textDoubel.text = "×" + useMultiple;
                textDoubleEnergy.GetComponent<UILangText>().Key = doubleEnergyLang;
                isDouble = true;
                TravelControl.I.isDouble = true;
            }
            else
            {
                textDoubel.text = "×1";
                textDoubleEnergy.GetComponent<UILangText>().Key = oneEnergyLang;
                isDouble = false;
                TravelControl.I.isDouble = false;
            }
        }

        private void Travel_ClickResult(params object[] obj)
        {
            // The first message argument is taken as the chosen reward.
            RewardConfig reward = obj[0] as RewardConfig;

            StartGlobalTravel(reward);
        }

        public void Travel_ChangeEnergyUI(params object[] obj)
        {
            presentEnergy = travelManager.GetTravelData().Power;
            // Example: power 7 with a cap of 20 gives a slider value of 0.35 and the text 7 / 20.
            sliderEnergyPercent.value = (float)presentEnergy / (float)allEnergy;
            textEnergyPercent.text = string.Format("{0} / {1}", presentEnergy, allEnergy);

            // Two or more energy allows both doubling and travel. Exactly 1 allows only single
            // travel and forces single mode. Zero or less allows neither.
            if (presentEnergy >= useMultiple)
            {
                canDouble = true;
                canTravel = true;
                btnStartGlobalTravel.image.SetGrayByUIMark(false);
            }
            else if (presentEnergy >= useEnergy)
            {
                canDouble = false;
                canTravel = true;
                SetEnergyUI(false);
                btnStartGlobalTravel.image.SetGrayByUIMark(false);
            }
            else
            {
                canDouble = false;
                canTravel = false;
                // With no energy, the start button stays ungrayed while red packets remain, since
                // a click then opens the red packet window. It is grayed only once all packets are
                // opened.
                if (travelManager.GetTravelData().redNum == travelManager.redPacketCount)
                {
                    btnStartGlobalTravel.image.SetGrayByUIMark(true);
                }
                else
                {
                    btnStartGlobalTravel.image.SetGrayByUIMark(false);
                }
            }

        }
        /// <summary>
        /// 风火轮旋转
        /// </summary>
        public async void StartGlobalTravel(RewardConfig reward)
        {
            // Held until the reward is granted. It blocks the start, back and red packet buttons
            // as well as SetEnergyUI.
            isStartGlobalTravel = true;
            // startNum is one past the landing slot, because each lap ends on the slot before its
            // start index. Reward id 2003 of type 2 gives startNum 4, and the wheel stops on slot
            // 3.
            int startNum = reward.id - reward.type * 1000 + 1;
            int sn;
            // sn is the forward distance around the ring from the last landing slot to startNum.
            // On twelve slots, last 10 and start 3 give 12 - 7 = 5, and last 2 and start 6 give 4.
            if (lastStartNum > startNum)
            {
                sn = maskList.Count - (lastStartNum - startNum);
            }
            else
            {
                sn = startNum - lastStartNum;
            }
            // First phase: one full lap plus sn steps from the last landing slot, ending on the
            // slot before startNum. The delay st - 0.04 × step shrinks from 0.26 s at step 1 to
            // 0.02 s at step 7 (sc), then stays at ft, 0.02 s.
            for (int i = lastStartNum, step = 1; i < maskList.Count + lastStartNum + sn; i++, step++)
            {
                // Each step lights slot i and turns off the slot before it, wrapping from slot 0
                // to the last slot, so the light moves one slot along.
                maskList[i % maskList.Count].SetMaskImageActive(true);
                if (i % maskList.Count == 0)
                {
                    maskList[maskList.Count - 1].SetMaskImageActive(false);
                }
                else
                {
                    maskList[(i % maskList.Count) - 1].SetMaskImageActive(false);
                }

                UIAudioManager.Instance.Play(AudioCompositeType.Parallel, (int)ENUM_SoundEffect.StepClick);

                await new WaitForSeconds(step <= sc ? st - 0.04f * step : ft);
                // The window may have closed during the wait; stop turning before touching disposed
                // items. The energy is spent, so the reward below is still granted; Dispose cleared
                // the list, so the later laps run no step.
                if (isDispose)
                {
                    break;
                }
            }
            // Second phase: two full laps from startNum at the fixed 0.02 s delay, ending again on
            // the slot before startNum.
            for (int i = startNum; i < maskList.Count * 2 + startNum; i++)
            {
                maskList[i % maskList.Count].SetMaskImageActive(true);
                if (i % maskList.Count == 0)
                {
                    maskList[maskList.Count - 1].SetMaskImageActive(false);
                }
                else
                {
                    maskList[(i % maskList.Count) - 1].SetMaskImageActive(false);
                }

                UIAudioManager.Instance.Play(AudioCompositeType.Parallel, (int)ENUM_SoundEffect.StepClick);

                await new WaitForSeconds(ft);
                if (isDispose)
                {
                    break;
                }
            }
            // Last phase: one lap from startNum. Steps keep 0.02 s until fewer than ec (9) remain,
            // then each adds (0.8 - 0.02) / 9 ≈ 0.087 s. On twelve slots, 4 fast steps are
            // followed by 8 slowing ones, from about 0.107 s to 0.713 s.
            for (int i = startNum, frequency = 1; i < maskList.Count + startNum; i++)
            {
                maskList[i % maskList.Count].SetMaskImageActive(true);
                if (i % maskList.Count == 0)
                {
                    maskList[maskList.Count - 1].SetMaskImageActive(false);
                }
                else
                {
                    maskList[(i % maskList.Count) - 1].SetMaskImageActive(false);
                }

                UIAudioManager.Instance.Play(AudioCompositeType.Parallel, (int)ENUM_SoundEffect.StepClick);
                float spinSpeed;
                if (maskList.Count + startNum - i >= ec)
                {
                    spinSpeed = ft;
                }
                else
                {
                    spinSpeed = ft + ((et - ft) / ec) * frequency++;
                }
                await new WaitForSeconds(spinSpeed);
                if (isDispose)
                {
                    break;
                }
            }
            // Records the lit slot as both the start of the next spin and the slot that gets the
            // choice effect.
            for (int i = 0; i < maskList.Count; i++)
            {
                if (maskList[i].GetMaskImageActive())
                {
                    lastStartNum = i;
                    break;
                }
            }
            // Pauses st (0.3 s) between the stop and the grant.
            await new WaitForSeconds(st);
            #region 修改资源数目的参考实例
            List<RewardItemData> rewardItems = new List<RewardItemData>();
            // The item's type and sub type decide how the reward is granted. Each grant repeats
            // twice when tempDouble is set, adding the same entry to the popup list each time.
            // Type 1 sub types 1 to 3, and types or sub types not listed, grant nothing and show
            // no popup.
            switch (ItemsControl.I.GetItem(reward.itemId).type)
            {
                case 0:
                    switch (ItemsControl.I.GetItem(reward.itemId).subType)
                    {
                        case 1:

                            RewardItemData goldItem;
                            // Gold is the product speed for paramMin, with a floor of 100.
                            if (stallManager.GetProductSpeedWhole(reward.paramMin) < BigInteger.One * 100)
                            {
                                goldItem = new RewardItemData(reward.itemId, BigInteger.One * 100);
                            }
                            else
                            {
                                goldItem = new RewardItemData(reward.itemId, stallManager.GetProductSpeedWhole(reward.paramMin));
                            }
                            for (int i = 0; i < (tempDouble ? useMultiple : useEnergy); i++)
                            {
                                rewardItems.Add(goldItem);
                                // The amount is converted to a BigInteger through its text form
                                // for the currency call.
                                ItemsControl.I.AddVirtualCurrency(VirtualCurrency.Gold, BigInteger.Parse(goldItem.itemCount.ToString()));
                            }
                            GameFrameEntry.GetModule<UIModule>().Show<PubRewardPopUI>(rewardItems, PlayFunc.Travel);
                            break;
                        case 2:
                            RewardItemData stockItem;
                            // Stock is a random value between paramMin and paramMax, in
                            // thousandths of the player's stock, with a floor of 1000. A draw of
                            // 50 with stock 200000 gives 10000.
                            BigInteger stockReward = RandomHelper.Random(reward.paramMin, reward.paramMax) * PlayerControl.I.stock / 1000;
                            if (stockReward < BigInteger.One * 1000)
                            {
                                stockItem = new RewardItemData(reward.itemId, BigInteger.One * 1000);
                            }
                            else
                            {
                                stockItem = new RewardItemData(reward.itemId, stockReward);
                            }
                            for (int i = 0; i < (tempDouble ? useMultiple : useEnergy); i++)
                            {
                                rewardItems.Add(stockItem);
                                ItemsControl.I.AddVirtualCurrency(VirtualCurrency.Stock, BigInteger.Parse(stockItem.itemCount.ToString()));
                            }
                            GameFrameEntry.GetModule<UIModule>().Show<PubRewardPopUI>(rewardItems, PlayFunc.Travel);
                            break;
                        case 3:
                            // Diamonds use paramMin directly, passed as an int in the third
                            // argument.
                            RewardItemData diamondItem = new RewardItemData(reward.itemId, reward.paramMin);
                            for (int i = 0; i < (tempDouble ? useMultiple : useEnergy); i++)
                            {
                                rewardItems.Add(diamondItem);
                                ItemsControl.I.AddVirtualCurrency(VirtualCurrency.Diamond, 0, (int)diamondItem.itemCount);
                            }
                            GameFrameEntry.GetModule<UIModule>().Show<PubRewardPopUI>(rewardItems, PlayFunc.Travel);
                            break;
                    }
                    break;
                case 1:
                    switch (ItemsControl.I.GetItem(reward.itemId).subType)
                    {
                        case 1:
                        case 2:
                        case 3:
                            break;
                        case 4:
                        case 5:
                        case 6:
                            // Sub types 4 to 6 add paramMin of the item to the inventory.
                            RewardItemData boxItem = new RewardItemData(reward.itemId, reward.paramMin);
                            for (int i = 0; i < (tempDouble ? useMultiple : useEnergy); i++)
                            {
                                rewardItems.Add(boxItem);
                                ItemsControl.I.AddItem(boxItem.itemId, boxItem.itemCount);
                            }
                            GameFrameEntry.GetModule<UIModule>().Show<PubRewardPopUI>(rewardItems, PlayFunc.Travel);
                            break;
                        case 7:
                            // Cars are not added here. The config is looked up by item id once per
                            // multiplier, and the list goes out in a GainCarTypeData message, with
                            // no popup from this window.
                            List<CarTypeConfig> sendCarTypeConfig = new List<CarTypeConfig>();
                            for (int i = 0; i < (tempDouble ? useMultiple : useEnergy); i++)
                            {
                                CarTypeConfig config = ConfigMgr.Instance.dicCarType[reward.itemId];
                                sendCarTypeConfig.Add(config);
                            }
                            MsgDispatcher.SendMessage("GainCarTypeData", sendCarTypeConfig, false, PlayFunc.Travel);
                            break;
                    }

                    break;
            }

            #endregion
            // Counts the spin in the game statistics after the grant.
            GameStatisticsExpansion.AddEventCount(StatisticsEvent.GlobalTravel);
            await new WaitForSeconds(0.2f);
            // The choice effect is shown, unless the window has closed, and clicks are unlocked
            // only after every grant above has run.
            if (!isDispose)
            {
                maskList[lastStartNum].AddChoiseEffect();
            }
            isStartGlobalTravel = false;


        }
        #endregion

        #region UGUI_AUTO PLEASE DO NOT DELETE
        protected override void InitializeComponent()
        {
            objTurnplateArea = Get("objTurnplateArea");
            objGlobalTravelArea = Get("objGlobalTravelArea");
            sliderEnergyPercent = Get<Slider>("sliderEnergyPercent");
            textEnergyPercent = Get<Text>("textEnergyPercent");
            objEnergyreRecoverTip = Get<CanvasRenderer>("objEnergyreRecoverTip");
            btnDoubleEnergy = Get<Button>("btnDoubleEnergy");
            textDoubleEnergy = Get<Text>("textDoubleEnergy");
            textDoubel = Get<Text>("textDoubel");
            textGlobalTravelTip = Get<Text>("textGlobalTravelTip");
            btnStartGlobalTravel = Get<Button>("btnStartGlobalTravel");
            btnGlobalTravelBack = Get<Button>("btnGlobalTravelBack");
            btnRedPacket = Get<Button>("btnRedPacket");
            CountryAwardItem = Get("CountryAwardItem");
            textEnergyreRecoverTip = Get<Text>("textEnergyreRecoverTip");
            textAppleTip = Get<Text>("textAppleTip");
        }
        #endregion
    }
}
