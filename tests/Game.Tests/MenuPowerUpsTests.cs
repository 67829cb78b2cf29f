// Tests of the Menu's power-up page (M8, M9; M6, the start, with them): one a job, then the rules of levels, coins
// and reserved items.
using UnityEngine;
using Xunit;
using static Game.Tests.MenuPlay;

namespace Game.Tests
{
    public class MenuPowerUpsTests
    {
        private static GameSave Save
        {
            get { return GameSave.GetInstance(); }
        }

        [Fact]
        public void APowerUpIsUpgradedWithCoinsAndTheNextRunHasItsLevel()
        {
            Open(null);
            Click("btn_powerUp");
            Click("Upgrade_MAGNET");
            Assert.Equal("Magnet Lv.1", Text("lb_name"));
            Assert.Equal("The magnet lasts longer.", Text("lb_desc"));
            Assert.Equal("100", Text("btn_buy", "lb_price"));

            Click("btn_buy");
            // Two buys: level 1 to 2 for 100 and 2 to 3 for 300, so 3,000 − 400 = 2,600; the next
            // price is 600.
            Click("btn_buy");
            Assert.Equal(3, Save.GetUpgradesLevel(UpgradesType.MAGNET, true));
            Assert.Equal(2600, Save.TotalCoins);
            Assert.Equal("2,600", Text("Coin_field"));
            Assert.Equal("Magnet Lv.3", Text("lb_name"));
            Assert.Equal("600", Text("btn_buy", "lb_price"));
            Assert.Equal("3", Text("Upgrade_MAGNET", "contentGroup/level"));

            Tap("btn_play");
            Assert.Equal("Loading", Application.loadedLevelName);
            // The level bought in the Menu is what the next run starts with: Magnet level 3 gives
            // a 6-second magnet.
            Assert.Equal(6f, GameStateManager.Instance.CurrentStates.magnetTime);
        }

        [Fact]
        public void AConsumableIsReservedWithCoinsAndTakenIntoTheRunAtStart()
        {
            Open(null);
            Click("btn_powerUp");
            Click("Cons_ADDLIFE");
            // Picking an unowned item only reserves its 300 coins: TempUsedCoins holds them and
            // the coin field shows 3,000 − 300, while the owned count stays 0.
            Assert.Equal(300, Save.TempUsedCoins);
            Assert.Equal("2,700", Text("Coin_field"));
            Assert.Equal("Extra Life", Text("lb_name"));
            Assert.Equal("Owned: 0", Text("lb_qty"));
            Assert.True(Find("Cons_ADDLIFE").transform.Find("contentGroup/toggleSp").GetComponent<UISprite>().enabled);

            Tap("btn_play");
            // Starting the run turns the reservation into a purchase: Coins drop to 2,700 and the
            // extra life is in stock, flagged by its bit in consStates and granting 15 s.
            Assert.Equal(2700, Save.Coins);
            Assert.Equal(1, Save.GetConsumableQty(ConsumablesType.ADDLIFE, true));
            GameStates run = GameStateManager.Instance.CurrentStates;
            Assert.Equal(1 << (int)ConsumablesType.ADDLIFE, run.consStates);
            Assert.Equal(15f, run.additionalTimeLife);
        }

        [Fact]
        public void DoubleExpPaysTwiceTheRunsExpAlsoFromTheRecordAfterARestart()
        {
            // Run.Start prepares the save before the run: two Double EXP items, switched on.
            InGameManager game = Run.Start(0, save =>
            {
                save.AddConsumableQty(ConsumablesType.EXTRAEXP, 2, null);
                save.SetConsumablesState(ConsumablesType.EXTRAEXP, true);
            });
            Play.Seconds(3f);
            game.EndGame(false);
            Play.Seconds(2.5f);
            // Double EXP pays twice the run distance, truncated to int; closing the popup banks it
            // into PlayerExp.
            int exp = (int)(GameStateManager.Instance.ResultStates.runDistance * 2f);
            Assert.Equal(exp.ToString("N0"), Text("ResultPopup(Clone)", "lb_exp"));
            Click("ResultClose");
            Assert.Equal(exp, Save.PlayerExp);

            // A run left by quitting the game: the Menu shows it from the saved record after a restart.
            Tap("btn_play");
            Play.Seconds(4f);
            Assert.Equal("StartLevel", Application.loadedLevelName);
            Host.Scenes.Quit();
            // The expected figure is read from the save between quitting and restarting, which is
            // the record the restarted Menu shows.
            int second = (int)(Save.LastGameRunDistance * 2f);
            Host.Scenes.Start();
            Enter(null);
            Play.Seconds(1.5f);
            Assert.Equal(second.ToString("N0"), Text("ResultPopup(Clone)", "lb_exp"));
            Click("ResultClose");
            Assert.Equal(exp + second, Save.PlayerExp);
            // Both items are used up, one per run.
            Assert.Equal(0, Save.GetConsumableQty(ConsumablesType.EXTRAEXP, true));
        }

