/*
 * One row of the car type table; ConfigMgr groups these rows by type into carTypeDic.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class CarTypeConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public int stallId{get;set;}

        /// <summary>
        /// type is the outer key of carTypeDic, so an id repeated within one type throws there.
        /// </summary>
        public int type{get;set;}

        public Lang name{get;set;}

        public Lang des{get;set;}

        public Lang gainWay{get;set;}

        public string icon{get;set;}

        public string res{get;set;}

        public string cornerMark{get;set;}

        public string output{get;set;}

    }
}
