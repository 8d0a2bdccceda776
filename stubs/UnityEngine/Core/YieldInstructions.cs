// Stand-ins for Unity's yield instructions (engine not available here): what a coroutine may
// yield to wait for time, the end of the frame, a condition, or an operation in progress.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>Waits this many seconds of scaled time (Time.time).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>Yielded from a coroutine: it resumes once keepWaiting turns false (checked each frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>Waits this many seconds of unscaled (simulated real) time.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_until;
        public WaitForSecondsRealtime(float time) { m_until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < m_until - 1e-6f;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => !m_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => m_predicate();
    }

    /// <summary>
    /// Implemented by stand-in operations a coroutine can yield (e.g. WWW): the coroutine resumes
    /// once IsDoneForEngine is true.
    /// </summary>
    public interface IEngineAwaitable
    {
        bool IsDoneForEngine { get; }
    }

    /// <summary>A scene load in progress (SceneManager.LoadSceneAsync); done once the scene is built.</summary>
    public class AsyncOperation : YieldInstruction, IEngineAwaitable
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        bool IEngineAwaitable.IsDoneForEngine => isDone;

        internal void Finish()
        {
            isDone = true;
            progress = 1f;
            completed?.Invoke(this);
        }
    }
}
