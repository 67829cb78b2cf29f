/*
 * Lists the animation names of two Spine skeletons in the inspector, reading each skeleton only
 * when its GameObject is active at Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkAnimTest : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimationL;
    public SkeletonAnimation skeletonAnimationR;

    public List<string> skLAnimNames = new List<string>();
    public List<string> skRAnimNames = new List<string>();

    void Start()
    {
        if (skeletonAnimationL.gameObject.activeSelf)
        {
            // Names are appended to any already set in the inspector, so the list is not cleared
            // first.
            foreach (var t in skeletonAnimationL.state.Data.SkeletonData.Animations)
            {
                skLAnimNames.Add(t.Name);
            }
        }
        if (skeletonAnimationR.gameObject.activeSelf)
        {
            foreach (var t in skeletonAnimationR.state.Data.SkeletonData.Animations)
            {
                skRAnimNames.Add(t.Name);
            }
        }
    }
}
