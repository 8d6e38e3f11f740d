/*
 * Lists the car types of one stall and builds one CarTypeItem widget for each. SetData loads the
 * stall's car type dictionary, and Awake builds the widgets from it, so SetData must be called
 * before Awake runs. Only the first widget whose config belongs to stall 1 or 2 gets the guide id.
 * Every other widget has its guide arrow target id set to −1. The back button plays a sound and
 * closes the window.
 */
using System.Collections.Generic;
using GameFramework;
using Proj_CarFactory.CarType;
using UnityEngine;

namespace Proj_CarFactory.UI.MainMenu
{
    public partial class SelectAutoTypeUI : BaseUI
    {
        private Dictionary<int, CarTypeItemData> carTypeDic;
        /// <summary>
        /// Keyed by carId. Dictionary.Add throws if two entries share a carId.
        /// </summary>
        private Dictionary<int, CarTypeItem> widgetDic;

        public SelectAutoTypeUI() : base()
        {
            this.UINode = EUINode.UIWindow;
            this.OpenAnim = EUIAnim.None;
            this.CloseAnim = EUIAnim.None;
        }

        protected override void Awake()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2001);
            UIExtension.AddClick(this.btnSelectAutoTypeBack, this.btnSelectAutoTypeBack_Click);



            widgetDic = new Dictionary<int, CarTypeItem>();
            InitWidget();
        }

        void InitWidget()
        {
            bool isFirst = true;
            // Widgets are built in the dictionary's enumeration order, and that order decides
            // which one counts as first.
            foreach (var item in this.carTypeDic.Values)
            {
                var widget = new CarTypeItem();
                widget.Instantiate(this.CarTypeItem, contentCarTypes.gameObject.transform);
                widget.SetActive(true);
                widget.SetData(item);

                var config = ControlBase<CarTypeControl>.I.GetCarTypeConfigById(item.carId);

                // An earlier item from another stall does not use up isFirst. If the configs run
                // stall 3, stall 1, stall 2, the second widget gets the guide id.
                if (isFirst && (config.stallId == 1 || config.stallId == 2))
                {
                    widget.SetGuideId();
                    isFirst = false;
                }
                else
                {
                    // All other widgets have their guide arrow target id set to −1.
                    widget.gameObject.GetComponent<Proj_CarFactory.Guide.GuideArrowTargetUI>().id = -1;
                }
                this.widgetDic.Add(item.carId,widget);
            }
        }

        /// <summary>
        /// Only stores the dictionary; the widgets are built later, in Awake.
        /// </summary>
        public void SetData(int stallId)
        {
            this.carTypeDic = DataManagerPool.Instance.GetModel<CarTypeManager>().GetCarTypeDicByStallId(stallId);

        }



        public override void Refresh()
        {

        }

        private void btnSelectAutoTypeBack_Click()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2005);
            this.CloseSelf();
        }

        public override void Dispose()
        {

        }


    }
}
