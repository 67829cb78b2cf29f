// Stand-in for spine-csharp's skeleton model (Spine runtime 2.1): SkeletonData lists the animations with their
// durations and the events keyed in them; Skeleton keeps its skin and colour. No bones, slots or meshes.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        private readonly List<Animation> animations = new List<Animation>();

        public string Name { get; set; }

        public List<Animation> Animations
        {
            get { return animations; }
        }

        public Animation FindAnimation(string animationName)
        {
            foreach (Animation animation in animations)
            {
                if (animation.Name == animationName) return animation;
            }
            return null;
        }
    }

    public class Animation
    {
        private readonly string name;
        private readonly float duration;
        private readonly List<Event> events;

        /// <summary>An animation of that length whose events are given sorted by time.</summary>
        public Animation(string name, float duration, List<Event> events)
        {
            this.name = name;
            this.duration = duration;
            this.events = events;
        }

        public string Name
        {
            get { return name; }
        }

        public float Duration
        {
            get { return duration; }
        }

        /// <summary>The events keyed in this animation, sorted by time.</summary>
        internal List<Event> Events
        {
            get { return events; }
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class EventData
    {
        private readonly string name;

        public EventData(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Event
    {
        private readonly EventData data;

        public Event(EventData data, float time)
        {
            this.data = data;
            Time = time;
        }

        public EventData Data
        {
            get { return data; }
        }

        /// <summary>When the event is keyed in its animation, in seconds.</summary>
        public float Time { get; private set; }

        public override string ToString()
        {
            return data.Name;
        }
    }

    public class Skin
    {
        private readonly string name;

        public Skin(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Skeleton
    {
        private readonly SkeletonData data;
        private Skin skin;

        public float B = 1f;

        public Skeleton(SkeletonData data)
        {
            if (data == null) throw new ArgumentNullException("data");
            this.data = data;
        }

        public SkeletonData Data
        {
            get { return data; }
        }

        public Skin Skin
        {
            get { return skin; }
        }

        public void SetSkin(string skinName)
        {
            skin = new Skin(skinName);
        }

        /// <summary>Puts the slots back to the setup pose of the current skin; there are no slots to move.</summary>
        public void SetSlotsToSetupPose()
        {
        }
    }

    public class AnimationStateData
    {
        private readonly SkeletonData skeletonData;

        public AnimationStateData(SkeletonData skeletonData)
        {
            this.skeletonData = skeletonData;
        }

        public SkeletonData SkeletonData
        {
            get { return skeletonData; }
        }
    }
}
