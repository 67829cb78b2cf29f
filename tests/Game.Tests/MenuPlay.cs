// Test helper for the Menu scene's tests: the Menu opened from a new start with a save set up, and taps as the
// host's click command gives them (NAME#N included).
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public static class MenuPlay
    {
        /// <summary>A new start with an empty save whose tutorials are done, loaded as the Title scene leaves it
        /// (GameSave.Initialize), with a setup of the save, then the Menu and one second of it.</summary>
        public static void Open(Action setup)
        {
            Play.NewStart();
            Enter(() =>
            {
                TutorialsDone();
                if (setup != null) setup();
            });
        }

        /// <summary>The save loaded as the Title scene does it, a setup of it, then the Menu and one second of it.</summary>
        public static void Enter(Action setup)
        {
            GameSave.GetInstance().Initialize(p => { });
            if (setup != null) setup();
            Application.LoadLevel("Menu");
            Play.Seconds(1f);
        }

        /// <summary>Both tutorials done, as after the first runs.</summary>
        public static void TutorialsDone()
        {
            GameSave.GetInstance().InGameTutorialProcess = GameSave.InGameTutState.END;
            GameSave.GetInstance().MenuTutorialProcess = GameSave.MenuTutorialState.END;
        }

        /// <summary>A tap as the host's click command gives it, then one second.</summary>
        public static void Click(string name)
        {
            StringWriter output = new StringWriter();
            Assert.True(Host.Program.Touch("click", name, output), output.ToString());
            Play.Seconds(1f);
        }

        /// <summary>A tap and one frame, for a tap that leaves the scene.</summary>
        public static void Tap(string name)
        {
            StringWriter output = new StringWriter();
            Assert.True(Host.Program.Touch("click", name, output), output.ToString());
            Play.Seconds(EngineLoop.FrameStep);
        }

        public static GameObject Find(string name)
        {
            return Host.Program.Find(name);
        }

        public static string Text(string name)
        {
            return Find(name).GetComponent<UILabel>().text;
        }

        /// <summary>The text of a label inside an object (a popup's, a button's, a cell's).</summary>
        public static string Text(string parent, string path)
        {
            return Find(parent).transform.Find(path).GetComponent<UILabel>().text;
        }

        public static UISprite Sprite(string parent, string path)
        {
            return Find(parent).transform.Find(path).GetComponent<UISprite>();
        }
    }
}
