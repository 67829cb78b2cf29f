// Stand-in for spine-csharp's AnimationState and TrackEntry (Spine runtime 2.1): tracks play animations for the
// durations their data gives, queue animations after one another (AddAnimation with delay), and raise Complete
// once per loop (or at the end) and the animation's events at their times, in the time given to Update.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        private readonly Animation animation;
        private readonly bool loop;
        internal TrackEntry next;
        internal float time;

        internal TrackEntry(Animation animation, bool loop)
        {
            this.animation = animation;
            this.loop = loop;
        }

        public Animation Animation
        {
            get { return animation; }
        }

        public bool Loop
        {
            get { return loop; }
        }

        /// <summary>Seconds played so far.</summary>
        public float Time
        {
            get { return time; }
        }

        /// <summary>For a queued entry: the time of the entry before it at which this one starts.</summary>
        public float Delay { get; internal set; }

        public override string ToString()
        {
            return animation == null ? "<none>" : animation.Name;
        }
    }

    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

        public event CompleteDelegate Complete;
        public event EventDelegate Event;

        private readonly AnimationStateData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();
        private float timeScale = 1f;

        public AnimationState(AnimationStateData data)
        {
            if (data == null) throw new ArgumentNullException("data");
            this.data = data;
        }

        public AnimationStateData Data
        {
            get { return data; }
        }

        public float TimeScale
        {
            get { return timeScale; }
            set { timeScale = value; }
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>Plays the animation on the track at once, dropping what played or was queued there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(Find(animationName), loop);
            Track(trackIndex);
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// Queues the animation after the last one on the track: a delay of 0 or less starts it when the last
        /// one ends (minus the delay's size), a positive delay that many seconds after the last one starts.
        /// On an empty track it plays at once.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry(Find(animationName), loop);
            Track(trackIndex);
            TrackEntry last = tracks[trackIndex];
            if (last == null)
            {
                tracks[trackIndex] = entry;
                return entry;
            }
            while (last.next != null) last = last.next;
            if (delay <= 0f) delay += last.Animation.Duration;
            entry.Delay = delay;
            last.next = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count) tracks[trackIndex] = null;
        }

        /// <summary>Advances every track by delta seconds (scaled by TimeScale), raising events and Complete.</summary>
        public void Update(float delta)
        {
            delta *= timeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                float from = entry.time;
                entry.time += delta;
                while (entry != null && Play(i, entry, from, entry.time))
                {
                    TrackEntry next = entry.next;
                    if (next != null && entry.time >= next.Delay)
                    {
                        next.time = entry.time - next.Delay;
                        tracks[i] = next;
                        entry = next;
                        from = 0f;
                        continue;
                    }
                    if (next == null && !entry.Loop && entry.time >= entry.Animation.Duration) tracks[i] = null;
                    entry = null;
                }
            }
        }

        /// <summary>
        /// Raises the events keyed in [from, to) and Complete for each loop end in (from, to]; a non-looping
        /// animation stops at its end. False when a handler replaced the entry.
        /// </summary>
        private bool Play(int trackIndex, TrackEntry entry, float from, float to)
        {
            float duration = entry.Animation.Duration;
            List<Event> events = entry.Animation.Events;
            if (!entry.Loop || duration <= 0f)
            {
                bool ends = from < duration && to >= duration || from == 0f && to > 0f && duration <= 0f;
                foreach (Event e in events)
                {
                    if (e.Time >= from && (e.Time < to || ends && e.Time <= duration) && !Raise(trackIndex, entry, e)) return false;
                }
                return !ends || RaiseComplete(trackIndex, entry, 1);
            }
            for (int cycle = (int)Math.Floor(from / duration); cycle <= (int)Math.Floor(to / duration); cycle++)
            {
                float start = cycle * duration;
                foreach (Event e in events)
                {
                    float at = start + e.Time;
                    if (at >= from && at < to && !Raise(trackIndex, entry, e)) return false;
                }
                float end = start + duration;
                if (end > from && end <= to && !RaiseComplete(trackIndex, entry, cycle + 1)) return false;
            }
            return true;
        }

        private bool Raise(int trackIndex, TrackEntry entry, Event e)
        {
            if (Event != null) Event(this, trackIndex, e);
            return GetCurrent(trackIndex) == entry;
        }

        private bool RaiseComplete(int trackIndex, TrackEntry entry, int loopCount)
        {
            if (Complete != null) Complete(this, trackIndex, loopCount);
            return GetCurrent(trackIndex) == entry;
        }

        private Animation Find(string animationName)
        {
            Animation animation = data.SkeletonData.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName);
            return animation;
        }

        private void Track(int trackIndex)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
        }
    }
}
