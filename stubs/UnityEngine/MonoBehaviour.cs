// Stand-in for the game engine (behaviours, coroutines and what they wait on): not the engine itself.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        private readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.FindMessage(GetType(), methodName).Invoke(this, null));
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!destroyed) coroutine.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    public class YieldInstruction
    {
        internal virtual bool keepWaiting { get { return false; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private object current;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal override bool keepWaiting { get { return !done; } }

        internal void Step()
        {
            var wait = current as YieldInstruction;
            if (done || (wait != null && wait.keepWaiting)) return;
            try
            {
                done = !routine.MoveNext();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
            if (done) return;
            var nested = routine.Current as IEnumerator;
            current = nested != null ? owner.StartCoroutine(nested) : routine.Current;
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        private readonly float end;

        public WaitForSeconds(float seconds)
        {
            // The end time is fixed when the object is built, so a cached instance yielded again
            // does not wait, while Unity times the wait from each yield.
            end = Time.time + seconds;
        }

        internal override bool keepWaiting { get { return Time.time < end; } }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        private readonly float end;

        public WaitForSecondsRealtime(float seconds)
        {
            end = Time.realtimeSinceStartup + seconds;
        }

        internal override bool keepWaiting { get { return Time.realtimeSinceStartup < end; } }
    }

    public class WWW : YieldInstruction
    {
        public string text;

        public WWW(string url)
        {
            // Blocks in the constructor and throws on failure, so yielding it never waits, while
            // Unity's WWW downloads in the background and reports failure in its error field.
            using (var client = new System.Net.WebClient()) text = client.DownloadString(url);
        }
    }
}
