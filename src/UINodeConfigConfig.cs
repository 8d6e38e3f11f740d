/*
 * One UI node row; ConfigMgr maps node to nodeId and groups node names under uiName.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class UINodeConfigConfig : BaseConfig {


        public override object UniqueID => nodeId;

        public int nodeId{get;set;}

        public string uiName{get;set;}

        public string node{get;set;}

    }
}
