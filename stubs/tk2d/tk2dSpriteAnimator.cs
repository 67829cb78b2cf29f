// Stand-in for 2D Toolkit's sprite animator and clip (tk2d library): Play records the clip by name; no frames
// are drawn and no completion callback is raised (the game uses none).
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    private tk2dSpriteAnimationClip currentClip;

    /// <summary>The clip last played, or null.</summary>
    public tk2dSpriteAnimationClip CurrentClip
    {
        get { return currentClip; }
    }

    public void Play(string name)
    {
        currentClip = new tk2dSpriteAnimationClip { name = name };
    }
}

[System.Serializable]
public class tk2dSpriteAnimationClip
{
    public string name;
}
