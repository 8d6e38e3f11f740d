/*
 * One module unlock row keyed by moduleId.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class ModuleOpenConfig : BaseConfig {


        public override object UniqueID => moduleId;

        public int moduleId{get;set;}

        public int LockType{get;set;}

        public int tipsParam{get;set;}

        public int openParam{get;set;}

        /// <summary>
        /// Every id listed must exist in dicUINodeConfig, or ConfigMgr.InitModuleOpenCustom throws.
        /// </summary>
        public int[] UINodeId{get;set;}

    }
}
