/*
 * Box state that BoxManager saves and loads as JSON: purchase count, countdown seconds, box counts
 * and the save time.
 */
using LitJson;

namespace Proj_CarFactory.Box
{
    public class BoxData
    {
        public int buyTimes;//购买次数
        public float silverCD; //商务宝箱CD
        public float goldCD;//尊贵宝箱CD
        public int CuNum;
        public int silverNum;
        public int goldNum;
        public int saveTime; 
    }
}
