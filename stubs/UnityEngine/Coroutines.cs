// Stand-in for Unity's coroutine scheduler (Unity engine): runs a coroutine to its first yield at once, then
// resumes it after Update: `yield return null` next frame, WaitForSeconds on scaled time, nested coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal float resumeTime;
        internal Coroutine waitingFor;
        internal int lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            this.routine = routine;
            stack.Push(routine);
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        public static void Clear()
        {
            running.Clear();
        }

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            running.Add(co);
            Advance(co);
            return co;
        }

        public static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.owner == (object)owner && (methodName == null || co.methodName == methodName)) Finish(co);
            }
        }

        public static void StopRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.owner == (object)owner && co.routine == routine) Finish(co);
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
        }

        /// <summary>Resumes every coroutine whose wait is over (once a frame, after Update).</summary>
        public static void Step()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.lastFrame == Time.frameCount) continue;
                if (co.waitingFor != null && !co.waitingFor.done) continue;
                if (Time.time + 1E-05f < co.resumeTime) continue;
                Advance(co);
            }
        }

        private static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            co.waitingFor = null;
            co.resumeTime = 0f;
            while (!co.done && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    co.stack.Push((IEnumerator)y);
                    continue;
                }
                if (y is WaitForSeconds)
                {
                    co.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
                    return;
                }
                if (y is Coroutine)
                {
                    Coroutine child = (Coroutine)y;
                    if (child.done) continue;
                    co.waitingFor = child;
                    return;
                }
                // Any other yielded value, such as WaitForEndOfFrame or WaitForFixedUpdate, is
                // treated like null here and resumes after the next Update. Unity gives those
                // instructions their own timing.
                return;
            }
            Finish(co);
        }
    }
}
