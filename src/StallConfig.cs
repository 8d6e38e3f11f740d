/*
 * One stall row keyed by id, with cost as a string and time and rate fractional.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class StallConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public double time{get;set;}

        public string cost{get;set;}

        public double rate{get;set;}

    }
}
