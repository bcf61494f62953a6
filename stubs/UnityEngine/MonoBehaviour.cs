// Stand-in for the Unity engine: MonoBehaviour, its coroutines and what they can wait for.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the routine at once up to its first yield, then resumes it as the frames go.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this };
            coroutine.stack.Push(routine);
            if (!coroutine.Step())
                PlayerLoop.coroutines.Add(coroutine);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine(methodName, null);
        }

        /// <summary>
        /// Starts this behaviour's own method of that name, handing it the value if it takes one.
        /// </summary>
        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, PlayerLoop.memberFlags);
            StartCoroutine((IEnumerator)PlayerLoop.Call(this, method, value));
        }

        internal override Component CopyTo(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// A running coroutine: the routines it runs nested, innermost on top, and when it may go on.
    /// </summary>
    internal class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int readyFrame;
        internal double readyTime;
        internal bool atEndOfFrame;

        internal bool IsReady(bool endOfFramePhase)
        {
            return atEndOfFrame == endOfFramePhase && Time.frameCount >= readyFrame && PlayerLoop.time >= readyTime - PlayerLoop.epsilon;
        }

        /// <summary>
        /// Runs up to the next yield; true once every routine of the stack has ended.
        /// </summary>
        internal bool Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator routine = stack.Peek();
                if (!routine.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (routine.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                Wait(routine.Current);
                return false;
            }
            return true;
        }

        void Wait(object instruction)
        {
            atEndOfFrame = instruction is WaitForEndOfFrame;
            readyFrame = Time.frameCount + (atEndOfFrame && !PlayerLoop.inEndOfFrame ? 0 : 1);
            readyTime = PlayerLoop.time + (instruction is WaitForSeconds wait ? wait.seconds : 0);
        }
    }
}
