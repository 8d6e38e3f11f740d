/*
 * One quality row keyed by id; name is a Lang while des and color stay plain strings.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class QualityConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public Lang name{get;set;}

        public string des{get;set;}

        public int chip{get;set;}

        public string color{get;set;}

        public int rate{get;set;}

    }
}
