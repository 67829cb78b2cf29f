/*
 * Drives the in-game HUD. Left and right presses become action indices on OnUIButtonStateChange.
 * The controller runs the pause menu with its exit confirmation and a three-second resume
 * countdown. It shows timed item offers, time warnings, screen fades, and stage and end labels,
 * and passes coin, seed and timer values to their widgets. Pausing and resuming go through
 * InGameManager.PauseInGame. The item coroutine reads the useItem flag that the item button sets,
 * and the showWarning flag keeps the warning pulse alive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameUIController:MonoBehaviour
{
	/// <summary>
	/// Arguments are the action index (0 or 1) and whether the button is pressed.
	/// </summary>
	public event GameDelegate.IntBoolDelegate OnUIButtonStateChange;
	
	public GameObject uiCameraObject;

	public BackGroundController bgController;
	public Transform coinPoint;
	public PulsateNumber coinNum;
	public PulsateNumber seedNum;
	public TimeLifeBar hpTimerBar;
	public TimeLifeBar kataTimerBar;
	public ItemStateBoard itemStateBoard;

//	UI
	public UIProgressBar progressBar;
	public UIEventListener btnLeftEventListener;
	public UIEventListener btnRightEventListener;
	public UIEventListener btnItemEventListener;
	public UIEventListener btnPauseEventListener;

	//pause UI
	public UIEventListener btnContinueEventListener;
	public UIEventListener btnExitEventListener;
	public UIEventListener btnConfirmEventListener;
	public UIEventListener btnNoEventListener;

	public GameObject go_item;
	public UISprite sp_itemIcon;
	public UILabel itemLabel;
	public UILabel itemSubLabel;
	
	public tk2dSprite spFade;
	
	public Transform uiObjectHolder;
	
	public bool hpBarInFront=true;
	public bool switchingTimerBar = false;
	
	public bool showItem=false;
	/// <summary>
	/// Set by the item button and read and cleared by WaitToDeactivateItem.
	/// </summary>
	private bool useItem=false;
	
	/// <summary>
	/// When true, the left and right buttons report each other's action index.
	/// </summary>
	private bool switchControl=false;

	private GameDelegate.VoidDelegate fadeDelegate;

	private bool showConfirm;



	void OnEnable()
	{
		btnLeftEventListener.onPress += HandleLeftButtonOnPress;
		btnRightEventListener.onPress += HandleRightButtonOnPress;
		btnItemEventListener.onClick += HandleOnClickItemButton;
		btnPauseEventListener.onClick += HandleOnClickPauseButton;
		btnContinueEventListener.onPress += HandleOnPressContinueButton;
		btnExitEventListener.onPress += HandleOnPressExitButton;
		btnConfirmEventListener.onPress += HandleOnPressConfirmButton;
		btnNoEventListener.onPress += HandleOnPressNoButton;
	}
	
	void OnDisable()
	{
		btnLeftEventListener.onPress -= HandleLeftButtonOnPress;
		btnRightEventListener.onPress -= HandleRightButtonOnPress;
		btnItemEventListener.onClick -= HandleOnClickItemButton;
		btnPauseEventListener.onClick -= HandleOnClickPauseButton;
		btnContinueEventListener.onPress -= HandleOnPressContinueButton;
		btnExitEventListener.onPress -= HandleOnPressExitButton;
		btnConfirmEventListener.onPress -= HandleOnPressConfirmButton;
		btnNoEventListener.onPress -= HandleOnPressNoButton;
	}

	/// <summary>
	/// Flips the icons to match the current mapping: the icon whose action sits under the opposite
	/// button is flipped both ways.
	/// </summary>
	public void SetSwitchControl(bool state)
	{
		switchControl = state;
		if(switchControl)
		{
			jumpIcon.flip = UIBasicSprite.Flip.Nothing;
			slideIcon.flip = UIBasicSprite.Flip.Both;
		}
		else
		{
			slideIcon.flip = UIBasicSprite.Flip.Nothing;
			jumpIcon.flip = UIBasicSprite.Flip.Both;
		}
	}
	
	/// <summary>
	/// Sends 0 normally and 1 when switched. The right button does the opposite, so together they
	/// always cover both indices.
	/// </summary>
	private void HandleLeftButtonOnPress (GameObject go, bool state)
	{
		if (OnUIButtonStateChange != null)
		{
			if (switchControl)
			{
				OnUIButtonStateChange(1, state);
			}
			else
			{
				OnUIButtonStateChange(0, state);
			}
		}
	}

	private void HandleRightButtonOnPress (GameObject go, bool state)
	{
		if (OnUIButtonStateChange != null)
		{
			if (switchControl)
			{
				OnUIButtonStateChange(0, state);
			}
			else
			{
				OnUIButtonStateChange(1, state);
			}
		}
	}
 
	private void HandleOnClickItemButton(GameObject go)
	{
		useItem=true;
	}

	private void HandleOnClickPauseButton(GameObject go)
	{
		PauseInGame();

	}

	public void PauseInGame()
	{
		// Stopping by name cancels a resume countdown in progress, because CountDownToResume is
		// started by its name string.
		StopCoroutine("CountDownToResume");
		showConfirm = false;
		InGameManager.Instance.PauseInGame(true);
		lb_countDown.enabled = false;
		pausePanel.SetActive(true);
		pauseLabel.enabled = false;

		// Returns the menu to its first state: Continue and Exit are shown, Confirm and No are
		// hidden.
		btnContinueEventListener.gameObject.SetActive(true);
		btnExitEventListener.gameObject.SetActive(true);
		btnConfirmEventListener.gameObject.SetActive(false);
		btnNoEventListener.gameObject.SetActive(false);

	}

	private void HandleOnPressContinueButton (GameObject go, bool state)
	{
		if (state)
		{
		}
		else
		{
			// Acts on release, when state is false. A press alone does nothing.
			ResumeGame(true);
		}
	}

	public void ResumeGame(bool countDown = true)
	{
		pausePanel.SetActive(false);
		// Counts down only when asked and time is left. Otherwise the game unpauses at once.
		if(countDown && InGameManager.Instance.currentTimeLife > 0)
			StartCoroutine("CountDownToResume");
		else
			InGameManager.Instance.PauseInGame(false);
		
	}

	private IEnumerator CountDownToResume()
	{
		int time = 3;
		lb_countDown.enabled = true;
		lb_countDown.text = time.ToString();
		float t = 0;
		while(time > 0)
		{
			// RealTime.deltaTime ignores Time.timeScale, so the countdown advances while the game
			// is paused. Subtracting 1 keeps the leftover time, so the ticks do not drift. The
			// label shows 3, 2, 1 and is hidden at 0 rather than showing it.
			t += RealTime.deltaTime;
			if(t > 1)
			{
				time --;
				if(time != 0)
				{
					lb_countDown.text = time.ToString();
				}
				t -= 1;
			}
			yield return null;
		}
		lb_countDown.enabled = false;
		InGameManager.Instance.PauseInGame(false);
	}

	private void HandleOnPressExitButton (GameObject go, bool state)
	{
		if (state)
		{
		}
		else
		{
			// On release, swaps Continue and Exit for the Confirm and No pair and shows the
			// confirm text.
			pauseLabel.enabled = true;
			btnContinueEventListener.gameObject.SetActive(false);
			btnExitEventListener.gameObject.SetActive(false);
			btnConfirmEventListener.gameObject.SetActive(true);
			btnNoEventListener.gameObject.SetActive(true);
		}
	}

	private void HandleOnPressNoButton (GameObject go, bool state)
	{
		pauseLabel.enabled = false;
		btnContinueEventListener.gameObject.SetActive(true);
		btnExitEventListener.gameObject.SetActive(true);
		btnConfirmEventListener.gameObject.SetActive(false);
		btnNoEventListener.gameObject.SetActive(false);
	}
	private void HandleOnPressConfirmButton (GameObject go, bool state)
	{
		if (state)
		{
		}
		else
		{
			// The game is unpaused before EndGame is called.
			InGameManager.Instance.PauseInGame(false);
			InGameManager.Instance.EndGame(false,false);
		}
	}

	public void ChangeProgress(float progressVal)
	{
		progressBar.value = progressVal;
	}

	public void ShowTimeWarning(bool state)
	{
		// Acts only when the state changes, so repeated calls do not start more pulse coroutines.
		if(showWarning != state)
		{
			showWarning = state;
			warningLSprite.alpha = 0f;
			warningRSprite.alpha = 0f;
			if(showWarning)
			{
				StartCoroutine(IEnumeratorTimeWarning());
			}
		}
	}

	private IEnumerator IEnumeratorTimeWarning()
	{
		float alpha = 0;
		while(showWarning)
		{
			// PingPong on Time.time moves alpha from 0 to 1 and back every 2 seconds. Once
			// showWarning goes false, the loop exits and both sprites are cleared.
			alpha = Mathf.PingPong(Time.time, 1);
			warningLSprite.alpha = alpha;
			warningRSprite.alpha = alpha;
			yield return null;
		}
		warningLSprite.alpha = 0f;
		warningRSprite.alpha = 0f;
	}

	public void ShowInGameItem(ConsumablesType type,float delay,float time,GameDelegate.BoolDelegate callback)
	{
		// Only these two types set the icon. Any other type leaves the previous icon and labels in
		// place.
		if(type == ConsumablesType.DASHSTART)
		{
			sp_itemIcon.spriteName = "DASHSTART";
			itemLabel.enabled = false;
		}
		else if (type == ConsumablesType.RESURRECT)
		{
			sp_itemIcon.spriteName = "REVIVE";
			itemLabel.text = Localization.Get("COUPON_REVIVE");
			itemSubLabel.text = string.Format(Localization.Get("CURRENT_PU"), GameSave.GetInstance().Coupons);
			itemLabel.enabled = true;
			itemSubLabel.enabled = true;
		}

		StartCoroutine(WaitToDeactivateItem(delay, time,callback));
	}

	private IEnumerator WaitToDeactivateItem(float delay,float time,GameDelegate.BoolDelegate callback)
	{
		// The delay wait is skipped when it is zero. The item then stays visible for up to time
		// seconds.
		if(delay != 0)
			yield return new WaitForSeconds(delay);

		showItem=true;
		
		go_item.SetActive(true);
		float t=0;
		while (t < time)
		{
			t += Time.deltaTime;

			// A tap during the window calls callback(true) once and ends early. A timeout calls
			// callback(false). Both flags are then cleared for the next offer.
			if(useItem)
			{
				callback(true);
				break;
			}

			yield return null;
		}
		go_item.SetActive(false);
		if(!useItem)
		{
			callback(false);
		}
		useItem=false;
		showItem=false;
	}


	//time UI
	public UISprite[] timeDecors;
	public int decorSpace;
	
	
	public UISprite jumpIcon;
	public UISprite slideIcon;
	
	public TweenScale timeIconTweener;
	public TweenScale kataIconTweener;

	public void SwitchMode(bool kata)
	{
		timeIconTweener.enabled = !kata;
		// Both scales are reset to one, so a tween that was stopped does not leave its icon
		// mid-scale.
		timeIconTweener.cachedTransform.localScale = Vector3.one;
		kataIconTweener.enabled = kata;
		kataIconTweener.cachedTransform.localScale = Vector3.one;
		kataTimerBar.ActiveBarTween(kata);
	}

	public UISprite warningLSprite;
	public UISprite warningRSprite;
	private bool showWarning;
	
	public GameObject pausePanel;
	public UILabel pauseLabel;
	public UILabel lb_countDown;
	public UILabel lb_gameEnd;


	public UILabel lb_gameStage;
	public string[] endGameLableKeys;

	public int Seed
	{
		get
		{
			// Reads and writes TargetNum, the value the counter is heading to, not the number on
			// screen.
			return seedNum.TargetNum;
		}
		set
		{
			seedNum.TargetNum= value;
		}
	}

	public int Coin
	{
		get
		{
			return coinNum.TargetNum;
		}
		set
		{
			coinNum.TargetNum= value;
		}
	}
	
	public void AddCoin(int num)
	{
		coinNum.Add(num);
	}
	
	public void AddSeed(int num)
	{
		seedNum.Add(num);
	}

	public void SetHPTimer(string icon, float maxTimeVal, float currentVal, float exVal, float barScale)
	{
		hpTimerBar.lifeIcon.spriteName = icon;
		// The icon is sized to its sprite before the max time and the current time are applied.
		hpTimerBar.lifeIcon.MakePixelPerfect();
		hpTimerBar.SetMaxTime(maxTimeVal, barScale);
		hpTimerBar.UpdateTime(currentVal, exVal);
	}

	public void UpdateHPTimerBar(float timeVal, float exVal)
	{
		hpTimerBar.UpdateTime(timeVal,exVal);
	}

	public void SetKataTimer(float maxTimeVal, float currentVal, float exVal, float barScale)
	{
		kataTimerBar.SetMaxTime(maxTimeVal, barScale);
		kataTimerBar.UpdateTime(currentVal, exVal);
	}

	public void SetTimerDecors()
	{

	}

	public void UpdateKataTimerBar(float timeVal, float exVal)
	{
		kataTimerBar.UpdateTime(timeVal,exVal);
	}
	
	#region BG
	
	public void FadeIn(GameDelegate.VoidDelegate callback)
	{
		StopCoroutine("UpdateFade");
		// Starts from opaque black and fades to clear over 0.5 s. FadeOut runs the reverse.
		spFade.color = Color.black;
		StartCoroutine(UpdateFade(1,0,0.5f,callback));
	}
	
	public void FadeOut(GameDelegate.VoidDelegate callback)
	{
		StopCoroutine("UpdateFade");
		spFade.color = Color.clear;
		StartCoroutine(UpdateFade(0,1,0.5f,callback));
	}

	private IEnumerator UpdateFade(float startVal,float endVal,float time,GameDelegate.VoidDelegate fadeDelegate)
	{
		float t=0;
		// t reaches 1 after time seconds. Example: 0.5 s gives a rate of 2.
		float rate=1/time;
		
		while(t<1)
		{
			t+=Time.deltaTime*rate;
			// Multiplying black by the value scales alpha too, so 0 is fully clear and 1 is opaque
			// black. Lerp clamps any overshoot of t.
			spFade.color=Color.black*Mathf.Lerp(startVal,endVal,t);
			yield return null;
		}

		// The callback runs once, after the fade ends.
		fadeDelegate();
	}

	public void LoadBG(GameBackGroundData bgData)
	{
		bgController.SetBackgrounds(bgData);
	}

	public void LoadBGWithFade(GameBackGroundData bgData, GameDelegate.VoidDelegate callback)
	{
		bgController.SetBackgroundsWithFade(bgData, callback);
	}
	
	#endregion

	public void ShowGameEndLable()
	{
		lb_gameEnd.bitmapFont = Localization.GetFont();
		// The integer Random.Range excludes its upper bound, so any key from index 0 to Length-1
		// can be picked. The font is set first to match the current language.
		lb_gameEnd.text = Localization.Get(endGameLableKeys[UnityEngine.Random.Range(0, endGameLableKeys.Length)]);
		lb_gameEnd.enabled = true;
	}

	public void ShowStageLable(string stageName)
	{
		lb_gameStage.bitmapFont = Localization.GetFont();
		lb_gameStage.text = Localization.Get(stageName);
		lb_gameStage.color = new Color(1,1,1,0);
		lb_gameStage.enabled = true;
		// The label stays hidden for 1 s, fades in over 1 s, holds for 2 s, then fades out over 1
		// s, about 5 s in all.
		StartCoroutine(IEnumeratorShowStageLable(1, 1, 2));
	}

	private IEnumerator IEnumeratorShowStageLable(float delayTime,float fadeTime,float waitTime)
	{
		yield return new WaitForSeconds(delayTime);
		float t=0;
		float rate=1/fadeTime;
		Color labelColor = Color.white;
		while(t<1)
		{
			t += Time.deltaTime * rate;
			labelColor.a = Mathf.Lerp(0, 1, t);
			lb_gameStage.color = labelColor;
			yield return null;
		}

		yield return new WaitForSeconds(waitTime);


		t=0;
		rate=1/fadeTime;
		while(t<1)
		{
			t += Time.deltaTime * rate;
			labelColor.a = Mathf.Lerp(1, 0, t);
			lb_gameStage.color = labelColor;
			yield return null;
		}
	}

}
