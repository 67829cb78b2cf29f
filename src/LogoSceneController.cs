/*
 * Fades each logo in turn, in over half a second, holds it for one second and fades it out over
 * half a second, then loads the Title scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LogoSceneController : MonoBehaviour {

    public UITexture[] logos;

    private void Start() {
        StartCoroutine(WaitToNextScene(0.5f, 1f));
    }

    private IEnumerator WaitToNextScene(float fadeTime, float stayTime) {
        float t = 0f;
        float rate = 1f/fadeTime;

        foreach(UITexture logo in logos) {
            while(t < 1.0f) {
                // t runs from 0 to 1; with fadeTime 0.5 the rate is 2, so at 60 frames per second
                // a fade takes about 30 frames.
                t += Time.deltaTime * rate;
                logo.alpha = Mathf.Lerp(0f, 1f, t);
                yield return null;
            }

            yield return new WaitForSeconds(stayTime);

            t = 0f;
            while(t < 1.0f) {
                t += Time.deltaTime * rate;
                logo.alpha = 1f - Mathf.Lerp(0f, 1f, t);
                yield return null;
            }

            // t is reset so the next logo's fade-in starts from transparent.
            t = 0f;
        }

        GotoNextScene();
    }

    private void GotoNextScene() {
        Application.LoadLevel("Title");
    }
}
