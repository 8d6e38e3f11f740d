/*
 * Runs typed state machines. FsmManager stores each machine under a key built from the owner type
 * and the name, then constructs it and calls OnInit on all its states. Each frame it updates every
 * machine, and each machine passes the update to its current state. ChangeState calls OnLeave on
 * the old state and OnEnter on the new one. Shutdown marks the machine destroyed first, so any
 * update or state change that arrives later is ignored.
 */
using System;
using System.Collections.Generic;

namespace GameFramework.Fsm
{
    internal interface IFsmRunner
    {
        void Update(float elapseSeconds, float realElapseSeconds);

        void Shutdown();
    }

    internal sealed class Fsm<T> : IFsm<T>, IFsmRunner where T : class
    {
        /// <summary>
        /// States are keyed by their runtime type, so a machine holds at most one state per class;
        /// passing two states of the same class makes the constructor's Add throw.
        /// </summary>
        private readonly Dictionary<Type, FsmState<T>> m_States = new Dictionary<Type, FsmState<T>>();
        private FsmState<T> m_Current;
        private bool m_IsDestroyed;

        public Fsm(T owner, FsmState<T>[] states)
        {
            Owner = owner;
            foreach (FsmState<T> state in states)
            {
                m_States.Add(state.GetType(), state);
            }
        }

        public T Owner { get; private set; }

        public void Init()
        {
            foreach (FsmState<T> state in m_States.Values)
            {
                state.OnInit(this);
            }
        }

        public void Start<TState>() where TState : FsmState<T>
        {
            m_Current = m_States[typeof(TState)];
            m_Current.OnEnter(this);
        }

        /// <summary>
        /// Ignored once the machine is destroyed (e.g. a late tween callback).
        /// </summary>
        public void ChangeState(Type stateType)
        {
            if (m_IsDestroyed)
            {
                return;
            }
            // The lookup runs before OnLeave, so an unregistered type throws while the current
            // state is still untouched.
            FsmState<T> next = m_States[stateType];
            m_Current?.OnLeave(this, false);
            m_Current = next;
            m_Current.OnEnter(this);
        }

        public void Update(float elapseSeconds, float realElapseSeconds)
        {
            if (!m_IsDestroyed && m_Current != null)
            {
                m_Current.OnUpdate(this, elapseSeconds, realElapseSeconds);
            }
        }

        public void Shutdown()
        {
            // This is set before the leave and destroy callbacks, so a ChangeState they trigger
            // returns without entering another state.
            m_IsDestroyed = true;
            m_Current?.OnLeave(this, true);
            m_Current = null;
            foreach (FsmState<T> state in m_States.Values)
            {
                state.OnDestroy(this);
            }
        }
    }

    /// <summary>
    /// Module that owns the state machines and updates each one every frame.
    /// </summary>
    public class FsmManager : GameModuleBase, IFsmManager
    {
        private readonly Dictionary<string, IFsmRunner> m_Fsms = new Dictionary<string, IFsmRunner>();

        public IFsm<T> CreateFsm<T>(string name, T owner, params FsmState<T>[] states) where T : class
        {
            Fsm<T> fsm = new Fsm<T>(owner, states);
            // A name already used for T makes Add throw before Init runs, and the existing machine
            // stays registered.
            m_Fsms.Add(Key<T>(name), fsm);
            fsm.Init();
            return fsm;
        }

        public void DestroyFsm<T>(string name) where T : class
        {
            m_Fsms.Remove(Key<T>(name), out IFsmRunner fsm);
            fsm.Shutdown();
        }

        public bool HasFsm<T>(string name) where T : class
        {
            return m_Fsms.ContainsKey(Key<T>(name));
        }

        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            // The loop works on a snapshot, so a machine's update may create or destroy machines;
            // a machine destroyed mid-loop still gets this call but does nothing, because
            // m_IsDestroyed is set.
            foreach (IFsmRunner fsm in new List<IFsmRunner>(m_Fsms.Values))
            {
                fsm.Update(elapseSeconds, realElapseSeconds);
            }
        }

        private static string Key<T>(string name)
        {
            return typeof(T).FullName + "." + name;
        }
    }
}
