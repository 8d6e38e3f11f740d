/*
 * Data model for the plane. On init it reads the timing values and the reward-pool percentage from
 * the setting config. SetT rolls the Ready wait T, and the class keeps one pending PlaneData until
 * GetReward grants it. OnSave and OnRelease do nothing.
 */
using DBTSDK;
using GameFramework;
using LitJson;
using Proj_CarFactory.Items;
using Proj_CarFactory.UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.Plane
{
    [ModelRegister("Proj_CarFactory")]
    public class PlaneManager : DataManagerBase
    {
        /// <summary>
        /// 固定头顶等待时间
        /// </summary>
        public float T0 { get; private set; }
        
        /// <summary>
        /// 随机头顶等待时间上限
        /// </summary>
        public float T2 { get; private set; }

        /// <summary>
        /// Seconds the plane hovers in PlaneIdleState before it leaves without being clicked.
        /// </summary>
        public float T3 { get; private set; }

        /// <summary>
        /// 头顶等待时间
        /// </summary>
        public float T { get; private set; }
        /// <summary>
        /// Percent chance, against a 0 to 100 roll, that the PlaneAD_A pool is chosen when a video
        /// ad is ready.
        /// </summary>
        public float planePoolP { get; private set; }
        
        private PlaneData data;

        public override void OnInit()
        {
            T0 = ConfigMgr.Instance.settingConfig.planeT0;
            T2 = ConfigMgr.Instance.settingConfig.planeT2;
            T3 = ConfigMgr.Instance.settingConfig.planeT3;
            planePoolP = ConfigMgr.Instance.settingConfig.planePoolP;
        }
        
        public override void OnRelease()
        {
        }

        public override void OnSave()
        {
        }

        public void SetT()
        {
            // T2 is truncated to int before the roll, so T0 = 10 and T2 = 5.9 give 10 plus a roll
            // in the 0 to 5 range.
            T = T0 + RandomHelper.Random(0, (int)T2);
        }

        public PlaneData SetData(int itemID, string param)
        {
            // Overwrites any earlier pending data, so only the latest data is granted.
            data = new PlaneData(itemID, param);
            return data;
        }

        public void GetReward()
        {
            ControlBase<ItemsControl>.I.AddItem(data.itemId, data.param);
            // data is cleared after granting, so each grant needs a new call to SetData first.
            data = null;
        }
    }
}
