using GameFramework;
using UnityEngine;

namespace Proj_CarFactory
{
    /// <summary>
    /// Atlas names used when loading sprites; a value must match the atlas name exactly.
    /// </summary>
    public class UIAtlas
    {
        /// <summary>
        /// Map and CarIcon share this class with the public and language atlases.
        /// </summary>
        public const string Map = "Map";

        public const string CarIcon = "CarIcon";

        /// <summary>
        /// 品质图标
        /// </summary>
        public const string QualityIcon = "QualityIcon";

        /// <summary>
        /// 公共图标
        /// </summary>
        public const string PublickIcon = "PublickIcon";
        /// <summary>
        /// 公共按钮
        /// </summary>
        public const string PublickBtn = "PublickBtn";
        /// <summary>
        /// 公共底框
        /// </summary>
        public const string PublickBK = "PublickBK";

        /// <summary>
        /// 中文简体
        /// </summary>
        public const string PublicLangS = "PublicLangS";
        /// <summary>
        /// 投资界面图片
        /// </summary>
        public const string InvestIcon = "InvestIcon";
        /// <summary>
        /// 引导
        /// </summary>
        public const string Guide = "Guide";
    }
}
