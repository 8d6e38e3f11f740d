/*
 * Module states from Lock, which is 0 and the default, through Tips to Open.
 */
using System;
using UnityEngine;
using System.Reflection;
using Object = UnityEngine.Object;

namespace Proj_CarFactory.Module {
    public enum ModuleState {
        Lock,
        Tips,
        Open,
    }
}
