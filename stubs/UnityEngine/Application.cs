// Stand-in for UnityEngine.Application (Unity engine): scene loading by name and build index at the end of the
// frame, OpenURL (prints the address) and Quit (ends the host).
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        public static bool isLoadingLevel { get; internal set; }

        /// <summary>The last address OpenURL was given.</summary>
        public static string lastOpenedURL { get; private set; }

        public static void LoadLevel(string name)
        {
            isLoadingLevel = true;
            EngineLoop.RequestLevel(name);
        }

        public static void LoadLevel(int index)
        {
            isLoadingLevel = true;
            EngineLoop.RequestLevel(index);
        }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }

        internal static void ResetLevel()
        {
            loadedLevel = -1;
            loadedLevelName = null;
            isLoadingLevel = false;
            lastOpenedURL = null;
        }
    }
}
