/*
 * One task row keyed by id, loaded into ConfigMgr.dicTask without a derived index.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class TaskConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public int preID{get;set;}

        public int eTask{get;set;}

        public int args1{get;set;}

        public int args2{get;set;}

        public string args3{get;set;}

        public int rewardID{get;set;}

        /// <summary>
        /// rewardInt is an int and rewardBigNum a string; ConfigMgr parses neither.
        /// </summary>
        public int rewardInt{get;set;}

        public string rewardBigNum{get;set;}

        public Lang des{get;set;}

    }
}
