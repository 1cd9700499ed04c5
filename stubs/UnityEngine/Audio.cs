// Stand-in for UnityEngine's AudioClip and AudioSource: nothing is heard; a source plays for its clip's length in unscaled time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        /// <summary>
        /// Channels and stream are dropped; Unity's clip keeps its channel count.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Mute;
        private bool playing;
        private float playEnd;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }

        public bool isPlaying => playing && isActiveAndEnabled && Time.realtimeSinceStartup < playEnd;

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (m_Clip is null)
            {
                return;
            }
            playing = true;
            playEnd = Time.realtimeSinceStartup + m_Clip.length;
        }

        public void Stop() => playing = false;

        internal override void OnEngineDisable() => playing = false;
    }
}
