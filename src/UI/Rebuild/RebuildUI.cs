/*
 * A window that shows the rebuild target map with its preview image, name, rate text and three
 * requirement rows. When the current map is not the last, it shows the next map, and
 * MapControl.CheckReBuild decides whether the rebuild button is enabled. On the last map it shows
 * the current map, disables the button and puts every row in the finished style. The look button
 * opens MapPreviewUI with the same MapData.
 */
using System.Collections.Generic;
using System.Numerics;
using GameFramework;
using Proj_CarFactory.Map;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.Rebuild
{
    public class RebuildUI : BaseUI
    {
        private const string langCongra = "CF.Public.Congratulation";
        private const string langTitle = "CF.Removal.Over";
        private MapData data;
        private List<RebuildFactorItem> listItem;
        
        private Image imgMineMap;
        private Text txtMapTitle;
        private Text txtRotaText;
        private Button btnLookMineMap;
        private Button btnReBuild;
        private GameObject objRebuildFactorParent;
        private GameObject RebuildFactorItem;
        private Button btnClose;
        string[] titleArray = { "Rebuild.Factor1Name", "Rebuild.Factor2Name", "Rebuild.Factor3Name" };
        
        public RebuildUI()
        {
            UINode = EUINode.UIWindow;
            OpenAnim = EUIAnim.None;
            CloseAnim = EUIAnim.None;
        }
        
        protected override void Awake()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, new []{2001});
            data = GetArg<MapData>(0);
            btnLookMineMap.AddClick(btnLookMineMap_Click);
            btnReBuild.AddClick(btnReBuild_Click);
            btnClose.AddClick(() => CloseSelf());
        }
        
        public override void Refresh()
        {
            // The list is only created here, so Dispose has to tolerate it being null if Refresh
            // never ran.
            listItem = new List<RebuildFactorItem>();
            if(!DataManagerPool.Instance.GetModel<MapManager>().IsLastMap())
            {
                imgMineMap.SetTexturesSprite(data.NextMineMap,false);
                txtMapTitle.text = data.NextMapName;
                txtRotaText.text = GameFrameEntry.GetModule<LangModule>().GetFormat("Rebuild.mapRateTips",data.NextRate * 100);
                SetButtonEnable(ControlBase<MapControl>.I.CheckReBuild());
                // The loop index selects both the title key and the requirement kind in
                // RebuildFactorItem: 0 for car shows, 1 for gold and 2 for stock.
                for (int i = 0; i < 3; i++)
                {
                    RebuildFactorItem item = new RebuildFactorItem();
                    // The field RebuildFactorItem, a GameObject template, shares its name with the
                    // item class. In the declaration the name means the class, while this argument
                    // means the field.
                    item.Instantiate(RebuildFactorItem, objRebuildFactorParent.transform);
                    item.SetData(i, titleArray[i]);
                    item.Refresh();
                    listItem.Add(item);
                }
            }
            else
            {
                txtMapTitle.text = data.MapName;
                txtRotaText.text = GameFrameEntry.GetModule<LangModule>().GetFormat("Rebuild.mapRateTips",data.rate * 100);
                imgMineMap.SetTexturesSprite(data.mineMap,false);
                // On the last map the button is disabled and greyed directly, without consulting
                // CheckReBuild.
                btnReBuild.interactable = false;
                btnReBuild.SetGray(true) ;
                for (int i = 0; i < 3; i++)
                {
                    RebuildFactorItem item = new RebuildFactorItem();
                    item.Instantiate(RebuildFactorItem, objRebuildFactorParent.transform);
                    item.SetData(i, titleArray[i]);
                    item.SetOverStyle();
                    listItem.Add(item);
                }
            }
        }

        private void SetButtonEnable(bool enable)
        {
            btnReBuild.interactable = enable;
            // Greying is the inverse of interactable, so an enabled button is never grey.
            btnReBuild.gameObject.SetGray(!enable) ;
        }

        private void btnLookMineMap_Click()
        {
            GameFrameEntry.GetModule<UIModule>().Show<MapPreviewUI>(data);
        }
        
        private void btnReBuild_Click()
        {
            ControlBase<MapControl>.I.Rebuild();
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, new []{2011});
        }

        public override void Dispose()
        {
            // Disposes the row items built in Refresh and then empties the list.
            listItem?.Dispose();
            listItem?.Clear();
            data = null;
        }
        
        protected override void InitializeComponent()
        {
            imgMineMap = Get<Image>("imgMineMap");
            txtMapTitle = Get<Text>("txtMapTitle");
            txtRotaText = Get<Text>("txtRotaText");
            btnLookMineMap = Get<Button>("btnLookMineMap");
            btnReBuild = Get<Button>("btnReBuild");
            objRebuildFactorParent = Get("objRebuildFactorParent");
            RebuildFactorItem = Get("RebuildFactorItem");
            btnClose = Get<Button>("btnClose");
        }
    }
}
