/*
 * Holds one instance per procedure type. StartProcedure makes one of them current and calls its
 * OnEnter, and each frame only the current procedure is updated.
 */
using System;
using System.Collections.Generic;

namespace GameFramework.Procedure
{
    /// <summary>
    /// Module holding the procedures; one is current and updated each frame.
    /// </summary>
    public class ProcedureManager : GameModuleBase
    {
        private readonly Dictionary<Type, ProcedureBase> m_Procedures = new Dictionary<Type, ProcedureBase>();
        private ProcedureBase m_Current;

        public void Register(params ProcedureBase[] procedures)
        {
            foreach (ProcedureBase procedure in procedures)
            {
                // The indexer replaces an earlier procedure of the same type, so the last one
                // registered wins.
                m_Procedures[procedure.GetType()] = procedure;
            }
        }

        /// <summary>
        /// Enters the registered T.
        /// </summary>
        public void StartProcedure<T>() where T : ProcedureBase
        {
            // An unregistered T throws here and leaves the current procedure unchanged; the old
            // procedure gets no leave call.
            m_Current = m_Procedures[typeof(T)];
            m_Current.OnEnter();
        }

        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            m_Current?.OnUpdate(elapseSeconds, realElapseSeconds);
        }
    }
}
