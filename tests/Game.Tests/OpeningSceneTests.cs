/*
 * Loads Opening on a fresh start, checks that the storyboard plays its opening animation a second
 * later, and checks that clicking it loads the Menu.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class OpeningSceneTests
    {
        [Fact]
        public void IntroReplaysAndAClickLoadsMenu()
        {
            Play.NewStart();
            Application.LoadLevel("Opening");
            EngineLoop.EndOfFrame();
            Play.Seconds(1f);
            Assert.Equal("opening", Play.Find<SkeletonAnimation>("Storyboard").state.GetCurrent(0).Animation.Name);

            Host.Program.Run("click Storyboard", TextWriter.Null);
            Assert.Equal("Menu", Application.loadedLevelName);
        }
    }
}
