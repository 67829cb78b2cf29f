// Tests of the run's pickups, tunnels, bonus level and backgrounds (jobs G5-G9, G14, G15, the parallax
// backgrounds with the stage label) on level 1 (Resources/LevelData/0000.json): the hamster is put just before
// a pickup or tunnel of the level and runs into it.
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Run;

namespace Game.Tests
{
    public class PowerUpsTests
    {
        /// <summary>The spawned pickup of the level at that place (level coordinates).</summary>
        private static PowerUps Pickup(TileSpawnController spawner, float x, float y)
        {
            return spawner.tileRoot.GetComponentsInChildren<PowerUps>().First(p => p.data.x == x && p.data.y == y);
        }

        [Fact]
        public void SeedsAndItemsAddScoreAndKataEnergyAndTheMagnetPullsTheCoinsAboveToTheHamster()
        {
            InGameManager game = Run.Start();
            Player player = game.currentPlayer;
            Place(player, 176f);
            Play.Seconds(0.95f);
            // Three B seeds (IGP_102: 20 points, 2 kata energy).
            Assert.Equal(60, game.uiController.Seed);
            Assert.Equal(6f, game.currentKataEN);
            Assert.Equal(0.06f, game.uiController.kataTimerBar.valSp.fillAmount, 3);
            Assert.Equal("disappear", Pickup(game.stageManager.normalTileSpawner, 184, 3).GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
            Assert.False(player.MagnetActived);

            // The magnet at 188 (5 s, the MAGNET upgrade): its collider grows and its effect plays; the eight
            // B coins 5 units above the path and the D coin going round at 214 fly to the hamster.
            Play.Seconds(0.5f);
            Assert.True(player.MagnetActived);
            Assert.Equal(8f, player.magnetCollider.radius);
            Assert.Equal("Magnet_effect", Track(player.skeletonAnimation, 2));
            Play.Seconds(2f);
            Assert.Equal(26, game.currentCoin);
            Assert.Equal(26, game.uiController.Coin);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheMagnetPullsOnlyThePickupsInItsRange()
        {
            InGameManager game = Run.Start();
            Player player = game.currentPlayer;
            Place(player, 184f);
            player.Magnet(5f, false);
            Play.Seconds(0.04f);
            // The magnet reaches 8 units around the hamster's middle (x 184.8, y 3): the coin at 192 is pulled,
            // the one at 200 stays on its place, even though both are spawned.
            PowerUps near = Pickup(game.stageManager.normalTileSpawner, 192, 8);
            PowerUps far = Pickup(game.stageManager.normalTileSpawner, 200, 8);
            Assert.True(near.transform.position.y < 7.9f);
            Assert.Equal(new Vector3(200f, 8f, 0f), far.transform.position);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void ADashRunsFastThroughTheRocksThenBlinks()
        {
            InGameManager game = Run.Start();
            Player player = game.currentPlayer;
            Place(player, 236f);
            Play.Seconds(0.8f);
            Assert.True(player.Dashing);
            Assert.Equal("Ingame_Dash", Animation(player));
            Assert.Equal(3.2f, player.standCollider.size.y);
            float life = game.currentTimeLife, x = player.transform.position.x;
            Play.Seconds(1f);
            Assert.InRange(player.transform.position.x - x, 19f, 20.5f);
            // The rocks at 264 and 284 fly off; they cost no life.
            Play.Seconds(1.5f);
            Assert.InRange(life - game.currentTimeLife, 2.4f, 2.6f);
            Obstacle rock = game.stageManager.normalTileSpawner.tileRoot.GetComponentsInChildren<StaticObstacle>().First(o => o.data.x == 264);
            Assert.True(rock.transform.position.y > 10f);
            // The dash (3 s) ends with its end clip, then the hamster blinks.
            Play.Seconds(1f);
            Assert.False(player.Dashing);
            Assert.Equal("Invincible", Track(player.skeletonAnimation, 1));
            Assert.Equal(2f, player.standCollider.size.y);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheDashStartItemIsOfferedAndDashesTwiceAsFastWithTheMagnetWhenTapped()
        {
            InGameManager game = Run.Start(0, save =>
            {
                save.AddConsumableQty(ConsumablesType.DASHSTART, 1, null);
                save.SetConsumablesState(ConsumablesType.DASHSTART, true);
            });
            Player player = game.currentPlayer;
            Play.Seconds(0.6f);
            Assert.True(game.uiController.go_item.activeSelf);
            Assert.Equal("DASHSTART", game.uiController.sp_itemIcon.spriteName);
            Assert.Equal(0, GameSave.GetInstance().GetConsumableUsedData());
            Assert.True(Host.Program.Touch("click", "btn_item", System.IO.TextWriter.Null));
            Play.Seconds(0.5f);
            Assert.False(game.uiController.go_item.activeSelf);
            Assert.True(player.ultraDashing && player.Dashing && player.MagnetActived);
            Assert.Equal("Dash_Consumable", Animation(player));
            Assert.Equal(1 << (int)ConsumablesType.DASHSTART, GameSave.GetInstance().GetConsumableUsedData());
            float life = game.currentTimeLife, x = player.transform.position.x;
            Play.Seconds(1f);
            Assert.InRange(player.transform.position.x - x, 38f, 41f);
            Assert.Equal(life, game.currentTimeLife);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void LifeFillsUpToTheMaximumAndTheRainDropsTwentyCoinsInTwoSeconds()
        {
            InGameManager game = Run.Start();
            Player player = game.currentPlayer;
            game.currentTimeLife = 10f;
            Place(player, 142f);
            Play.Seconds(0.5f);
            // Life A (IGP_701) gives 5 s.
            Assert.InRange(game.currentTimeLife, 14.4f, 14.6f);
            game.currentTimeLife = 29f;
            Place(player, 308.5f);
            Play.Seconds(0.5f);
            Assert.InRange(game.currentTimeLife, 29.45f, 30f);

            // The coin rain (IGP_901, 2 s): 20 coins fall from the top of the view, some into the hamster's way.
            Place(player, 224f);
            Play.Seconds(0.4f);
            int coins = game.currentCoin;
            Play.Seconds(4f);
            PowerUps[] drops = game.pupsController.GetComponentsInChildren<PowerUps>();
            Assert.Equal(20, drops.Length);
            Assert.All(drops, d => Assert.Equal(PowerUps.PowerUpsType.COIN, d.type));
            Assert.True(game.currentCoin > coins);
            Play.Seconds(2f);
            Assert.Equal(20, game.pupsController.GetComponentsInChildren<PowerUps>().Length);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void ARandomPickupIsDrawnWithTheRatesOfRandomPupsStats()
        {
            InGameManager game = Run.Start();
            Random.seed = 3;
            int[] counts = new int[13];
            for (int i = 0; i < 3200; i++) counts[(int)game.pupsController.PickRandomPowerUps()]++;
            // DASH 10, MAGNET 10, TIMEFREEZE 10, RAIN 1, R_CHAR 1 out of 32.
            Assert.InRange(counts[(int)PowerUps.PowerUpsType.DASH], 900, 1100);
            Assert.InRange(counts[(int)PowerUps.PowerUpsType.MAGNET], 900, 1100);
            Assert.InRange(counts[(int)PowerUps.PowerUpsType.TIMEFREEZE], 900, 1100);
            Assert.InRange(counts[(int)PowerUps.PowerUpsType.RAIN], 70, 130);
            Assert.InRange(counts[(int)PowerUps.PowerUpsType.R_CHAR], 70, 130);
            Assert.Equal(3200, counts.Sum());
        }

        [Fact]
        public void TheLongerPowerUpsItemAddsItsSecondsToTheDashAndTheMagnet()
        {
            foreach (bool extend in new[] { false, true })
            {
                InGameManager game = Run.Start(0, save =>
                {
                    save.AddConsumableQty(ConsumablesType.PUPSEX, 1, null);
                    save.SetConsumablesState(ConsumablesType.PUPSEX, extend);
                });
                Player player = game.currentPlayer;
                Assert.Equal(extend, game.CurrentGameStates.powerupExtend);
                game.PickPowerUps(PowerUps.PowerUpsType.MAGNET, 401);
                game.PickPowerUps(PowerUps.PowerUpsType.DASH, 301);
                // Magnet 5 s (+2), dash 3 s (+2).
                Play.Seconds(4.9f);
                Assert.Equal(extend, player.Dashing);
                Assert.True(player.MagnetActived);
                Play.Seconds(2f);
                Assert.False(player.Dashing);
                Assert.Equal(extend, player.MagnetActived);
                Play.Seconds(0.2f);
                Assert.False(player.MagnetActived);
                Assert.Null(Track(player.skeletonAnimation, 2));
                Assert.Equal(0.5f, player.magnetCollider.radius);
                Assert.Empty(Debug.exceptions);
            }
        }

        [Fact]
        public void TheTunnelTakesTheHamsterUnderTheGroundPastItsCoins()
        {
            InGameManager game = Run.Start();
            Player player = game.currentPlayer;
            Place(player, 156f);
            Play.Seconds(0.6f);
            Assert.Equal(GameGlobal.PlayerState.TUNNELING, player.CurrentState);
            Assert.True(player.footCollider.isTrigger);
            Assert.True(player.transform.position.y < 0f);
            Play.Seconds(1f);
            // Four C coins (5 each) inside the tunnel; out at 176, running on the ground.
            Assert.Equal(20, game.currentCoin);
            Assert.Equal(GameGlobal.PlayerState.RUN, player.CurrentState);
            Assert.False(player.footCollider.isTrigger);
            Assert.Equal(2f, player.transform.position.y, 2);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheSkyTunnelFliesToTheBonusLevelWhichStreamsUntilItsPitSendsTheHamsterBack()
        {
            InGameManager game = Run.Start();
            Player player = game.currentPlayer;
            Place(player, 356f);
            while (game.gameMode == GameGlobal.GameMode.Normal) Play.Seconds(0.1f);
            // Three E coins (20 each) inside the sky tunnel, then the bonus level in the sky, with its own
            // background and music and no life drain.
            Assert.Equal(60, game.currentCoin);
            Assert.Equal("sky_blue", game.uiController.bgController.GetComponentInChildren<LoopBackground>().GetComponentInChildren<tk2dSprite>().CurrentSprite.name);
            while (game.inModeTransition) Play.Seconds(0.1f);
            Assert.Equal(GameGlobal.PlayerState.RUN, player.CurrentState);
            Assert.Equal(42f, player.transform.position.y, 1);
            Assert.NotEmpty(game.uiController.bgController.GetComponentsInChildren<BGEffect>());
            float life = game.currentTimeLife;
            Play.Seconds(1f);
            Assert.Equal(life, game.currentTimeLife);
            Assert.Equal("BONUS", Play.Find<AudioSource>("MusicSource").clip.name);
            // Its first coins lie where the flight ends: they are picked once the hamster runs.
            Assert.Equal("disappear", Pickup(game.stageManager.bonusTileSpawner, 4, 3).GetComponent<tk2dSpriteAnimator>().CurrentClip.name);

            // The level streams past the start (60 units) up to its pit at 96.
            Play.Seconds(6f);
            Assert.True(game.stageManager.bonusTileSpawner.currentDis >= 96);
            while (game.gameMode == GameGlobal.GameMode.Bonus) Play.Seconds(0.1f);
            // Back where the sky tunnel ended, on a safety floor, with the level's own background.
            Assert.Equal("garden_sky", game.uiController.bgController.GetComponentInChildren<LoopBackground>().GetComponentInChildren<tk2dSprite>().CurrentSprite.name);
            while (game.inModeTransition) Play.Seconds(0.1f);
            float x = player.transform.position.x;
            Assert.InRange(x, 376f, 392f);
            Play.Seconds(1f);
            Assert.InRange(player.transform.position.x - x, 9f, 11f);
            Assert.Equal(2f, player.transform.position.y, 1);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheBackgroundsScrollAtTheirSpeedsAndANewStageFadesInWithItsName()
        {
            InGameManager game = Run.Start();
            Player player = game.currentPlayer;
            LoopBackground[] layers = game.uiController.bgController.GetComponentsInChildren<LoopBackground>();
            Assert.Equal(new[] { "garden_sky", "garden_hills", "garden_bushes" }, layers.Select(l => l.GetComponentInChildren<tk2dSprite>().CurrentSprite.name));
            Play.Seconds(2f);
            Assert.Equal("Sunny Garden", game.uiController.lb_gameStage.text);
            // Speeds 0.5, 1 and 2 units a second, the nearer two times the run speed (1 at full speed).
            float[] from = layers.Select(l => l.transform.localPosition.x).ToArray();
            Play.Seconds(1f);
            for (int i = 0; i < 3; i++) Assert.Equal(new[] { -0.5f, -1f, -2f }[i], layers[i].transform.localPosition.x - from[i], 1);

            // The third level (from x 640) is the city: the backgrounds fade over and its name shows.
            Place(player, 630f);
            Play.Seconds(0.3f);
            Assert.Equal(2, game.stageManager.currentLevel);
            Play.Seconds(0.4f);
            Assert.Equal(new[] { "city_sky", "city_towers", "city_street" }, layers.Select(l => l.GetComponentInChildren<tk2dSprite>().CurrentSprite.name));
            Play.Seconds(2f);
            Assert.Equal("Busy City", game.uiController.lb_gameStage.text);
            Assert.True(game.uiController.lb_gameStage.alpha > 0.5f);
            Assert.Empty(Debug.exceptions);
        }
    }
}
