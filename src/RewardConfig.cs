/*
 * One reward row; ConfigMgr groups rows by type and then id into rewardDic, so id must be unique
 * per type.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class RewardConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public int type{get;set;}

        public int itemId{get;set;}

        public int weight{get;set;}

        public int paramMin{get;set;}

        public int paramMax{get;set;}

        public string des{get;set;}

    }
}
