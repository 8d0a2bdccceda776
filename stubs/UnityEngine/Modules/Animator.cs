// Stand-in for Unity's UnityEngine.Animator (engine not available here): keeps its parameters and the last state played; plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> m_ints = new Dictionary<string, int>();

        public float speed = 1f;

        // Stand-in only: the state last asked for with Play.
        public string currentState { get; private set; }

        public bool GetBool(string name) => m_bools.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value) => m_bools[name] = value;

        // A trigger is a bool that stays set until ResetTrigger (nothing consumes it here).
        public void SetTrigger(string name) => m_bools[name] = true;
        public void ResetTrigger(string name) => m_bools[name] = false;

        public float GetFloat(string name) => m_floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetFloat(string name, float value) => m_floats[name] = value;

        public int GetInteger(string name) => m_ints.TryGetValue(name, out int v) ? v : 0;
        public void SetInteger(string name, int value) => m_ints[name] = value;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => currentState = stateName;
    }
}
