// Tests of the Menu scene (host/MenuScene.cs, host/MenuPopups.cs): one a job (M2-M4, M7, M14, M17, M18, M22-M24), then
// the rules they rest on (M5's among them; M6 is in MenuPowerUpsTests).
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using GamePopup;
using UnityEngine;
using Xunit;
using static Game.Tests.MenuPlay;

namespace Game.Tests
{
    public class MenuSceneTests
    {
        /// <summary>The last run's result as the run leaves it in the save.</summary>
        private static void LastRun(int score, int coin, float distance)
        {
            GameResultStates result = GameStateManager.Instance.ResultStates;
            result.score = score;
            result.coin = coin;
            result.runDistance = distance;
            GameStateManager.Instance.SaveInGameMultiple();
            GameStateManager.Instance.SaveGameRecord();
        }

        /// <summary>
        /// Presses the key, then lets one second of game time pass so its effects can play out
        /// before the next check.
        /// </summary>
        private static void Key(KeyCode key)
        {
            Input.PressKey(key);
            Play.Seconds(1f);
        }

        private static string Sprite(string name)
        {
            return Play.Find<UISprite>(name).spriteName;
        }

        /// <summary>
        /// The Menu's popup controller, reached through GamePrepareManager each time it is read.
        /// </summary>
        private static PopupController Popups
        {
            get { return GamePrepareManager.Instance.PopupController; }
        }

        [Fact]
        public void MenuOpensWithTheSaveAndItsStaminaHearts()
        {
            Open(() =>
            {
                GameSave.AddCurrency(GameCurrency.COUPON, 7);
                GameSave.GetInstance().HighestGameScoreAllTime = 12345;
                GameSave.GetInstance().SetPlayerRankData(3, 500, null);
                GameSave.GetInstance().UpgradeSidekick("sk01", null);
                PlayerPrefs.SetInt("Stamina", 7);
            });

            Assert.Equal("3,000", Text("Coin_field"));
            Assert.Equal("7", Text("Coupon_field"));
            Assert.Equal("3", Text("lb_rank"));
            // 500 exp at rank 3 shows as 50%.
            Assert.Equal("50%", Text("lb_exp"));
            Assert.Equal("12,345", Text("lb_score"));
            // hs01 is owned at level 1 without any setup, and its skin is the one shown.
            Assert.Equal(1, GameSave.GetInstance().GetHamsterLevel("hs01"));
            Assert.Equal("hs01", Play.Find<SkeletonAnimation>("Hamster").skeleton.Skin.Name);
            Assert.Equal("sk01_idle", Play.Find<tk2dSpriteAnimator>("Sidekick").CurrentClip.name);
            // Stamina is written straight to its pref before the Menu opens; with 7, every heart
            // up to MAX_HEART is lit and lb_ex reads +2.
            for (int i = 1; i <= GameTimeManager.MAX_HEART; i++) Assert.True(Play.Find<UISprite>("heart" + i).enabled);
            Assert.Equal("+2", Text("lb_ex"));
            AudioSource music = Play.Find<AudioSource>("MusicSource");
            Assert.True(music.isPlaying);
            Assert.Equal("THEME01", music.clip.name);
        }

        [Fact]
        public void OptionsReplayTheIntroAfterAConfirm()
        {
            Open(null);
            Click("btn_setting");
            Click("Opening");
            Assert.Equal("Watch the opening story again?", Text("ConfirmPopup(Clone)", "lb_msg"));
            Assert.Equal("Yes", Text("ConfirmButton1", "label"));

            // Confirming leaves for the Opening scene and turns the banner off.
            Click("ConfirmButton1");
            Assert.Equal("Opening", Application.loadedLevelName);
            Assert.False(AdManager.Instance.ShouldShowBanner);
        }

