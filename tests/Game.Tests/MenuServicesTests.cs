// Tests of the Menu's services and extras (the ads and analytics that the scenes call, the leader board panel, the
// coin shop, the rating prompt, the fan page and the credits, as host/ builds them): one a job (M15, M16, M19,
// M20, Credits, ads and analytics), then the rules they rest on.
using System;
using System.IO;
using GamePopup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test opens the Menu through MenuPlay with a setup step, works it by clicks on named
    /// objects, then reads the save, the loaded level and the popup controller's counts. Coin sums
    /// start from 3000, the total these setups leave, as the unchanged totals show.
    /// </summary>
    public class MenuServicesTests
    {
        /// <summary>
        /// Read through GamePrepareManager.Instance on every use, so it follows whichever instance
        /// the current scene holds.
        /// </summary>
        private static PopupController Popups
        {
            get { return GamePrepareManager.Instance.PopupController; }
        }

        /// <summary>The second play day with its bonus got: nothing but the rating prompt is owed.</summary>
        private static void SecondDay()
        {
            MenuPlay.TutorialsDone();
            PlayerPrefs.SetInt("NumOfPlayDay", 1);
            GameSave.GetInstance().BonusGotCount = 1;
        }

        /// <summary>
        /// Used by the tests about what lasts across a quit: state set before it is read back after
        /// the scenes and the Menu start again.
        /// </summary>
        private static void Restart()
        {
            Host.Scenes.Quit();
            Host.Scenes.Start();
            MenuPlay.Enter(null);
        }

        [Fact]
        public void TheScenesCallTheAdAndAnalyticsServicesAndTheMenusInterstitialFindsNoAd()
        {
            // The services' calls are read from standard error. It is swapped for a StringWriter
            // while the Menu is entered twice, and put back in finally even if a step throws.
            TextWriter stderr = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            AdManager first;
            try
            {
                MenuPlay.Open(MenuPlay.TutorialsDone);
                // Kept to check that reloading the Menu reuses this AdManager rather than making a
                // second one.
                first = AdManager.Instance;
                Application.LoadLevel("Menu");
                Play.Seconds(1f);
            }
            finally
            {
                Console.SetError(stderr);
            }
            // Splitting on a message gives one more piece than it has occurrences, which is how
            // the interstitial requests are counted: two Menu entries, two requests.
            string text = log.ToString();
            Assert.Contains("MoPub: reportApplicationOpen", text);
            Assert.Contains("Flurry: session started", text);
            Assert.Contains("Flurry: logEvent Game Version {Version=19}", text);
            Assert.Contains("Flurry: logEvent Game Session Breakdown {Session=Main Page} (timed)", text);
            // Each Menu entry asks for an interstitial from the one AdManager; none is found, and no loading popup stays.
            Assert.Equal(2, text.Split("Chartboost: cacheInterstitial Default").Length - 1);
            Assert.Same(first, AdManager.Instance);
            Assert.Equal(0, Popups.NumOfPopupInScene());
        }

        [Fact]
        public void LeaderBoardShowsTheLocalBestScoreAndItsServiceButtonsDoNothing()
        {
            MenuPlay.Open(() =>
            {
                MenuPlay.TutorialsDone();
                GameSave.GetInstance().HighestGameScoreAllTime = 98765;
            });
            // The best score is shown with a thousands separator: 98765 becomes 98,765.
            Assert.Equal("98,765", MenuPlay.Text("lb_score"));
            Assert.NotNull(GameObject.Find("LoginPanel"));
            Assert.Null(GameObject.Find("ScorePanel"));
            // Every gate unit is empty and has its collider off, so none of it can be hit by a
            // click.
            foreach (UISprite unit in Play.Find<UIGate>("Gate").gateUnits)
            {
                Assert.Equal(0f, unit.fillAmount);
                Assert.False(unit.GetComponent<Collider>().enabled);
            }

            // After each service button the Menu must still be loaded, with no popup and the login
            // panel in place.
            foreach (string button in new[] { "btn_news", "btn_g_plus", "btn_g_play" })
            {
                MenuPlay.Click(button);
                Assert.Equal(0, Popups.NumOfPopupInScene());
                Assert.Equal("Menu", Application.loadedLevelName);
                Assert.NotNull(GameObject.Find("LoginPanel"));
            }
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void CoinShopListsThePackagesAndPickingOneOnlyPlaysItsSound()
        {
            MenuPlay.Open(MenuPlay.TutorialsDone);
            MenuPlay.Click("btn_addcoin");
            // The cells are read in hierarchy order under the shop popup's grid, so the indices
            // below always pick the same packages.
            PackageTableCell[] cells = Play.Find<ShopPopup>("ShopPopup(Clone)").uiGrid.GetComponentsInChildren<PackageTableCell>();
            Assert.Equal(14, cells.Length);
            Assert.Equal("1,000 ", cells[6].lb_qty.text);
            Assert.Equal("USD $0.99", cells[6].lb_price.text);
            Assert.Equal("UI_Icon_Coin01", cells[6].sp_pic.spriteName);
            // The 1,000-coin package has no special-deal mark, while the 12,000-coin one at index
            // 9 does, and the deal message is shown.
            Assert.False(cells[6].specialDeal.activeSelf);
            Assert.Equal("12,000 ", cells[9].lb_qty.text);
            Assert.True(cells[9].specialDeal.activeSelf);
            Assert.NotNull(GameObject.Find("go_sdmsg"));

            // The click is sent straight to the cell through UICamera.Notify, and one frame step
            // later its sound is playing.
            UICamera.Notify(cells[9].gameObject, "OnClick", null);
            Play.Seconds(EngineLoop.FrameStep);
            Assert.Contains(AudioManager.audioManager.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.clip.name == "PURCHASE");
            Play.Seconds(1f);
            // A second later the balance is still 3000 and only the shop popup is open: picking a
            // package pays nothing.
            Assert.Equal(3000, GameSave.GetInstance().TotalCoins);
            Assert.Equal(1, Popups.NumOfPopupInScene());
        }

        [Fact]
        public void RatePromptOnALaterDayOpensTheStoreOnOk()
        {
            MenuPlay.Open(SecondDay);
            Assert.Equal("Enjoying the game? Please rate it, thank you!", MenuPlay.Text("ConfirmPopup(Clone)", "lb_msg"));
            MenuPlay.Click("ConfirmButton1");
            // Confirming records the rating in the save, opens the store page and leaves no popup.
            Assert.True(GameSave.GetInstance().IsPlayerRated);
            Assert.Equal("market://details?id=com.example.game", Application.lastOpenedURL);
            Assert.Equal(0, Popups.NumOfPopupInScene());
        }

        [Fact]
        public void LikingTheFanPageOpensItAndPaysTenThousandCoinsTwoSecondsLater()
        {
            MenuPlay.Open(MenuPlay.TutorialsDone);
            // The reward badge is shown while the fan page reward is still owed.
            Assert.NotNull(GameObject.Find("facebookCoinReward"));
            MenuPlay.Click("btn_login");
            Assert.Equal("Like our Facebook page and get 10,000 coins!", MenuPlay.Text("ConfirmPopup(Clone)", "lb_msg"));

            MenuPlay.Click("ConfirmButton1");
            // Confirming opens the fan page URL and hides the badge at once, but the coins come
            // later.
            Assert.Equal(General.FacebookFanPageURL, Application.lastOpenedURL);
            Assert.Null(GameObject.Find("facebookCoinReward"));
            Assert.Equal(0, Popups.NumOfPopupInScene());
            Assert.Equal(3000, GameSave.GetInstance().TotalCoins);
            // The balance is still 3000 right after the click and 3000 + 10000 = 13000 once 1.1 s
            // more has passed.
            Play.Seconds(1.1f);
            Assert.Equal(13000, GameSave.GetInstance().TotalCoins);

            // With the reward paid, the login button opens no popup and pays nothing more, and the
            // coin field shows 13,000.
            MenuPlay.Click("btn_login");
            Assert.Equal("13,000", MenuPlay.Text("Coin_field"));
            Assert.Equal(0, Popups.NumOfPopupInScene());
            Assert.Equal(13000, GameSave.GetInstance().TotalCoins);
        }

        [Fact]
        public void CreditsFromOptionsShowTheCreditsText()
        {
            MenuPlay.Open(MenuPlay.TutorialsDone);
            MenuPlay.Click("btn_setting");
            MenuPlay.Click("Credits");
            Assert.Equal("Credits", MenuPlay.Text("CreditsPopup(Clone)", "title"));
            Assert.StartsWith("Game design, art, programming", MenuPlay.Text("lb_credits"));

            // Closing the credits returns to the options popup they were opened from, which stays
            // in the scene.
            MenuPlay.Click("CreditsClose");
            Assert.Null(GameObject.Find("CreditsPopup(Clone)"));
            Assert.NotNull(GameObject.Find("OptionPopup(Clone)"));
        }

        // The rules the jobs rest on.

        [Fact]
        public void TheFanPageRewardIsPaidOnceEvenAcrossARestart()
        {
            // The reward is confirmed and the scenes quit at once, with the coins still at 3000.
            MenuPlay.Open(MenuPlay.TutorialsDone);
            MenuPlay.Click("btn_login");
            MenuPlay.Click("ConfirmButton1");
            Assert.Equal(3000, GameSave.GetInstance().TotalCoins);

            // Quit before the reward came: the next start pays it.
            Restart();
            Assert.Equal(13000, GameSave.GetInstance().TotalCoins);
            Assert.Null(GameObject.Find("facebookCoinReward"));
            // Three more seconds, and then a second restart, pay nothing: the 10000 is owed once,
            // 13000 in all.
            Play.Seconds(3f);
            Assert.Equal(13000, GameSave.GetInstance().TotalCoins);

            Restart();
            Play.Seconds(3f);
            Assert.Equal(13000, GameSave.GetInstance().TotalCoins);
        }

        [Fact]
        public void TheRatePromptIsNotShownAgainAfterRating()
        {
            MenuPlay.Open(SecondDay);
            MenuPlay.Click("ConfirmButton1");

            // Day 2 with its bonus already counted, so no daily bonus is owed and any popup could
            // only be the rating prompt.
            PlayerPrefs.SetInt("NumOfPlayDay", 2);
            GameSave.GetInstance().BonusGotCount = 2;
            Restart();
            // Nothing is shown or queued: the rating saved by the first confirm keeps the prompt
            // away.
            Assert.False(GamePrepareManager.Instance.DailyBonusManager.IsNeedToProcessBonus());
            Assert.Equal(0, Popups.NumOfPopupInScene());
            Assert.Equal(0, Popups.NumOfPopupInQueue());
        }
    }
}
