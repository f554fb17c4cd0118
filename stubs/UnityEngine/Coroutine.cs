// Stand-in for Unity's engine (UnityEngine): what a coroutine can wait for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly Stack<IEnumerator> _steps = new Stack<IEnumerator>();
        internal object _waitFor;
        internal int _frame;
        internal double _until;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _steps.Push(routine);
        }
    }

    // Scaled time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    // Unscaled time.
    public class WaitForSecondsRealtime
    {
        /// <summary>
        /// Unity's WaitForSecondsRealtime derives from CustomYieldInstruction and so is an
        /// IEnumerator; this one has no base class, and the engine waits on it by its type.
        /// </summary>
        internal readonly float _seconds;

        public WaitForSecondsRealtime(float time) { _seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
    }
}
