// Stand-in for the Unity engine's MonoBehaviour (the game's scripts), its coroutines and the yield
// instructions they wait on, and Invoke/InvokeRepeating by method name.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    /** A running coroutine: a stack of iterators (nested IEnumerators) and what it waits on. */
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;       // the last yielded value
        internal double resumeAt;      // for WaitForSeconds (game time)
        internal int yieldFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }
}
