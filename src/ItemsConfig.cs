/*
 * One row of the item table, keyed by id, loaded into ConfigMgr.dicItems with no derived index.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class ItemsConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public Lang name{get;set;}

        public string icon{get;set;}

        public int quality{get;set;}

        public int type{get;set;}

        public int subType{get;set;}

        public int 列7{get;set;}

        public int 列8{get;set;}

        /// <summary>
        /// price is an int here, while other tables store some amounts as strings.
        /// </summary>
        public int price{get;set;}

        public Lang des{get;set;}

    }
}
