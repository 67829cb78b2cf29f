using UnityEngine;
using System.Collections;

namespace GamePopup
{
	/// <summary>
	/// The credits (PopupType.Credits), opened from the Options popup with no data: it shows the
	/// localized credits text and closes with its close button.
	/// </summary>
	public class CreditsPopup : BasicPopup
	{
		public UILabel lb_credits;
		public string creditsKey = "CREDITS_TEXT";

		public override PopupType GetPopupType()
		{
			return PopupType.Credits;
		}

		public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData(pId, pPopupData, pController, pCallback);
			lb_credits.text = Localization.Get(creditsKey);
		}
	}
}
