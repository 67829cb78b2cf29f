using UnityEngine;
using System.Collections;

namespace GamePopup
{
	/// <summary>
	/// A message with one button. MSG and BTN_LABLE_1 are Localization keys (a text that is no key
	/// shows as it is); the button reports EventTrigged with 1 and the caller decides whether to close.
	/// HIDE_CLOSE hides the close button.
	/// </summary>
	public class ConfirmPopup : MessagePopup
	{
		public UIButton btn_1;
		public UILabel lb_btn1;

		public override PopupType GetPopupType()
		{
			return PopupType.Confirm;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			EventDelegate.Add(btn_1.onClick, HandleOnClickButton1);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			EventDelegate.Remove(btn_1.onClick, HandleOnClickButton1);
		}

		public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData(pId, pPopupData, pController, pCallback);

			if (pPopupData.ContainsKey(POPUP_KEY.MSG))
				lb_msg.text = Localization.Get((string)pPopupData[POPUP_KEY.MSG]);

			// Without a label key the button reads OK.
			lb_btn1.text = Localization.Get(pPopupData.ContainsKey(POPUP_KEY.BTN_LABLE_1) ? (string)pPopupData[POPUP_KEY.BTN_LABLE_1] : "OK");

			if (pPopupData.ContainsKey(POPUP_KEY.HIDE_CLOSE) && (bool)pPopupData[POPUP_KEY.HIDE_CLOSE])
				btn_close.gameObject.SetActive(false);
		}

		private void HandleOnClickButton1()
		{
			AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
			Report(PopupState.EventTrigged, 1);
		}
	}
}
