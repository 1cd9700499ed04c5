// Stand-in for UnityEngine's MonoBehaviour: coroutines, Invoke and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly Runtime.Messages messages;

        public MonoBehaviour()
        {
            messages = Runtime.MessagesFor(GetType());
        }

        public static void print(object message) => Debug.Log(message);

        // ---- Coroutines ----

        // Runs synchronously up to the first yield, like Unity.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return CanStartCoroutine() ? Runtime.StartCoroutine(this, routine, null) : null;
        }

        // The named method may be private and take at most one parameter.
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            if (!CanStartCoroutine())
            {
                return null;
            }
            MethodInfo m = Runtime.FindMethod(GetType(), methodName, true);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            IEnumerator routine = (IEnumerator)Runtime.InvokeMethod(m, this, args);
            return routine == null ? null : Runtime.StartCoroutine(this, routine, methodName);
        }

        private bool CanStartCoroutine()
        {
            if (destroyed || go_ is null || !go_.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return false;
            }
            return true;
        }

        // Stops the coroutines of this behaviour that were started with this method name.
        public void StopCoroutine(string methodName) => Runtime.StopCoroutines(c => c.owner == this && c.methodName == methodName);

        public void StopCoroutine(IEnumerator routine) => Runtime.StopCoroutines(c => c.owner == this && ReferenceEquals(c.root, routine));

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                Runtime.StopCoroutines(c => c == routine);
            }
        }

        public void StopAllCoroutines() => Runtime.StopCoroutines(c => c.owner == this);

        // ---- Invoke (scaled time; private methods are fine) ----

        public void Invoke(string methodName, float time) => Runtime.AddInvoke(this, methodName, time, 0f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Runtime.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Runtime.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Runtime.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking() => Runtime.invokes.Exists(i => i.owner == this);
        public bool IsInvoking(string methodName) => Runtime.invokes.Exists(i => i.owner == this && i.method == methodName);
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal bool done;
        internal bool finished;
        internal Runtime.Wait wait;
        internal double resumeAt;
        internal int yieldFrame;

        internal Coroutine()
        {
        }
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

    // No physics step here: waits one frame like null.
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // Yielded values that are IEnumerators run nested, so these wait while keepWaiting holds (checked after Update).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => predicate();
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }
}
