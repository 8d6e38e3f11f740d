/*
 * Save record serialized to JSON by PlayerManager; gold and stock are stored as strings because
 * they are BigIntegers.
 */
using System.Collections.Generic;

namespace Proj_CarFactory.Player
{
    public class PlayerData
    {
        public string Glod;
        public string Stock;
        public int Diamond;
        public int gameExitTime;
        public int consumeDiamond;
        public List<int> diamondReportTimes = new List<int>();
        public string lastTimeCarShowGlod;
        public bool clickRedPoint;
    }
}
