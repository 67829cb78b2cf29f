// Tests of Kata mode and its town (jobs G16-G18: the giant, buildings, people), the sidekick (G19), the
// hamster's skill (G20), the in-game tutorial (G22) and the run's mission (G23, M13's run half), with the rules
// of buildings, people and the mission recorder.
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Run;

namespace Game.Tests
{
    public class KataTests
    {
        /// <summary>A run whose kata bar is filled at once on the empty ground at the end of level 1: the giant walks in the kata town.</summary>
        private static InGameManager KataRun(string mission)
        {
            InGameManager game = Run.Start(0, save => save.CurrentMissionId = mission);
            Place(game.currentPlayer, 440f);
            Play.Seconds(0.5f);
            game.AddKataEN(game.CurrentGameStates.maxKataEN);
            while (game.gameMode != GameGlobal.GameMode.Kata || game.inModeTransition) Play.Seconds(0.1f);
            return game;
        }

        private static Building FirstBuilding(InGameManager game)
        {
            return game.stageManager.kataTileSpawner.tileRoot.GetComponentsInChildren<Building>().First(b => b.data.x == 24);
        }

        private static int People(InGameManager game)
        {
            return game.peopleManager.peopleHolder.GetComponentsInChildren<People>().Length;
        }

        [Fact]
        public void TwoBigKataBonusesFillTheBarAndTheHamsterGrowsIntoTheGiantOfTheKataTown()
        {
            InGameManager game = Run.Start();
            Player player = game.currentPlayer;
            Place(player, 414f);
            Play.Seconds(1f);
            Assert.Equal(100f, game.currentKataEN);
            Assert.Equal(GameGlobal.PlayerState.KATA, player.CurrentState);
            Assert.Equal("Grow", Animation(player));
            Play.Seconds(1f);
            Assert.True(player.transform.localScale.x > 2f);
            while (game.gameMode != GameGlobal.GameMode.Kata) Play.Seconds(0.1f);
            // The town: its background, its music, the mode's name; the giant grows from nothing and roars.
            KataPlayer kata = game.kataPlayer;
            Assert.True(kata.gameObject.activeSelf);
            Assert.Equal(new Vector3(4f, -38f, 0f), kata.transform.position);
            Assert.Equal("town_sky", game.uiController.bgController.GetComponentInChildren<tk2dSprite>().CurrentSprite.name);
            Play.Seconds(1.5f);
            Assert.Equal("KATA", Play.Find<AudioSource>("MusicSource").clip.name);
            Assert.Equal("KATA MODE!", game.uiController.lb_gameStage.text);
            Assert.Equal("hs01_Katamode", kata.skeletonAnimationR.skeleton.Skin.Name);
            while (game.inModeTransition) Play.Seconds(0.1f);
            Assert.Equal(1f, kata.transform.localScale.x);
            Assert.Equal("Walk_Layer1", Track(kata.skeletonAnimationR, 0));
            Assert.True(game.uiController.kataIconTweener.enabled);
            // It walks; the life stands still while the kata energy drains (10 a second).
            float life = game.currentTimeLife, energy = game.currentKataEN, x = kata.transform.position.x;
            Play.Seconds(1f);
            Assert.Equal(life, game.currentTimeLife);
            Assert.InRange(energy - game.currentKataEN, 9.9f, 10.1f);
            Assert.InRange(kata.transform.position.x - x, 5f, 6.1f);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheGiantShakesABuildingUntilItCrashesThenEatsThePeopleForScoreAndCoins()
        {
            InGameManager game = KataRun("DB_01");
            KataPlayer kata = game.kataPlayer;
            while (!kata.GetState(KataPlayer.KataPlayerState.BLOCKED)) Play.Seconds(0.1f);
            // Blocked by the building at 24 (its body from x 24): the giant stands.
            Assert.Equal(22f, kata.transform.position.x, 1);
            Assert.Equal("Idle_Layer1", Track(kata.skeletonAnimationR, 0));
            for (int shake = 1; shake <= 3; shake++)
            {
                Touch("press", "btn_right");
                Touch("release", "btn_right");
                Assert.Equal("Shake_Layer1", Track(kata.skeletonAnimationR, 1));
                Play.Seconds(0.7f);
            }
            Assert.True(FirstBuilding(game).isCrashed);
            Assert.Equal("Complete!!", game.uiController.GetComponentsInChildren<UILabel>().First(l => l.name == "Value").text);
            Assert.Equal("Walk_Layer1", Track(kata.skeletonAnimationR, 0));
            Assert.True(People(game) >= 3);

            // The people run ahead; the lower hook (the right hand, along the ground) grabs those in front and
            // eats them: 10 points each, and a 5-coin poop that flies to the coin counter.
            float score = game.currentScore;
            game.currentKataEN = game.CurrentGameStates.maxKataEN;
            for (int i = 0; i < 5; i++)
            {
                Touch("press", "btn_left");
                Touch("release", "btn_left");
                Assert.Equal("R_Eat_Layer1", Track(kata.skeletonAnimationR, 1));
                Play.Seconds(0.8f);
            }
            int eaten = (int)(game.currentScore - score) / 10;
            Assert.InRange(eaten, 1, 6);
            Play.Seconds(3.5f);
            Assert.Equal(5 * eaten, game.currentCoin);
            Assert.Equal(5 * eaten, game.uiController.Coin);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void WhenTheKataEnergyRunsOutTheGiantShrinksAndTheHamsterFallsBackOnASafetyFloor()
        {
            InGameManager game = KataRun("RK_01");
            float entryX = game.currentPlayer.transform.position.x;
            Play.Seconds(3f);
            game.currentKataEN = 0.05f;
            Play.Seconds(0.1f);
            Assert.True(game.inModeTransition);
            Assert.Equal("Grow", Track(game.kataPlayer.skeletonAnimationR, 0));
            while (game.gameMode == GameGlobal.GameMode.Kata) Play.Seconds(0.1f);
            Player player = game.currentPlayer;
            Assert.False(game.kataPlayer.gameObject.activeSelf);
            Assert.Equal(entryX, player.transform.position.x);
            Assert.InRange(player.transform.position.y, 12f, 18f);
            Assert.Equal("Complete!!", game.uiController.GetComponentsInChildren<UILabel>().First(l => l.name == "Value").text);
            // The town is set up again for the next time.
            Assert.Equal(60, game.stageManager.kataTileSpawner.currentDis);
            Assert.Equal(0, People(game));
            while (game.inModeTransition) Play.Seconds(0.1f);
            Play.Seconds(1f);
            Assert.Equal(GameGlobal.PlayerState.RUN, player.CurrentState);
            Assert.Equal(2f, player.transform.position.y, 1);
            Assert.Equal("garden_sky", game.uiController.bgController.GetComponentInChildren<tk2dSprite>().CurrentSprite.name);
            float life = game.currentTimeLife;
            Play.Seconds(1f);
            Assert.InRange(life - game.currentTimeLife, 0.9f, 1.1f);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void ABuildingLosesAHitPointAShakeAndCrashesAtZeroLettingEveryoneOut()
        {
            InGameManager game = Run.Start(0, save => save.CurrentMissionId = "DB_01");
            Building building = FirstBuilding(game);
            Play.Seconds(0.1f);
            // 3 hit points: a shake while one is running does nothing; each shake lets one person out.
            game.AttackBuilding(building);
            game.AttackBuilding(building);
            Play.Seconds(0.35f);
            game.AttackBuilding(building);
            Play.Seconds(0.35f);
            Assert.False(building.isCrashed);
            Assert.Equal("0/1", game.uiController.GetComponentsInChildren<UILabel>().First(l => l.name == "Value").text);
            game.AttackBuilding(building);
            Play.Seconds(0.32f);
            Assert.True(building.isCrashed);
            Assert.Equal("Complete!!", game.uiController.GetComponentsInChildren<UILabel>().First(l => l.name == "Value").text);
            // The crash lets the other three out after those of the shakes, one each 0.1 s; shaking it again
            // does nothing. It sinks 10 units.
            int count = People(game);
            for (int i = 0; i < 8; i++)
            {
                game.AttackBuilding(building);
                Play.Seconds(0.1f);
                Assert.InRange(People(game) - count, 0, 1);
                count = People(game);
            }
            Assert.Equal(6, count);
            Play.Seconds(0.5f);
            Assert.Equal(-10f, building.spriteTrans.localPosition.y, 1);
            Assert.Equal(6, People(game));
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void PeopleComeOutWeightedByTheirRateRaisedByRateIncForEachBuildingPassed()
        {
            // Rank 20: all seven people (PPL_06 and PPL_07 are unique).
            InGameManager game = Run.Start(0, save => save.SetPlayerRankData(20, 0, null));
            Building[] buildings = game.stageManager.kataTileSpawner.tileRoot.GetComponentsInChildren<Building>();
            PeopleManager people = game.peopleManager;
            Random.seed = 1;
            int[] rates = { 50, 40, 30, 20, 15, 5, 2 }, incs = { 0, 1, 1, 2, 2, 3, 2 };
            Assert.Equal(rates, people.peopleRates);
            people.ReleaseCharacter(buildings[0]);
            people.ReleaseCharacter(buildings[1]);
            people.ReleaseCharacter(buildings[0]);
            // Three buildings seen; the rates count those before the last one.
            Assert.Equal(3, people.buildingCount);
            Assert.Equal(rates.Select((r, i) => r + incs[i] * 2), people.peopleRates);

            int[] drawn = new int[7];
            for (int i = 0; i < 1500; i++)
            {
                people.ReleaseCharacter(buildings[0]);
                drawn[people.peopleHolder.GetChild(people.peopleHolder.childCount - 1).GetComponent<People>().collectFlagIdx]++;
            }
            // The unique ones come out once; then their weight is 0.
            Assert.True(people.uniquePeopleReleased);
            Assert.Equal(1, drawn[5] + drawn[6]);
            Assert.Equal(0, people.peopleRates[5] + people.peopleRates[6]);
            int total = people.peopleRates.Sum();
            for (int i = 0; i < 5; i++) Assert.InRange(drawn[i], 1500 * people.peopleRates[i] / total - 60, 1500 * people.peopleRates[i] / total + 60);
        }
    
        private static UILabel MissionValue(InGameManager game)
        {
            return game.uiController.GetComponentsInChildren<UILabel>().First(l => l.name == "Value");
        }

        [Fact]
        public void TheSidekickTurnsTheNextSeedIntoItsDashAfterItsCooldown()
        {
            InGameManager game = Run.Start(0, save => save.UpgradeSidekick("sk01", null));
            Player player = game.currentPlayer;
            SideKick sideKick = game.sideKick;
            Play.Seconds(0.5f);
            Assert.Equal("sk01_idle", sideKick.animator.CurrentClip.name);
            Assert.InRange(sideKick.transform.position.x, player.sideKickPoint.position.x - 1.5f, player.sideKickPoint.position.x + 0.1f);
            // After 1 s it waits for the next seed A (IGP_101), the one at 50; within 14 units it flies there
            // and makes it its own power-up (sk01: IGP_1101, a 3 s dash), bigger.
            Play.Seconds(0.7f);
            Assert.Equal("sk01_skill", sideKick.animator.CurrentClip.name);
            PowerUps seed = game.stageManager.normalTileSpawner.tileRoot.GetComponentsInChildren<PowerUps>().First(p => p.data.x == 50);
            while (seed.type == PowerUps.PowerUpsType.SEED) Play.Seconds(0.1f);
            Assert.Equal(PowerUps.PowerUpsType.DASH_SK, seed.type);
            Assert.Equal(1101, seed.igpID);
            Assert.Equal("pup_dash_sk", seed.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
            Assert.Equal(1.3f, seed.transform.localScale.x, 2);
            Assert.Equal("sk01_idle", sideKick.animator.CurrentClip.name);
            while (!player.Dashing) Play.Seconds(0.1f);
            Assert.True(sideKick.pauseSkill);
            Play.Seconds(2.8f);
            Assert.True(player.Dashing);
            Play.Seconds(0.7f);
            Assert.False(player.Dashing);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheHamstersSkillsDashAfterTheirCooldownBreakObstaclesAndLengthenPowerUps()
        {
            // hs03: DASH (SKILL_301), 1 s of dash every 20 s, the first after 3 s; it breaks the rock at 40.
            InGameManager game = Run.Start(0, save => { save.UpgradeHamster("hs03", null); save.SelectedHamsterIDX = 2; });
            Player player = game.currentPlayer;
            Play.Seconds(2.9f);
            Assert.False(player.Dashing);
            Play.Seconds(0.3f);
            Assert.True(player.Dashing);
            Assert.Equal("Ingame_Dash", Animation(player));
            float life = game.currentTimeLife;
            Play.Seconds(1.5f);
            Assert.False(player.Dashing);
            Assert.InRange(life - game.currentTimeLife, 1.4f, 1.6f);
            Assert.InRange(player.skill.currentCD, 18f, 19f);

            // hs02: DES_OBS (SKILL_201), a 10 % chance to break an obstacle on contact.
            game = Run.Start(0, save => { save.UpgradeHamster("hs02", null); save.SelectedHamsterIDX = 1; });
            Random.seed = 4;
            Assert.InRange(Enumerable.Range(0, 1000).Count(i => game.currentPlayer.CheckCrash()), 75, 125);

            // hs04: TIME_EX (SKILL_401), half a second more of magnet (5 s).
            game = Run.Start(0, save => { save.UpgradeHamster("hs04", null); save.SelectedHamsterIDX = 3; });
            game.PickPowerUps(PowerUps.PowerUpsType.MAGNET, 401);
            Play.Seconds(5.4f);
            Assert.True(game.currentPlayer.MagnetActived);
            Play.Seconds(0.2f);
            Assert.False(game.currentPlayer.MagnetActived);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheInGameTutorialPausesAtItsStepsUntilTheScreenIsPressed()
        {
            MenuPlay.Open(() => GameSave.GetInstance().InGameTutorialProcess = GameSave.InGameTutState.STARTED);
            MenuPlay.Tap("btn_play");
            Play.Seconds(0.1f);
            InGameManager game = InGameManager.Instance;
            InGameTutorialManager tutorial = InGameTutorialManager.Instance;
            string[] tips = { "This is your time bar. Pick up seeds so it does not run out!", "Power-ups fill the Kata bar. When it is full, Kata appears!" };
            // At 30 and 80: the sample bar, the message and the dim layer, the game paused until a press.
            for (int step = 0; step < 2; step++)
            {
                while (Time.timeScale > 0f) Play.Seconds(0.1f);
                Assert.InRange(game.currentPlayer.transform.position.x, 30f + 50f * step, 31f + 50f * step);
                Assert.Equal(tips[step], tutorial.msgLable.text);
                Assert.True(tutorial.normalTutorialSteps[step].targetObject.activeInHierarchy && tutorial.bgDim.activeSelf);
                Play.Seconds(1f);
                Touch("press", "InGameTutorialNext");
                Assert.Equal(1f, Time.timeScale);
                Assert.False(tutorial.msgLable.enabled || tutorial.bgDim.activeSelf);
                Assert.Equal(step == 0 ? GameSave.InGameTutState.HP_BAR : GameSave.InGameTutState.KATA_BAR, GameSave.GetInstance().InGameTutorialProcess);
                Play.Seconds(0.5f);
            }
            // The last one when the giant has walked in the kata town; then the tutorial is over.
            Place(game.currentPlayer, 414f);
            while (Time.timeScale > 0f) Play.Seconds(0.1f);
            Assert.Equal(GameGlobal.GameMode.Kata, game.gameMode);
            Assert.Equal("Kata mode! Smash buildings and catch people before the bar runs out!", tutorial.msgLable.text);
            Touch("press", "InGameTutorialNext");
            Assert.Equal(GameSave.InGameTutState.END, GameSave.GetInstance().InGameTutorialProcess);
            Assert.False(tutorial.gameObject.activeSelf);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheMissionCountsInTheRunAndCompletesAtItsTarget()
        {
            foreach (bool tutorialDone in new[] { true, false })
            {
                InGameManager game = Run.Start(0, save =>
                {
                    save.CurrentMissionId = "RD_01";
                    if (!tutorialDone) save.MenuTutorialProcess = GameSave.MenuTutorialState.PLAY_BTN;
                });
                Transform panel = game.missionRecorder.transform;
                Play.Seconds(2.5f);
                // RD_01: run 300 m. The panel has slid in; the count goes on up to the target, where it is done.
                Place(game.currentPlayer, 296f);
                Play.Seconds(0.2f);
                if (tutorialDone)
                {
                    Assert.Equal(new Vector3(0f, 250f, 0f), panel.localPosition);
                    Assert.Equal("Run 300 m in one run", game.uiController.GetComponentsInChildren<UILabel>().First(l => l.name == "Message").text);
                    Assert.Equal("298/300", MissionValue(game).text);
                    Assert.False(GameSave.GetInstance().MissionComplete);
                }
                Play.Seconds(0.3f);
                // The recorder runs only once the menu's tutorial is over.
                Assert.Equal(tutorialDone ? "Complete!!" : "", MissionValue(game).text);
                Assert.Equal(tutorialDone, GameSave.GetInstance().MissionComplete);
                Play.Seconds(3.5f);
                Assert.Equal(tutorialDone ? "Complete!!" : "", MissionValue(game).text);
                Assert.Equal(new Vector3(0f, 400f, 0f), panel.localPosition);
                Assert.Empty(Debug.exceptions);
            }
        }
    }
}
