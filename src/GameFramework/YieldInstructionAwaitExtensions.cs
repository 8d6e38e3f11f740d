using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// Lets code await Unity yield instructions: each runs in a coroutine on a hidden runner, and
    /// the continuation resumes in the frame loop.
    /// </summary>
    public static class YieldInstructionAwaitExtensions
    {
        /// <summary>
        /// Hidden host of the await coroutines.
        /// </summary>
        private sealed class AwaitRunner : MonoBehaviour
        {
        }

        private static AwaitRunner s_Runner;

        public static TaskAwaiter GetAwaiter(this YieldInstruction instruction)
        {
            return Run(instruction);
        }

        public static TaskAwaiter GetAwaiter(this WaitUntil instruction)
        {
            return Run(instruction);
        }

        private static TaskAwaiter Run(object instruction)
        {
            if (s_Runner == null)
            {
                GameObject go = new GameObject("YieldInstructionAwaitRunner");
                Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<AwaitRunner>();
            }
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            s_Runner.StartCoroutine(Wait(instruction, tcs));
            return ((Task)tcs.Task).GetAwaiter();
        }

        private static IEnumerator Wait(object instruction, TaskCompletionSource<bool> tcs)
        {
            yield return instruction;
            tcs.SetResult(true);
        }
    }
}
