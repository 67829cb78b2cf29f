// Tests of the Menu's hamsters and sidekicks (M10, M11): one a job, then the rules of buying and unlocking.
using GamePopup;
using UnityEngine;
using Xunit;
using static Game.Tests.MenuPlay;

namespace Game.Tests
{
    public class MenuCharactersTests
    {
        /// <summary>
        /// Read through GameSave.GetInstance() on every access rather than kept in a field, so
        /// checks after PlayerPrefs.Reload go through the same call.
        /// </summary>
        private static GameSave Save
        {
            get { return GameSave.GetInstance(); }
        }

        /// <summary>
        /// Name of the clip the Menu's Sidekick animator is playing; a selected sidekick shows as
        /// its id plus _idle.
        /// </summary>
        private static string SidekickClip
        {
            get { return Play.Find<tk2dSpriteAnimator>("Sidekick").CurrentClip.name; }
        }

        [Fact]
        public void ASidekickIsBoughtWithCoinsLevelledAndSelected()
        {
            // With sk01 already owned, cell #2 is Bee, priced at 2,000 coins.
            Open(() => Save.UpgradeSidekick("sk01", null));
            Click("SidekickSlot");
            Click("SideKickCell(Clone)#2");
            Assert.Equal("Bee", Text("UpgradeSideKickPopup(Clone)", "lb_name"));
            Assert.Equal("2,000", Text("UpgradeSideKickBuy", "lb_price"));

            Click("UpgradeSideKickBuy");
            Assert.Null(GameObject.Find("UpgradeSideKickPopup(Clone)"));
            Assert.Equal(1, Save.GetSidekickLevel("sk02"));
            // The Menu starts with 3,000 coins, so the 2,000 buy leaves 1,000; a bought sidekick
            // is selected at once, cell #2 being index 1.
            Assert.Equal(1000, Save.TotalCoins);
            Assert.Equal(1, Save.SelectedSidekickIDX);
            Assert.Equal("sk02_idle", SidekickClip);
            Assert.False(Find("SideKickCell(Clone)#2").transform.Find("go_price").gameObject.activeSelf);

            // Levelling is a second buy through the same popup: level 1 to 2 costs 250 (1,000 to
            // 750) and drops the skill value from 20 to 19, which the cell's lb_time then shows.
            Click("btn_levelUp#2");
            Assert.Equal("1->2", Text("UpgradeSideKickPopup(Clone)", "lb_level"));
            Assert.Equal("20->19", Text("UpgradeSideKickPopup(Clone)", "lb_skill"));
            Click("UpgradeSideKickBuy");
            Assert.Equal(2, Save.GetSidekickLevel("sk02"));
            Assert.Equal(750, Save.TotalCoins);
            Assert.Equal("19", Text("SideKickCell(Clone)#2", "lb_time"));
            Assert.True(Find("SideKickCell(Clone)#2").transform.Find("sp_selected").GetComponent<UISprite>().enabled);

            // Clicking an owned cell only selects it; both the choice and the level are saved, as
            // the reload shows.
            Click("SideKickCell(Clone)#1");
            Assert.Equal("sk01_idle", SidekickClip);
            Assert.False(Find("SideKickCell(Clone)#2").transform.Find("sp_selected").GetComponent<UISprite>().enabled);
            PlayerPrefs.Reload();
            Assert.Equal(0, Save.SelectedSidekickIDX);
            Assert.Equal(2, Save.GetSidekickLevel("sk02"));
        }

