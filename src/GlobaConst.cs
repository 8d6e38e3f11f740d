using UnityEngine;

namespace Proj_CarFactory
{

    /// <summary>
    /// 全局的常量值
    /// </summary>
    public class GlobaConst
    {
        #region 路径
        /// <summary>
        /// 飞机图片路径
        /// </summary>
        public const string planeT0 = "planeT0";


        /// <summary>
        /// 飞机头像
        /// </summary>
        public const string planeT2 = "planeT2";

        /// <summary>
        /// 飞机图片路径
        /// </summary>
        public const string planeT3 = "planeT3";


        /// <summary>
        /// 公共池子——飞机
        /// </summary>
        public const string planePoolP = "planePoolP";

        #endregion


    }
}
