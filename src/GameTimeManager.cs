using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Stamina hearts: up to MAX_HEART, one heart comes back every StaminaSlot.STAMINA_ADD_INTERVAL
/// seconds. Once a second the time to the next heart ("m:ss", empty when full) goes to the
/// delegates added.
/// </summary>
public static class GameTimeManager {

	public const int MAX_HEART = 5;

	private static GameDelegate.StringDelegate onStaminaTimer;
	private static Ticker ticker;

	public static void AddStaminaTimerDelegate(GameDelegate.StringDelegate callback) {
		onStaminaTimer += callback;
		if (ticker == null) {
			GameObject go = new GameObject("GameTimeManager");
			UnityEngine.Object.DontDestroyOnLoad(go);
			ticker = go.AddComponent<Ticker>();
		}
	}

	public static void RemoveStaminaTimerDelegate(GameDelegate.StringDelegate callback) {
		onStaminaTimer -= callback;
	}

	/// <summary>
	/// Refills hearts for the time passed and returns the countdown text.
	/// </summary>
	private static string UpdateStamina() {
		GameSave save = GameSave.GetInstance();
		if (save.Stamina >= MAX_HEART) {
			PlayerPrefs.DeleteKey("StaminaSince");
			return string.Empty;
		}
		DateTime now = DateTime.UtcNow;
		DateTime since = new DateTime(long.Parse(PlayerPrefs.GetString("StaminaSince", now.Ticks.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture), DateTimeKind.Utc);
		int gained = (int)((now - since).TotalSeconds / StaminaSlot.STAMINA_ADD_INTERVAL);
		if (gained > 0) {
			since = since.AddSeconds(gained * StaminaSlot.STAMINA_ADD_INTERVAL);
			save.SetStamina(Mathf.Min(MAX_HEART, save.Stamina + gained));
		}
		PlayerPrefs.SetString("StaminaSince", since.Ticks.ToString(CultureInfo.InvariantCulture));
		if (save.Stamina >= MAX_HEART) {
			return string.Empty;
		}
		TimeSpan left = since.AddSeconds(StaminaSlot.STAMINA_ADD_INTERVAL) - now;
		return string.Format("{0}:{1:00}", (int)left.TotalMinutes, left.Seconds);
	}

	private class Ticker : MonoBehaviour {
		private float nextTick;

		void Update() {
			if (Time.realtimeSinceStartup < nextTick) {
				return;
			}
			nextTick = Time.realtimeSinceStartup + 1f;
			string text = UpdateStamina();
			if (onStaminaTimer != null) {
				onStaminaTimer(text);
			}
		}
	}
}
