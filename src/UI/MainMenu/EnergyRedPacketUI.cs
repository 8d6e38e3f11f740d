/*
 * Shows a window of energy red packets, with one item per packet count of the TravelManager, each
 * cloned from a template under objERPGroup. Each item's state comes from how many packets the
 * saved travel data counts as opened: earlier ones are taken, the next one can be taken and later
 * ones are locked. When an item's onClick fires, energy is added, the travel window is told to
 * redraw its energy bar through "Travel_ChangeEnergyUI", and the next item is unlocked. Analytics
 * events are reported when the window opens and on each click.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameFramework;
using Proj_CarFactory;
using Proj_CarFactory.Travel;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.MainMenu
{
    public class EnergyRedPacketUI : BaseUI
    {
        private TravelManager travelMag;
        private List<EnergyRedPacketItem> ERPItems;
        int redPacketNum;

        #region Variable
        /// <summary>
        /// 全球旅行奖池的区域
        /// </summary>
        private GameObject objERPArea;
        /// <summary>
        /// 全球旅行奖池的选项的容器
        /// </summary>
        private GameObject objERPGroup;
        /// <summary>
        /// Template object cloned per item. It shares the item type's name, so in Init the new
        /// expression names the type while the Instantiate argument names this field.
        /// </summary>
        private GameObject EnergyRedPacketItem;
        /// <summary>
        /// 返回主页面按钮
        /// </summary>
        private Button btnERPBack;

        #endregion

        public EnergyRedPacketUI()
        {
            UINode = EUINode.UIWindow;
            OpenAnim = EUIAnim.None;
            CloseAnim = EUIAnim.None;
        }

        protected override void Awake()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, (int)ENUM_SoundEffect.Open);
            btnERPBack.AddClick(btnERPBack_Click);
            travelMag = DataManagerPool.Instance.GetModel<TravelManager>();
            Init();
        }

        void Init()
        {
            ERPItems = new List<EnergyRedPacketItem>();
            // Local count of opened packets. ClickERPItem advances it without reading the saved
            // data again, and it decides which item is unlocked next.
            redPacketNum = travelMag.GetTravelData().redNum;

            for (int i = 0; i < travelMag.redPacketCount; i++)
            {
            EnergyRedPacketItem item = new EnergyRedPacketItem();
            item.Instantiate(EnergyRedPacketItem, objERPGroup.transform);
            item.onClick += ClickERPItem;
                // For example, with 2 opened and 5 packets, items 0 and 1 are HadGet, item 2 is
                // CanGet, and items 3 and 4 are DisGet.
                if (i < redPacketNum)
                {
                    item.SetData(i, RedPacketState.HadGet);
                }
                else
                if (i == redPacketNum)
                {
                    item.SetData(i, RedPacketState.CanGet);
                }
                else
                {
                    item.SetData(i, RedPacketState.DisGet);

                }
            ERPItems.Add(item);
            }
            SerReport();
        }

        void SerReport()
        {
            // Picks one of three events: all packets already opened, a video ready with the opened
            // count in the event name, or no video available.
            if (redPacketNum == travelMag.redPacketCount)
            {
                ReportManager.ReportEvent("Day0_Travel_Show_AdNon");
                CLog.Log("上报:打开红包弹窗时，若所有红包已打开");
            }
            else
             if (SDKExtension.IsOpen(DBTSDK.SDKOpenFunction.VideoIsReady))
            {
                ReportManager.ReportEvent($"Day0_Travel_Show_Red{redPacketNum}");
                CLog.Log($"上报:打开红包弹窗时，若可获取广告，且当前已打开红包数量为{redPacketNum}");
            }
            else
            {
                ReportManager.ReportEvent("Day0_Travel_Show_AdDis");
                CLog.Log($"上报:打开红包弹窗时，若无法获取广告");
            }
        }

        public void ClickERPItem(int id)
        {
            travelMag.AddPower();
            MsgDispatcher.SendMessageGetKey("Travel_ChangeEnergyUI");

            // Counts the clicked packet as opened: with 2 opened before, the count becomes 3, item
            // 3 is unlocked and the event name ends in Red2. On the last packet, no item is left
            // to unlock.
            redPacketNum++;
            if (redPacketNum < travelMag.redPacketCount)
            {
                ERPItems[redPacketNum].EnergyRedPacketItem_Get();
            }
            ReportManager.ReportEvent("Day0_Travel_Click_Red" + (redPacketNum - 1));
            CLog.Log($"上报:点击红包弹窗的第{redPacketNum - 1}个红包的视频按钮并正常播放时");
        }


        public override void Refresh()
        {
        }

        #region Button Event

        /// <summary>
        /// 返回按钮的点击事件
        /// </summary>
        private void btnERPBack_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, (int)ENUM_SoundEffect.Close);
            CloseSelf();
        }

        #endregion

        public override void Dispose()
        {
            ERPItems.Clear();
        }

        #region UGUI_AUTO PLEASE DO NOT DELETE

        protected override void InitializeComponent()
        {
            objERPArea = Get("objERPArea");
            objERPGroup = Get("objERPGroup");
            EnergyRedPacketItem = Get("EnergyRedPacketItem");
            btnERPBack = Get<Button>("btnERPBack");
        }
        #endregion
    }
}
