// Test helper: starts the game as the host does, in a fresh data folder, and drives its frames.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Play
    {
        /// <summary>A new start of the program with an empty save, at scene 0.</summary>
        public static void NewStart()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
            Host.Scenes.Start();
        }

        public static void Seconds(float seconds)
        {
            EngineLoop.RunFor(seconds);
        }

        public static T Find<T>(string name) where T : Component
        {
            GameObject go = GameObject.Find(name);
            return go == null ? null : go.GetComponent<T>();
        }
    }
}
