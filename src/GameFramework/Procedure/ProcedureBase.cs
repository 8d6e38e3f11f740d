namespace GameFramework.Procedure
{
    /// <summary>
    /// A step of the game flow run by ProcedureManager.
    /// </summary>
    public abstract class ProcedureBase
    {
        protected internal virtual void OnEnter()
        {
        }

        /// <summary>
        /// Called each frame while this is the current procedure.
        /// </summary>
        protected internal virtual void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
        }

        /// <summary>
        /// Leaves this procedure and enters the registered procedure of type T.
        /// </summary>
        protected void ChangeProcedure<T>() where T : ProcedureBase
        {
            GameFrameEntry.GetModule<ProcedureManager>().StartProcedure<T>();
        }
    }
}
