// Test helper: prepares a run the way the Menu's START does it (GamePrepareManager.PrepareNewInGame with the
// upgrades and consumables of the save) and loads the StartLevel scene.
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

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

        public static string Screen()
        {
            StringWriter output = new StringWriter();
            Host.ScreenPrinter.Print(output);
            return output.ToString();
        }
    }
}
