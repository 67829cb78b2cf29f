// Tests of the run (StartLevel scene, jobs G1-G4, G10-G13, G21): a run prepared as the menu does it, driven by
// frames and by presses on the in-game buttons as the host delivers them.
using UnityEngine;
using Xunit;
using static Game.Tests.Run;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts a run with Run.Start, moves the hamster with Place, presses on-screen
    /// buttons by name with Touch and advances time with Play.Seconds. It then checks the state,
    /// the clip, the position and the life left. The fixed x positions are those the comments give
    /// for the level's obstacles, platform and pit.
    /// </summary>
    public class RunTests
    {
        [Fact]
        public void TheHamsterRunsTheStreamedLevelJumpsSlidesAndLandsOnPlatformsOnlyFromAbove()
        {
            InGameManager game = Run.Start();
            Player player = game.currentPlayer;
            // One second in, the hamster runs on the ground at y 2, between x 9 and 13, with about
            // 29 of life left.
            Play.Seconds(1f);
            Assert.Equal(GameGlobal.PlayerState.RUN, player.CurrentState);
            Assert.Equal("Running", Animation(player));
            Assert.Equal(2f, player.transform.position.y, 2);
            Assert.InRange(player.transform.position.x, 9f, 13f);
            TileSpawnController tiles = game.stageManager.normalTileSpawner;
            Assert.Equal(60, tiles.currentDis);
            Assert.Equal("Sunny Garden", Play.Find<UILabel>("Stage").text);
            Assert.InRange(game.currentTimeLife, 28.9f, 29.1f);
            Assert.InRange(Play.Find<UISprite>("Value").fillAmount, 0.95f, 0.98f);

            // Jump, a second jump in the air, then the landing clip and back to running. The saved control
            // switch (on for a new player) puts the jump on the right button.
            Assert.True(game.CurrentGameStates.switchControl);
            string jump = "btn_right", slide = "btn_left";
            // Press and release are separate touches, so the state is checked between them.
            Touch("press", jump);
            Assert.Equal(GameGlobal.PlayerState.JUMP, player.CurrentState);
            Assert.Equal("Jump_1", Animation(player));
            Touch("release", jump);
            Play.Seconds(0.2f);
            float firstHeight = player.transform.position.y;
            // 0.2 s after the first jump the hamster is above 3.5, and the second jump takes it
            // more than 1.5 above that.
            Assert.True(firstHeight > 3.5f);
            Touch("press", jump);
            Assert.Equal("Jump_2b", Animation(player));
            Touch("release", jump);
            Play.Seconds(0.3f);
            Assert.True(player.transform.position.y > firstHeight + 1.5f);
            string landing = null;
            // Up to 60 steps of 0.02 s, 1.2 s in all, until it runs again. The clip seen in
            // LANDING is kept.
            for (int i = 0; i < 60 && player.CurrentState != GameGlobal.PlayerState.RUN; i++)
            {
                Play.Seconds(0.02f);
                if (player.CurrentState == GameGlobal.PlayerState.LANDING) landing = Animation(player);
            }
            Assert.Equal("Jump_4", landing);
            Assert.Equal(GameGlobal.PlayerState.RUN, player.CurrentState);
            Assert.Equal("Running", Animation(player));
            Assert.Equal(2f, player.transform.position.y, 2);

            // Slide while the right button is held: the standing collider is off.
            Touch("press", slide);
            Assert.Equal(GameGlobal.PlayerState.SLIDE, player.CurrentState);
            Assert.Equal("Slide", Animation(player));
            Assert.False(player.standCollider.enabled);
            // Release returns the hamster to RUN in the same step, with no time advanced.
            Touch("release", slide);
            Assert.Equal(GameGlobal.PlayerState.RUN, player.CurrentState);
            Assert.True(player.standCollider.enabled);

            // The one-way platform at x 60-66 (top at y 4): a jump from below passes through it...
            Place(player, 60.5f, 2f);
            Play.Seconds(0.02f);
            Touch("press", jump);
            Touch("release", jump);
            float highest = 0f;
            // 40 steps of 0.02 s track the highest point, which is above the top at 4. Yet the
            // hamster ends back at y 2, not on the platform.
            for (int i = 0; i < 40; i++)
            {
                Play.Seconds(0.02f);
                highest = Mathf.Max(highest, player.transform.position.y);
            }
            Assert.True(highest > 4f);
            Assert.Equal(2f, player.transform.position.y, 2);
            // ...while a fall from above lands on it.
            Place(player, 60f, 7f);
            // Falling starts the drop from y 7. 0.4 s later the hamster stands on the top at y 4
            // and runs.
            player.Falling();
            Play.Seconds(0.4f);
            Assert.Equal(4f, player.transform.position.y, 2);
            Assert.Equal(GameGlobal.PlayerState.RUN, player.CurrentState);
            Assert.InRange(tiles.currentDis, 84, 92);
            Assert.InRange(Play.Find<UISprite>("Fill").fillAmount, 0.2f, 0.3f);

            // Under 5 s of life the warning blinks.
            game.currentTimeLife = 4f;
            // Half a second after life is set to 4, the left warning sprite is visible.
            Play.Seconds(0.5f);
            Assert.True(Play.Find<UISprite>("WarningL").alpha > 0f);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void AnObstacleCostsLifeAndKnocksTheHamsterBackThenItIsInvincibleForAWhile()
        {
            InGameManager game = Run.Start();
            Player player = game.currentPlayer;
            int damage = game.CurrentGameStates.obsDamage;
            Assert.Equal(5, damage);

            // The rock at x 40.
            Place(player, 36f, 2f);
            // From x 36 the rock at 40 is close. Life is read just before the hit, so the loss is
            // the damage plus at most 0.2 of drain.
            Play.Seconds(0.26f);
            float life = game.currentTimeLife;
            while (player.CurrentState != GameGlobal.PlayerState.HIT) Play.Seconds(0.02f);
            Assert.InRange(life - game.currentTimeLife, damage, damage + 0.2f);
            Assert.Equal("Hit_1", Animation(player));
            float hitX = player.transform.position.x;
            Play.Seconds(0.1f);
            // 0.1 s after the hit the hamster is behind the point where it was hit, because it was
            // knocked back.
            Assert.True(player.transform.position.x < hitX);
            Play.Seconds(0.5f);
            Assert.Equal(GameGlobal.PlayerState.RUN, player.CurrentState);

            // Still blinking: the bar at x 80 costs nothing.
            Assert.Equal("Invincible", player.skeletonAnimation.state.GetCurrent(1).ToString());
            Place(player, 78f, 2f);
            // Over the 0.5 s past the bar only time drains, about 0.5, because the invincibility
            // holds.
            life = game.currentTimeLife;
            Play.Seconds(0.5f);
            Assert.InRange(life - game.currentTimeLife, 0.4f, 0.6f);

            // Once the blink is over, the crate at x 104 (it drops when the player passes x 96) hits.
            Play.Seconds(1f);
            // Track 1 of the skeleton holds the invincible blink. Null means the blink has ended.
            Assert.Null(player.skeletonAnimation.state.GetCurrent(1));
            Place(player, 94f, 2f);
            life = game.currentTimeLife;
            // Up to 60 steps, 1.2 s, to reach the crate from x 94. The loss is 5 plus 0.8 to 1 of
            // drain on the way.
            for (int i = 0; i < 60 && player.CurrentState != GameGlobal.PlayerState.HIT; i++) Play.Seconds(0.02f);
            Assert.Equal(GameGlobal.PlayerState.HIT, player.CurrentState);
            Assert.InRange(life - game.currentTimeLife, damage + 0.8f, damage + 1f);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void APitEndsTheRunAtOnceAndTheMenuGetsTheResult()
        {
            InGameManager game = Run.Start();
            Player player = game.currentPlayer;
            // Three seconds of running gathers coins and score. Both must be above zero, so the
            // match in the result is not just two zeros.
            Play.Seconds(3f);
            int coins = game.currentCoin;
            int score = (int)game.currentScore;
            Assert.True(coins > 0 && score > 0);

            // The first pit of the second level: x 480 + 20.
            Place(player, 498f, 2f);
            // Up to 100 steps of 0.02 s, 2 s in all, for the pit to end the run and load the Menu.
            for (int i = 0; i < 100 && Application.loadedLevelName == "StartLevel"; i++) Play.Seconds(0.02f);
            Assert.Equal("Menu", Application.loadedLevelName);
            GameResultStates result = GameStateManager.Instance.ResultStates;
            Assert.True(result.resultSaved);
            // The result keeps the run's coins and score and records a distance of 500 to 504 and
            // stateReach 1.
            Assert.Equal(coins, result.coin);
            Assert.Equal(score, result.score);
            Assert.InRange(result.runDistance, 500f, 504f);
            Assert.Equal(1, result.stateReach);

            // The Menu shows it in its result popup.
            Play.Seconds(2.5f);
            // 2.5 s after the Menu loads, its result popup is in the scene.
            GameObject popup = GameObject.Find("ResultPopup(Clone)");
            Assert.NotNull(popup);
            System.Collections.Generic.Dictionary<string, string> texts = new System.Collections.Generic.Dictionary<string, string>();
            // Labels are keyed by object name, so a later label of the same name replaces an
            // earlier one. The values are compared in N0 format, with thousands separators.
            foreach (UILabel label in popup.GetComponentsInChildren<UILabel>()) texts[label.name] = label.text;
            Assert.Equal(score.ToString("N0"), texts["lb_score"]);
            Assert.Equal(coins.ToString("N0"), texts["lb_coin"]);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void WhenTimeIsOverARevivePromptIsOfferedOnceForACoupon()
        {
            InGameManager game = Run.Start(1);
            Player player = game.currentPlayer;
            GameObject prompt = game.uiController.go_item;
            Play.Seconds(1f);

            game.currentTimeLife = 0.5f;
            // 0.6 s after life is set to 0.5, time is out: EXPIRE with its fail clip, and the
            // prompt a second later.
            Play.Seconds(0.6f);
            Assert.Equal(GameGlobal.PlayerState.EXPIRE, player.CurrentState);
            Assert.Equal("Fail_1", Animation(player));
            Play.Seconds(1f);
            Assert.True(prompt.activeSelf);
            Assert.Equal("Revive with a coupon?", game.uiController.itemLabel.text);
            Assert.Equal("Owned: 1", game.uiController.itemSubLabel.text);
            Touch("click", "btn_item");
            Play.Seconds(0.1f);
            Assert.False(prompt.activeSelf);
            Assert.Equal(GameGlobal.PlayerState.REVIVE, player.CurrentState);
            Assert.Equal("Revive", Animation(player));
            // The revive refills life to maxTimeLife, and after 1.2 s the hamster runs again.
            Assert.Equal(game.CurrentGameStates.maxTimeLife, game.currentTimeLife);
            Play.Seconds(1.2f);
            Assert.Equal(GameGlobal.PlayerState.RUN, player.CurrentState);
            Assert.Equal("Running", Animation(player));

            // The second time over: no prompt, the end label, and the Menu 3 s later; the coupon is spent.
            game.currentTimeLife = 0.5f;
            // 1.7 s covers the expiry and the time the prompt took before, yet it stays hidden
            // because the revive was used.
            Play.Seconds(1.7f);
            Assert.False(prompt.activeSelf);
            Assert.Contains(game.uiController.lb_gameEnd.text, new[] { "TIME UP!", "NICE RUN!", "WELL DONE!" });
            Assert.True(game.uiController.lb_gameEnd.enabled);
            Play.Seconds(2.5f);
            Assert.Equal("StartLevel", Application.loadedLevelName);
            Play.Seconds(0.5f);
            Assert.Equal("Menu", Application.loadedLevelName);
            // The one coupon, shown as owned in the prompt, is spent by the revive.
            Assert.Equal(0, GameSave.GetInstance().Coupons);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void ARevivesCouponIsTakenOnceThoughBothCollidersEnterThePit()
        {
            InGameManager game = Run.Start(2);
            Player player = game.currentPlayer;
            Play.Seconds(1f);
            game.currentTimeLife = 0.5f;
            // 1.6 s after life is set to 0.5 covers the expiry and the prompt's appearance, so the
            // click lands on it.
            Play.Seconds(1.6f);
            Touch("click", "btn_item");
            // Out of the revive and its invincibility, which keeps the hamster over pits.
            Play.Seconds(1.3f + player.invincibleTime);

            // The pit position of the pit test.
            Place(player, 498f, 2f);
            for (int i = 0; i < 100 && Application.loadedLevelName == "StartLevel"; i++) Play.Seconds(0.02f);
            Assert.Equal("Menu", Application.loadedLevelName);
            // Only the revive's coupon is gone. The pit takes no second one.
            Assert.Equal(1, GameSave.GetInstance().Coupons);
        }

        [Fact]
        public void PauseStopsTheRunContinueCountsDownAndExitAsksFirst()
        {
            InGameManager game = Run.Start();
            Player player = game.currentPlayer;
            Play.Seconds(1f);

            Touch("click", "btn_pause");
            Assert.Equal(0f, Time.timeScale);
            GameObject panel = game.uiController.pausePanel;
            Assert.True(panel.activeSelf);
            float x = player.transform.position.x;
            float life = game.currentTimeLife;
            // With timeScale at 0, a second of play moves nothing: same x, same life.
            Play.Seconds(1f);
            Assert.Equal(x, player.transform.position.x);
            Assert.Equal(life, game.currentTimeLife);

            // Continue on release: a 3-2-1 countdown in real time, then the run goes on.
            Touch("click", "btn_continue");
            Assert.False(panel.activeSelf);
            // The countdown runs while timeScale is still 0, so it counts real time. It shows 3,
            // then 2 a second later, and is gone, with timeScale back at 1, two seconds after
            // that.
            Play.Seconds(0.1f);
            UILabel countDown = game.uiController.lb_countDown;
            Assert.True(countDown.enabled);
            Assert.Equal("3", countDown.text);
            Play.Seconds(1f);
            Assert.Equal("2", countDown.text);
            Assert.Equal(0f, Time.timeScale);
            Play.Seconds(2f);
            Assert.False(countDown.enabled);
            Assert.Equal(1f, Time.timeScale);
            Play.Seconds(0.5f);
            // In 0.5 s of running the hamster covers more than 4.
            Assert.True(player.transform.position.x > x + 4f);

            // Escape pauses too; Exit shows the confirm pair, No goes back, Confirm leaves for the Menu.
            Input.PressKey(KeyCode.Escape);
            // One frame lets the key be read.
            Play.Seconds(0.02f);
            Assert.True(panel.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Touch("click", "btn_exit");
            // Exit swaps continue for the confirm button and shows the leave question. No swaps
            // them back.
            Assert.Null(GameObject.Find("btn_continue"));
            Assert.NotNull(GameObject.Find("btn_confirm"));
            Assert.True(game.uiController.pauseLabel.enabled);
            Assert.Equal("Leave the game now?", game.uiController.pauseLabel.text);
            Touch("click", "btn_no");
            Assert.NotNull(GameObject.Find("btn_continue"));
            Assert.Null(GameObject.Find("btn_confirm"));
            Touch("click", "btn_exit");
            Touch("click", "btn_confirm");
            // Confirm leaves after a frame, sets timeScale back to 1 and saves the result, as a
            // pit ending does.
            Play.Seconds(0.02f);
            Assert.Equal("Menu", Application.loadedLevelName);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(GameStateManager.Instance.ResultStates.resultSaved);
            Assert.Empty(Debug.exceptions);
        }
    }
}
