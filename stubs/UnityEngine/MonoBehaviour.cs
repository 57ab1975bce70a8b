// Stand-in for Unity 4's UnityEngine.MonoBehaviour: coroutines and Invoke, run by the host's frames; the messages are sent by Host.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines and Invoke calls are stepped by the host's frames, not by an engine loop. A
    /// yielded WaitForFixedUpdate falls through to the plain per-frame case, so it resumes in the
    /// next frame, unlike Unity, which resumes after the fixed update.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Invocation> invocations = new List<Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            string method = routine.GetType().Name;
            if (method.StartsWith("<"))
                method = method.Substring(1, method.IndexOf('>') - 1);
            Coroutine c = new Coroutine(this, routine, method);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartCoroutine((IEnumerator)Host.Call(this, methodName, value));
        }

        /// <summary>
        /// This stops every running coroutine whose iterator method has this name, however it was
        /// started, unlike Unity 4, which stops only those started by this string.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.method == methodName)
                    c.Stop();
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
                c.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            invocations.Add(new Invocation { method = methodName, at = Time.time + time });
        }

        public void CancelInvoke()
        {
            invocations.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            invocations.RemoveAll(i => i.method == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // Runs the invocations that are due, in scaled time.
        internal void RunInvocations()
        {
            foreach (Invocation i in invocations.ToArray())
            {
                if (i.at > Time.time || destroyed || !invocations.Contains(i))
                    continue;
                invocations.Remove(i);
                Host.Call(this, i.method, null);
            }
        }

        internal class Invocation
        {
            public string method;
            public float at;
        }
    }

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

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        /// <summary>
        /// Progress is only 0 or 1 here, unlike Unity, which reports the fraction done.
        /// </summary>
        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }
    }

    // A running coroutine: it resumes once what it last yielded is over.
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal readonly string method;
        private object waiting;
        private float resumeAt;
        private int steppedFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            this.owner = owner;
            this.routine = routine;
            this.method = method;
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done)
                return false;
            if (waiting is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame)
                return false;
            if (waiting is WaitForSeconds)
                return Time.time >= resumeAt;
            if (waiting is AsyncOperation)
                return ((AsyncOperation)waiting).isDone;
            if (waiting is Coroutine)
                return ((Coroutine)waiting).done;
            return steppedFrame != Time.frameCount;
        }

        internal void Step()
        {
            steppedFrame = Time.frameCount;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (System.Exception e)
            {
                Host.Fail(e);
                more = false;
            }
            if (!more)
            {
                Stop();
                return;
            }
            waiting = routine.Current;
            if (waiting is WaitForSeconds)
                resumeAt = Time.time + ((WaitForSeconds)waiting).seconds;
        }
    }
}
