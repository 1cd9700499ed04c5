// Stand-in for UnityEngine's Animator (records states and parameters) and ParticleSystem (timed play state, emission module).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;

        public bool IsName(string name) => stateName == name;
        public float normalizedTime => 0f;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private readonly Dictionary<int, string> states = new Dictionary<int, string>();
        public float speed = 1f;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => states[layer < 0 ? 0 : layer] = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { stateName = states.TryGetValue(layerIndex, out string s) ? s : null };

        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
    }

    public enum ParticleSystemCurveMode
    {
        Constant,
        Curve,
        TwoCurves,
        TwoConstants
    }

    // Plays for `duration` seconds of unscaled time; nothing is emitted or drawn.
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        [SerializeField] private bool m_EmissionEnabled = true;
        [SerializeField] private MinMaxCurve m_Rate = new MinMaxCurve(10f);
        private bool playing;
        private float playStart;

        public bool isPlaying => playing && gameObject.activeInHierarchy && Time.realtimeSinceStartup - playStart < duration;
        public bool isStopped => !isPlaying;
        public bool isEmitting => isPlaying && m_EmissionEnabled;
        public EmissionModule emission => new EmissionModule(this);

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.gameObject.activeInHierarchy)
                {
                    ps.playing = true;
                    ps.playStart = Time.realtimeSinceStartup;
                }
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.playing = false;
            }
        }

        public void Clear(bool withChildren = true)
        {
        }

        public void Emit(int count)
        {
        }

        private IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                mode = ParticleSystemCurveMode.Constant;
                constantMin = constant;
                constantMax = constant;
            }

            public float constant { get => constantMax; set => constantMax = value; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        // A handle on its system: setting members changes the system.
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled { get => system.m_EmissionEnabled; set => system.m_EmissionEnabled = value; }
            public MinMaxCurve rate { get => system.m_Rate; set => system.m_Rate = value; }
            public MinMaxCurve rateOverTime { get => system.m_Rate; set => system.m_Rate = value; }
            public float rateOverTimeMultiplier { get => system.m_Rate.constantMax; set => system.m_Rate.constantMax = value; }
        }
    }
}
