// The start (host): the Opening scene (build index 2), as its scene file held it: a UI Root with its camera and
// the OpeningController, which replays the intro prefab; a tap anywhere (e.g. on the intro) skips it.
using UnityEngine;

namespace Host
{
    public static class OpeningScene
    {
        public static void Build()
        {
            GameObject root = Builder.Create("UI Root", null);
            Builder.Child<UICamera>("Camera", root).gameObject.AddComponent<Camera>();
            Builder.Child<OpeningController>("OpeningController", root);
            OpeningPrefab.Register();
        }
    }
}
