// Tests of the Menu's missions and collections (MissionManager, MissionPopup, CollectionManager, CollectionPopup
// as host/MenuScene.cs builds them): one a job (M12, M13's menu half, M21), then the rules they rest on.
using System.Collections.Generic;
using GoogleFu;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test seeds the save in a setup step passed to MenuPlay.Open, works the mission and
    /// collection popups by clicks, and reads back coins, coupons and the save's mission and
    /// collection flags. Coin sums start from 3000.
    /// </summary>
    public class MissionCollectionTests
    {
        /// <summary>
        /// Saves the reward type as its int value, the form CurrentRewardType holds and the draw
        /// test compares against.
        /// </summary>
        private static void Mission(string id, MissionRewardType reward)
        {
            MenuPlay.TutorialsDone();
            GameSave.GetInstance().CurrentMissionId = id;
            GameSave.GetInstance().CurrentRewardType = (int)reward;
        }

        /// <summary>A run that ended with these people collected, as the run leaves it in the save.</summary>
        private static void RunCollected(params string[] people)
        {
            // The score is set before SaveInGameMultiple, and each id gets a count of 1 in
            // collectPeopleDict before SaveGameRecord writes the record. With no ids it still
            // leaves a scored run, whose result popup the tests close before they go on.
            GameResultStates result = GameStateManager.Instance.ResultStates;
            result.score = 10;
            GameStateManager.Instance.SaveInGameMultiple();
            foreach (string id in people) result.collectPeopleDict[id] = 1;
            GameStateManager.Instance.SaveGameRecord();
        }

        private static MissionManager Missions
        {
            get { return GamePrepareManager.Instance.MissionManager; }
        }

        [Fact]
        public void MissionPopupShowsTheMissionAndRenewsItForCoins()
        {
            MenuPlay.Open(() => Mission("RD_02", MissionRewardType.Coins));
            MenuPlay.Click("btn_mission");
            // RD_02 shows its text, a renew price of 200 and a reward of 400 in coins. An
            // unfinished mission has no claim button.
            Assert.Equal("Run 500 m in one run", MenuPlay.Text("lb_missionDesc"));
            Assert.Equal("200", MenuPlay.Text("MissionRenew", "lb_price"));
            Assert.Equal("400", MenuPlay.Text("lb_rewardVal"));
            Assert.Equal("UI_Coins", Play.Find<UISprite>("sp_currency").spriteName);
            Assert.Null(GameObject.Find("MissionClaim"));

            MenuPlay.Click("MissionRenew");
            // Renewing spends the price: 3000 - 200 = 2800.
            Assert.Equal(2800, GameSave.GetInstance().TotalCoins);
            Mission renewed = Missions.GetCurrentMission();
            // The new mission has another type and is saved as the current one. Its text is the
            // localized description formatted with its value.
            Assert.NotEqual(MissionType.RunDistance, renewed.type);
            Assert.Equal(renewed.missionid, GameSave.GetInstance().CurrentMissionId);
            Assert.Equal(string.Format(Localization.Get(renewed.desc), renewed.value), MenuPlay.Text("lb_missionDesc"));
            Assert.Equal("NEW MISSION!", MenuPlay.Text("lb_new"));
            // The renew happens inside the mission popup, which stays the only popup.
            Assert.Equal(1, GamePrepareManager.Instance.PopupController.NumOfPopupInScene());
        }

        [Fact]
        public void ACompletedMissionShowsOnlyClaimWhichPaysAndMovesToTheNextLevel()
        {
            MenuPlay.Open(() =>
            {
                Mission("JT_03", MissionRewardType.Coupons);
                GameSave.GetInstance().MissionComplete = true;
                RunCollected();
            });
            // Once the result popup is closed, the completed mission's popup comes up by itself,
            // with neither renew nor close.
            Play.Seconds(1.5f);
            MenuPlay.Click("ResultClose");
            Assert.Equal("COMPLETE!", MenuPlay.Text("lb_new"));
            Assert.Null(GameObject.Find("MissionRenew"));
            Assert.Null(GameObject.Find("MissionClose"));

            MenuPlay.Click("MissionClaim");
            // Claiming JT_03's coupon reward pays 2 coupons, leaves the JumpTime process at 4,
            // clears MissionComplete and deals a mission of another type.
            Assert.Equal(2, GameSave.GetInstance().Coupons);
            Assert.Equal(4, GameSave.GetInstance().GetMissionProcess(MissionType.JumpTime));
            Assert.False(GameSave.GetInstance().MissionComplete);
            Assert.NotEqual(MissionType.JumpTime, Missions.GetCurrentMission().type);
            Assert.Null(GameObject.Find("MissionClaim"));
            Assert.NotNull(GameObject.Find("MissionClose"));
        }

        [Fact]
        public void PeopleCollectedInARunCompleteACollectionWhoseRewardIsClaimed()
        {
            MenuPlay.Open(() =>
            {
                MenuPlay.TutorialsDone();
                RunCollected("PPL_01", "PPL_02", "PPL_03", "PPL_04");
            });
            Play.Seconds(1.5f);
            MenuPlay.Click("ResultClose");
            MenuPlay.Click("btn_collection");
            // Collection1 shows its people and a 500-coin reward. Collection2 shows PPL_04 in its
            // first slot, an unknown icon in the second and no third slot, so with PPL_05 missing
            // it has no claim.
            Assert.Equal("ppl01_icon", MenuPlay.Sprite("Collection1", "ppl1").spriteName);
            Assert.Equal("Chef", MenuPlay.Text("Collection1", "ppl3/lb_name"));
            Assert.Equal("500", MenuPlay.Text("Collection1", "lb_reward"));
            Assert.Equal("ppl04_icon", MenuPlay.Sprite("Collection2", "ppl1").spriteName);
            Assert.Equal("UI_People_Unknown", MenuPlay.Sprite("Collection2", "ppl2").spriteName);
            Assert.Equal("UI_Coupon", MenuPlay.Sprite("Collection2", "sp_currency").spriteName);
            Assert.False(GameObject.Find("Collection2").transform.Find("ppl3").gameObject.activeSelf);
            Assert.Null(GameObject.Find("CollectionClaim2"));

            MenuPlay.Click("CollectionClaim1");
            // Claiming Collection1 pays 3000 + 500 = 3500, sets COL_01's reward flag and replaces
            // the claim button with the got mark.
            Assert.Equal(3500, GameSave.GetInstance().TotalCoins);
            Assert.True(GameSave.GetInstance().GetCollectionRewardFlag("COL_01"));
            Assert.Null(GameObject.Find("CollectionClaim1"));
            Assert.True(MenuPlay.Sprite("Collection1", "sp_got").enabled);
        }

        // The rules the jobs rest on.

        [Fact]
        public void RenewingWithTooFewCoinsAsksForCoinsAndKeepsTheMission()
        {
            MenuPlay.Open(() =>
            {
                Mission("RD_05", MissionRewardType.Coins);
                // Spending 2600 of the 3000 leaves 400, too few for RD_05's renew.
                GameSave.UseCurrency(GameCurrency.COIN, 2600, null);
            });
            MenuPlay.Click("btn_mission");
            MenuPlay.Click("MissionRenew");
            Assert.Equal("Not enough coins.", MenuPlay.Text("ConfirmPopup(Clone)", "lb_msg"));
            Assert.Equal(400, GameSave.GetInstance().TotalCoins);
            Assert.Equal("RD_05", GameSave.GetInstance().CurrentMissionId);
            Assert.Equal("Run 1500 m in one run", MenuPlay.Text("lb_missionDesc"));
            // The not-enough message opens over the mission popup, so two popups are counted, and
            // the mission and its text are unchanged.
            Assert.Equal(2, GamePrepareManager.Instance.PopupController.NumOfPopupInScene());
        }

        [Fact]
        public void TheRewardTypeIsDrawnWithTheTablesRatesAndSaved()
        {
            MenuPlay.Open(MenuPlay.TutorialsDone);
            MissionStatsRow row = Missions.missionStats.GetRow("DO_04");
            // Expected coupons are 2000 × 0.3 = 600. The range 520 to 680 is 600 ± 80, about four
            // standard deviations, since sqrt(2000 × 0.3 × 0.7) ≈ 20.5.
            int coupons = 0;
            for (int i = 0; i < 2000; i++)
            {
                // Every draw must be saved as the current reward type and must carry its type's
                // value: 2 coupons or 800 coins.
                MissionReward reward = Missions.GetMissionReward(row, true);
                Assert.Equal((int)reward.type, GameSave.GetInstance().CurrentRewardType);
                if (reward.type == MissionRewardType.Coupons)
                {
                    coupons++;
                    Assert.Equal(2, reward.value);
                }
                else
                {
                    Assert.Equal(MissionRewardType.Coins, reward.type);
                    Assert.Equal(800, reward.value);
                }
            }
            // MRID_04: coins at rate 70, coupons at 30.
            Assert.InRange(coupons, 520, 680);
        }

        [Fact]
        public void ACollectionRewardIsPaidOnceOnly()
        {
            MenuPlay.Open(() =>
            {
                MenuPlay.TutorialsDone();
                // Both people of Collection2 are flagged straight in the save, with no run.
                foreach (string id in new[] { "PPL_04", "PPL_05" }) GameSave.GetInstance().SetPeopleCollectFlag(id);
            });
            MenuPlay.Click("btn_collection");
            MenuPlay.Click("CollectionClaim2");
            Assert.Equal(5, GameSave.GetInstance().Coupons);

            // The Menu is loaded again, so the popup is rebuilt from the save.
            Application.LoadLevel("Menu");
            Play.Seconds(1f);
            MenuPlay.Click("btn_collection");
            Assert.Null(GameObject.Find("CollectionClaim2"));
            Assert.True(MenuPlay.Sprite("Collection2", "sp_got").enabled);
            List<bool> results = new List<bool>();
            CollectionManager collections = GamePrepareManager.Instance.CollectionManager;
            // Asking for the reward directly reports false through the callback and pays nothing:
            // still 5 coupons.
            collections.GetCollectionReward(collections.GetCollectionStatsRow(2), results.Add);
            Assert.Equal(new[] { false }, results.ToArray());
            Assert.Equal(5, GameSave.GetInstance().Coupons);
        }
    }
}
