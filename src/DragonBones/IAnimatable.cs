/*
 * Contract for anything advanced by elapsed time and linked to a WorldClock.
 */
namespace DragonBones {
    public interface IAnimatable {
        void AdvanceTime(float passedTime);
        WorldClock clock { get; set; }
    }
}
