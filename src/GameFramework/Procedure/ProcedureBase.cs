namespace GameFramework.Procedure
{
    /// <summary>
    /// A step of the game flow run by ProcedureManager.
    /// </summary>
    public abstract class ProcedureBase
    {
        /// <summary>
        /// The manager this procedure is registered with (set before OnInit).
        /// </summary>
        protected ProcedureManager ProcedureManager { get; private set; }

        internal void Attach(ProcedureManager manager)
        {
            ProcedureManager = manager;
        }

        /// <summary>
        /// Called once at Register.
        /// </summary>
        protected internal virtual void OnInit()
        {
        }

        protected internal virtual void OnEnter()
        {
        }

        /// <summary>
        /// Called each frame while this is the current procedure.
        /// </summary>
        protected internal virtual void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
        }

        protected internal virtual void OnLeave()
        {
        }

        /// <summary>
        /// Leaves this procedure and enters the registered procedure of type T.
        /// </summary>
        protected void ChangeProcedure<T>() where T : ProcedureBase
        {
            ProcedureManager.StartProcedure<T>();
        }
    }
}
