/*
 * Creates one instance per module type on first request and updates the modules in creation order
 * each frame.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GameFramework
{
    /// <summary>
    /// Module registry: modules are created on first use and driven in that order.
    /// </summary>
    public static class GameFrameEntry
    {
        private static readonly Dictionary<Type, object> s_ModuleMap = new Dictionary<Type, object>();
        /// <summary>
        /// This list keeps the creation order, which the map alone does not give, and that order is
        /// the update order.
        /// </summary>
        private static readonly List<object> s_Modules = new List<object>();

        public static T GetModule<T>() where T : class, new()
        {
            object module;
            if (!s_ModuleMap.TryGetValue(typeof(T), out module))
            {
                module = new T();
                s_ModuleMap.Add(typeof(T), module);
                s_Modules.Add(module);
            }
            return (T)module;
        }

        /// <summary>
        /// No module needs initializing.
        /// </summary>
        public static Task Initialize()
        {
            return Task.CompletedTask;
        }

        public static void Start()
        {
        }

        public static void Update(float elapseSeconds, float realElapseSeconds)
        {
            // The loop runs over a copy, so a module created during an update is added without
            // breaking the loop and is first updated on the next call; modules not derived from
            // GameModuleBase are skipped.
            foreach (object module in s_Modules.ToArray())
            {
                (module as GameModuleBase)?.Update(elapseSeconds, realElapseSeconds);
            }
        }
    }
}
