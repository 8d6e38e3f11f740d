/*
 * An investment-project entry in a list. SetData fills the currency icon, the price, the parking
 * panel and a localized description from a ResearchData, and records whether the player can afford
 * it. It then runs IsGuideModel, which attaches or detaches a tutorial step. The invest button
 * passes the data to onClick only when the project is affordable. During the guide, the
 * AutoProduce item for parking 1 locks vertical scrolling on its parent scroll view and adds
 * SendGuideItem to onClick, so the first affordable invest click ends that guide step and unlocks
 * scrolling.
 */
using DBTSDK;
using GameFramework;
using Proj_CarFactory.Guide;
using Proj_CarFactory.Player;
using Proj_CarFactory.Research;
using Proj_CarFactory.Stall;
using System;
using UnityEngine;

namespace Proj_CarFactory.UI.MainMenu
{
    /// <summary>
    /// 投资项目页
    /// </summary>
    public class InvestProjectItem : BaseItem
    {
        /// <summary>
        /// This is a multicast delegate: it holds the owner's handler and, during the guide,
        /// SendGuideItem as well; assigning it with = after SetData would drop the guide handler.
        /// </summary>
        public Action<ResearchData> onClick;
        private StallItemData stallItem;
        private ResearchData researchItemData;
        /// <summary>
        /// Recomputed on each SetData from the player's currency, and it gates
        /// btnInvestProject_Click.
        /// </summary>
        private bool canResearch = true;//默认可以开启
        /// <summary>
        /// The value is copied to GuideArrowTargetUI.id, where -1 marks no guide target and 12
        /// marks the AutoProduce parking 1 item.
        /// </summary>
        private int guideNumberTemp = -1;
        private const string GoldIconStr = "iconGlod";
        private const string StockIconStr = "iconStock";
        private const string DiamondIconStr = "iconDiamond";
        private const string langParkingInfo = "CF.Invest.InvestProjectItem.ParkingInfo";
        private const string langInvestRateValue = "CF.Invest.InvestProjectItem.AutoTypeInfo";
        private const string langDay = "CF.HarborEarn.D";
        private const string langHor = "CF.HarborEarn.HH";
        private const string langMin = "CF.HarborEarn.MM";
        private UnityEngine.GameObject objInvestProject;
        private UnityEngine.UI.Image imgInfoBg;
        private UnityEngine.UI.Text textAutoTypeInfo;
        private UnityEngine.UI.Image imgInvestProjectIcon;
        private UnityEngine.UI.Text textParkingInfo;
        private UnityEngine.UI.Text textInvestInfo;
        private UnityEngine.UI.Button btnInvestProject;
        private UnityEngine.UI.Image imgInvestTypeIcon;
        private UnityEngine.UI.Text textInvestValue;

