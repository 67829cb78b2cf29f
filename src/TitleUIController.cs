/*
 * Drives the title scene. Start loads settings and either goes straight to the fade-in, if the
 * opening has already played, or instantiates the opening storyboard from Resources, which a
 * screen click can skip. When the opening ends or is skipped, the screen fades in from black and
 * save data is initialized, with progress shown on the loading bar. At progress 1, running
 * coroutines stop, the screen fades out and the "Menu" scene loads.
 */
using UnityEngine;
using System.Collections;

public class TitleUIController : MonoBehaviour {

    /// <summary>
    /// Bar width in pixels at full progress.
    /// </summary>
    public int loadingBarW = 300;
    public string openingPath = "Prefabs/Opening";

    public UIEventListener startBtn;
    public UISprite spFade;
    public UISprite loadingBar;

    private bool playingOpening;

    private StoryboardController openingController;

    void OnEnable() {
        startBtn.onClick += HandleOnClickScreen;
    }

    void OnDisable() {
        startBtn.onClick -= HandleOnClickScreen;
    }

    void HandleOnClickScreen(GameObject go) {
        startBtn.gameObject.SetActive(false);
        // openingController is set only in PlayOpening, which is also the only place that
        // activates startBtn.
        openingController.StopAnimation();
        HandleOnAnimationComplete();
    }
    private void Start()
    {
        GameSave.GetInstance().LoadGameSetting();
        if (GameSave.GetInstance().PlayedOpening)
        {
            HandleOnAnimationComplete();
        }
        else {
            PlayOpening();
        }
    }
    void LoginComplete(MonoBehaviour sender, System.EventArgs args) {
        // process is a fraction of loading: 1 loads the menu, a negative value is logged as an
        // error, and anything else is logged as progress. For example, 0.5 with loadingBarW 300
        // gives a width of 150.
        GameSave.GetInstance().Initialize((process) => {
            loadingBar.width = (int)(loadingBarW * process);
            if (process == 1)
            {
                LoadMenu();
            }
            else if (process < 0)
            {
                OnSceneDebug.Log("Load Data error:"+process);
            }
            else
            {
                OnSceneDebug.Log("Load Process :" + process);
            }
        });

    }

    #region Fade in/out between scene

    public void FadeIn(GameDelegate.VoidDelegate callback) {
        StopCoroutine("UpdateFade");
        spFade.color = Color.black;

        StartCoroutine(UpdateFade(1, 0, 0.5f, callback));
    }

    public void FadeOut(GameDelegate.VoidDelegate callback) {
        StopCoroutine("UpdateFade");
        spFade.color = Color.clear;
        StartCoroutine(UpdateFade(0, 1, 0.5f, callback));
    }

    IEnumerator UpdateFade(float startVal, float endVal, float time, GameDelegate.VoidDelegate fadeDelegate) {

        float t = 0;
        // t reaches 1 after about `time` seconds; 0.5 s gives a rate of 2.
        float rate = 1 / time;

        while (t < 1) {
            t += Time.deltaTime * rate;
            // Scales black's alpha, so FadeIn goes from opaque to clear and FadeOut from clear to
            // opaque. Mathf.Lerp clamps t, so an overshoot on the last frame stays at endVal.
            spFade.color = Color.black * Mathf.Lerp(startVal, endVal, t);
            yield return null;
        }

        fadeDelegate();
    }
    #endregion

    private void PlayOpening() {
        startBtn.gameObject.SetActive(true);
        playingOpening = true;
        // Marked as played as soon as the opening starts, not when it finishes.
        GameSave.GetInstance().PlayedOpening = true;
        openingController = Instantiate(Resources.Load(openingPath, typeof(StoryboardController))) as StoryboardController;
        openingController.onAnimationComplete += HandleOnAnimationComplete;
        openingController.StartAnimation();
    }
    private void HandleOnAnimationComplete() {
        startBtn.gameObject.SetActive(false);
        FadeIn(() => {
            LoginComplete(null, null);
        });
    }


    void LoadMenu() {
        // Stops any running fade coroutine before the fade-out starts.
        StopAllCoroutines();
        FadeOut(() => {
            Application.LoadLevel("Menu");
        });
    }

}
