using UnityEngine;
using System.Collections;

namespace GamePopup
{
	/// <summary>
	/// A confirm popup with a second button (BTN_LABLE_2, reports EventTrigged with 2) and an icon:
	/// ICON_LIST names the icon's sprite; without it the icon is hidden.
	/// </summary>
	public class AdvancePopup : ConfirmPopup
	{
		public UIButton btn_2;
		public UILabel lb_btn2;
		public UISprite sp_icon;

		public override PopupType GetPopupType()
		{
			return PopupType.Advance;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			EventDelegate.Add(btn_2.onClick, HandleOnClickButton2);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			EventDelegate.Remove(btn_2.onClick, HandleOnClickButton2);
		}

		public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData(pId, pPopupData, pController, pCallback);

			if (pPopupData.ContainsKey(POPUP_KEY.BTN_LABLE_2))
				lb_btn2.text = Localization.Get((string)pPopupData[POPUP_KEY.BTN_LABLE_2]);

			if (pPopupData.ContainsKey(POPUP_KEY.ICON_LIST))
				sp_icon.spriteName = (string)pPopupData[POPUP_KEY.ICON_LIST];
			else
				sp_icon.enabled = false;
		}

		private void HandleOnClickButton2()
		{
			AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.BACK);
			Report(PopupState.EventTrigged, 2);
		}
	}
}