        protected override void Awake()
        {
            UIExtension.AddClick(this.gameObject, this.self_Click);
            UIExtension.AddClick(this.btnInvestProject, btnInvestProject_Click);
        }
        /// <summary>
        /// 设置物品数据
        /// </summary>
        /// <param name="itemData"></param>
        public void SetData(ResearchData itemData)
        {
            researchItemData = itemData;
            // Null data returns before any widget is touched, so the view keeps what the previous
            // call drew.
            if (researchItemData == null) return;
            // Gold and Stock show PriceBigNum as a big-number string, and Diamond shows PriceInt;
            // any other currency leaves the icon and price as they were.
            switch (researchItemData.virtualCurrency)             //设置类型图标
            {
                case VirtualCurrency.Gold:
                    UIExtension.SetSprite(imgInvestTypeIcon, GoldIconStr, "PublickIcon", false);
                    this.textInvestValue.text = researchItemData.PriceBigNum.BigToString();             //设置投资需消耗的金币显示，比如支付200金币
                    break;
                case VirtualCurrency.Stock:
                    UIExtension.SetSprite(imgInvestTypeIcon, StockIconStr, "PublickIcon", false);
                    this.textInvestValue.text = researchItemData.PriceBigNum.BigToString();             //设置投资需消耗的金币显示，比如支付200金币
                    break;
                case VirtualCurrency.Diamond:
                    UIExtension.SetSprite(imgInvestTypeIcon, DiamondIconStr, "PublickIcon", false);
                    this.textInvestValue.text = researchItemData.PriceInt.ToString();                   //设置投资需消耗的钻石显示，比如支付25钻石
                    break;
            }
            // Both prices are passed, and the result both grays the button image and sets
            // canResearch, so the two always agree.
            if (!ControlBase<PlayerControl>.I.CheckVirtualCurrency(researchItemData.virtualCurrency, researchItemData.PriceBigNum, researchItemData.PriceInt))//设置投资按钮是否可投资
            {
                btnInvestProject.gameObject.GetComponent<UnityEngine.UI.Image>().SetGrayByUIMark(true);
                canResearch = false;
            }
            else
            {
                btnInvestProject.gameObject.GetComponent<UnityEngine.UI.Image>().SetGrayByUIMark(false);
                canResearch = true;
            }
            UIExtension.SetSprite(imgInvestProjectIcon, researchItemData.Icon, "InvestIcon", false);    //设置投资项目图标
            // The lookup runs even for parking 0, but its result is read only in the per-parking
            // branch below.
            stallItem = DataManagerPool.Instance.GetModel<StallManager>().GetStallItemDataById(researchItemData.parkingID);
            if (researchItemData.parkingID == 0)//如果是0则为总项
            {
                imgInfoBg.gameObject.SetActive(false);
            }
            else
            {
                imgInfoBg.gameObject.SetActive(true);
                this.textParkingInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(langParkingInfo, researchItemData.parkingID.ToString());
                // The text joins the car type name, the stall level and a localized suffix, and it
                // needs stallItem and its carTypeId entry to exist.
                this.textAutoTypeInfo.text = ConfigMgr.Instance.dicCarType[stallItem.carTypeId].name.Value + " " + stallItem.level + GameFrameEntry.GetModule<LangModule>().Get(langInvestRateValue);
            }

            // The description key is (int)researchType * 100 plus 11 for the total item (parkingID
            // 0) or plus 1 otherwise; for an enum value of 3 that gives 311 or 301.
            switch (researchItemData.researchType)      //设置投资项目描述数据
            {
                case ResearchType.WorkTime:
                    // Total items fill the pattern with value only, while per-parking items pass
                    // parkingID first and then value.
                    if (researchItemData.parkingID == 0)
                    {
                        this.textInvestInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(ConfigMgr.Instance.dicResearchType[(int)researchItemData.researchType * 100 + (researchItemData.parkingID == 0 ? 11 : 1)].des.key, researchItemData.value);
                    }
                    else
                    {
                        this.textInvestInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(ConfigMgr.Instance.dicResearchType[(int)researchItemData.researchType * 100 + (researchItemData.parkingID == 0 ? 11 : 1)].des.key, researchItemData.parkingID, researchItemData.value);
                    }
                    break;
                case ResearchType.ProfitMultiple:
                    if (researchItemData.parkingID == 0)
                    {
                        this.textInvestInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(ConfigMgr.Instance.dicResearchType[(int)researchItemData.researchType * 100 + (researchItemData.parkingID == 0 ? 11 : 1)].des.key, researchItemData.value);
                    }
                    else
                    {
                        this.textInvestInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(ConfigMgr.Instance.dicResearchType[(int)researchItemData.researchType * 100 + (researchItemData.parkingID == 0 ? 11 : 1)].des.key, researchItemData.parkingID, researchItemData.value);
                    }
                    break;
                case ResearchType.StockMultiple:
                    // The value is shown as a percentage, so 0.25 becomes "25%".
                    this.textInvestInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(ConfigMgr.Instance.dicResearchType[(int)researchItemData.researchType * 100 + (researchItemData.parkingID == 0 ? 11 : 1)].des.key, (researchItemData.value * 100) + "%");
                    break;
                case ResearchType.LvCost:
                    if (researchItemData.parkingID == 0)
                    {
                        this.textInvestInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(ConfigMgr.Instance.dicResearchType[(int)researchItemData.researchType * 100 + (researchItemData.parkingID == 0 ? 11 : 1)].des.key, researchItemData.value);
                    }
                    else
                    {
                        this.textInvestInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(ConfigMgr.Instance.dicResearchType[(int)researchItemData.researchType * 100 + (researchItemData.parkingID == 0 ? 11 : 1)].des.key, researchItemData.parkingID, researchItemData.value);
                    }
                    break;
                case ResearchType.AddProfitMultiple:                //活动中心加比玩法
                    // The arguments are the accumulated amount and the per-step value; with
                    // ResearchCount 3 and value 2 they are 6 and 2.
                    this.textInvestInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(ConfigMgr.Instance.dicResearchType[(int)researchItemData.researchType * 100 + (researchItemData.parkingID == 0 ? 11 : 1)].des.key, researchItemData.ResearchCount * researchItemData.value, researchItemData.value);
                    break;
                case ResearchType.ParkingLv:
                    this.textInvestInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(ConfigMgr.Instance.dicResearchType[(int)researchItemData.researchType * 100 + (researchItemData.parkingID == 0 ? 11 : 1)].des.key, researchItemData.parkingID, researchItemData.value);
                    break;
                case ResearchType.GlodReward:
                    string time = "";
                    string value = "";
                    // The value counts hours. Below 1 it shows minutes (0.5 becomes 30), below 24
                    // it shows truncated hours (5.7 becomes 5), and otherwise it shows whole days
                    // by integer division (50 becomes 2).
                    if (researchItemData.value<1)
                    {
                        time = (researchItemData.value * 60).ToString() + GameFrameEntry.GetModule<LangModule>().Get(langMin);
                    }
                    else if (researchItemData.value < 24)
                    {
                        time = ((int)researchItemData.value).ToString() + GameFrameEntry.GetModule<LangModule>().Get(langHor);
                    }
                    else
                    {
                        time = ((int)researchItemData.value / 24).ToString() + GameFrameEntry.GetModule<LangModule>().Get(langDay);
                    }
                    // The reward is the production over value hours converted to seconds, so 2
                    // hours are passed as 7200.
                    value = DataManagerPool.Instance.GetModel<StallManager>().GetProductSpeedWhole(researchItemData.value * 3600).BigToString();
                    this.textInvestInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(ConfigMgr.Instance.dicResearchType[(int)researchItemData.researchType * 100 + (researchItemData.parkingID == 0 ? 11 : 1)].des.key, time, value);
                    break;
                case ResearchType.AutoProduce:
                    this.textInvestInfo.text = GameFrameEntry.GetModule<LangModule>().GetFormat(ConfigMgr.Instance.dicResearchType[(int)researchItemData.researchType * 100 + (researchItemData.parkingID == 0 ? 11 : 1)].des.key, researchItemData.parkingID);
                    break;
                default:
                    break;
            }

            // This runs last, because IsGuideModel reads the researchItemData set above.
            IsGuideModel();
        }
        /// <summary>
        /// 判断引导
        /// </summary>
        public void IsGuideModel()
        {
            // Once every guide is over, the method returns before detaching SendGuideItem or
            // resetting the arrow id, so anything set while a guide ran stays in place.
            if (ControlBase<GuideSystem>.I.IsAllOver) return;
            // A guide handler from an earlier SetData is dropped first, so it neither stacks nor
            // stays on an item reused for another project.
            onClick -= SendGuideItem;
            if (researchItemData.researchType == ResearchType.AutoProduce)
            {
                if(researchItemData.parkingID==1)
                {
                    guideNumberTemp = 12;
                    // The handler is added with += once the earlier one is dropped above, so calling
                    // SetData or IsGuideModel again keeps a single guide event.
                    onClick += SendGuideItem;
                    // This finds the nearest ScrollRect above the item and locks it until
                    // SendGuideItem unlocks it.
                    gameObject.GetComponentInParent<UnityEngine.UI.ScrollRect>().vertical = false;//不能滑动
                }
                else
                {
                    guideNumberTemp =-1;
                }
            }
            else
            {
                guideNumberTemp = -1;
            }
            // A GuideArrowTargetUI must be on the same object, and every call that gets past the
            // guide check overwrites its id.
            gameObject.GetComponent<GuideArrowTargetUI>().id = guideNumberTemp;
        }
        /// <summary>
        /// 引导事件
        /// </summary>
        /// <param name="data"></param>
        void SendGuideItem(ResearchData data)
        {
            // This runs only through onClick, so it fires only when canResearch is true and the
            // invest button is pressed.
            ControlBase<GuideSystem>.I.SendGuideOverEvent("Car_1_AutoProduct");
            gameObject.GetComponentInParent<UnityEngine.UI.ScrollRect>().vertical = true;//能滑动
        }

