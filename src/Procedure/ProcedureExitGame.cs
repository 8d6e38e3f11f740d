using GameFramework;
using GameFramework.Procedure;

namespace Proj_CarFactory.Procedure
{
    /// <summary>
    /// Leaving the game: saves every manager, then sends "ExitGame", on which MineGameMain saves
    /// the prefs and releases itself.
    /// </summary>
    public class ProcedureExitGame : ProcedureBase
    {
        protected internal override void OnEnter()
        {
            DataManagerPool.Instance.SaveData();
            MsgDispatcher.SendMessage("ExitGame");
        }
    }
}
