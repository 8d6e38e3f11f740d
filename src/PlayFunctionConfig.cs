/*
 * One row linking an id to an int array named rewardPool, loaded unprocessed.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class PlayFunctionConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public int[] rewardPool{get;set;}

    }
}