        public override void Refresh()
        {
        }
        /// <summary>
        /// 自身点击
        /// </summary>
        private void self_Click()
        {
        }
        /// <summary>
        /// 投资按钮点击
        /// </summary>
        private void btnInvestProject_Click()
        {
            // An unaffordable click does nothing and shows no tip.
            if (canResearch)//如果可以投资
            {
                this.onClick?.Invoke(researchItemData);
            }
        }
        public override void Dispose()
        {
            // Clearing the delegate also removes any SendGuideItem added by IsGuideModel.
            this.onClick = null;
            RemoveHintEvent();
        }
        public void RemoveHintEvent()
        {
        }

        protected override void InitializeComponent()
        {
            objInvestProject = this.Get("objInvestProject");
            imgInfoBg = this.Get<UnityEngine.UI.Image>("imgInfoBg");
            textAutoTypeInfo = this.Get<UnityEngine.UI.Text>("textAutoTypeInfo");
            imgInvestProjectIcon = this.Get<UnityEngine.UI.Image>("imgInvestProjectIcon");
            textParkingInfo = this.Get<UnityEngine.UI.Text>("textParkingInfo");
            textInvestInfo = this.Get<UnityEngine.UI.Text>("textInvestInfo");
            btnInvestProject = this.Get<UnityEngine.UI.Button>("btnInvestProject");
            imgInvestTypeIcon = this.Get<UnityEngine.UI.Image>("imgInvestTypeIcon");
            textInvestValue = this.Get<UnityEngine.UI.Text>("textInvestValue");
        }

        protected override void InitializeSkin()
        {
        }
    }
}
