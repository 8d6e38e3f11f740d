/*
 * Saved port state: remaining buff seconds, last save timestamp and remaining cooldown seconds.
 */
using GameFramework;
using System.Numerics;

namespace Proj_CarFactory.Port
{
    public class PortData
    {
        public float time = 0;
        public int saveTime = 0;

        //港口CD剩余时间
        public float CDTime = 0;
    }
}
