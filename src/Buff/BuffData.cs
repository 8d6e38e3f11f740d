/*
 * Record for one buff: its type, full duration, time left, and use state, which starts as UnUse.
 */
namespace Proj_CarFactory.Buff
{
    public class BuffData
    {
        public BuffType type;
        public float wholeTime;
        public float time;
        public void CDTime(float Retime)
        {
            time = Retime;
        }
        public BuffState buffState = BuffState.UnUse;
    }
}
