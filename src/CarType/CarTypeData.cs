/*
 * Saved shape of car-type progress: a flat list of per-car records with quality, collected chip
 * indices and display flags. Clone is memberwise, so a copy shares the original's chipList.
 */
using System.Collections.Generic;

namespace Proj_CarFactory.CarType
{
    public class CarTypeData
    {
        public List<CarTypeItemData> carTypeList;
    }

    public class CarTypeItemData : System.ICloneable
    {
        public int carId;
        public int qualityId = -1;
        public List<int> chipList = new List<int>();
        public bool filter;
        public bool newPaper;
        public int tag;
        public int qualityTag;
        
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
