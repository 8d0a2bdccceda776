// Stand-in for Unity's UnityEngine.MonoBehaviour (engine not available here): the base of game
// scripts; coroutines and delayed invokes run in EngineHost's frame loop.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine) => StartRoutine(routine, null);

        /// <summary>Starts the named method (any visibility) as a coroutine; StopCoroutine(name) can stop it.</summary>
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)Messages.Invoke(this, m, value);
            return StartRoutine(routine, methodName);
        }

        Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (gameObject == null || !gameObject.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) => Coroutine.Stop(c => ReferenceEquals(c.owner, this) && c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Coroutine.Stop(c => c == routine);
        /// <summary>Stops only coroutines started by this method name (not ones started from an IEnumerator).</summary>
        public void StopCoroutine(string methodName) => Coroutine.Stop(c => ReferenceEquals(c.owner, this) && c.methodName == methodName);
        public void StopAllCoroutines() => Coroutine.Stop(c => ReferenceEquals(c.owner, this));

        // ---- delayed calls (scaled time) ----

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);
        public bool IsInvoking() => Engine.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
    }
}
