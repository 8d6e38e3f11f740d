using GameFramework;
using GameFramework.Procedure;
using Proj_CarFactory.UI.MainMenu;

namespace Proj_CarFactory.Procedure
{
    /// <summary>
    /// Fills the loading bar from 0 to 1 over a second ("Logic_LoadingProgress"), then waits for
    /// LoadingUI to close itself and moves to ProcedureStarGame.
    /// </summary>
    public class ProcedurePreLoad : ProcedureBase
    {
        private const float LoadTime = 1f;
        private float progress;
        private bool sentFull;

        protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            if (GameFrameEntry.GetModule<UIModule>().GetUI<LoadingUI>() == null)
            {
                ChangeProcedure<ProcedureStarGame>();
                return;
            }
            // LoadingUI closes when a tween ends without a new value, so sending stops at 1.
            if (sentFull)
            {
                return;
            }
            progress += realElapseSeconds / LoadTime;
            sentFull = progress >= 1;
            MsgDispatcher.SendMessage("Logic_LoadingProgress", sentFull ? 1f : progress);
        }
    }
}
