/*
 * One row of the color table, identified by a string id rather than an int.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class ColorArtConfig : BaseConfig {


        public override object UniqueID => id;

        public string id{get;set;}

        public string cValue{get;set;}

        public int cR{get;set;}

        public int cG{get;set;}

        public int cB{get;set;}

        public int cA{get;set;}

    }
}
