// Stand-in for the Unity engine's sound types: AudioSource keeps its clip and settings and counts a
// non-looping clip as playing until its length has passed; nothing is heard.
namespace UnityEngine
{
    public enum AudioSpeakerMode { Raw = 0, Mono = 1, Stereo = 2, Quad = 3, Surround = 4, Mode5point1 = 5, Mode7point1 = 6, Prologic = 7 }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_PlayedAt = -1f;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying => m_PlayedAt >= 0f && clip != null && (loop || Time.time - m_PlayedAt < clip.length);
        public void Play() { m_PlayedAt = Time.time; }
        public void Stop() { m_PlayedAt = -1f; }
        public void PlayOneShot(AudioClip clip) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public sealed class AudioReverbZone : Behaviour { }

    /// <summary>Marks the object sounds are heard from (one in a scene); nothing is heard.</summary>
    public sealed class AudioListener : Behaviour { }

    public static class AudioSettings
    {
        public static AudioSpeakerMode speakerMode { get; set; } = AudioSpeakerMode.Stereo;
        public static AudioSpeakerMode driverCaps => AudioSpeakerMode.Stereo;
        public static AudioSpeakerMode driverCapabilities => AudioSpeakerMode.Stereo;
    }
}
