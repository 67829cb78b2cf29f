// Test helper: the Menu scene opened on a save, and taps as the host's click command gives them (NAME#N included).
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public static class MenuPlay
    {
        /// <summary>A new start with an empty save whose tutorials are done, loaded as the Title scene leaves it, with
        /// a setup of the save, then the Menu and one second of it.</summary>
        public static void Open(Action setup)
        {
            Play.NewStart();
            GameSave.GetInstance().Initialize(p => { });
            GameSave.GetInstance().InGameTutorialProcess = GameSave.InGameTutState.END;
            GameSave.GetInstance().MenuTutorialProcess = GameSave.MenuTutorialState.END;
            if (setup != null) setup();
            Application.LoadLevel("Menu");
            Play.Seconds(1f);
        }

        /// <summary>A tap, then one second.</summary>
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

        /// <summary>The text of a label inside an object (a popup's, a cell's).</summary>
        public static string Text(string parent, string path)
        {
            return Find(parent).transform.Find(path).GetComponent<UILabel>().text;
        }

        public static string Text(string name)
        {
            return Find(name).GetComponent<UILabel>().text;
        }
    }
}
