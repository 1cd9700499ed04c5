// Stand-in for UnityEngine's Animator (Play is accepted, nothing is animated) and ParticleSystem (timed play state, emission module).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
        }
    }

    // Plays for Duration seconds of unscaled time; nothing is emitted or drawn.
    public class ParticleSystem : Component
    {
        private const float Duration = 1f;
        [SerializeField] private bool m_EmissionEnabled = true;
        [SerializeField] private MinMaxCurve m_Rate = new MinMaxCurve(10f);
        private bool playing;
        private float playStart;

        /// <summary>
        /// Unlike Unity, where looping is on by default, a system here never loops: isPlaying turns
        /// false once Duration has passed.
        /// </summary>
        public bool isPlaying => playing && gameObject.activeInHierarchy && Time.realtimeSinceStartup - playStart < Duration;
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

        private IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public struct MinMaxCurve
        {
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                constantMax = constant;
            }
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
        }
    }
}
