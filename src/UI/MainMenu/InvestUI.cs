/*
 * A research window with three currency tabs (stock, gold and diamond), where the stock tab has a
 * gain/update sub-filter. The shared state is presentVC and presentSIT; each tab or filter click
 * sets one of them. The click then clears the data list and item hints through
 * RefreshResearchItems and calls LoadData. LoadData refills researchItemdatas from ResearchControl
 * for that currency, enables invest-all if any entry is affordable, and syncs the item views
 * through UIUtils.RefreshList. Clicking an item completes that research, while invest-all
 * completes the tab's research in bulk. A Research_ReshActiverResearch message triggers the same
 * reload for the currency it carries.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using UnityEngine.UI;

using GameFramework;

using Proj_CarFactory.UI.TipUI;
using Proj_CarFactory.HintPoint;
using Proj_CarFactory.Research;
using Proj_CarFactory.Stall;
using Proj_CarFactory.Player;
using Proj_CarFactory.ColorArt;
using Proj_CarFactory.Guide;

namespace Proj_CarFactory.UI.MainMenu
{
    public class  InvestUI : BaseUI
    {
        
        /// <summary>
        /// SetResearchAllState reads this field rather than LoadData's parameter.
        /// </summary>
        VirtualCurrency presentVC;
        /// <summary>
        /// The stock sub-filter is consulted only when the stock tab is selected, and it keeps its
        /// last value across tab switches.
        /// </summary>
        StockInvestType presentSIT;
        /// <summary>
        /// The update filter shows only ParkingLv research; the gain filter shows every other stock
        /// research.
        /// </summary>
        const ResearchType researchUpdateType = ResearchType.ParkingLv;

        /// <summary>
        /// These view objects are reused across loads by UIUtils.RefreshList, which also receives
        /// researchItemdatas, rebuilt on each load.
        /// </summary>
        List<InvestProjectItem> researchItems;
        List<ResearchData> researchItemdatas;

        const string ResearchItemTip = "CF.Tips.ResearchItem";

        GameObject objInvestArea;
        Toggle toggleMoneyInvest;
        Text textTtoggleMoneyShow;
        Toggle toggleMarketInvest;
        Text textToggleMarketShow;
        Toggle toggleJewelInvest;
        Text textToggleJewelShow;
        ScrollRect scvMoneyInvestProject;
        GameObject contentInvestProject;
        GameObject objMarketFunArea;
        Toggle toggleGain;
        Toggle toggleUpdate;
        Button btnInvestAll;
        Button btnInvestBack;
        GameObject InvestProjectItem;
        Text textInvestAll;
        #region 模板方法

        public InvestUI()
        {
            UINode = EUINode.UIWindow;
            OpenAnim = EUIAnim.None;
            CloseAnim = EUIAnim.None;
        }
        protected override void Awake()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2001);

            btnInvestAll.AddClick(btnInvestAll_Click);
            btnInvestBack.AddClick(btnInvestBack_Click);

            toggleMarketInvest.AddClick(toggleMarketInvest_Click);
            toggleMoneyInvest.AddClick(toggleMoneyInvest_Click);
            toggleJewelInvest.AddClick(toggleJewelInvest_Click);

            toggleGain.AddClick(toggleGain_Click);
            toggleUpdate.AddClick(toggleUpdate_Click);

            AddEventListener();

            // The starting tab comes from whichever toggle is on. presentSIT is read from the
            // gain/update toggles only in the gold branch; in other cases both fields keep their
            // default values.
            if (toggleMarketInvest.isOn == true)
            {
                presentVC = VirtualCurrency.Stock;
            }
            else if (toggleMoneyInvest.isOn == true)
            {
                presentVC = VirtualCurrency.Gold;

                if (toggleGain.isOn == true)
                {
                    presentSIT = StockInvestType.StockGain;
                }
                else if (toggleUpdate.isOn == true)
                {
                    presentSIT = StockInvestType.StockUpdate;
                }

            }
            else if(toggleJewelInvest.isOn == true)
            {
                presentVC = VirtualCurrency.Diamond;
            }

            // Both lists must exist before LoadData, which appends to the data list and, through
            // CreateItem, to the views.
            researchItems = new List<InvestProjectItem>();
            researchItemdatas = new List<ResearchData>();
            LoadData(presentVC, presentSIT);

            // These are attached with id 1, the same id that Dispose removes.
            toggleMoneyInvest.gameObject.AttachHintEvent(1, null);
            toggleMarketInvest.gameObject.AttachHintEvent(1, null);
        }

        private void AddEventListener()
        {
            MsgDispatcher.AddEventListener("Research_ReshActiverResearch", Research_ReshActiverResearch);
        }

        private void RemoveEventListener()
        {
            MsgDispatcher.RemoveEventListener("Research_ReshActiverResearch", Research_ReshActiverResearch);
        }

        public override void Refresh()
        {

        }

        private void RefreshItem(InvestProjectItem researchItem, ResearchData researchItemData)
        {
            researchItem.SetData(researchItemData);
        }

        /// <summary>
        /// RefreshList calls this to add a view. It clones the InvestProjectItem template under
        /// contentInvestProject, binds the data and routes the item's click to ResearchItem.
        /// </summary>
        private void CreateItem(ResearchData researchItemData)
        {
            InvestProjectItem item = new InvestProjectItem();
            item.Instantiate(this.InvestProjectItem, contentInvestProject.transform);
            item.SetData(researchItemData);
            item.onClick += ResearchItem;
            researchItems.Add(item);
        }

        private void LoadData(VirtualCurrency _presentVC, StockInvestType _presentSIT)
        {
            // The button starts disabled and is turned on below only if some entry is affordable.
            SetResearchAllState(false);

            // Entries are appended without clearing the list, so callers clear it first through
            // RefreshResearchItems, while Awake relies on the list being new.
            switch (_presentVC)
            {
                case VirtualCurrency.Stock:
                    textToggleMarketShow.gameObject.SetActive(true);
                    textTtoggleMoneyShow.gameObject.SetActive(false);
                    textToggleJewelShow.gameObject.SetActive(false);
                    objMarketFunArea.SetActive(true);

                    foreach (var researchItemData in ResearchControl.I.ResearchByStock)
                    {
                        if (_presentSIT == StockInvestType.StockGain)
                        {
                            if (researchItemData.Value.researchType != researchUpdateType)
                            {
                                researchItemdatas.Add(researchItemData.Value);
                            }
                        }
                        else if (_presentSIT == StockInvestType.StockUpdate)
                        {
                            if(researchItemData.Value.researchType == researchUpdateType)
                            {
                                researchItemdatas.Add(researchItemData.Value);
                            }
                        }
                    }
                    break;
                case VirtualCurrency.Gold:
                    textToggleMarketShow.gameObject.SetActive(false);
                    textTtoggleMoneyShow.gameObject.SetActive(true);
                    textToggleJewelShow.gameObject.SetActive(false);
                    objMarketFunArea.SetActive(false);

                    foreach (var researchItemData in ResearchControl.I.ResearchByGlod)
                    {

                        researchItemdatas.Add(researchItemData.Value);
                    }
                    break;
                case VirtualCurrency.Diamond:
                    textToggleMarketShow.gameObject.SetActive(false);
                    textTtoggleMoneyShow.gameObject.SetActive(false);
                    textToggleJewelShow.gameObject.SetActive(true);
                    objMarketFunArea.SetActive(false);

                    foreach (var researchItemData in ResearchControl.I.ResearchByDiamond)
                    {
                        researchItemdatas.Add(researchItemData.Value);
                    }
                    // Only the diamond list is sorted, by ascending id; stock and gold keep the
                    // dictionary's enumeration order.
                    researchItemdatas.Sort((ResearchData x, ResearchData y) => { return x.id.CompareTo(y.id); });
                    break;
                default:
                    break;
            }

            foreach (ResearchData researchItemData in researchItemdatas)
            {
                // Affordability is checked at 10x the price on the stock and diamond tabs and 1x
                // on gold. For example, a PriceBigNum of 50 must be covered as 500 on stock. The
                // first affordable entry enables invest-all and ends the loop.
                if(ControlBase<PlayerControl>.I.CheckVirtualCurrency
                    (researchItemData.virtualCurrency, researchItemData.PriceBigNum * (_presentVC == VirtualCurrency.Gold ? 1 : 10), researchItemData.PriceInt, false))
                {
                    SetResearchAllState(true);
                    break;
                }
            }

            UIUtils.RefreshList<InvestProjectItem, ResearchData>(researchItems, researchItemdatas, RefreshItem, CreateItem);
        }

        private void SetResearchAllState(bool isOn)
        {
            // Gold and stock-gain show the button, grayed and non-interactive when isOn is false;
            // stock-update and diamond hide it.
            switch (presentVC)
            {
                case VirtualCurrency.Gold:
                    {
                        btnInvestAll.gameObject.SetActive(true);
                        btnInvestAll.image.SetGrayByUIMark(!isOn);
                        btnInvestAll.interactable = isOn;

                        if (isOn == true)
                        {
                            textInvestAll.GetComponent<UIColorArtText>().SetDefaultColor();
                        }
                        else
                        {
                            textInvestAll.color = Color.gray;
                        }
                    }
                    break;
                case VirtualCurrency.Stock:
                    switch (presentSIT)
                    {
                        case StockInvestType.StockGain:
                            btnInvestAll.gameObject.SetActive(true);
                            btnInvestAll.image.SetGrayByUIMark(!isOn);
                            btnInvestAll.interactable = isOn;

                            if (isOn == true)
                            {
                                textInvestAll.GetComponent<UIColorArtText>().SetDefaultColor();
                            }
                            else
                            {
                                textInvestAll.color = Color.gray;
                            }
                            break;
                        case StockInvestType.StockUpdate:
                            btnInvestAll.gameObject.SetActive(false);
                            break;
                        default:
                            break;
                    }
                    break;
                case VirtualCurrency.Diamond:
                    btnInvestAll.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }
            
        }

        private void ResearchItem(ResearchData data)
        {
            // A GlodReward research is refused with a tip while StallGroup efficiency is zero; any
            // other research is completed with the item's own currency.
            if(data.researchType == ResearchType.GlodReward && StallGroup.I.efficient == new BigInteger(0))
            {
                ControlBase<TipControl>.I.ShowTip(GameFrameEntry.GetModule<LangModule>().Get(ResearchItemTip), TipAnima.TipAnima_Alpha, TipAnima.TipAnima_Alpha);
            }
            else
            {
                ResearchControl.I.CompleteResearch(data.id, data.virtualCurrency);

                UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2009);
            }
        }

        private void btnInvestAll_Click()
        {
            GameFrameEntry.GetModule<EffectModule>().Show(8002, Vector3.zero, btnInvestAll.gameObject.transform);

            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2009);
            // Stock-update passes true with ParkingLv and stock-gain passes false with ParkingLv.
            // The gold and diamond tabs pass true with ResearchType.None.
            if (presentVC == VirtualCurrency.Stock)
            {
                if(presentSIT == StockInvestType.StockUpdate)
                {
                    ResearchControl.I.ComleteAllResearch(presentVC,true, researchUpdateType);
                }
                else
                {
                    ResearchControl.I.ComleteAllResearch(presentVC, false, researchUpdateType);
                }
            }
            else
            {
                ResearchControl.I.ComleteAllResearch(presentVC, true, ResearchType.None);
            }
        }

        private void Research_ReshActiverResearch(params object[] obj)
        {
            // obj[0] must be a boxed VirtualCurrency. The view reloads for that tab while keeping
            // the current presentSIT.
            VirtualCurrency selectTab = (VirtualCurrency)obj[0];

            RefreshResearchItems();
            LoadData(selectTab, presentSIT);
        }

        public void RefreshResearchItems()
        {
            // Hint events are dropped from the current views before the data list is emptied; the
            // views themselves stay for reuse.
            ClearHint();

            researchItemdatas.Clear();
        }


        private void toggleGain_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2004);

            presentSIT = StockInvestType.StockGain;

            RefreshResearchItems();
            LoadData(presentVC, presentSIT);
        }

        private void toggleUpdate_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2004);

            presentSIT = StockInvestType.StockUpdate;

            RefreshResearchItems();
            LoadData(presentVC, presentSIT);
        }

        private void toggleMarketInvest_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2004);

            presentVC = VirtualCurrency.Stock;

            RefreshResearchItems();
            LoadData(presentVC, presentSIT);
        }

        private void toggleMoneyInvest_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2004);

            presentVC = VirtualCurrency.Gold;

            RefreshResearchItems();
            LoadData(presentVC, presentSIT);
        }

        private void toggleJewelInvest_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2004);

            presentVC = VirtualCurrency.Diamond;

            RefreshResearchItems();
            LoadData(presentVC, presentSIT);
        }

        private void btnInvestBack_Click()
        {
            //发送引导点击对象
            ControlBase<GuideSystem>.I.SendClickTarget(btnInvestBack.gameObject);

            // The guide is told of the click before the window closes.
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2005);
            
            CloseSelf();
        }

        private void ClearHint()
        {
            foreach (var item in researchItems)
            {
                // The null-conditional call skips null entries in the list.
                item?.RemoveHintEvent();
            }
        }

        public override void Dispose ()
        {
            // These use the same hint id as in Awake.
            toggleMoneyInvest.gameObject.RemoveHintEvent(1);
            toggleMarketInvest.gameObject.RemoveHintEvent(1);

            RemoveEventListener();

            // Tears down the item views, then empties the data list.
            UIExtension.Dispose(researchItems);
            researchItemdatas.Clear();
        }

        protected override void InitializeComponent()
        {
            this.objInvestArea = Get("objInvestArea");
            this.toggleMoneyInvest = this.Get<Toggle>("toggleMoneyInvest");
            this.textTtoggleMoneyShow = this.Get<Text>("textTtoggleMoneyShow");
            this.toggleMarketInvest = this.Get<Toggle>("toggleMarketInvest");
            this.textToggleMarketShow = this.Get<Text>("textToggleMarketShow");
            this.toggleJewelInvest = this.Get<Toggle>("toggleJewelInvest");
            this.textToggleJewelShow = this.Get<Text>("textToggleJewelShow");
            this.scvMoneyInvestProject = this.Get<ScrollRect>("scvMoneyInvestProject");
            this.contentInvestProject = Get("contentInvestProject");
            this.objMarketFunArea = Get("objMarketFunArea");
            this.toggleGain = this.Get<Toggle>("toggleGain");
            this.toggleUpdate = this.Get<Toggle>("toggleUpdate");
            this.btnInvestAll = this.Get<Button>("btnInvestAll");
            this.btnInvestBack = this.Get<Button>("btnInvestBack");
            this.InvestProjectItem = Get("InvestProjectItem");
            this.textInvestAll = this.Get<Text>("textInvestAll");
        }
        #endregion
    }
}
