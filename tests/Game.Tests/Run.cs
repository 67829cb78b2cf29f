// Test helper: prepares a run the way the Menu's START does it (GamePrepareManager.PrepareNewInGame with the
// upgrades and consumables of the save) and loads the StartLevel scene; then presses the run's buttons, puts the
// hamster at a place and reads the animations played.
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public static class Run
    {
        /// <summary>A new start with the tutorials done and a setup of the save, then a run prepared by the menu's GameManager and StartLevel loaded.</summary>
        public static InGameManager Start(int coupons = 0, Action<GameSave> setup = null)
        {
            Play.NewStart();
            // The first scene's first frame: its services (AdManager) start, as when the game opens.
            EngineLoop.RunFrame();
            GameSave save = GameSave.GetInstance();
            save.SetAndSaveCouponsQuietly(coupons);
            save.InGameTutorialProcess = GameSave.InGameTutState.END;
            save.MenuTutorialProcess = GameSave.MenuTutorialState.END;
            if (setup != null) setup(save);
            return StartPrepared();
        }

        /// <summary>A run from the save as it stands (after Play.NewStart).</summary>
        public static InGameManager StartPrepared()
        {

            EngineLoop.BeginBuild();
            GamePrepareManager prepare = Host.GameManagerBuilder.Build();
            EngineLoop.EndBuild();
            PowerupsManager powerups = prepare.PowerupsManager;
            List<Upgrades> upgrades = new List<Upgrades>();
            foreach (UpgradesType type in Enum.GetValues(typeof(UpgradesType))) upgrades.Add(powerups.GetUpgrades(type));
            List<Consumables> consumables = new List<Consumables>();
            foreach (ConsumablesType type in Host.MenuScene.ConsumablesOrder) consumables.Add(powerups.GetConsumables(type));
            prepare.PrepareNewInGame(upgrades.ToArray(), consumables.ToArray());

            Application.LoadLevel("StartLevel");
            EngineLoop.EndOfFrame();
            EngineLoop.RunFrame();
            return InGameManager.Instance;
        }

        /// <summary>A press or release of an in-game button as the host delivers it.</summary>
        public static void Touch(string verb, string button)
        {
            Assert.True(Host.Program.Touch(verb, button, TextWriter.Null), button);
        }

        /// <summary>The hamster put at a place of the level, on the ground unless told otherwise.</summary>
        public static void Place(Player player, float x, float y = 2f)
        {
            player.cachedTransform.position = new Vector3(x, y, 0f);
        }

        /// <summary>The animation a skeleton plays on a track, or null.</summary>
        public static string Track(SkeletonAnimation skeleton, int track)
        {
            Spine.TrackEntry entry = skeleton.state.GetCurrent(track);
            return entry == null ? null : entry.ToString();
        }

        /// <summary>The hamster's animation (track 0).</summary>
        public static string Animation(Player player)
        {
            return Track(player.skeletonAnimation, 0);
        }

        public static string Screen()
        {
            StringWriter output = new StringWriter();
            Host.ScreenPrinter.Print(output);
            return output.ToString();
        }
    }
}
