/*
 * One task type row pairing an id with an int statisticsEvent value.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class TaskTypeDefineConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public int statisticsEvent{get;set;}

    }
}
