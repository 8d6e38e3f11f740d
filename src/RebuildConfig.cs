/*
 * One row of the rebuild table keyed by id, loaded into ConfigMgr.dicRebuild with no derived
 * index.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class RebuildConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public Lang mapName{get;set;}

        public int rate{get;set;}

        public int rebuild{get;set;}

        public string cup{get;set;}

        public string moneyNum{get;set;}

        /// <summary>
        /// unlock is a string array and sceneEffects an int array; ConfigMgr reads neither.
        /// </summary>
        public string[] unlock{get;set;}

        public Lang des{get;set;}

        public string img{get;set;}

        public string res{get;set;}

        public string bigImg{get;set;}

        public int[] sceneEffects{get;set;}

    }
}
