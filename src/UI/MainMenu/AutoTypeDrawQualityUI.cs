/*
 * Shows one car type's details and quality progression in a main-menu window. Awake plays an
 * opening sound, wires the back button and reads the language keys from two text fields. It then
 * calls InitWidget, which reads the car item passed as the window argument. InitWidget fills the
 * text fields from the car config, sets the icons and a chip-progress slider, and spawns one row
 * per configured quality. InitializeComponent binds the widget fields by name, and Awake depends
 * on those fields being bound.
 */
using GameFramework;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.UI.MainMenu
{
    public class AutoTypeDrawQualityUI : BaseUI
    {
        //Data
        private Proj_CarFactory.CarType.CarTypeItemData data = default;
        private CarTypeConfig config;
        private UILangText getWay, des;
        /// <summary>
        /// Shown quality level; a data value of -1 is displayed as 1.
        /// </summary>
        private int qualityId = 1;
        private const string qualityIconPath = "bgATDItem_";

        #region UI脚本

        private GameObject objATDQArea;               //objATDQArea
        private Image objATDItemTypeIcon;       //objATDItemTypeIcon
        private Slider sliderobjATDItem;        //sliderobjATDItem
        private Text textAutoName;              //textAutoName
        private Text textAutoGetType;           //textAutoGetType
        private Text textAutoDescribe;          //textAutoDescribe
        private CanvasRenderer scvATDQInfo;           //scvATDQInfo
        private GameObject contentQualityArea;        //contentQualityArea
        private GameObject AutoQualityItem;           //AutoQualityItem
        private Button btnATDQBack;             //btnATDQBack
        private Image objATDItem;               //objATDItem

        #endregion


        public AutoTypeDrawQualityUI()
        {
            //指定当前界面挂在哪个节点
            UINode = EUINode.UIWindow;
            //入场动画
            OpenAnim = EUIAnim.None;
            CloseAnim = EUIAnim.None;
        }

        protected override void Awake()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2001);
            btnATDQBack.AddClick(btnATDQBack_Click);
            // The keys are taken from the labels so GetFormat can insert the config values into
            // the localized templates.
            getWay = textAutoGetType.GetComponent<UILangText>();
            des = textAutoDescribe.GetComponent<UILangText>();
            InitWidget();
        }

        private void InitWidget()
        {
            data = GetArg<Proj_CarFactory.CarType.CarTypeItemData>();
            config = ConfigMgr.Instance.dicCarType[data.carId];
            textAutoName.text = config.name.Value;
            qualityId = data.qualityId == -1 ? 1 : data.qualityId;
            textAutoGetType.text = GameFrameEntry.GetModule<LangModule>().GetFormat(getWay.Key, config.gainWay.Value);
            textAutoDescribe.text = GameFrameEntry.GetModule<LangModule>().GetFormat(des.Key, config.des.Value);
            string iconName = DataManagerPool.Instance.GetModel<Proj_CarFactory.CarType.CarTypeManager>().GetSpriteIcon(data.carId);
            // The atlas name is the icon name's first character, read as a number, plus "CarIcon":
            // icon "3abc" uses atlas "3CarIcon". A non-digit first character makes ToInt32 throw.
            objATDItemTypeIcon.SetSprite(iconName, System.Convert.ToInt32(iconName[0].ToString()) + "CarIcon", false);
            // Below quality 1, including -1, progress is chips held over quality 1's chip count: 5
            // chips against 10 gives 0.5.
            if (data.qualityId < 1)
            {
                objATDItem.SetSprite(qualityIconPath + qualityId.ToString(), "PublickBK", false);
                sliderobjATDItem.value = (float)data.chipList.Count / ConfigMgr.Instance.dicQuality[qualityId].chip;
            }
            else if (data.qualityId < ConfigMgr.Instance.dicQuality.Last().Value.id)
            {
                // Before the last quality in dicQuality order, progress is measured against the
                // next quality's chip count.
                objATDItem.SetSprite(qualityIconPath + qualityId.ToString(), "PublickBK", false);
                sliderobjATDItem.value = (float)data.chipList.Count / ConfigMgr.Instance.dicQuality[qualityId + 1].chip;
            }
            else
            {
                objATDItem.SetSprite(qualityIconPath + qualityId.ToString(), "PublickBK", false);
                // At or past the last quality there is no next level, so the slider is empty.
                sliderobjATDItem.value = 0;
            }
            foreach (var item in ConfigMgr.Instance.dicQuality.Values)
            {
                // Each row is a copy of the AutoQualityItem template placed under
                // contentQualityArea.
                AutoQualityItem autoQualityItem = new AutoQualityItem();
                autoQualityItem.Instantiate(AutoQualityItem, contentQualityArea.transform);
                autoQualityItem.SetData(item.id, data);
                autoQualityItem.Refresh();
            }

        }

        public override void Refresh()
        {
        }

        private void btnATDQBack_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2005);
            CloseSelf();
        }

        public override void Dispose()
        {


        }

        /// <summary>
        /// Awake and InitWidget use these fields, so they must be bound before Awake runs.
        /// </summary>
        protected override void InitializeComponent()
        {

            objATDQArea = Get("objATDQArea");
            objATDItemTypeIcon = Get<Image>("objATDItemTypeIcon");
            sliderobjATDItem = Get<Slider>("sliderobjATDItem");
            textAutoName = Get<Text>("textAutoName");
            textAutoGetType = Get<Text>("textAutoGetType");
            textAutoDescribe = Get<Text>("textAutoDescribe");
            scvATDQInfo = Get<CanvasRenderer>("scvATDQInfo");
            contentQualityArea = Get("contentQualityArea");
            AutoQualityItem = Get("AutoQualityItem");
            btnATDQBack = Get<Button>("btnATDQBack");
            objATDItem = Get<Image>("objATDItem");

        }
    }
}
