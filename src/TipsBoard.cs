/*
 * Runs two tutorial flows on one board. ShowPlayTips shows a single start tip and runs the
 * caller's callback when its trigger is clicked. ShowMenuTips steps through tipsContainer: a
 * release on the step's trigger runs HandleOnClickNext, HandleTipAct performs the step's action,
 * and NextTip hides the step and, after an optional delay, prepares the next one. After the last
 * step the tutorial state is saved as END and the callback runs once. currentTutorialIdx,
 * nextTrigger and showTipsEnd are shared across these calls.
 */
using UnityEngine;
using System.Collections;

public class TipsBoard : MonoBehaviour {

    /// <summary>
    /// Callback for the end of the current tip flow. It is cleared right after it runs, so it fires
    /// at most once per Show call.
    /// </summary>
    public GameDelegate.VoidDelegate showTipsEnd;

    public TipsStep tipStartPlay;
    public TipsStep[] tipsContainer;

    [SerializeField]
    private string missionTipGOName;
    [SerializeField]
    private string powerUpTipGOName;
    [SerializeField]
    private UISprite missionTipDynamicLabel;
    [SerializeField]
    private UISprite powerUpTipDynamicLabel;

    /// <summary>
    /// Index into tipsContainer of the step on screen; it is reset to 0 when the menu flow starts
    /// and when it ends.
    /// </summary>
    public int currentTutorialIdx = 0;

    /// <summary>
    /// Trigger that HandleOnClickNext is currently attached to, kept so the handler can be moved
    /// between triggers.
    /// </summary>
    private UIEventTrigger nextTrigger;

    public void ShowPlayTips(GameDelegate.VoidDelegate callback) {
        // The handler is added on every call and removed only in HandleOnClickStart, when a
        // callback is pending.
        EventDelegate.Add(tipStartPlay.nextTrigger.onClick, HandleOnClickStart);

        showTipsEnd = callback;

        gameObject.SetActive(true);
        tipStartPlay.targetObject.SetActive(true);

        // Gives the start button's icon the sprite name that Localization returns for the START
        // button key.
        tipStartPlay.nextTrigger.gameObject.GetComponent<UILableButton>().icon.spriteName = Localization.Get(MenuButtonBorad.GetButtonSPName((int)MenuButtonBorad.ButtonID.START));
    }

    public void HandleOnClickStart() {
        AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);

