/*
 * Starts the game fresh, loads the Loading scene and checks that the next frame shows one of the
 * listed tips and moves on to StartLevel.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LoadingSceneTests
    {
        [Fact]
        public void ShowsATipThenLoadsStartLevel()
        {
            Play.NewStart();
            Application.LoadLevel("Loading");
            EngineLoop.EndOfFrame();
            UILabel tips = Play.Find<UILabel>("Tips");

            EngineLoop.RunFrame();
            // Tips 14, 20 and 21 are left out of the accepted set.
            string[] shown = Enumerable.Range(1, 25).Where(n => n != 14 && n != 20 && n != 21).Select(n => Localization.Get("TIPS_" + n)).ToArray();
            Assert.Contains(tips.text, shown);
            Assert.Equal("StartLevel", Application.loadedLevelName);
        }
    }
}
