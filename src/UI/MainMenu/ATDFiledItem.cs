/*
 * Renders one car's chip-collection card with its icon, name, quality badge, progress slider and a
 * square grid of chip cells. SetData stores the car data and the manager that Refresh reads, so it
 * has to run first. Refresh picks one of three layouts from the raw quality id: a cover grid for
 * quality below 1, a next-quality picture assembled from collected chips for middle qualities, or
 * no grid at the top quality. Divider lines are then laid over the grid whenever any chip is
 * collected.
 */
using GameFramework;
using Proj_CarFactory.CarType;
using Proj_CarFactory.Stall;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// UI自动生成  禁止手动修改
/// </summary>
namespace Proj_CarFactory.UI.MainMenu
{
    public class ATDFiledItem : BaseItem
    {
        public Action<ATDFiledItem> onClick;
        private CarTypeItemData Data;
        private CarTypeManager carTypeMgr;
        /// <summary>
        /// Quality used for config lookups and sprite names; a raw -1 becomes 1, so a car with no
        /// quality reads quality 1 config.
        /// </summary>
        private int qualityId;
        private const string iconPath = "iconATDQ_";
        private const string qualityIconPath = "bgATDItem_";
        protected override void Awake()
        {
            gameObject.AddClick(self_Click);
        }

        public void SetData(CarTypeItemData data)
        {
            Data = data;
            qualityId = Data.qualityId == -1 ? 1 : Data.qualityId;
            carTypeMgr = DataManagerPool.Instance.GetModel<CarTypeManager>();
        }

