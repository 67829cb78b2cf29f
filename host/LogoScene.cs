// The start (host): the Logo scene (build index 0), as its scene file held it: a LogoSceneController with two
// logo textures that start hidden, and the ad and analytics managers that live across scenes (AppServices).
using UnityEngine;

namespace Host
{
    public static class LogoScene
    {
        public static void Build()
        {
            GameObject root = Builder.Create("UI Root", null);
            LogoSceneController controller = Builder.Add<LogoSceneController>(Builder.Create("LogoSceneController", root.transform));
            controller.logos = new[] { Logo(root, "Logo 1", "logo_studio"), Logo(root, "Logo 2", "logo_publisher") };
            AppServices.Build();
        }

        private static UITexture Logo(GameObject root, string name, string textureName)
        {
            UITexture logo = Builder.Add<UITexture>(Builder.Create(name, root.transform));
            logo.mainTexture = new Texture { name = textureName };
            logo.alpha = 0f;
            return logo;
        }
    }
}
