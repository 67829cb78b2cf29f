/*
 * Plays an opening storyboard loaded from Resources when the scene starts, then loads the Menu
 * scene when it finishes or when the screen is clicked or touched.
 */
using UnityEngine;

public class OpeningController : MonoBehaviour
{
    private StoryboardController openingController;
    public string openingPath = "Prefabs/Opening";

    private void PlayOpening()
    {
        // The prefab at openingPath must carry a StoryboardController, or the cast yields null and
        // the next line fails.
        openingController = Instantiate(Resources.Load(openingPath, typeof (StoryboardController))) as StoryboardController;
        openingController.onAnimationComplete += HandleOnAnimationComplete;
        openingController.StartAnimation();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Start()
    {
        PlayOpening();
    }

    void Update()
    {
        // Any held touch counts, not only a new one, so this check stays true on every frame a
        // finger is down.
        if (Input.GetMouseButtonDown(0) || Input.touchCount >= 1)
        {
            this.HandleOnClickScreen();
        }
    }

    private void HandleOnAnimationComplete()
    {
        Application.LoadLevel("Menu");
    }

    private void HandleOnClickScreen()
    {
        Debug.Log("HandleOnClickScreen");
        this.HandleOnAnimationComplete();
    }
}
