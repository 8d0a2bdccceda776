// Stand-in for Unity's UnityEngine.Behaviour (engine not available here): a component that can be
// enabled or disabled and receives the lifecycle messages (Awake, OnEnable, Start, Update, ...).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool m_enabled = true;

        // Lifecycle bookkeeping kept by the engine.
        internal bool awoken;          // Awake has run
        internal bool enabledNotified; // OnEnable has run and OnDisable not since (= active and enabled)
        internal bool started;         // Start has run
        internal bool pendingActivation; // waiting for the end of a scene build

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (value) Engine.Activate(this); else Engine.Deactivate(this);
            }
        }

        internal void SetEnabledSilently(bool value) => m_enabled = value;

        public bool isActiveAndEnabled => m_enabled && gameObject != null && gameObject.activeInHierarchy;
    }
}
