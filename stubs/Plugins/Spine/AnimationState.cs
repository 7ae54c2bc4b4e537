// Stand-in for the Spine runtime's animation state: tracks of queued animations. An animation
// added to an empty track starts (after its delay); one added behind another starts when the one
// before it ends (a looping one never ends). Time moves on through Update. How long each animation
// runs comes from the state's data (AnimationStateData.SetDuration); one it does not know ends at
// once. Nothing is drawn.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationStateData
    {
        readonly Dictionary<string, float> m_Durations = new Dictionary<string, float>();

        /// <summary>The mix time between two animations when none is set for the pair.</summary>
        public float DefaultMix { get; set; }

        /// <summary>Tells how long the animation of that name runs.</summary>
        public void SetDuration(string animationName, float seconds) => m_Durations[animationName] = seconds;

        public float GetDuration(string animationName) => m_Durations.TryGetValue(animationName, out var d) ? d : 0f;
    }

    /// <summary>One animation played (or waiting) on a track.</summary>
    public class TrackEntry
    {
        internal TrackEntry next;

        public int TrackIndex { get; internal set; }
        public string AnimationName { get; internal set; }
        public bool Loop { get; internal set; }
        public float Delay { get; internal set; }
        /// <summary>How long the entry has played.</summary>
        public float TrackTime { get; internal set; }
        public float AnimationEnd { get; internal set; }

        /// <summary>Whether a non-looping entry has played to its end.</summary>
        public bool IsComplete => !Loop && TrackTime >= AnimationEnd;

        public override string ToString() => AnimationName ?? "<none>";
    }

    public class AnimationState
    {
        readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();

        public AnimationState(AnimationStateData data) { Data = data; }

        public AnimationStateData Data { get; }

        /// <summary>The entry playing on the track, or null.</summary>
        public TrackEntry GetCurrent(int trackIndex) => trackIndex < m_Tracks.Count ? m_Tracks[trackIndex] : null;

        /// <summary>Queues the animation behind the track's last one (or starts it on an empty track) after the delay.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop, Delay = delay, AnimationEnd = Data.GetDuration(animationName) };
            while (m_Tracks.Count <= trackIndex) m_Tracks.Add(null);
            TrackEntry last = m_Tracks[trackIndex];
            if (last == null) { m_Tracks[trackIndex] = entry; entry.TrackTime = -delay; return entry; }
            while (last.next != null) last = last.next;
            last.next = entry;
            return entry;
        }

        /// <summary>Moves every track on by the time; an ended entry gives way to the one queued behind it.</summary>
        public void Update(float delta)
        {
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                TrackEntry current = m_Tracks[i];
                if (current == null) continue;
                current.TrackTime += delta;
                while (current.next != null && current.IsComplete)
                {
                    float over = current.TrackTime - current.AnimationEnd;
                    TrackEntry next = current.next;
                    next.TrackTime = over - next.Delay;
                    m_Tracks[i] = current = next;
                }
            }
        }
    }
}
