// Stand-in for the Unity engine's sound types: AudioSource keeps its clip and settings and counts a
// non-looping clip as playing until its length has passed; nothing is heard.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public enum AudioSpeakerMode { Raw = 0, Mono = 1, Stereo = 2, Quad = 3, Surround = 4, Mode5point1 = 5, Mode7point1 = 6, Prologic = 7 }
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22 }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 2;
        public int frequency { get; set; } = 44100;
        public bool isReadyToPlay => true;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public sealed class AudioSource : Behaviour
    {
        float m_PlayedAt = -1f;
        bool m_Paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float pan { get; set; }
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool bypassEffects { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool ignoreListenerPause { get; set; }
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float dopplerLevel { get; set; } = 1f;
        public float spread { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public float time
        {
            get => m_PlayedAt < 0f ? 0f : (Time.time - m_PlayedAt) * pitch;
            set { if (m_PlayedAt >= 0f) m_PlayedAt = Time.time - value; }
        }
        public bool isPlaying => m_PlayedAt >= 0f && !m_Paused && clip != null && (loop || time < clip.length);
        public void Play() { m_PlayedAt = Time.time; m_Paused = false; }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_PlayedAt = -1f; m_Paused = false; }
        public void Pause() { m_Paused = true; }
        public void UnPause() { m_Paused = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public sealed class AudioReverbZone : Behaviour
    {
        public float minDistance { get; set; } = 10f;
        public float maxDistance { get; set; } = 15f;
        public AudioReverbPreset reverbPreset { get; set; }
    }
    public enum AudioReverbPreset { Off = 0, Generic = 1, Room = 3 }

    public static class AudioSettings
    {
        public static AudioSpeakerMode speakerMode { get; set; } = AudioSpeakerMode.Stereo;
        public static AudioSpeakerMode driverCaps => AudioSpeakerMode.Stereo;
        public static AudioSpeakerMode driverCapabilities => AudioSpeakerMode.Stereo;
        public static int outputSampleRate { get; set; } = 44100;
        public static double dspTime => Time.realtimeSinceStartup;
    }
}