        [Fact]
        public void AHamsterIsBoughtLevelledAndSelectedFromTheHamsterList()
        {
            Open(() =>
            {
                // Rank 3 unlocks hs02, and the extra 1,000 coins make 4,000 so the 3,000-coin
                // hamster can be bought.
                Save.SetPlayerRankData(3, 0, null);
                GameSave.AddCurrency(GameCurrency.COIN, 1000);
            });
            Click("Hamster");
            // Eight hamster cells; cell #2 is hs02, shown as Ninja Hammy.
            Assert.Equal(8, GameObject.Find("HamsterPopup(Clone)").GetComponentsInChildren<HamsterTableCell>().Length);
            Assert.Equal("Ninja Hammy", Text("HamsterCell(Clone)#2", "lb_name"));
            Assert.Equal("3,000", Text("HamsterCell(Clone)#2", "go_price/lb_price"));

            Click("HamsterCell(Clone)#2");
            Click("UpgradeHamsterBuy");
            Assert.Equal(1, Save.GetHamsterLevel("hs02"));
            Assert.Equal(1000, Save.TotalCoins);
            Assert.Equal("hs02", Play.Find<SkeletonAnimation>("Hamster").skeleton.Skin.Name);

            Click("btn_levelUp#2");
            Assert.Equal("1->2", Text("UpgradeHamsterPopup(Clone)", "lb_level"));
            // Level 2 costs 600 and raises the time from 31.5 to 33.5, so the coins go from 1,000
            // to 400.
            Assert.Equal("31.5->33.5", Text("UpgradeHamsterPopup(Clone)", "lb_time"));
            Assert.Equal("600", Text("UpgradeHamsterBuy", "lb_price"));
            Click("UpgradeHamsterBuy");
            Assert.Equal(2, Save.GetHamsterLevel("hs02"));
            Assert.Equal(400, Save.TotalCoins);
            Assert.Equal("33.5", Text("HamsterCell(Clone)#2", "lb_time"));

            Click("HamsterClose");
            Assert.Null(GameObject.Find("HamsterPopup(Clone)"));
            // After the popup closes, the reload proves the purchase left hs02 selected in the
            // save as index 1, and that the character manager's selected row uses its skin.
            PlayerPrefs.Reload();
            Assert.Equal(1, Save.SelectedHamsterIDX);
            Assert.Equal("hs02", GamePrepareManager.Instance.CharacterManager.GetSelectedHamsterStatsRow()._SKIN);
        }

        // The rules.

        [Fact]
        public void APriceIsPaidInItsCurrencyAndTooLittleIsRefused()
        {
            // Ten coupons; cell #3 is priced in coupons, so buying it spends 8 of them and no
            // coins, and selects it as index 2.
            Open(() => GameSave.AddCurrency(GameCurrency.COUPON, 10));
            Click("SidekickSlot");
            Click("SideKickCell(Clone)#3");
            Assert.Equal("UI_Coupon", Find("UpgradeSideKickBuy").transform.Find("sp_currency").GetComponent<UISprite>().spriteName);
            Click("UpgradeSideKickBuy");
            Assert.Equal(1, Save.GetSidekickLevel("sk03"));
            Assert.Equal(2, Save.Coupons);
            Assert.Equal(3000, Save.TotalCoins);

            // Owl costs 6,000 coins.
            Click("SideKickCell(Clone)#4");
            Click("UpgradeSideKickBuy");
            Assert.Equal("Not enough coins.", Text("ConfirmPopup(Clone)", "lb_msg"));
            // A refused buy leaves the upgrade popup open under the message, charges nothing,
            // keeps the selection and shows no loading popup.
            Assert.NotNull(GameObject.Find("UpgradeSideKickPopup(Clone)"));
            Assert.Equal(0, Save.GetSidekickLevel("sk04"));
            Assert.Equal(3000, Save.TotalCoins);
            Assert.Equal(2, Save.SelectedSidekickIDX);
            Assert.Null(GameObject.Find("LoadingPopup(Clone)"));
        }

        [Fact]
        public void ARankUnlockOpensWhenThePlayerReachesTheRank()
        {
            // At rank 2 hs02 is locked: its cell shows go_lock and clicking it opens no upgrade
            // popup.
            Open(() => Save.SetPlayerRankData(2, 0, null));
            Click("Hamster");
            Assert.True(Find("HamsterCell(Clone)#2").transform.Find("go_lock").gameObject.activeSelf);
            Click("HamsterCell(Clone)#2");
            Assert.Null(GameObject.Find("UpgradeHamsterPopup(Clone)"));

            // Raising the rank and reloading the Menu unlocks hs02 without owning it (its level
            // stays 0), while hs03 stays locked at rank 3.
            Save.SetPlayerRankData(3, 0, null);
            Application.LoadLevel("Menu");
            Play.Seconds(1f);
            Assert.Equal(0, Save.GetHamsterLevel("hs02"));
            Click("Hamster");
            Assert.False(Find("HamsterCell(Clone)#2").transform.Find("go_lock").gameObject.activeSelf);
            Assert.True(Find("HamsterCell(Clone)#3").transform.Find("go_lock").gameObject.activeSelf);
            Click("HamsterCell(Clone)#2");
            Assert.NotNull(GameObject.Find("UpgradeHamsterPopup(Clone)"));
        }
    }
}