        // After the callback has run and been cleared, further clicks only play the sound.
        if (showTipsEnd != null) {
            EventDelegate.Remove(tipStartPlay.nextTrigger.onClick, HandleOnClickStart);
            showTipsEnd();
            showTipsEnd = null;

            gameObject.SetActive(false);
        }
    }

    public void ShowMenuTips(GameDelegate.VoidDelegate callback)
    {

        // The tutorial is marked as being in the MENU stage before the first step is shown.
        GameSave.GetInstance().MenuTutorialProcess = GameSave.MenuTutorialState.MENU;

        showTipsEnd = callback;

        gameObject.SetActive(true);
        currentTutorialIdx = 0;
        // Requires tipsContainer to have at least one step.
        PrepareTips(tipsContainer[currentTutorialIdx]);

    }
    public void HandleOnClickNext()
    {
		// Only POWERUP and SK_BUY steps play the NEXT sound here.
		if (tipsContainer [currentTutorialIdx].act == TipAct.POWERUP) {
			AudioManager.PlayInGameSFX ((int)AudioManager.MenuSFXIdx.NEXT);
		} else if(tipsContainer[currentTutorialIdx].act == TipAct.SK_BUY){
			AudioManager.PlayInGameSFX ((int)AudioManager.MenuSFXIdx.NEXT);
		}
        Debug.Log("TipsBoard HandleOnClickNext");
        HandleTipAct(tipsContainer[currentTutorialIdx]);
    }

    private void PrepareTips(TipsStep step)
    {
        step.targetObject.SetActive(true);

        // Tip objects are matched by GameObject name against the serialized names, and a match
        // gets its localized button sprite.
        if (step.targetObject.name == missionTipGOName) {
            missionTipDynamicLabel.spriteName = Localization.Get(MenuButtonBorad.GetButtonSPName((int)MenuButtonBorad.ButtonID.MISSION));
        } else if (step.targetObject.name == powerUpTipGOName) {
            powerUpTipDynamicLabel.spriteName = Localization.Get(MenuButtonBorad.GetButtonSPName((int)MenuButtonBorad.ButtonID.POWERUP));
        }

        // The handler is rewired only when the trigger changes. If steps 0 and 1 share a trigger
        // it stays attached once; otherwise it is removed from the old trigger and added to the
        // new one.
        if (nextTrigger != step.nextTrigger) {
            if (nextTrigger != null)
                EventDelegate.Remove(nextTrigger.onRelease, HandleOnClickNext);

            EventDelegate.Add(step.nextTrigger.onRelease, HandleOnClickNext);
            nextTrigger = step.nextTrigger;
        }

        switch(step.act) {
            case TipAct.EXP: 
{
                // Copies rank and experience from the menu's exp bar into the tip's own ExpBar so
                // both show the same values.
                ExpBar expBar = GamePrepareManager.Instance.MenuUIController.board_ac.expBar;
                Debug.Log("UpdateBar " + expBar.rank + " " + expBar.currentExp + " " + expBar.maxExp);
                step.targetObject.GetComponent<ExpBar>().UpdateBar(expBar.rank, expBar.currentExp, expBar.maxExp);
}
                break;
            case TipAct.STAMINA:
                step.targetObject.GetComponent<StaminaSlot>().Setup();
                break;
        }
    }

    /// <summary>
    /// Advances the menu flow, or ends it after the last step; waitTime is in seconds.
    /// </summary>
    private void NextTip(float waitTime = 0)
    {
        Debug.Log("TipsBoard NextTip:" + currentTutorialIdx);
        // With 3 steps, index 0 or 1 advances to the next step, and index 2 ends the flow.
        if (currentTutorialIdx < tipsContainer.Length - 1)
        {
            tipsContainer[currentTutorialIdx].targetObject.SetActive(false);

            // The increment happens inside the callback, so during the wait currentTutorialIdx
            // still points at the step just hidden.
            StartCoroutine(WaitForNext(waitTime, () =>
            {
                currentTutorialIdx++;
                PrepareTips(tipsContainer[currentTutorialIdx]);
            }));
        }
        else {
            // Ending saves the END state, detaches the handler, resets the index and hides the
            // board before the callback runs.
            GameSave.GetInstance().MenuTutorialProcess = GameSave.MenuTutorialState.END;
            EventDelegate.Remove(nextTrigger.onRelease, HandleOnClickNext);
            currentTutorialIdx = 0;
            gameObject.SetActive(false);
            if (showTipsEnd != null)
            {
                showTipsEnd();
                showTipsEnd = null;

                gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// SIDEKICK, SK_SELECT and POWERUP open their UI and advance after 0.5 s. SK_BUY advances only
    /// when UpgradeSideKick calls back, and NONE or any other act advances at once.
    /// </summary>
    private void HandleTipAct(TipsStep step) {
        switch (step.act) {
            case TipAct.NONE:
                NextTip();
                break;
            case TipAct.SIDEKICK:
                GamePrepareManager.Instance.CharacterManager.ShowSideKickPopup();
                NextTip(0.5f);
                break;
            case TipAct.SK_SELECT:
                GamePrepareManager.Instance.CharacterManager.ShowSideKickUpgradePopup(0);
                NextTip(0.5f);
                break;
            case TipAct.SK_BUY:
                // When the upgrade reports back, sidekick index 0 is selected and saved, the menu
                // shows that sidekick's skin, and both sidekick popups close before the flow
                // advances.
                GamePrepareManager.Instance.CharacterManager.UpgradeSideKick("sk01", (boolVal) =>
                {
                    GameSave.GetInstance().SelectedSidekickIDX = 0;
                    GameSave.GetInstance().SaveSidekickData();
                    GamePrepareManager.Instance.MenuUIController.ChangeSidekick(GamePrepareManager.Instance.CharacterManager.GetSelectedSideKickStatsRow()._SKIN, true);
                    GamePrepareManager.Instance.CharacterManager.CloseUpgradePopup();
                    GamePrepareManager.Instance.CharacterManager.CloseSideKickPopup();
                    NextTip();
                });
                break;
            case TipAct.POWERUP:
                GamePrepareManager.Instance.MenuUIController.UpdateMenuBoards(MenuUIController.MenuState.Upgrade);
                NextTip(0.5f);
                break;
            default:
                NextTip();// next step
                break;
        }
    }

    /// <summary>
    /// With waitTime of 0 or less the callback runs before the first yield, so it runs inside the
    /// StartCoroutine call and NextTip() advances in the same frame.
    /// </summary>
    private IEnumerator WaitForNext(float waitTime, GameDelegate.VoidDelegate callback) {

        if (waitTime <= 0) {
            callback();
            yield break;
        }

        yield return new WaitForSeconds(waitTime);
        callback();
    }

    public enum TipAct {
        NONE,
        SIDEKICK,
        SK_SELECT,
        SK_BUY,
        POWERUP,
        EXP,
        STAMINA
    }

    /// <summary>
    /// Serialized per-step setup: the action a click performs, the object shown as the tip, and the
    /// trigger that moves on.
    /// </summary>
    [System.Serializable]
    public class TipsStep {
        public TipAct act; // click UI need to do
        public GameObject targetObject; // target to put popUp
        public UIEventTrigger nextTrigger;

    }
}