        public override async void Refresh()
        {
            string spriteName = carTypeMgr.GetSpriteIcon(Data.carId);
            // The atlas name is the sprite name's first character parsed as a digit plus
            // "CarIcon", so sprite "3abc" loads from atlas "3CarIcon"; a non-digit first character
            // makes Convert.ToInt32 throw.
            imgAutoBg.SetSprite(spriteName, Convert.ToInt32(spriteName[0].ToString()) + "CarIcon");
            textCarName.text = carTypeMgr.GetCarTypeConfigById(Data.carId).name.Value;
            StallState unlockType = DataManagerPool.Instance.GetModel<StallManager>().GetStallState(ConfigMgr.Instance.dicCarType[Data.carId].stallId);
            imgNowQuality.SetSprite(qualityIconPath + qualityId, "PublickBK");
            // Both stay 0 in the top-quality branch, so the divider loops below create no lines
            // there.
            int rawCount = 0, width = 0;
            // Tests the raw id, so both -1 and 0 land here, while the lookups use qualityId (1 for
            // -1).
            if (Data.qualityId < 1)
            {
                objATDFiledClock.gameObject.SetActive(true);
                objATDFiledInfo.gameObject.SetActive(false);
                imgAutoQualityIcon.SetSprite(iconPath + ConfigMgr.Instance.dicQuality[this.qualityId].id, "PublickIcon");
                // Fraction of this quality's chips already collected: 3 chips out of a chip count
                // of 9 gives 0.333.
                sliderATDFiled.value = Data.chipList.Count / (float)ConfigMgr.Instance.dicQuality[this.qualityId].chip;
                // Side of the square grid: Math.Sqrt(9) is 3, and Convert.ToInt32 rounds to the
                // nearest whole number; with a 300-wide background, width below becomes 100.
                rawCount = Convert.ToInt32(Math.Sqrt(ConfigMgr.Instance.dicQuality[this.qualityId].chip));
                width = (int)imgATDFiledBg.GetComponent<RectTransform>().sizeDelta.x / rawCount;
                objATDFiledClock.cellSize = new Vector2(width, width);
                // Cells from an earlier Refresh are destroyed first, so each call shows one set.
                ClearGrid(objATDFiledClock.transform, imgATDFiledClockPart.transform);
                for (int i = 0; i < ConfigMgr.Instance.dicQuality[this.qualityId].chip; i++)
                {
                    Image item = Instantiate(imgATDFiledClockPart, objATDFiledClock.transform);
                    item.gameObject.SetActive(true);
                    if (Data.chipList.Contains(i))
                    {
                        // A collected chip's cell turns transparent, uncovering what lies under
                        // the grid, while uncollected cells stay white.
                        item.color = Color.clear;
                        continue;
                    }
                    item.color = Color.white;
                }
            }
            else if (Data.qualityId < ConfigMgr.Instance.dicQuality.Last().Value.id)
            {
                objATDFiledClock.gameObject.SetActive(false);
                objATDFiledInfo.gameObject.SetActive(true);
                imgAutoQualityIcon.SetSprite(iconPath + ConfigMgr.Instance.dicQuality[this.qualityId].id, "PublickIcon");
                // Progress and grid size come from the next quality (qualityId + 1), the one these
                // chips build toward.
                sliderATDFiled.value = Data.chipList.Count / (float)ConfigMgr.Instance.dicQuality[this.qualityId + 1].chip;
                rawCount = Convert.ToInt32(Math.Sqrt(ConfigMgr.Instance.dicQuality[this.qualityId + 1].chip));
                width = (int)imgATDFiledBg.GetComponent<RectTransform>().sizeDelta.x / rawCount;
                float UVExcursion = 1f / rawCount;
                Vector2 UVExcursionPos = new Vector2(UVExcursion, UVExcursion);
                objATDFiledInfo.cellSize = new Vector2(width, width);
                // Refresh is async void, so its caller returns at this await; the grid and divider
                // lines below are built only after the texture finishes loading.
                imgATDFiledPart.texture = await LoadHelper.LoadTexture2DForAtlas("PublickBK",qualityIconPath + (this.qualityId+1));
                ClearGrid(objATDFiledInfo.transform, imgATDFiledPart.transform);
                for (int i = 0; i < ConfigMgr.Instance.dicQuality[this.qualityId + 1].chip; i++)
                {
                    RawImage item = Instantiate(imgATDFiledPart, objATDFiledInfo.transform);
                    item.gameObject.SetActive(true);
                    // Cell i takes column i % rawCount and row i / rawCount of the texture: with
                    // rawCount 3, i = 5 gets uv origin (2/3, 1/3) and size (1/3, 1/3).
                    item.uvRect = new Rect(new Vector2((i % rawCount) * UVExcursion, (i / rawCount) * UVExcursion), UVExcursionPos);
                    if (Data.chipList.Contains(i))
                    {
                        // Here collected chips are the visible pieces of the picture and missing
                        // ones are transparent, the reverse of the first branch.
                        item.color = Color.white;
                        continue;
                    }
                    item.color = Color.clear;
                }
            }
            else
            {
                objATDFiledClock.gameObject.SetActive(false);
                objATDFiledInfo.gameObject.SetActive(false);
                imgAutoQualityIcon.SetSprite(iconPath + ConfigMgr.Instance.dicQuality[this.qualityId].id, "PublickIcon");
                sliderATDFiled.value = 0;
            }

            if (Data.chipList.Count != 0)
            {
                objRow.gameObject.SetActive(true);
                objCol.gameObject.SetActive(true);
                // Subtracting the line's height from width puts each line on a cell edge: width
                // 100 and a 4-high line give padding and spacing of 96, so lines sit at 96–100 and
                // 196–200.
                objRow.padding = new RectOffset(0, 0, width - (int)imgRowLine.GetComponent<RectTransform>().sizeDelta.y, 0);
                objRow.spacing = new Vector2(0, width - (int)imgRowLine.GetComponent<RectTransform>().sizeDelta.y);
                ClearGrid(objRow.transform, imgRowLine.transform);
                // A grid with rawCount cells per side needs rawCount - 1 inner lines.
                for (int i = 0; i < rawCount - 1; i++)
                {
                    Image item = Instantiate(imgRowLine, objRow.transform);
                    item.gameObject.SetActive(true);
                }
                objCol.padding = new RectOffset(width - (int)imgColLine.GetComponent<RectTransform>().sizeDelta.x, 0, 0, 0);
                objCol.spacing = new Vector2(width - (int)imgColLine.GetComponent<RectTransform>().sizeDelta.x, 0);
                ClearGrid(objCol.transform, imgColLine.transform);
                for (int i = 0; i < rawCount - 1; i++)
                {
                    Image item = Instantiate(imgColLine, objCol.transform);
                    item.gameObject.SetActive(true);
                }
            }
            else
            {
                objRow.gameObject.SetActive(false);
                objCol.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Destroys the copies an earlier Refresh added under grid, keeping its hidden template.
        /// </summary>
        private void ClearGrid(Transform grid, Transform template)
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount does not shrink
            // while this loop runs.
            for (int i = grid.childCount - 1; i >= 0; i--)
            {
                if (grid.GetChild(i) != template)
                {
                    GameObject.Destroy(grid.GetChild(i).gameObject);
                }
            }
        }

        private void self_Click()
        {
            // The quality panel is shown before onClick is invoked, so listeners run after it
            // opens.
            GameFrameEntry.GetModule<UIModule>().Show<AutoTypeDrawQualityUI>(Data);
            onClick?.Invoke(this);
        }

        public override void Dispose()
        {
            onClick = null;
        }

        #region 自动生成

        protected override void InitializeComponent()
        {
            imgATDFiledBg = Get("imgATDFiledBg");
            imgAutoBg = Get<Image>("imgAutoBg");
            objATDFiledInfo = Get<GridLayoutGroup>("objATDFiledInfo");
            imgATDFiledPart = Get<RawImage>("imgATDFiledPart");
            imgAutoQualityIcon = Get<Image>("imgAutoQualityIcon");
            sliderATDFiled = Get<Slider>("sliderATDFiled");
            objATDFiledClock = Get<GridLayoutGroup>("objATDFiledClock");
            imgATDFiledClockPart = Get<Image>("imgATDFiledClockPart");
            textCarName = Get<Text>("textCarName");
            imgNowQuality = Get<Image>("imgNowQuality");
            objRow = Get<GridLayoutGroup>("objRow");
            imgRowLine = Get<Image>("imgRowLine");
            objCol = Get<GridLayoutGroup>("objCol");
            imgColLine = Get<Image>("imgColLine");
        }

        private GameObject imgATDFiledBg;
        private Image imgAutoBg;
        private GridLayoutGroup objATDFiledInfo;
        private RawImage imgATDFiledPart;
        private Image imgAutoQualityIcon;
        private Slider sliderATDFiled;
        private GridLayoutGroup objATDFiledClock;
        private Image imgATDFiledClockPart;
        private Text textCarName;
        private Image imgNowQuality;
        private GridLayoutGroup objRow;
        private Image imgRowLine;
        private GridLayoutGroup objCol;
        private Image imgColLine;

        protected override void InitializeSkin()
        {
        }

        #endregion 自动生成
    }
}
