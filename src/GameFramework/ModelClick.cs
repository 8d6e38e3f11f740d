using System;
using System.Reflection;
using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// Passes a tap on a scene model to the public parameterless method named by method, on the first
    /// behaviour of target that has it.
    /// </summary>
    public class ModelClick : MonoBehaviour
    {
        public GameObject target;

        public string method;

        /// <summary>
        /// While true, taps are ignored when a window is stacked over the HUD (more than one UIWindow open).
        /// </summary>
        public bool needCheck = true;

        protected virtual bool NeedCheck()
        {
            return needCheck;
        }

        protected void OnMouseDown()
        {
            if (NeedCheck() && GameFrameEntry.GetModule<UIModule>().GetWindowNum() > 1)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                MethodInfo info = behaviour.GetType().GetMethod(method, Type.EmptyTypes);
                if (info != null)
                {
                    info.Invoke(behaviour, null);
                    return;
                }
            }
        }
    }
}
