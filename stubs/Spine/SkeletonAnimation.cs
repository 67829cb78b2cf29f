// Stand-in for spine-unity's SkeletonDataAsset, SkeletonRenderer and SkeletonAnimation (Spine runtime 2.x): the
// data is a placeholder read from Resources/Spine/<name>.json (animations with durations and events); the
// animation plays in game time while the component is enabled and its object active. Nothing is drawn.
using System;
using System.Collections.Generic;
using Spine;
using UnityEngine;

/// <summary>
/// A skeleton's data, loaded with Resources.Load("Spine/&lt;name&gt;", typeof(SkeletonDataAsset)). The file:
/// { "animations": [ { "name": "Run", "duration": 0.5, "events": [ { "name": "Step", "time": 0.25 } ] } ] }
/// </summary>
public class SkeletonDataAsset : ScriptableObject
{
    [Serializable]
    public class AnimationEntry
    {
        public string name;
        public float duration;
        public EventEntry[] events = new EventEntry[0];
    }

    [Serializable]
    public class EventEntry
    {
        public string name;
        public float time;
    }

    public AnimationEntry[] animations = new AnimationEntry[0];

    private SkeletonData skeletonData;
    private AnimationStateData stateData;

    public SkeletonData GetSkeletonData(bool quiet)
    {
        if (skeletonData != null) return skeletonData;
        SkeletonData built = new SkeletonData { Name = name };
        Dictionary<string, EventData> eventData = new Dictionary<string, EventData>();
        foreach (AnimationEntry a in animations)
        {
            List<Spine.Event> events = new List<Spine.Event>();
            if (a.events != null)
            {
                foreach (EventEntry e in a.events)
                {
                    EventData d;
                    if (!eventData.TryGetValue(e.name, out d)) eventData[e.name] = d = new EventData(e.name);
                    events.Add(new Spine.Event(d, e.time));
                }
            }
            events.Sort((x, y) => x.Time.CompareTo(y.Time));
            built.Animations.Add(new Spine.Animation(a.name, a.duration, events));
        }
        skeletonData = built;
        return skeletonData;
    }

    public AnimationStateData GetAnimationStateData()
    {
        if (stateData == null) stateData = new AnimationStateData(GetSkeletonData(false));
        return stateData;
    }
}

public class SkeletonRenderer : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public string initialSkinName;

    [NonSerialized]
    public Skeleton skeleton;
    [NonSerialized]
    public bool valid;

    /// <summary>Builds the skeleton anew from its data, with initialSkinName as its skin.</summary>
    public virtual void Reset()
    {
        valid = false;
        skeleton = null;
        if (skeletonDataAsset == null)
        {
            Debug.LogError("Missing SkeletonData asset on " + name);
            return;
        }
        skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
        if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") skeleton.SetSkin(initialSkinName);
        valid = true;
    }

    public virtual void Awake()
    {
        Reset();
    }
}

public class SkeletonAnimation : SkeletonRenderer
{
    /// <summary>The animation the skeleton starts with (track 0), as set in the scene.</summary>
    public string AnimationName;
    public bool loop;

    [NonSerialized]
    public Spine.AnimationState state;

    public override void Reset()
    {
        base.Reset();
        state = null;
        if (!valid) return;
        state = new Spine.AnimationState(skeletonDataAsset.GetAnimationStateData());
        if (!string.IsNullOrEmpty(AnimationName)) state.SetAnimation(0, AnimationName, loop);
    }

    public virtual void Update()
    {
        if (state != null) state.Update(Time.deltaTime);
    }
}