        [Fact]
        public void ResultPopupCountsUpTheRunAndBanksItOnClose()
        {
            // A run of score 1,234, 50 coins and distance 100; after 1.5 s the popup's count-up
            // has reached these figures.
            Open(() => LastRun(1234, 50, 100f));
            Play.Seconds(1.5f);
            Assert.Equal("1,234", Text("ResultPopup(Clone)", "lb_score"));
            Assert.Equal("50", Text("ResultPopup(Clone)", "lb_coin"));
            Assert.Equal("100", Text("ResultPopup(Clone)", "lb_exp"));
            Assert.Equal("Rank bonus +0%", Text("ResultPopup(Clone)", "lb_levelBonus"));

            // Closing banks the run: 3,000 + 50 coins, the new best score, and 100 exp, which is
            // 20% of rank 1's 500.
            Click("ResultClose");
            Assert.Null(GameObject.Find("ResultPopup(Clone)"));
            Assert.Equal(3050, GameSave.GetInstance().TotalCoins);
            Assert.Equal("3,050", Text("Coin_field"));
            Assert.Equal(1234, GameSave.GetInstance().HighestGameScoreAllTime);
            Assert.Equal("1,234", Text("lb_score"));
            Assert.Equal(100, GameSave.GetInstance().PlayerExp);
            Assert.Equal("20%", Text("lb_exp"));
        }

        [Fact]
        public void PowerUpButtonAndBackKeySwitchThePages()
        {
            Open(null);
            Click("btn_powerUp");
            Assert.Equal("UI_Btn_Back_EN", Sprite("btn_powerUp"));
            Assert.Equal("Life Lv.1", Text("lb_name"));

            // Escape on the power-up page returns to the main page: the button sprite switches
            // back, LoginPanel is shown and InfoPanel is gone.
            Key(KeyCode.Escape);
            Assert.Equal("UI_Btn_PowerUp_EN", Sprite("btn_powerUp"));
            Assert.NotNull(GameObject.Find("LoginPanel"));
            Assert.Null(GameObject.Find("InfoPanel"));
        }

        [Fact]
        public void OptionTogglesSwitchTheSettingsAndTheSound()
        {
            Open(null);
            Click("btn_setting");
            // Turning Music off saves the setting, and no MusicSource object remains.
            Click("Music");
            Assert.False(GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.Music));
            Assert.Equal("UI_Btn_Off", Sprite("Music"));
            Assert.Null(GameObject.Find("MusicSource"));

