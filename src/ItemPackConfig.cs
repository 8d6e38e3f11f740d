/*
 * One item pack row keyed by id, holding only an icon string and quality.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class ItemPackConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public string icon{get;set;}

        public int quality{get;set;}

    }
}
