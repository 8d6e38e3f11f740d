/*
 * One UI monitor row; ConfigMgr re-keys rows by nodeId, not id, keeping the first row for each
 * nodeId.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class UIMonitorConfigConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public int nodeId{get;set;}

        public double[] offect{get;set;}

        public double[] scale{get;set;}

        public string[] tipsEvent{get;set;}

        public string hintStyle{get;set;}

        public int hintType{get;set;}

    }
}
