/*
 * One weight-table row, grouped by type and then id into ConfigMgr.carTypeWeightDic.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class CarTypeWeightConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public int type{get;set;}

        public int weight{get;set;}

    }
}
