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

        public void StopAllCoroutines() => Runtime.StopCoroutines(c => c.owner == this);

        // Scaled time; private methods are fine.
        public void Invoke(string methodName, float time) => Runtime.AddInvoke(this, methodName, time);
    }

    /// <summary>
    /// Unlike Unity, Coroutine here does not derive from YieldInstruction.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal bool done;
        internal Runtime.Wait wait;
        internal double resumeAt;
        internal int yieldFrame;

        internal Coroutine()
        {
        }
    }

    /// <summary>
    /// Unlike Unity, WaitForSeconds here does not derive from YieldInstruction.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

}
