namespace GameFramework.Fsm
{
    /// <summary>
    /// A named state machine owned by Owner.
    /// </summary>
    public interface IFsm<T> where T : class
    {
        T Owner { get; }

        /// <summary>
        /// Enters the first state.
        /// </summary>
        void Start<TState>() where TState : FsmState<T>;
    }

    public interface IFsmManager
    {
        /// <summary>
        /// Creates a machine and calls OnInit on each state; the name must be free for T.
        /// </summary>
        IFsm<T> CreateFsm<T>(string name, T owner, params FsmState<T>[] states) where T : class;

        /// <summary>
        /// Leaves the current state (isShutdown true) and calls OnDestroy on each state.
        /// </summary>
        void DestroyFsm<T>(string name) where T : class;

        bool HasFsm<T>(string name) where T : class;
    }
}
