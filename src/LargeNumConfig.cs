/*
 * Magnitude-to-unit-name row; mag is both its identity and its bigNumber key.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class LargeNumConfig : BaseConfig {


        public override object UniqueID => mag;

        public int mag{get;set;}

        public string magName{get;set;}

    }
}
