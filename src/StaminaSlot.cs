/*
 * Shows stamina as hearts plus a label, redrawn whenever the saved stamina changes. One heart is
 * lit per point up to MAX_HEART. Stamina above that shows as +N in the label, which otherwise
 * shows the stamina timer text. Listeners are attached on enable and detached on disable.
 */
using UnityEngine;

public class StaminaSlot : MonoBehaviour {
	public UISprite[] heartSpriteList;
	public UILabel lb_ex;
	public UIButton btn_add;

	public int currentHeart;

	public static int STAMINA_ADD_INTERVAL = 300;

	private void OnEnable()
	{
		if (btn_add != null) {
			EventDelegate.Add(btn_add.onClick, OnClickAdd);
		}

		GameSave.GetInstance().OnStaminaValueChange += HandleOnStaminaValueChange;
		GameTimeManager.AddStaminaTimerDelegate(HandleOnStaminaTimerChange);
	}

	private void OnDisable()
	{
		if (btn_add != null) {
			EventDelegate.Remove(btn_add.onClick, OnClickAdd);
		}

		GameSave.GetInstance().OnStaminaValueChange -= HandleOnStaminaValueChange;
		GameTimeManager.RemoveStaminaTimerDelegate(HandleOnStaminaTimerChange);
	}

	private void HandleOnStaminaValueChange(int stamina)
	{
		SetupHearts();
	}

	private void HandleOnStaminaTimerChange(string timerText)
	{
		lb_ex.text = timerText;

		// Extra stamina replaces the timer text; e.g. stamina 7 with a maximum of 5 shows +2.
		if (currentHeart > GameTimeManager.MAX_HEART) {
			lb_ex.text = "+" + (currentHeart - GameTimeManager.MAX_HEART);
		}
	}

	public void Setup()
	{
		SetupHearts ();
	}

	private void SetupHearts()
	{
		lb_ex.text = string.Empty;

		currentHeart = GameSave.GetInstance().Stamina;

		for (int i=0; i<GameTimeManager.MAX_HEART; i++) {
			// Example: with stamina 3, hearts 0 to 2 are lit and the rest are hidden.
			heartSpriteList [i].enabled = currentHeart > i;
		}

		if (currentHeart > GameTimeManager.MAX_HEART) {
			lb_ex.text = "+"+(currentHeart - GameTimeManager.MAX_HEART);
		}
	}

	private void OnClickAdd()
	{
	}
}
