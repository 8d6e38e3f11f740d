/*
 * One row of the effect table, keyed by id; duration is fractional, unlike the other numbers.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class EffectConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public int type{get;set;}

        public string res{get;set;}

        public double duration{get;set;}

    }
}
