// The start (host): the Title scene (build index 1), as its scene file held it: a UI Root with its camera, the
// TitleUIController, the full-screen button that skips the intro (shown only while it plays), the loading bar
// (empty until the save loads) and the fade sprite (clear), plus the intro prefab.
using UnityEngine;

namespace Host
{
    public static class TitleScene
    {
        public static void Build()
        {
            GameObject root = Builder.Create("UI Root", null);
            Builder.Child<UICamera>("Camera", root).gameObject.AddComponent<Camera>();
            TitleUIController controller = Builder.Child<TitleUIController>("TitleUIController", root);

            controller.startBtn = Builder.Child<UIEventListener>("StartButton", root);
            controller.startBtn.gameObject.SetActive(false);

            controller.loadingBar = Builder.Child<UISprite>("LoadingBar", root);
            controller.loadingBar.spriteName = "loading_bar";
            controller.loadingBar.width = 0;

            controller.spFade = Builder.Child<UISprite>("Fade", root);
            controller.spFade.spriteName = "fade_black";
            controller.spFade.color = Color.clear;
            controller.spFade.depth = 100;

            OpeningPrefab.Register();
        }
    }
}
