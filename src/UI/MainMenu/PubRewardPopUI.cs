/*
 * Shows a reward popup that lays out a list of RewardItemData as rows in a grid. The layout style
 * is chosen from config by the number of items. The open arguments are the item list, a PlayFunc
 * and an optional Action; when the Action is present, only the ad button can claim. Awake picks
 * the style, and the async Init builds one RewardItem every 0.1 s, stopping if Dispose runs first.
 * Every claim path does the same work: it reports each built item, sends "Travel_RefreshReward",
 * fires the three refresh messages the top bar listens for, and closes.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using Proj_CarFactory.Items;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Threading.Tasks;
using DBTSDK;

namespace Proj_CarFactory.UI.MainMenu
{
    public partial class PubRewardPopUI : BaseUI
    {
        /// <summary>
        /// Argument 1. It chooses which show event SetPlayFunReport sends and is handed to each
        /// item.
        /// </summary>
        PlayFunc playFuncType = PlayFunc.Normal;

        /// <summary>
        /// Optional argument 2. When it is set, the popup offers only the ad button, and the back
        /// button closes without granting anything.
        /// </summary>
        private Action openAdCallBack;
        private List<RewardItemData> rewardItems;
        /// <summary>
        /// Holds the items built so far. SetRewardReport walks this list, so a claim made before
        /// Init finishes reports only the items already created.
        /// </summary>
        List<RewardItem> Items;
        /// <summary>
        /// 每一行多少列
        /// </summary>
        int contentRow = 4;

        /// <summary>
        /// 多少行
        /// </summary>
        int rewardItemsRow;

        /// <summary>
        /// One cached delay, reused before each item is created.
        /// </summary>
        WaitForSeconds waitForSeconds = new WaitForSeconds(0.1f);

        /// <summary>
        /// Set by Dispose. Init checks it after every await and returns, so no item is created for
        /// a disposed popup.
        /// </summary>
        bool isDisposed = false;
        RewardStyleConfig RewardStyleConfig;
        public PubRewardPopUI() : base()
        {
            this.UINode = EUINode.UITip;
            this.OpenAnim = EUIAnim.None;
            this.CloseAnim = EUIAnim.ScaleOut;
        }

        protected override void Awake()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2002);
            GameFrameEntry.GetModule<EffectModule>().Show(1, this.imgAirborneSupplyBg.transform);
            UIExtension.AddClick(this.btnAirborneSupply, this.btnAirborneSupply_Click);
            UIExtension.AddClick(this.btnAirborneSupplyAd, this.btnAirborneSupplyAd_Click);
            UIExtension.AddClick(this.btnAirborneSupplyBack, this.btnAirborneSupplyBack_Click);
            
            SDKExtension.BindFunctionBtn(SDKOpenFunction.AdsVideo, this.btnAirborneSupplyAd);

            this.rewardItems = this.GetArg<List<RewardItemData>>(0);
            this.playFuncType = this.GetArg<PlayFunc>(1);
            // Argument 2 is read only when more than two arguments were passed.
            this.openAdCallBack = _args.Length > 2 ? this.GetArg<Action>(2) : null;

            // Last() takes the final dictionary entry in enumeration order. If its count is 8, a
            // list of 12 items uses the fixed fallback of 10 rows by 10 items, while a list of 5
            // uses dicRewardStyle[5]. For this reason, every count up to that last one needs its
            // own key.
            if (this.rewardItems.Count > ConfigMgr.Instance.dicRewardStyle.Last().Value.count)
            {
                RewardStyleConfig = new RewardStyleConfig();
                RewardStyleConfig.colSize = 10;
                RewardStyleConfig.rowSize = 10;
                RewardStyleConfig.contentRow = 10;
                RewardStyleConfig.fontSize = 20;
                RewardStyleConfig.itemScale = 0.5f;
                RewardStyleConfig.rewardItemsRow = 10;
                contentRow = RewardStyleConfig.contentRow;
                rewardItemsRow = RewardStyleConfig.rewardItemsRow;
                // Vertical spacing between rows comes from the style's rowSize.
                this.objAirborneSupply.GetComponent<GridLayoutGroup>().spacing = new Vector2(0, RewardStyleConfig.rowSize);
            }
            else
            {
                RewardStyleConfig =  ConfigMgr.Instance.dicRewardStyle[rewardItems.Count];
                contentRow = RewardStyleConfig.contentRow;
                rewardItemsRow = RewardStyleConfig.rewardItemsRow;
                this.objAirborneSupply.GetComponent<GridLayoutGroup>().spacing = new Vector2(0, RewardStyleConfig.rowSize);
            }

            Init();

        }
        
        async  void Init()
        {
            
            // With a callback only the ad button is shown; without one, only the plain claim
            // button.
            if (this.openAdCallBack != null)
            {
                this.btnAirborneSupply.gameObject.SetActive(false);
                this.btnAirborneSupplyAd.gameObject.SetActive(true);
            }
            else
            {
                this.btnAirborneSupply.gameObject.SetActive(true);
                this.btnAirborneSupplyAd.gameObject.SetActive(false);
            }
            DBTSDKManager.Instance.CheckVideoIsReady();

            this.Items = new List<RewardItem>();

            // The null guard covers only the for loop that follows.
            if (this.rewardItems != null)

                for (int i = 0; i < rewardItemsRow; i++)
                {
                    var row = GameObject.Instantiate(this.objAirborneSupplyRow.gameObject,this.objAirborneSupply.transform);
                    row.transform.SetParent(this.objAirborneSupply.transform);
                    // Every row's cells take the template item's size; the row spacing uses
                    // rowSize for x and colSize for y.
                    row.GetComponent<GridLayoutGroup>().cellSize = this.RewardItem.GetComponent<RectTransform>().sizeDelta;
                    row.GetComponent<GridLayoutGroup>().spacing = new Vector2(RewardStyleConfig.rowSize,RewardStyleConfig.colSize);

                    for (int j = 0; j < contentRow; j++)
                    {
                        // Ends a row once the items run out. With 6 items and contentRow 4, row 0
                        // places 4 items, and row 1 places j = 0 and 1, then breaks at j = 2
                        // because 6 − 4 = 2. Any further rows are still created, but left empty.
                        if (j >= rewardItems.Count - i*contentRow)
                        {
                            // 瞬时创建会卡死
                            break;
                        }

                        // Items appear one per 0.1 s rather than all at once. The disposed check
                        // must follow the await, because the popup may have closed during the
                        // wait.
                        await waitForSeconds;
                        if(isDisposed)
                            return;
                        
                        var item = new RewardItem();
                        item.Instantiate(this.RewardItem, row.transform);
                        item.SetPlayFuncType(this.playFuncType);
                        // Row-major index: row i, column j maps to item j + i·contentRow. At most
                        // rewardItemsRow × contentRow items are shown.
                        item.SetData(rewardItems[j + i*contentRow]);
                        item.SetRewardStyle(RewardStyleConfig);
                        this.Items.Add(item);
                    }
                }

            // Reached only if Init was not cut short by Dispose.
            SetPlayFunReport();

            
        }

        void SetPlayFunReport()
        {
            // Plane always reports. PlaneAD_A and PlaneAD_B report only when a video is ready. Any
            // other value reports nothing.
            switch (this.playFuncType)
            {
                case PlayFunc.Plane:
                    ReportManager.ReportEvent("Day0_Supply_Show_AdDis");
                    CLog.Log("上报:广告领取时,无法获得广告");
                    break;
                case PlayFunc.PlaneAD_A:
                    if (SDKExtension.IsOpen(SDKOpenFunction.VideoIsReady))
                    {
                        ReportManager.ReportEvent("Day0_Supply_Show_Ad");
                        CLog.Log("上报:打开空降补给弹窗时，若可获取广告、且有视频按钮 ");
                    }
                    break;
                case PlayFunc.PlaneAD_B:
                    if (SDKExtension.IsOpen(SDKOpenFunction.VideoIsReady))
                    {
                        ReportManager.ReportEvent("Day0_Supply_Show_AdNon");
                        CLog.Log("上报:打开空降补给弹窗时，若可获取广告、但是无视频按钮");
                    }

                    break;
                default:
                    break;
            }

        }

        void SetRewardReport()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].SetRewardReport();
            }
        }


        public override void Refresh()
        {

        }

        /// <summary>
        /// Obsolete with error set to true, so any call to this method fails to compile.
        /// </summary>
        [Obsolete("在哪里传过来的 再哪保存", true)]
        public void SaveReward()
        {
            foreach (var item in rewardItems)
            {
                ControlBase<ItemsControl>.I.AddItem(item.itemId, item.itemCount);
            }

        }


        /// <summary>
        /// The top bar listens for these three names and rereads its money, stock and diamond
        /// texts.
        /// </summary>
        public void RefreshReward()
        {
            MsgDispatcher.SendMessageGetKey("RefreshMoney");
            MsgDispatcher.SendMessageGetKey("RefreshMarkeyValue");
            MsgDispatcher.SendMessageGetKey("RefreshStone");
        }

        /// <summary>
        /// Claim order: report the items, send "Travel_RefreshReward", refresh the top bar, then
        /// close.
        /// </summary>
        private void btnAirborneSupply_Click()
        {
            SetRewardReport();
            MsgDispatcher.SendMessage("Travel_RefreshReward");
            RefreshReward();
            this.CloseSelf();
        }

        private void btnAirborneSupplyAd_Click()
        {
            // With no video ready, the click does nothing.
            if (SDKExtension.IsOpen(SDKOpenFunction.VideoIsReady))
            {
                AdsManager.Instance.ShowVide(VideFlag.Flag1, this.VideoCallBack);
            }
        }

        void VideoCallBack(string str, bool isOver)
        {
            if (isOver)
            {
                ReportManager.ReportEvent("Day0_Supply_Click");
                CLog.Log("上报:点击空降补给弹窗的广告并正常播放时");
                // The caller's callback runs before the reward messages go out.
                this.openAdCallBack?.Invoke();
                SetRewardReport();
                MsgDispatcher.SendMessage("Travel_RefreshReward");
                RefreshReward();
                
                this.CloseSelf();
            }
        }



        private void btnAirborneSupplyBack_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2005);
            // Without a callback, backing out grants the same messages as the plain claim. With a
            // callback, it only closes, so ad-gated rewards need a finished video.
            if (this.openAdCallBack == null)
            {
                SetRewardReport();
                MsgDispatcher.SendMessage("Travel_RefreshReward");
                RefreshReward();
            }

            this.CloseSelf();
        }

        public override void Dispose()
        {
            this.Items.Clear();
            this.rewardItems.Clear();
            // Once this is set, any pending Init stops after its current wait.
            this.isDisposed = true;
            this.openAdCallBack = null;
        }

    }
}
