/*
 * Guide step contract holding GuideData and its state, with playback and two SendOver overloads;
 * BigInteger here is System.Numerics.BigInteger.
 */
using System.Numerics;

namespace Proj_CarFactory.Guide {
    public interface IGuideAction {
        GuideData data { get ; set ; }
        void SetGuideState(EGuideState state);
        void Play();
        void SendOver(EGuideOver eGuideOver, string EventStr);
        void SendOver(BigInteger bigInteger);
    }
}
