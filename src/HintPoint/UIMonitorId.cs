/*
 * Integer node ids that key HitPointControl's condition table and the monitor config lookups.
 */
namespace Proj_CarFactory.HintPoint
{
    public class UIMonitorId
    {
        public const int Science = 2;
        public const int CuId = 3;
        public const int SilverId = 4;
        public const int GoldId = 5;
        public const int ScienceGold = 6;
        public const int Travel = 7;

        public const int ScienceStock= 9;
        public const int ScienceDiamond = 10;

        /// <summary>
        /// The nine toggle ids run from 11 to 19, so HitPointControl can loop over them, and each
        /// id's last digit is its stall id.
        /// </summary>
        public const int CarTypeToggle1 = 11;
        public const int CarTypeToggle2 = 12;
        public const int CarTypeToggle3 = 13;
        public const int CarTypeToggle4 = 14;
        public const int CarTypeToggle5 = 15;
        public const int CarTypeToggle6 = 16;
        public const int CarTypeToggle7 = 17;
        public const int CarTypeToggle8 = 18; 
        public const int CarTypeToggle9 = 19;
        
        public const int Sell = 20;
        public const int Port = 21;
        public const int CarShow = 22;
        
        public const int Rebuild = 23;
    }
}
