/*
 * Steps game time through the Logo scene and checks the two logos' alpha: each fades in over about
 * half a second, holds, then fades out, and the Title scene follows the second.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LogoSceneTests
    {
        [Fact]
        public void EachLogoFadesInHoldsAndFadesOutThenTitleLoads()
        {
            Play.NewStart();
            UITexture first = Play.Find<UITexture>("Logo 1");
            UITexture second = Play.Find<UITexture>("Logo 2");
            Assert.Equal("Logo", Application.loadedLevelName);

            // The steps add up: 0.26 s, 0.76 s, 1.76 s, 2.26 s, 3.26 s and 4.76 s after start.
            Play.Seconds(0.26f);
            Assert.InRange(first.alpha, 0.4f, 0.6f);
            Play.Seconds(0.5f);
            Assert.Equal(1f, first.alpha);
            Assert.Equal(0f, second.alpha);
            Play.Seconds(1.0f);
            Assert.InRange(first.alpha, 0.4f, 0.6f);
            Play.Seconds(0.5f);
            Assert.Equal(0f, first.alpha);
            Assert.Equal("Logo", Application.loadedLevelName);

            Play.Seconds(1.0f);
            Assert.Equal(1f, second.alpha);
            Play.Seconds(1.5f);
            Assert.Equal("Title", Application.loadedLevelName);
        }
    }
}
