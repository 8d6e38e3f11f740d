/*
 * Hint condition for one car type stall toggle, set to 1 when a car type on that stall has
 * newPaper.
 */
using System.Linq;
using GameFramework;
using Proj_CarFactory.CarType;

namespace Proj_CarFactory.HintPoint
{
    public class CarTypeToggleHitCondition : HintPointCondition
    {
        public CarTypeToggleHitCondition(UIMonitorConfigConfig _config, int _guid = 0, object _param = null)
            : base(_config, _guid, _param)
        {
            // The stall id is the node id's last digit, so node 13 gives stall 3. First() throws
            // if the stall has no car types.
            int stallId = config.nodeId % 10;

            var dic = DataManagerPool.Instance.GetModel<CarTypeManager>().GetCarTypeDicByStallId(stallId);
            CarTypeItemData carType = dic.First().Value;
            foreach (var item in dic.Values)
            {
                if (item.newPaper)
                {
                    carType = item;
                    break;
                    //有找到就停止，把第一个最新的作为参数，让他帮忙执行下面条件变化的函数
                }
            }

            TipsEvent(carType, _config.tipsEvent[0]);
        }


        /*************赛车类型解锁新的配方检查*************/
        protected override void ConditionChange(params object[] arg)
        {
            CarTypeItemData carType = arg[0] as CarTypeItemData;
            // Only the toggle whose node id equals that car type's stallId + 10 updates; for stall
            // 3 that is node 13. Events for other stalls leave condition unchanged.
            if (config.nodeId == ConfigMgr.Instance.dicCarType[carType.carId].stallId + 10)
            {
                condition = carType.newPaper ? 1 : 0;
            }
        }
    }
}