            // SFX off is seen through AudioManager.PlaySFX; ControlSwitch and Notification save
            // their state and swap their sprite.
            Click("SFX");
            Assert.False(AudioManager.PlaySFX);
            Click("ControlSwitch");
            Assert.False(GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.ControlSwitch));
            Assert.Equal("UI_Btn_Off", Sprite("ControlSwitch"));
            Click("Notification");
            Assert.False(GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.Notification));
            Assert.Equal("UI_Btn_Off", Sprite("Notification"));

            Click("Music");
            Assert.True(Play.Find<AudioSource>("MusicSource").isPlaying);

            // Music started while an effect plays leaves the effect's slot to be freed after its clip.
            Click("SFX");
            Click("Music");
            AudioObject effect = AudioManager.PlayInGameSFX(0);
            Click("Music");
            Assert.False(effect.inUse);
        }

        [Fact]
        public void LanguagePickedInOptionsChangesTheLabels()
        {
            Open(null);
            Click("btn_setting");
            Click("Languages");
            Assert.Equal("UI_Lang_On", Sprite("EN"));
            // Picking JA saves LanguagesIndex 3, and the Menu's labels and localized sprite names
            // switch at once.
            Click("JA");

            Assert.Equal("JA", Localization.language);
            Assert.Equal(3, GameSave.GetInstance().LanguagesIndex);
            Assert.Equal("UI_Lang_On", Sprite("JA"));
            Assert.Equal("ベストスコア", Text("BestTitle"));
            Assert.Equal("UI_Btn_Start_JA", Sprite("btn_play"));
            Assert.Equal("音楽", Text("Music", "label"));
        }

        [Fact]
        public void DailyBonusShowsTheWeekAndClaimPaysTheOwedDays()
        {
            Open(() => PlayerPrefs.SetInt("NumOfPlayDay", 2));
            Assert.Equal("UI_DailyBonus_Day", Sprite("Day1"));
            Assert.True(Play.Find<UISprite>("Day1").transform.Find("sp_got").GetComponent<UISprite>().enabled);
            Assert.Equal("UI_DailyBonus_Today", Sprite("Day2"));
            Assert.Equal("UI_DailyBonus_Today", Sprite("Day3"));
            Assert.Equal("UI_DailyBonus_Day", Sprite("Day4"));

            // On play day 2 the claim takes BonusGotCount to 2, pays 200 coins and one extra life
            // across the owed days, marks Day3 as got and removes the claim button.
            Click("DailyBonusClaim");
            Assert.Equal(3200, GameSave.GetInstance().TotalCoins);
            Assert.Equal(1, GameSave.GetInstance().GetConsumableQty(ConsumablesType.ADDLIFE, true));
            Assert.Equal(2, GameSave.GetInstance().BonusGotCount);
            Assert.True(Play.Find<UISprite>("Day3").transform.Find("sp_got").GetComponent<UISprite>().enabled);
            Assert.Null(GameObject.Find("DailyBonusClaim"));
        }

        [Fact]
        public void FirstRunTipsLeadToTheRunThenThroughTheMenu()
        {
            // From a new start the Menu opens on the play tip; its start button records PLAY_BTN
            // and goes straight to Loading.
            Play.NewStart();
            Enter(null);
            Assert.NotNull(GameObject.Find("PlayTip"));
            Tap("btn_tipStart");
            Assert.Equal(GameSave.MenuTutorialState.PLAY_BTN, GameSave.GetInstance().MenuTutorialProcess);
            Assert.Equal("Loading", Application.loadedLevelName);

            // Back from the first run, which set the in-game tutorial going: the menu tips.
            Play.Seconds(0.1f);
            // With the in-game tutorial at HP_BAR, the reloaded Menu opens the sidekick tip.
            GameSave.GetInstance().InGameTutorialProcess = GameSave.InGameTutState.HP_BAR;
            Application.LoadLevel("Menu");
            Play.Seconds(1f);
            Assert.NotNull(GameObject.Find("SideKickTip"));
            // Each TipNext moves one step: the sidekick list, its upgrade popup, then sk01 at
            // level 1 with every popup closed and sk01 shown.
            Click("TipNext");
            Assert.NotNull(GameObject.Find("SideKickPopup(Clone)"));
            Click("TipNext");
            Assert.NotNull(GameObject.Find("UpgradeSideKickPopup(Clone)"));
            Click("TipNext");
            Assert.Equal(1, GameSave.GetInstance().GetSidekickLevel("sk01"));
            Assert.Equal(0, Popups.NumOfPopupInScene());
            Assert.Equal("sk01_idle", Play.Find<tk2dSpriteAnimator>("Sidekick").CurrentClip.name);
            // Then the power-up tip, the power-up page, and two more steps that end the tutorial
            // and remove the board.
            Click("TipNext");
            Assert.NotNull(GameObject.Find("PowerUpTip"));
            Click("TipNext");
            Assert.Equal("UI_Btn_Back_EN", Sprite("btn_powerUp"));
            Click("TipNext");
            Click("TipNext");
            Assert.Equal(GameSave.MenuTutorialState.END, GameSave.GetInstance().MenuTutorialProcess);
            Assert.Null(GameObject.Find("TipsBoard"));
            // Still the first play day: no daily bonus is owed yet and no rating is asked.
            Assert.Equal(0, Popups.NumOfPopupInScene());
        }

        [Fact]
        public void BackKeyClosesTheTopPopupOrAsksToQuit()
        {
            Open(null);
            Click("btn_setting");
            // The first Escape closes the open settings popup; with none left, the next one asks
            // to quit.
            Key(KeyCode.Escape);
            Assert.Equal(0, Popups.NumOfPopupInScene());

            Key(KeyCode.Escape);
            Assert.Equal("Leave the game now?", Text("AdvancePopup(Clone)", "lb_msg"));
            Assert.Equal("UI_QuitGame", GameObject.Find("AdvancePopup(Clone)").transform.Find("sp_icon").GetComponent<UISprite>().spriteName);
            // The quit popup has no close button: AdvanceButton2 dismisses it and AdvanceButton1
            // requests the quit.
            Assert.Null(GameObject.Find("AdvanceClose"));
            Click("AdvanceButton2");
            Assert.Equal(0, Popups.NumOfPopupInScene());
            Assert.False(EngineLoop.QuitRequested);

            Key(KeyCode.Escape);
            Click("AdvanceButton1");
            Assert.True(EngineLoop.QuitRequested);
        }

        // The rules the jobs rest on.

        [Fact]
        public void EachResultIsBankedOnceAndTheBestScoreKept()
        {
            Open(() => LastRun(1234, 50, 10f));
            Play.Seconds(1.5f);
            Click("ResultClose");
            // After the first close, reloading the Menu shows no result and pays nothing again.
            Application.LoadLevel("Menu");
            Play.Seconds(1f);
            Assert.Null(GameObject.Find("ResultPopup(Clone)"));
            Assert.Equal(3050, GameSave.GetInstance().TotalCoins);

            // ResetState clears the state before the second, lower run is stored.
            GameStateManager.Instance.ResetState();
            LastRun(800, 20, 10f);
            Application.LoadLevel("Menu");
            Play.Seconds(2.5f);
            Click("ResultClose");
            // The second run adds only its 20 coins; 800 is below 1,234 so the best score stays,
            // and the banked LastGameScore is reset to 0.
            Assert.Equal(3070, GameSave.GetInstance().TotalCoins);
            Assert.Equal(1234, GameSave.GetInstance().HighestGameScoreAllTime);
            Assert.Equal(0, GameSave.GetInstance().LastGameScore);
        }

        [Fact]
        public void ARankPopupShowsForEachRankGainedWithThatRanksReward()
        {
            // Distance 1,400 gives 1,400 exp at rank 1: 500 reaches rank 2 and 750 more reaches
            // rank 3, leaving 150.
            Open(() => LastRun(10, 0, 1400f));
            Play.Seconds(1.5f);
            Click("ResultClose");
            Assert.Equal("3", Text("lb_rank"));
            Assert.Equal(1400 - 500 - 750, GameSave.GetInstance().PlayerExp);
            // One RankPopup per rank gained, in order: rank 2 pays 150 coins, rank 3 pays 200 with
            // a 4% bonus, so coins end at 3,000 + 350.
            Assert.Equal("150", Text("RankPopup(Clone)", "lb_coin"));
            Click("RankClose");
            Assert.Equal("200", Text("RankPopup(Clone)", "lb_coin"));
            Assert.Equal("4%", Text("RankPopup(Clone)", "lb_levelBonus"));
            Click("RankClose");
            Assert.Null(GameObject.Find("RankPopup(Clone)"));
            Assert.Equal(3350, GameSave.GetInstance().TotalCoins);

            // On a device whose decimal separator is a comma, the tables still read rank 2's "1.02" as 1.02.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // 600 exp crosses only into rank 2, whose bonus must read 2% under a comma-decimal
                // culture.
                Open(() => LastRun(10, 0, 600f));
                Play.Seconds(1.5f);
                Click("ResultClose");
                Assert.Equal("2%", Text("RankPopup(Clone)", "lb_levelBonus"));
            }
            finally
            {
                // The culture is restored in finally, so a failed check does not leave de-DE set
                // for later tests.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ExpThatFillsARankExactlyStaysInItAndTheTopRankKeepsItsSurplus()
        {
            // 1,250 = 500 + 750 exactly: the player stops at rank 2 holding 750 exp, not at rank 3
            // with 0.
            Open(() => LastRun(10, 0, 1250f));
            Play.Seconds(1.5f);
            Click("ResultClose");
            Assert.Equal(2, GameSave.GetInstance().PlayerRank);
            Assert.Equal(750, GameSave.GetInstance().PlayerExp);

            Open(() =>
            {
                // At rank 99 the 200 extra exp is added to 24,900 and kept, with no further rank.
                GameSave.GetInstance().SetPlayerRankData(99, 24900, null);
                LastRun(10, 0, 200f);
            });
            Play.Seconds(1.5f);
            Click("ResultClose");
            Assert.Equal(99, GameSave.GetInstance().PlayerRank);
            Assert.Equal(25100, GameSave.GetInstance().PlayerExp);
        }

        [Fact]
        public void EveryOwedBonusDayIsCountedFromItsWeekOrTheFallbackRows()
        {
            Open(() =>
            {
                // Play day 9 with 5 days already taken leaves 9 − 5 = 4 days owed.
                PlayerPrefs.SetInt("NumOfPlayDay", 9);
                GameSave.GetInstance().BonusGotCount = 5;
            });
            // Play day 9 is in week 2: week 2 has no rows of its own, so the list is the fallback (DBL_).
            Assert.Equal("UI_DailyBonus_Today", Sprite("Day3"));
            Assert.Equal("x200", Text("Day2", "lb_qty"));

            Click("DailyBonusClaim");
            // Day 6 of week 1 (DB_01_07: hamster hs08 and its extra DB_01_08, 5 coupons), then days 1-3 of week 2
            // (DBL_01 100 coins, DBL_02 200 coins, DBL_03 one PUPSEX).
            Assert.Equal(1, GameSave.GetInstance().GetHamsterLevel("hs08"));
            Assert.Equal(5, GameSave.GetInstance().Coupons);
            // Coins come to 3,000 + 100 + 200 = 3,300; the count reaches the play day, so nothing
            // is left to process.
            Assert.Equal(3300, GameSave.GetInstance().TotalCoins);
            Assert.Equal(1, GameSave.GetInstance().GetConsumableQty(ConsumablesType.PUPSEX, true));
            Assert.Equal(9, GameSave.GetInstance().BonusGotCount);
            Assert.False(GamePrepareManager.Instance.DailyBonusManager.IsNeedToProcessBonus());
        }

        [Fact]
        public void QueuedPopupWaitsUntilNoneIsShownAndClosingTheTopMakesTheNextTop()
        {
            Open(null);
            // Message popups come from the helper below; each callback report is recorded as the
            // popup id and its state.
            List<string> reports = new List<string>();
            PopupCallback report = (id, state, value) => reports.Add(id + " " + state);
            int first = Popups.PopImmediate(Message("first"), report);
            // Queued while another popup is shown, it is created but kept inactive.
            int queued = Popups.AddToQueue(Message("queued"), report);
            // A second immediate popup goes on top of first, which is reported Covered.
            int top = Popups.PopImmediate(Message("top"), report);
            Play.Seconds(1f);
            Assert.Equal(2, Popups.NumOfPopupInScene());
            Assert.Equal(1, Popups.NumOfPopupInQueue());
            Assert.False(Popups.GetPopupByID(queued).gameObject.activeSelf);
            Assert.Contains(first + " Covered", reports);

            reports.Clear();
            Popups.CloseTopPopup();
            Play.Seconds(1f);
            // Closing the top reports, in this order, its Closing, first becoming OnTop, then its
            // Disappear; the queued popup still waits because first is shown.
            Assert.Equal(new[] { top + " Closing", first + " OnTop", top + " Disappear" }, reports.ToArray());
            Assert.Equal(1, Popups.NumOfPopupInQueue());

            // With first closed too, no popup is shown, and the queued one activates and reports
            // OnTop.
            Popups.CloseTopPopup();
            Play.Seconds(1f);
            Assert.Equal(0, Popups.NumOfPopupInQueue());
            Assert.True(Popups.GetPopupByID(queued).gameObject.activeSelf);
            Assert.Contains(queued + " OnTop", reports);
        }

        /// <summary>
        /// Popup data for a plain message with the given text, in the form PopImmediate and
        /// AddToQueue take.
        /// </summary>
        private static Hashtable Message(string text)
        {
            Hashtable data = new Hashtable();
            data.Add(POPUP_KEY.TYPE, PopupType.Message);
            data.Add(POPUP_KEY.MSG, text);
            return data;
        }
    }
}
