// Stand-in for 2D Toolkit's sprite animation clip: a named run of frames played at a frame rate,
// once or looping.
public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, LoopSection, Once, PingPong, RandomFrame, RandomLoop, Single }

    public string name = string.Empty;
    public float fps = 30f;
    /// <summary>How many frames the clip has.</summary>
    public int frameCount = 1;
    public WrapMode wrapMode = WrapMode.Loop;

    /// <summary>How long one run of the clip takes, in seconds.</summary>
    public float Duration => fps > 0f ? frameCount / fps : 0f;
}
