using UnityEngine;
using System;
using System.Collections;
using GoogleFu;

namespace GamePopup
{
	/// <summary>
	/// The week's daily bonuses: DAILYBONUSD_ATA holds the week's rows (a row with _EXTRA is followed
	/// by its extra row, shown as "+" on the same day), BONUS_GOT the bonuses got so far and
	/// BONUS_GIVE the play days. Days already got show a check; days owed show as today's. Claim
	/// reports EventTrigged with 1, and the owed days then show as got.
	/// </summary>
	public class DailyBonusPopup : BasicPopup
	{
		public UISprite[] sp_days;
		public UILabel[] lb_days;
		public UISprite[] sp_icons;
		public UILabel[] lb_qtys;
		public UISprite[] sp_gots;
		public UIButton btn_claim;

		public string daySpName;
		public string todaySpName;

		private DailyBonusStatsRow[] rows;
		private int bonusGot;
		private int bonusGive;

		public override PopupType GetPopupType()
		{
			return PopupType.DailyBonus;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			EventDelegate.Add(btn_claim.onClick, HandleOnClickClaim);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			EventDelegate.Remove(btn_claim.onClick, HandleOnClickClaim);
		}

		public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData(pId, pPopupData, pController, pCallback);

			rows = pPopupData[POPUP_KEY.DAILYBONUSD_ATA] as DailyBonusStatsRow[];
			bonusGot = (int)pPopupData[POPUP_KEY.BONUS_GOT];
			bonusGive = (int)pPopupData[POPUP_KEY.BONUS_GIVE];
			UpdateDays();
		}

		/// <summary>
		/// Play days count from 0 (the first day, which owes no bonus) and a week holds
		/// DailyBonusManager.BonusWeekLength of them, so day n of the list is play day weekStart + n - 1.
		/// Play days up to BONUS_GOT are got, the ones after it up to BONUS_GIVE are owed.
		/// </summary>
		private void UpdateDays()
		{
			int weekStart = bonusGive / DailyBonusManager.BonusWeekLength * DailyBonusManager.BonusWeekLength;
			int day = 0;
			for (int i = 0; i < sp_days.Length; i++)
			{
				if (i >= rows.Length)
				{
					sp_days[i].gameObject.SetActive(false);
					continue;
				}
				bool extra = i > 0 && !string.IsNullOrEmpty(rows[i - 1]._EXTRA);
				if (!extra)
					day++;
				int playDay = weekStart + day - 1;

				sp_days[i].gameObject.SetActive(true);
				lb_days[i].text = extra ? "+" : string.Format(Localization.Get("DAILY_BONUS_DAY"), day);
				sp_days[i].spriteName = (playDay > bonusGot && playDay <= bonusGive) ? todaySpName : daySpName;
				sp_icons[i].spriteName = GetIconName(rows[i]);
				lb_qtys[i].text = "x" + rows[i]._QTY.ToString("N0");
				sp_gots[i].enabled = playDay <= bonusGot;
			}
			btn_claim.gameObject.SetActive(bonusGive > bonusGot);
		}

		private string GetIconName(DailyBonusStatsRow row)
		{
			if (row._TYPE == "Currency")
			{
				GameCurrency currency = (GameCurrency)Enum.Parse(typeof(GameCurrency), row._SUBTYPE);
				return currency == GameCurrency.COIN ? "UI_Coins" : currency == GameCurrency.COUPON ? "UI_Coupon" : "UI_Gem";
			}
			if (row._TYPE == "Item")
			{
				return GamePrepareManager.Instance.PowerupsManager.GetConsumables((ConsumablesType)Enum.Parse(typeof(ConsumablesType), row._SUBTYPE)).icon;
			}
			// A sidekick or hamster shows its character id, which is its skin.
			return row._SUBTYPE;
		}

		private void HandleOnClickClaim()
		{
			AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.GOT_REWARD);
			Report(PopupState.EventTrigged, 1);
			bonusGot = bonusGive;
			UpdateDays();
		}
	}
}
