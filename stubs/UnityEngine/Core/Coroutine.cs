// Stand-in for Unity's UnityEngine.Coroutine (engine not available here): a running iterator
// owned by a MonoBehaviour, resumed by EngineHost's frame loop according to what it yielded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();
        static int s_pass; // numbers the Resume passes, so a coroutine resumes at most once per pass

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName; // set when started by name: only StopCoroutine(name) stops it
        internal bool done;

        enum Wait { Frame, Seconds, EndOfFrame, FixedUpdate, Until }
        Wait m_wait;
        int m_frame;          // not before this frame
        double m_time;        // Seconds: Time.time to wait for
        Func<bool> m_until;   // Until: resume once true
        Coroutine m_child;    // a nested coroutine this one waits for: resumed as soon as it ends
        int m_pass;           // the pass that last resumed it

        Coroutine() { }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            s_running.Add(c);
            c.Step(); // runs up to the first yield right away, as Unity does
            return c;
        }

        internal static void Stop(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_running) if (which(c)) c.done = true;
        }

        internal static void Clear() => s_running.Clear();

        /// <summary>Resumes every coroutine waiting for this point of the frame.</summary>
        internal static void Resume(bool endOfFrame = false, bool fixedUpdate = false)
        {
            s_pass++;
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c.done || c.m_pass == s_pass) continue;
                if (c.owner.destroyed) { c.done = true; continue; }
                bool ready;
                try
                {
                    ready = c.m_wait switch
                    {
                        Wait.EndOfFrame => endOfFrame,
                        Wait.FixedUpdate => fixedUpdate,
                        _ when endOfFrame || fixedUpdate => false,
                        Wait.Seconds => Time.frameCount >= c.m_frame && Time.s_time + 1e-6 >= c.m_time,
                        Wait.Until => Time.frameCount >= c.m_frame && c.m_until(),
                        _ => Time.frameCount >= c.m_frame,
                    };
                }
                catch (Exception e) { Debug.LogException(e); c.done = true; continue; }
                if (ready) c.Step();
            }
            s_running.RemoveAll(c => c.done);
        }

        void Step()
        {
            m_pass = s_pass;
            try
            {
                if (!routine.MoveNext()) { Finish(); return; }
            }
            catch (Exception e) { Debug.LogException(e); Finish(); return; }
            object y = routine.Current;
            m_frame = Time.frameCount + 1;
            m_wait = Wait.Frame;
            m_child = null;
            switch (y)
            {
                case null: break;
                case WaitForSeconds w: m_wait = Wait.Seconds; m_time = Time.s_time + w.m_seconds; break;
                case WaitForEndOfFrame: m_wait = Wait.EndOfFrame; break;
                case WaitForFixedUpdate: m_wait = Wait.FixedUpdate; break;
                case Coroutine other: m_child = other; Until(() => other.done); break;
                case CustomYieldInstruction custom: Until(() => !custom.keepWaiting); break;
                case IEngineAwaitable awaitable: Until(() => awaitable.IsDoneForEngine); break;
                case IEnumerator nested:
                    Coroutine child = Start(owner, nested, null);
                    if (child.done) Step(); // ended at once: go on
                    else { m_child = child; Until(() => child.done); }
                    break;
                default:
                    // anything with a public bool isDone (AsyncOperation-like) is waited for
                    PropertyInfo isDone = y.GetType().GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
                    if (isDone != null && isDone.PropertyType == typeof(bool)) Until(() => (bool)isDone.GetValue(y));
                    break; // numbers and other values: one frame
            }
        }

        // Ended: whoever waits for this coroutine resumes in the same frame, as in Unity.
        void Finish()
        {
            done = true;
            foreach (Coroutine parent in s_running.ToArray())
                if (parent.m_child == this && !parent.done) parent.Step();
        }

        void Until(Func<bool> condition) { m_wait = Wait.Until; m_until = condition; }
    }
}
