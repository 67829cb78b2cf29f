// The start (host): the Loading scene (build index 4), as its scene file held it: a UI Root with its camera, the
// LoadingController and the label that shows a loading tip (TIPS_1..TIPS_25).
using UnityEngine;

namespace Host
{
    public static class LoadingScene
    {
        public static void Build()
        {
            GameObject root = Builder.Create("UI Root", null);
            Builder.Child<UICamera>("Camera", root).gameObject.AddComponent<Camera>();
            LoadingController controller = Builder.Child<LoadingController>("LoadingController", root);
            controller.numOfTips = 25;
            controller.lb_tips = Builder.Child<UILabel>("Tips", root);
        }
    }
}
