/*
 * Registers the assigned Canvas object for SysModuleDotState hint events in Start and removes it
 * in OnDestroy. If Canvas is not assigned, both steps are skipped.
 */
using UnityEngine;
using GameFramework;
using Proj_CarFactory.HintPoint;

namespace Proj_CarFactory
{ 
    /// <summary>
    /// 非界面就按钮使用提示节点组件
    /// 使用时需要继承事件参数类型激活提示点
    /// </summary>
    public class ModleHint : MonoBehaviour
    {
        public GameObject Canvas;

        void Start()
        {
            if (Canvas != null)
            {
                Canvas.AttachHintEvent((int)HintType.SysModuleDotState);
            }
        }

        void OnDestroy()
        {
            // Uses the same hint type as Start, so the registration made there is the one removed.
            if (Canvas != null)
            {
                Canvas.RemoveHintEvent((int)HintType.SysModuleDotState);
            }
        }
    }

}