        // The rules.

        [Fact]
        public void TheLastLevelIsBoughtOnceThenShownAsMax()
        {
            Open(() =>
            {
                // Magnet starts at level 19 through its pref, and 20,000 more coins make 23,000.
                PlayerPrefs.SetInt("Upgrade_MAGNET", 19);
                GameSave.AddCurrency(GameCurrency.COIN, 20000);
            });
            Click("btn_powerUp");
            Click("Upgrade_MAGNET");
            Click("btn_buy");
            Assert.Equal(20, Save.GetUpgradesLevel(UpgradesType.MAGNET, true));
            // The last level costs 19,000 (23,000 to 4,000); at level 20 the name reads MAX and
            // the buy button is gone.
            Assert.Equal(4000, Save.TotalCoins);
            Assert.Equal("Magnet Lv.MAX", Text("lb_name"));
            Assert.Null(GameObject.Find("btn_buy"));

            // Back on the page after an item was picked, the item is shown again, not a buy of an upgrade.
            Click("Cons_EXTRAEXP");
            // The first click leaves the power-up page and the second comes back to it.
            Click("btn_powerUp");
            Click("btn_powerUp");
            Assert.Equal("Double EXP", Text("lb_name"));
            Assert.Null(GameObject.Find("btn_buy"));
        }

        [Fact]
        public void TooFewCoinsPopUpAndChangeNothing()
        {
            // Spending 2,950 leaves 50 coins, under both the 100 for Magnet level 2 and the 300
            // for an extra life.
            Open(() => GameSave.UseCurrency(GameCurrency.COIN, 2950, null));
            Click("btn_powerUp");
            Click("Upgrade_MAGNET");
            Click("btn_buy");
            Assert.Equal("Not enough coins.", Text("ConfirmPopup(Clone)", "lb_msg"));
            Assert.Equal(1, Save.GetUpgradesLevel(UpgradesType.MAGNET, true));
            Assert.Equal(50, Save.TotalCoins);
            Click("ConfirmButton1");
            Assert.Null(GameObject.Find("ConfirmPopup(Clone)"));

            Click("Cons_ADDLIFE");
            Assert.Equal("Not enough coins.", Text("ConfirmPopup(Clone)", "lb_msg"));
            // A refused item reserves nothing and stays switched off.
            Assert.Equal(0, Save.TempUsedCoins);
            Assert.False(Save.GetConsumablesState(ConsumablesType.ADDLIFE));
        }

        [Fact]
        public void AReservedItemToggledOffGivesItsCoinsBackAndStaysOutOfTheRun()
        {
            // One PUPSEX is owned beforehand; ADDLIFE is not.
            Open(() => Save.AddConsumableQty(ConsumablesType.PUPSEX, 1, null));
            Click("btn_powerUp");
            Click("Cons_ADDLIFE");
            // The second click undoes the reservation: TempUsedCoins returns to 0, the field to
            // 3,000 and the toggle sprite goes off.
            Click("Cons_ADDLIFE");
            Assert.Equal(0, Save.TempUsedCoins);
            Assert.Equal("3,000", Text("Coin_field"));
            Assert.False(Find("Cons_ADDLIFE").transform.Find("contentGroup/toggleSp").GetComponent<UISprite>().enabled);

            // An owned item just toggles, for nothing.
            Assert.Equal("FREE", Text("Cons_PUPSEX", "contentGroup/lb_qty"));
            Click("Cons_PUPSEX");
            Assert.Equal(0, Save.TempUsedCoins);

            Tap("btn_play");
            Assert.Equal(3000, Save.Coins);
            Assert.Equal(0, Save.GetConsumableQty(ConsumablesType.ADDLIFE, true));
            // Only the owned PUPSEX goes into the run: no coins are spent, no extra life is bought
            // and consStates holds just its bit.
            Assert.Equal(1 << (int)ConsumablesType.PUPSEX, GameStateManager.Instance.CurrentStates.consStates);
        }
    }
}
