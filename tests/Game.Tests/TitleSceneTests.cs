using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TitleSceneTests
    {
        [Fact]
        public void IntroPlaysOnAFirstStartThenTheSaveLoadsAndMenuOpens()
        {
            Play.NewStart();
            Play.Seconds(4.8f);
            Assert.Equal("Title", Application.loadedLevelName);
            Assert.True(GameSave.GetInstance().PlayedOpening);
            SkeletonAnimation intro = Play.Find<SkeletonAnimation>("Storyboard");
            UISprite bar = Play.Find<UISprite>("LoadingBar");

            Play.Seconds(1f);
            Assert.True(intro.enabled);
            Assert.Equal("opening", intro.state.GetCurrent(0).Animation.Name);
            Assert.True(Play.Find<AudioSource>("Bgm").isPlaying);
            Play.Seconds(3.5f);
            Assert.Equal(0, bar.width);
            Assert.NotNull(GameObject.Find("StartButton"));

            Play.Seconds(1.5f);
            Assert.Null(GameObject.Find("StartButton"));
            Play.Seconds(1.5f);
            Assert.Equal(300, bar.width);
            Assert.Equal(0, GameSave.GetInstance().NumOfPlayDay);
            Assert.Equal("Menu", Application.loadedLevelName);
        }

        [Fact]
        public void TapOnTheScreenSkipsTheIntro()
        {
            Play.NewStart();
            Play.Seconds(5.5f);
            SkeletonAnimation intro = Play.Find<SkeletonAnimation>("Storyboard");
            AudioSource bgm = Play.Find<AudioSource>("Bgm");

            Host.Program.Run("click StartButton", TextWriter.Null);
            Play.Seconds(0.2f);
            Assert.False(intro.gameObject.activeInHierarchy);
            Assert.False(bgm.isPlaying);
            Assert.Equal("Menu", Application.loadedLevelName);
        }

        [Fact]
        public void SecondStartSkipsTheIntroAndGoesStraightToLoading()
        {
            Play.NewStart();
            Play.Seconds(12.5f);
            Assert.Equal("Menu", Application.loadedLevelName);

            Host.Scenes.Start();
            Play.Seconds(4.8f);
            Assert.Equal("Title", Application.loadedLevelName);
            Assert.Null(GameObject.Find("Opening(Clone)"));
            Assert.Null(GameObject.Find("StartButton"));
            UISprite bar = Play.Find<UISprite>("LoadingBar");
            Play.Seconds(1.2f);
            Assert.Equal(300, bar.width);
            Assert.Equal("Menu", Application.loadedLevelName);
        }
    }
}
