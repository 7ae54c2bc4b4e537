// Stand-in for 2D Toolkit's sprite animator: it plays a clip of its library under the player loop,
// counting frames at the clip's rate; a clip played once stops on its last frame and raises
// AnimationCompleted. Nothing is drawn.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    /// <summary>The clips this animator plays.</summary>
    public tk2dSpriteAnimation Library;
    /// <summary>The clip played by default (its place in the library).</summary>
    public int DefaultClipId;

    /// <summary>Whether the default clip starts by itself when the animator starts.</summary>
    public bool playAutomatically = true;

    /// <summary>Called with the animator and the clip when a clip played once reaches its end.</summary>
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    tk2dSpriteAnimationClip m_Current;
    float m_Time;
    bool m_Playing;

    public tk2dSpriteAnimationClip DefaultClip => GetClipById(DefaultClipId);

    public tk2dSpriteAnimationClip CurrentClip => m_Current;

    public bool Playing => m_Playing;

    /// <summary>The frame of the current clip now shown.</summary>
    public int CurrentFrame
    {
        get
        {
            if (m_Current == null || m_Current.frameCount <= 0) return 0;
            int frame = (int)(m_Time * m_Current.fps);
            return m_Current.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once ? Mathf.Min(frame, m_Current.frameCount - 1) : frame % m_Current.frameCount;
        }
    }

    public tk2dSpriteAnimationClip GetClipById(int id)
    {
        if (Library == null || id < 0 || id >= Library.clips.Length) return null;
        return Library.clips[id];
    }

    /// <summary>The place of the clip of that name in the library, or -1.</summary>
    public int GetClipIdByName(string name)
    {
        if (Library == null) return -1;
        for (int i = 0; i < Library.clips.Length; i++)
        {
            if (Library.clips[i] != null && Library.clips[i].name == name) return i;
        }
        return -1;
    }

    public tk2dSpriteAnimationClip GetClipByName(string name) => GetClipById(GetClipIdByName(name));

    /// <summary>Plays the clip from its first frame.</summary>
    public void Play(tk2dSpriteAnimationClip clip)
    {
        m_Current = clip;
        m_Time = 0f;
        m_Playing = clip != null;
    }

    public void Play() => Play(DefaultClip);

    /// <summary>Stops where the clip is.</summary>
    public void Stop() => m_Playing = false;

    void Start()
    {
        if (playAutomatically && m_Current == null) Play(DefaultClip);
    }

    void Update()
    {
        if (!m_Playing || m_Current == null) return;
        m_Time += Time.deltaTime;
        if (m_Current.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && m_Time >= m_Current.Duration)
        {
            m_Playing = false;
            AnimationCompleted?.Invoke(this, m_Current);
        }
    }
}
