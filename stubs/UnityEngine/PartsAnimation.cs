// Engine stand-in: Animator, AnimatorStateInfo, legacy Animation and ParticleSystem, timed by the host's frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string layer, state;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public int nameHash => Animator.StringToHash(layer + "." + state);
        public bool IsName(string name) => name == state || name == layer + "." + state;
    }

    // States have no clips: each lasts 1 s unless the host calls SetStateLength. Animation events are
    // not fired; the host calls those methods itself.
    public class Animator : Behaviour, IEngineTick
    {
        public float speed = 1f;
        Dictionary<int, string> states = new Dictionary<int, string>();
        Dictionary<int, float> times = new Dictionary<int, float>();
        Dictionary<string, float> lengths = new Dictionary<string, float>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();

        // Host: the length in seconds of a state (any layer).
        public void SetStateLength(string state, float seconds) => lengths[state] = seconds;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        static string LayerName(int layer) => layer == 0 ? "Base Layer" : "Layer " + layer;
        string State(int layer) => states.TryGetValue(layer, out var s) ? s : "New State";
        float Length(string state) => lengths.TryGetValue(state, out var l) && l > 0 ? l : 1f;

        // A negative normalizedTime (or none) keeps the time when the state is already playing, else starts at 0.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (layer < 0) layer = 0;
            bool same = State(layer) == stateName;
            states[layer] = stateName;
            if (normalizedTime >= 0) times[layer] = normalizedTime;
            else if (!same) times[layer] = 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string s = State(layerIndex);
            return new AnimatorStateInfo
            {
                layer = LayerName(layerIndex), state = s, length = Length(s),
                normalizedTime = times.TryGetValue(layerIndex, out var t) ? t : 0f
            };
        }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;

        void IEngineTick.EngineTick(float dt)
        {
            if (!states.ContainsKey(0)) states[0] = State(0);
            foreach (int layer in new List<int>(states.Keys))
            {
                times.TryGetValue(layer, out float t);
                times[layer] = t + dt * speed / Length(states[layer]);
            }
        }
    }

    // Legacy clips have no content: each lasts 1 s.
    public class Animation : Behaviour, IEngineTick
    {
        public string defaultClip = "";   // host: the clip Play() plays
        string current;
        float time;

        float Length(string clip) => 1f;

        public bool Play() => Play(defaultClip);
        // A clip already playing goes on without rewinding.
        public bool Play(string animation) { if (current != animation) { current = animation; time = 0f; } return true; }
        public void Stop() => current = null;
        public bool IsPlaying(string name) => current != null && current == name;
        public bool isPlaying => current != null;

        void IEngineTick.EngineTick(float dt)
        {
            if (current == null) return;
            time += dt;
            if (time >= Length(current)) current = null;
        }
    }

    // Plays from the start (as on awake) for `duration` seconds unless looping.
    public class ParticleSystem : Component, IEngineTick
    {
        public float duration = 1f;
        public bool loop;
        float time;

        public bool isPlaying => loop || time < duration;

        void IEngineTick.EngineTick(float dt) { time += dt; }
    }
}
