/*
 * Shows a row of language buttons, highlights the chosen one and reports each pick through the
 * popup callback. SetPopupData reads the starting selection from the data table. OnEnable and
 * OnDisable add and remove the press handler on each button, so it is attached only while the
 * popup is active.
 */
using UnityEngine;
using System.Collections;

namespace GamePopup
{
	public class LanguagesPopup : BasicPopup
	{
		public UIButton[] btn_Languages;
		public UILabel[] btn_LanguageFlags;
		public string spNameOn;
		public string spNameOff;
		/// <summary>
		/// Number of language buttons actually shown; buttons at or past this index are hidden.
		/// </summary>
		[SerializeField] int languageNum = 4;
		
		public LanguagesPopup()
		{
		}
		
		public override PopupType GetPopupType()
		{
			return PopupType.Languages;
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();
			foreach (UIButton item in btn_Languages)
			{
				item.GetComponent<UIEventListener>().onPress += HandleOnPressOption;
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			
			foreach (UIButton item in btn_Languages)
			{
				item.GetComponent<UIEventListener>().onPress -= HandleOnPressOption;
			}
		}

		/// <summary>
		/// Press-down only plays a sound. On release the pressed object is matched against
		/// btn_Languages, and its index is both highlighted and passed as the callback value.
		/// </summary>
		private void HandleOnPressOption(GameObject go, bool state)
		{
			if (state == true)
				AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
			else{
				for (int a= 0; a < btn_Languages.Length; a++)
				{
					if (btn_Languages[a].gameObject == go)
					{
						SetButtonStates(a);
						callback.Invoke(id, PopupState.EventTrigged, a);
					}
				}
			}
		}
		
		public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData(pId, pPopupData, pController, pCallback);
			
			if (pPopupData.ContainsKey(POPUP_KEY.SELECTED_INDEX))
			{
				int selected = (int)pPopupData[POPUP_KEY.SELECTED_INDEX];
				
				SetButtonStates(selected);
			}
		}
		
		/// <summary>
		/// With languageNum 4 and six buttons, buttons 4 and 5 are hidden, and a selected value
		/// outside 0 to 3 leaves no button highlighted. btn_LanguageFlags needs an entry for each
		/// shown index.
		/// </summary>
		public void SetButtonStates(int selected)
		{
			for (int i = 0; i < btn_Languages.Length; i++)
			{
				if(i < languageNum)
				{
					btn_LanguageFlags[i].text = Localization.Get("LANGUAGE", i);
					btn_Languages[i].gameObject.SetActive(true);

					if (i == selected)
					{
						SetButtonState(i, true);
					}
					else
					{
						SetButtonState(i, false);
					}
				}
				else
				{
					btn_Languages[i].gameObject.SetActive(false);
				}
			}
		}
		private void SetButtonState(int idx, bool state)
		{
			btn_Languages[idx].normalSprite = state ? spNameOn : spNameOff;
		}
	}
}
