/*
 * One speed-up row; ConfigMgr indexes its type entries by position into speedUpDic.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class SpeedUpConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public int[] type{get;set;}

    }
}
