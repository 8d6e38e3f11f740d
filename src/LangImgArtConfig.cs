/*
 * One language-image row keyed by a string id, with one string column per language code.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class LangImgArtConfig : BaseConfig {


        public override object UniqueID => id;

        public string id{get;set;}

        public string zh_cn{get;set;}

        public string zh_tw{get;set;}

        public string en{get;set;}

        public string ja{get;set;}

        public string ko{get;set;}

    }
}
