// Stand-in for Spine runtime (Spine, Spine.Unity): SkeletonAnimation plays a named animation of a placeholder length and fires Complete.
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        internal string name;
        internal bool loop;
        internal float time;
        internal bool ended;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;
        internal TrackEntry current;

        internal void Advance(float delta, float length)
        {
            var entry = current;
            if (entry == null || entry.ended || delta <= 0) return;
            entry.time += delta;
            while (entry == current && entry.time >= length)
            {
                // A finished non-looping entry stays current, holding its last frame.
                if (entry.loop) entry.time -= length; else entry.ended = true;
                Complete?.Invoke(entry);
                if (entry.ended || length <= 0) break;
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        const float Length = 1f;	// every animation's length, in seconds at timeScale 1

        public bool loop;
        public float timeScale = 1f;
        readonly AnimationState state = new AnimationState();
        string animationName;

        public AnimationState AnimationState => state;

        public string AnimationName
        {
            get => animationName;
            set
            {
                if (animationName == value && state.current != null && state.current.loop == loop) return;
                animationName = value;
                state.current = string.IsNullOrEmpty(value) ? null : new TrackEntry { name = value, loop = loop };
            }
        }

        void Update() { state.Advance(Time.deltaTime * timeScale, Length); }
    }
}
