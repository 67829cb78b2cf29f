/*
 * Runs the menu's main button row: a play button, a mission button and a third button that reads
 * "power up" or "back" depending on the mode. Each press becomes an OnClickButton event with a
 * ButtonID, and the meaning of the third button depends on powerUpMode. ChangeMode plays a
 * coroutine that shrinks the icons to zero height, swaps their sprites for the new mode and grows
 * them back. The `changing` flag blocks both a second mode change and the play and third-button
 * presses while that animation runs. A static instance, set in Awake, lets other code read the
 * sprite-name table.
 */
using System;
using UnityEngine;

public class MenuButtonBorad : UIBoard
{
    /// <summary>
    /// These values are also indexes into buttonSPName. POWERUP is 5, so the array needs at least
    /// six entries.
    /// </summary>
    public enum ButtonID
    {
        START = 0,
        MISSION = 1,
        FREEGEM = 2,
        NEXT = 3,
        BACK = 4,
        POWERUP = 5,
    }

    public event GameDelegate.IntDelegate OnClickButton;
    [SerializeField]
    private String[] buttonSPName;

    [SerializeField]
    private String backBtnSpName;

    [SerializeField]
    private String powerupBtnSpName;

	[SerializeField]
	private UILableButton btn_play;

	[SerializeField]
	private UILableButton btn_mission;
	
	[SerializeField]
	private UILableButton btn_powerUp;
	
	[SerializeField]
	private TweenScale btnStartTweener;
	
	[SerializeField]
	private UISprite sp_playBtnBG;
	
	[SerializeField]
	private string playBtnBGName;
	
	[SerializeField]
	private string nextBtnBGName;
	
	/// <summary>
	/// When true, the third button shows the BACK sprite and raises BACK. When false, it shows the
	/// POWERUP sprite and raises NEXT.
	/// </summary>
	private bool powerUpMode = false;
	
	/// <summary>
	/// True for the whole icon animation and cleared just before its callback runs.
	/// </summary>
	private bool changing = false;
	
	/// <summary>
	/// Holds the board set by Awake; if several boards wake, the last one wins.
	/// </summary>
	private static MenuButtonBorad _inst;
	
    public static MenuButtonBorad Instance
    {
        get { return _inst; }
    }

	void OnEnable ()
	{
		btn_play.GetComponent<UIEventListener>().onPress			+= HandleOnPressNext;
		btn_mission.GetComponent<UIEventListener>().onPress			+= HandleOnPressMission;
		btn_powerUp.GetComponent<UIEventListener>().onPress 		+= HandleOnPressBack;
	}
	
	void OnDisable ()
	{
		btn_play.GetComponent<UIEventListener>().onPress			-= HandleOnPressNext;
		btn_mission.GetComponent<UIEventListener>().onPress			-= HandleOnPressMission;
		btn_powerUp.GetComponent<UIEventListener>().onPress 		-= HandleOnPressBack;
	}
	void Awake () 
	{
		_inst = this;
	}
	
	public void StartTweenBtn()
	{
		btnStartTweener.enabled = true;
	}
	
	/// <summary>
	/// The mode is stored before the coroutine starts, so the sprite swap halfway through reads the
	/// new value. A call made during an animation is dropped entirely, including its mode.
	/// </summary>
	public void ChangeMode(bool play)
	{
		if(changing == true)
			return;
		powerUpMode = play;
		
		StartCoroutine(IEnumeratorChangeMode(0.2F, ()=>{}));
		
	}
	
	/// <summary>
	/// With time 0.2 the rate is 5, so at 60 frames per second t grows by about 0.083 each frame
	/// and each half takes about 12 frames. Mathf.Lerp clamps t at 1, and the int cast truncates
	/// heights toward zero.
	/// </summary>
	System.Collections.IEnumerator IEnumeratorChangeMode(float time,GameDelegate.VoidDelegate callback)
	{
		changing = true;
		float t = 0F;
		float rate = 1F / time;
		var play_from = btn_play.icon.height;
		var powerUp_from = btn_powerUp.icon.height;
		var mission_from = btn_mission.icon.height;
		while (t < 1F)
		{
			t += Time.deltaTime * rate;
			btn_play.icon.height = (int)Mathf.Lerp(play_from,0F,t);
			btn_powerUp.icon.height = (int)Mathf.Lerp(powerUp_from,0F,t);
			btn_mission.icon.height = (int)Mathf.Lerp(mission_from,0F,t);
			yield return null;
		}
		// Sprites are swapped while the icons are shrunk, so the change is hidden between the two
		// halves.
		if(powerUpMode)
		{
			btn_play.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.START]);
			btn_powerUp.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.BACK]);
			btn_mission.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.MISSION]);
		}
		else
		{
			btn_play.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.START]);
			btn_powerUp.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.POWERUP]);
			btn_mission.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.MISSION]);
		}
		btn_play.icon.height = 0;
		btn_powerUp.icon.height = 0;
		btn_mission.icon.height = 0;
		
		// The second half grows each icon back to the height it had when the coroutine began.
		t = 0F;
		while (t < 1F)
		{
			t += Time.deltaTime * rate;
			btn_play.icon.height = (int)Mathf.Lerp(0F,play_from,t);
			btn_powerUp.icon.height = (int)Mathf.Lerp(0F,powerUp_from,t);
			btn_mission.icon.height = (int)Mathf.Lerp(0F,mission_from,t);
			yield return null;
		}
		
		// Cleared before the callback runs, so a callback that calls ChangeMode is not blocked.
		changing = false;
		callback();
	}
	
    /// <summary>
    /// Reapplies the sprite names for the current mode. The names pass through Localization.Get, so
    /// the sprites themselves can differ by language.
    /// </summary>
    private void OnLocalize()
    {
        if (powerUpMode)
        {
            btn_play.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.START]);
            btn_powerUp.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.BACK]);
            btn_mission.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.MISSION]);
        }
        else
        {
            btn_play.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.START]);
            btn_powerUp.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.POWERUP]);
            btn_mission.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.MISSION]);
        }
    }

	/// <summary>
	/// Ignores presses, including their sound, while the icons are animating.
	/// </summary>
	private void HandleOnPressNext(GameObject go,bool state)
	{
		if(changing == true)
			return;
        if (state)
        {
            AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
        }
        else
        {
            if (OnClickButton != null)
                OnClickButton((int)ButtonID.START);
        }
	}
	
	private void HandleOnPressMission(GameObject go,bool state)
	{ 
        if (state)
        {
            AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
        }
        else
        {
            if (OnClickButton != null)
                OnClickButton((int)ButtonID.MISSION);
        }
	}
	
	/// <summary>
	/// One button with two roles: in power-up mode it plays the BACK sound and raises BACK,
	/// otherwise it plays NEXT and raises NEXT.
	/// </summary>
	private void HandleOnPressBack(GameObject go,bool state)
	{
		if(changing == true)
			return;
        if (state)
        {
            if (powerUpMode)
                AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.BACK);
            else
                AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);

        }
        else
        {
            if (powerUpMode)
            {
                if (OnClickButton != null)
                    OnClickButton((int)ButtonID.BACK);
            }
            else
            {
                if (OnClickButton != null)
                    OnClickButton((int)ButtonID.NEXT);
            }
        }
	}

    /// <summary>
    /// Reads from the last board that ran Awake. The ID must be within the array set in the
    /// inspector.
    /// </summary>
    public static string GetButtonSPName(int buttonID)
    {
        return _inst.buttonSPName[buttonID];
    }
}
