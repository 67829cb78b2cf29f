// The start (host): registers the scene builders in build order, as Unity's build settings list the scenes,
// and starts and quits the game as Unity's player does.
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        /// <summary>A new start: the engine is reset, the scenes registered and scene 0 loaded.</summary>
        public static void Start()
        {
            EngineLoop.Reset();
            LayerMatrix.Apply();
            PlayerPrefs.Reload();
            Register();
            Application.LoadLevel(0);
            EngineLoop.EndOfFrame();
        }

        public static void Register()
        {
            EngineLoop.RegisterScene(0, "Logo", LogoScene.Build);
            EngineLoop.RegisterScene(1, "Title", TitleScene.Build);
            EngineLoop.RegisterScene(2, "Opening", OpeningScene.Build);
            EngineLoop.RegisterScene(4, "Loading", LoadingScene.Build);
            EngineLoop.RegisterScene(3, "Menu", MenuScene.Build);
            EngineLoop.RegisterScene(5, "StartLevel", StartLevelScene.Build);
        }

        public static void Quit()
        {
            EngineLoop.BroadcastAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }
    }
}
