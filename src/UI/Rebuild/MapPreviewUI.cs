/*
 * A tip-layer popup that shows a map preview image, map name and rate text from the MapData passed
 * as its first argument. While the current map is not the last one, it shows the next map's
 * fields. On the last map it shows the current map's own fields. The close button and the
 * background both play the same sound and close the popup.
 */
using GameFramework;
using Proj_CarFactory.Map;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.Rebuild
{
    /// <summary>
    /// 预览道具
    /// </summary>
    public class MapPreviewUI : BaseUI
    {
        private const string langCongra = "CF.Public.Congratulation";
        private const string langTitle = "CF.Removal.Over";
        private MapData data;
        
        private Image imgPreview;
        private Text txtMapTitle;
        private Text txtRotaText;
        private Button btnClose;
        private Button btnBg;

        public MapPreviewUI()
        {
            UINode = EUINode.UITip;
            OpenAnim = EUIAnim.ScaleIn;
            CloseAnim = EUIAnim.ScaleOut;
        }
        
        protected override void Awake()
        {
            btnClose.AddClick(btnClose_Click);
            btnBg.AddClick(btnBg_Click);
            // Refresh reads data unconditionally, so the caller must pass a MapData at argument 0.
            data = GetArg<MapData>(0);
        }

        public override void Refresh()
        {
            if(!DataManagerPool.Instance.GetModel<MapManager>().IsLastMap())
            {
                imgPreview.SetTexturesSprite(data.NextPreviewMap, false);
                txtMapTitle.text = data.NextMapName;
                // The rate is scaled to a percentage before formatting: a NextRate of 0.3 is
                // passed as 30.
                txtRotaText.text = GameFrameEntry.GetModule<LangModule>().GetFormat("Rebuild.mapRateTips", data.NextRate * 100);
            }
            else
            {
                imgPreview.SetTexturesSprite(data.previewMap,false);
                txtMapTitle.text = data.MapName;
                txtRotaText.text = GameFrameEntry.GetModule<LangModule>().GetFormat("Rebuild.mapRateTips", data.rate * 100);
            }
        }

        private void btnClose_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, new []{2005});
            CloseSelf();
        }
        private void btnBg_Click()
        {
            // A tap on the background closes the popup just as the close button does.
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, new []{2005});
            CloseSelf();
        }

        public override void Dispose()
        {
            
        }

        protected override void InitializeComponent()
        {
            imgPreview = Get<Image>("imgPreview");
            txtMapTitle = Get<Text>("txtMapTitle");
            txtRotaText = Get<Text>("txtRotaText");
            btnClose = Get<Button>("btnClose");
            btnBg = Get<Button>("btnBg");
        }
        
    }
}
