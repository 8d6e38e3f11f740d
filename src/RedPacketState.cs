/*
 * Red packet claim states numbered 1 to 3; 0 is not a named state.
 */
namespace Proj_CarFactory {
    public enum RedPacketState {
        CanGet = 1,
        HadGet = 2,
        DisGet = 3
    }
}
