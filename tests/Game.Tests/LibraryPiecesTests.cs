/*
 * Tests the small library and demo scripts one at a time. Each test resets EngineLoop, builds its
 * objects in code (some through Host.Builder.Fill) and advances time with EngineLoop.RunFrame or
 * Play.Seconds. It then asserts on transforms, labels, sprites, level data, or the calls recorded
 * in GUI.buttons and Gizmos.color. Where fields must be set before the objects' build finishes,
 * the setup sits between EngineLoop.BeginBuild and EndBuild. OnDrawGizmos is not public, so the
 * grid test calls it through reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>L2-L6: the tk2d demo controllers, SkAnimTest, UIFPSCounter, TileMapDataToAsset and the small scripts.</summary>
    public class LibraryPiecesTests
    {
        [Fact]
        public void DemoButtonControllerSpinsOnItsMessagesAndStops()
        {
            EngineLoop.Reset();
            GameObject go = new GameObject("Spinner");
            go.AddComponent<tk2dDemoButtonController>();
            go.SendMessage("SpinLeft");
            Play.Seconds(1f);
            // One second of SpinLeft turns y by 4 degrees. The final 2 is 4 minus half a second of
            // SpinRight at the same rate, so StopSpinning holds the angle through the last second.
            Assert.Equal(4f, go.transform.eulerAngles.y, 2);
            go.SendMessage("SpinRight");
            Play.Seconds(0.5f);
            go.SendMessage("StopSpinning");
            Play.Seconds(1f);
            Assert.Equal(2f, go.transform.eulerAngles.y, 2);
        }

        [Fact]
        public void DemoReloadControllerReloadsTheCurrentScene()
        {
            EngineLoop.Reset();
            int builds = 0;
            EngineLoop.RegisterScene(99, "ReloadDemo", () =>
            {
                builds++;
                new GameObject("Reloader").AddComponent<tk2dDemoReloadController>();
            });
            Application.LoadLevel("ReloadDemo");
            // Ending the frame after LoadLevel lets the registered builder run once, so Reloader
            // can be found and builds is 1.
            EngineLoop.EndOfFrame();
            GameObject first = GameObject.Find("Reloader");

            first.SendMessage("Reload");
            EngineLoop.RunFrame();
            // Two builds are counted: the first load and the reload. The old Reloader compares
            // equal to null because it was destroyed, and a fresh one was built under the same
            // level index 99.
            Assert.Equal(2, builds);
            Assert.True(first == null);
            Assert.Equal(99, Application.loadedLevel);
            Assert.NotNull(GameObject.Find("Reloader"));
        }

        [Fact]
        public void SkAnimTestListsTheAnimationsOfItsActiveSkeletonsOnly()
        {
            EngineLoop.Reset();
            SkeletonDataAsset data = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            data.animations = new[] { new SkeletonDataAsset.AnimationEntry { name = "Run", duration = 1f }, new SkeletonDataAsset.AnimationEntry { name = "Jump", duration = 1f } };
            EngineLoop.BeginBuild();
            SkAnimTest test = Host.Builder.Fill(new GameObject("SkAnimTest").AddComponent<SkAnimTest>());
            test.skeletonAnimationL.skeletonDataAsset = data;
            test.skeletonAnimationR.skeletonDataAsset = data;
            // Only the right skeleton's object is inactive, so its list stays empty while the left
            // one lists both animations in order.
            test.skeletonAnimationR.gameObject.SetActive(false);
            EngineLoop.EndBuild();
            EngineLoop.RunFrame();

            Assert.Equal(new[] { "Run", "Jump" }, test.skLAnimNames);
            Assert.Empty(test.skRAnimNames);
        }

        [Fact]
        public void FpsCounterWritesTheFrameRateFourTimesASecond()
        {
            EngineLoop.Reset();
            UIFPSCounter counter = Host.Builder.Fill(new GameObject("FPS").AddComponent<UIFPSCounter>());
            UILabel label = counter.GetComponentInChildren<UILabel>();
            Play.Seconds(1f);
            List<int> shown = new List<int>();
            for (int frame = 0; frame < 50; frame++)
            {
                // The label is cleared before every frame, so a non-empty text marks a frame in
                // which the counter wrote.
                label.text = "";
                EngineLoop.RunFrame();
                if (label.text != "") shown.Add(int.Parse(label.text));
            }
            // 50 frames a second, counted in quarter seconds of 12 or 13 frames.
            Assert.Equal(4, shown.Count);
            // The bounds 48 and 52 are four times 12 and 13 frames.
            Assert.All(shown, fps => Assert.InRange(fps, 48, 52));
        }

        [Fact]
        public void TileMapDataToAssetTurnsTheLayersIntoLevelAndPowerupTiles()
        {
            EngineLoop.Reset();
            GameObject ground = Host.Builder.Prefab("Ground"), rock = Host.Builder.Prefab("Rock");
            ground.AddComponent<Tile>();
            rock.AddComponent<Tile>();
            TileSpawnController tiles = Host.Builder.Prefab("Tiles").AddComponent<TileSpawnController>();
            tiles.defaultTilePrefabList = new[] { ground.GetComponent<Tile>() };
            tiles.defaultPowerUpsPrefab = Host.Builder.Prefab("Coin").AddComponent<PowerUps>();
            GameObject coinSet = Host.Builder.Prefab("CoinSet");
            coinSet.AddComponent<PowerUpsSet>();

            tk2dTileMapData data = ScriptableObject.CreateInstance<tk2dTileMapData>();
            data.NumLayers = 2;
            data.tilePrefabs = new[] { ground, rock, tiles.defaultPowerUpsPrefab.gameObject, coinSet, Host.Builder.Prefab("Plain") };
            data.tileInfo = data.tilePrefabs.Select(p => new tk2dRuntime.TileMap.TileInfo { stringVal = p.name }).ToArray();
            tk2dTileMap map = new GameObject("Map").AddComponent<tk2dTileMap>();
            map.data = data;
            map.width = 3;
            map.height = 2;
            // Each row is x, y, layer and an index into tilePrefabs. On layer 0 they place Ground
            // at 0,0 and Rock at 1,0 and 2,1; on layer 1 they place Coin, CoinSet and Plain.
            int[,] cells = { { 0, 0, 0, 0 }, { 1, 0, 0, 1 }, { 2, 1, 0, 1 }, { 0, 1, 1, 2 }, { 1, 1, 1, 3 }, { 2, 0, 1, 4 } };
            for (int i = 0; i < cells.GetLength(0); i++) map.SetTile(cells[i, 0], cells[i, 1], cells[i, 2], cells[i, 3]);
            TileMapDataToAsset converter = map.gameObject.AddComponent<TileMapDataToAsset>();
            converter.tileController = tiles;
            converter.Init();
            Assert.Equal(2, converter.editLevel.Length);

            LevelData level = converter.GetLevelData(0);
            // Ground keeps id 0 from the default tile list, while Rock, which is not in that list,
            // gets id 1 and is listed as an extra prefab.
            Assert.Equal("0,0:0 Ground|1,0:1 Rock|2,1:1 Rock", string.Join("|", level.tiles.Select(t => t.x + "," + t.y + ":" + t.id + " " + t.info.stringVal)));
            Assert.Equal(new[] { rock.GetComponent<Tile>() }, level.extraPrefabs);
            Assert.Equal(3, level.levelWidth);
            PowerupsData powerups = converter.GetPowerupsData(1);
            // Coin, the default powerup prefab, gets id -1 and CoinSet gets id 0. Plain, which has
            // neither PowerUps nor PowerUpsSet, is left out.
            Assert.Equal("0,1:-1 Coin|1,1:0 CoinSet", string.Join("|", powerups.tiles.Select(t => t.x + "," + t.y + ":" + t.id + " " + t.info.stringVal)));
        }

        [Fact]
        public void RandomCoinShowsAGoldSilverOrBronzeCoin()
        {
            EngineLoop.Reset();
            // A fixed seed keeps the twelve picks the same on every run, so all three coin sprites
            // are sure to appear.
            Random.seed = 7;
            tk2dSpriteCollectionData coins = new GameObject("Coins").AddComponent<tk2dSpriteCollectionData>();
            List<tk2dSprite> sprites = new List<tk2dSprite>();
            for (int i = 0; i < 12; i++)
            {
                RandomCoin coin = Host.Builder.Fill(new GameObject("Coin").AddComponent<RandomCoin>());
                tk2dSprite sprite = coin.GetComponentInChildren<tk2dSprite>();
                sprite.SetSprite(coins, "coinSilver");
                sprites.Add(sprite);
            }
            EngineLoop.RunFrame();
            Assert.Equal(new[] { "coinBronze", "coinGold", "coinSilver" }, sprites.Select(s => s.CurrentSprite.name).Distinct().OrderBy(n => n));
        }

        [Fact]
        public void RandomItemSettingGivesItsTileMapTheDataOnAwake()
        {
            EngineLoop.Reset();
            EngineLoop.BeginBuild();
            RandomItemSetting setting = Host.Builder.Fill(new GameObject("Items").AddComponent<RandomItemSetting>());
            setting.itemTileMapData = ScriptableObject.CreateInstance<tk2dTileMapData>();
            EngineLoop.EndBuild();
            // This is asserted right after EndBuild with no frame run, so the data has been handed
            // over by then.
            Assert.Same(setting.itemTileMapData, setting.itemTileMap.data);
        }

        [Fact]
        public void CommunityButtonDrawsItsImageButtonEachFrame()
        {
            EngineLoop.Reset();
            communityButtonScript button = new GameObject("Community").AddComponent<communityButtonScript>();
            button.style = ScriptableObject.CreateInstance<GUISkin>();
            button.image = new Texture2D { name = "community" };
            EngineLoop.RunFrame();
            EngineLoop.RunFrame();
            // One entry after two frames shows the recorded buttons are those of the last frame
            // only.
            Assert.Equal(new[] { new KeyValuePair<Rect, Texture>(new Rect(10, 10, 50, 50), button.image) }, GUI.buttons);
        }

        [Fact]
        public void GridDrawsInItsColorAndSkipsAZeroStep()
        {
            EngineLoop.Reset();
            Grid grid = new GameObject("Grid").AddComponent<Grid>();
            MethodInfo draw = typeof(Grid).GetMethod("OnDrawGizmos", BindingFlags.Instance | BindingFlags.NonPublic);
            grid.color = Color.red;
            draw.Invoke(grid, null);
            Assert.Equal(Color.red, Gizmos.color);
            grid.color = Color.green;
            grid.gridWidth = 0f;
            draw.Invoke(grid, null);
            // The colour is still red from the first call, so with gridWidth 0 the second call
            // returned before setting it.
            Assert.Equal(Color.red, Gizmos.color);
        }
    }
}
