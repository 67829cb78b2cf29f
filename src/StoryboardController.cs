/*
 * Plays a Spine storyboard with background music and passes on its completion and skip events.
 * StartAnimation hooks the Spine Complete event and, after half a second, enables the skeleton and
 * starts the music. Pausing sets the animation time scale to zero and pauses the audio, and
 * StopAnimation also deactivates the object.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class StoryboardController : MonoBehaviour {
    [SerializeField]
    SkeletonAnimation animation;
    [SerializeField]
    AudioSource bgm;

    public bool animationPaused;

    public event GameDelegate.VoidDelegate onAnimationComplete;
    public event GameDelegate.VoidDelegate onSkipAnimation;

    public void StartAnimation() {
        // Each call adds another handler, so after two calls onAnimationComplete is raised twice
        // per completion.
        animation.state.Complete += HandleSpineAnimationComplete;
        
        StartCoroutine(PlayStoryboardAnimation());
    }

    public void SkipAnimation() {
        // Only raises the event; it stops no animation or audio itself.
        if (onSkipAnimation != null) onSkipAnimation();
    }

    public void PauseAnimation() {
        animationPaused = true;
        animation.state.TimeScale = 0.0f;
        bgm.Pause();
    }

    public void ResumeAnimation() {
        animationPaused = false;
        animation.state.TimeScale = 1.0f;
        bgm.Play();
    }

    public void StopAnimation() {
        animationPaused = true;
        animation.state.TimeScale = 0.0f;
        bgm.Pause();
        gameObject.SetActive(false);
    }

    #region helper
    void HandleSpineAnimationComplete (Spine.AnimationState state, int trackIndex, int loopCount) {
        if (onAnimationComplete != null) onAnimationComplete();
    }

    IEnumerator PlayStoryboardAnimation() {
        yield return new WaitForSeconds(0.5f);
        animation.enabled = true;
        bgm.Play();
    }

    #endregion
}
