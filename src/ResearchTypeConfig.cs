/*
 * One research type row keyed by id, with an rType int, an icon string and a Lang description.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class ResearchTypeConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public int rType{get;set;}

        public string icon{get;set;}

        public Lang des{get;set;}

    }
}
