/*
 * One research row keyed by id, loaded into ConfigMgr.dicResearch as it stands.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class ResearchConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public int PreID{get;set;}

        public int moneyID{get;set;}

        public int parkingID{get;set;}

        public int level{get;set;}

        public int rType{get;set;}

        public int value{get;set;}

        /// <summary>
        /// priceBigNum is a string and priceInt an int; ConfigMgr converts neither.
        /// </summary>
        public string priceBigNum{get;set;}

        public int priceInt{get;set;}

        public int isloop{get;set;}

    }
}
