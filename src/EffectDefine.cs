/*
 * Integer ids that the scene code passes to EffectModule.Show, grouped by thousands for each
 * feature. GameSceneMono uses Plane_Fog and Scene_Water directly and shows the scene effect ids it
 * reads from config next to them.
 */
namespace Proj_CarFactory
{
    using UI.MainMenu;
    using UnityEngine;
    public class EffectDefine
    {
        public const int RewardBanner = 1;
        public const int RewardItem = 2;
        public const int CarLevelUp = 3;

        public const int StallCarQualityBaseId = 1000;      //摊位+品级基础特效



        //=====================================================================================================
        //主场景特效

        public const int Plane_Fog = 2001;//飞机飞起出现大雾

        public const int ATD_Box_1 = 3001;        //ATD准备出来   第一个箱子准备出来
        public const int ATD_Box_2 = 3002;        //ATD准备出来   第二个箱子准备出来
        public const int ATD_Box_3 = 3003;        //ATD准备出来   第三个箱子准备出来

        public const int RightTopLight = 4001;//右上光效

        public const int SellMgrActive = 5001;    //出售按钮上的特效
        public const int SellMgrCanActive = 5002; //出售有箱子爆出

        public const int Sweep = 6001;//一键出售特效

        public const int Removal = 7001;//大扫除特效

        public const int Travel_Start = 8001;//巡游开始特效
        public const int BigBtn_Click = 8002;//大按钮表现
        public const int Travel_RewardItem = 8003;//飞奖励金币效果

        /// <summary>
        /// GameSceneMono shows this once per scene under its waterPosition transform and closes it
        /// by handle in OnDestroy.
        /// </summary>
        public const int Scene_Water = 9001;//每个场景的水面形状
        public const int Scene_01_1 = 9011;//第一个场景
        public const int Scene_04_1 = 9041;//第四个场景

    }
}
