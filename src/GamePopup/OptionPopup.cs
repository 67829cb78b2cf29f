/*
 * Settings popup whose buttons toggle saved options, open credits or the language list, or replay
 * the opening scene. Each button's position in btn_Options is cast to OptionBtnIndex, so the array
 * order must follow the enum. A toggle flips its setting through GameSave, redraws the button
 * sprite from the returned state and reports the option index through the callback. SetPopupData
 * redraws all toggle states from the save when the popup opens. The popup also shrinks a set of
 * labels while the language is Japanese, and it applies this again whenever the language changes.
 */
using UnityEngine;
using System.Collections;

namespace GamePopup
{
	public class OptionPopup : BasicPopup
	{
		public UIPanel[] subPanels;
		public UIButton[] btn_Options;
        public UIEventListener screenBtn;
        /// <summary>
        /// Labels that switch between labelSize_smaller for Japanese and labelSize_original for
        /// every other language.
        /// </summary>
        public UILabel[] JPLabelToScale;
        public enum OptionBtnIndex
		{
			Music,
			SFX,
			ControlSwitch,
			FBLogout,
			Crdits,
			GPlugSignOut,
			Opening,
			Languages,
			Notification,
            FBLogin,
            GPlugSignIn

        }

        [SerializeField] int labelSize_original;
        [SerializeField] int labelSize_smaller;

        public string spNameOn;
		public string spNameOff;

		public OptionPopup()
		{
		}
		
		public override PopupType GetPopupType()
		{
			return PopupType.Option;
		}
		
		public override void SetPopupDepth(int depth)
		{
			base.SetPopupDepth(depth);

			// Stacks the sub panels above the popup in array order: with depth 10 and three panels
			// they get 11, 12 and 13.
			for(int i = 0 ; i < subPanels.Length ; i ++)
			{
				subPanels[i].depth = depth + i + 1;
			}
		}

		/// <summary>
		/// Compares Localization.language with "JA"; any other code restores the original size.
		/// </summary>
		private void SetFontSizeForDifferentLanguages()
        {
            if (Localization.language == "JA")
            {
                OnSceneDebug.Log("optionPopup.SetFontSizeForDifferentLanguages() [JP] with JPLabelToScale.Length=" + JPLabelToScale.Length);
                foreach (UILabel label in JPLabelToScale)
                {
                    OnSceneDebug.Log("optionPopup.SetFontSizeForDifferentLanguages() [Set JP]");
                    label.fontSize = labelSize_smaller;
                }
            }
            else
            {
                foreach (UILabel label in JPLabelToScale)
                {
                    label.fontSize = labelSize_original;
                }
            }
        }

        protected override void OnEnable()
		{
			base.OnEnable();

			foreach (UIButton item in btn_Options)
			{
				item.GetComponent<UIEventListener>().onPress += HandleOnPressOption;
			}

            SetFontSizeForDifferentLanguages();

            // The handler is removed again in OnDisable, so language changes are followed only
            // while the popup is enabled.
            MenuUIController.OnLanguageChange += OnLanguageChange;
        }
		
		protected override void OnDisable()
		{
			base.OnDisable();
			
			foreach (UIButton item in btn_Options)
			{
				item.GetComponent<UIEventListener>().onPress -= HandleOnPressOption;
			}

			MenuUIController.OnLanguageChange -= OnLanguageChange;
		}

        private void PlayOpening()
        {
            Application.LoadLevel("Opening");
        }

        /// <summary>
        /// Press-down only plays a sound. On release, the pressed object's index in btn_Options is
        /// used as the option.
        /// </summary>
        private void HandleOnPressOption(GameObject go, bool state)
		{
			if (state == true)
				AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
			else{

				for (int a= 0; a < btn_Options.Length; a++)
				{
					if (btn_Options[a].gameObject == go)
					{
						OnClickSettingOption((OptionBtnIndex)a);
					}
				}
			}
		}

		private void OnClickSettingOption(OptionBtnIndex option)
		{
			switch (option)
			{
				case OptionBtnIndex.Music:
					// The flag returned by SwitchGameSettingState picks the on or off sprite for
					// this button.
					SetButtonState((int)OptionBtnIndex.Music, GameSave.GetInstance().SwitchGameSettingState(GameGlobal.SettingOption.Music));
					callback(id, PopupState.EventTrigged, (int)OptionBtnIndex.Music);
					break;
				case OptionBtnIndex.SFX:
					SetButtonState((int)OptionBtnIndex.SFX, GameSave.GetInstance().SwitchGameSettingState(GameGlobal.SettingOption.SFX));
					callback(id, PopupState.EventTrigged, (int)OptionBtnIndex.SFX);
					break;
				case OptionBtnIndex.ControlSwitch:
					SetButtonState((int)OptionBtnIndex.ControlSwitch, GameSave.GetInstance().SwitchGameSettingState(GameGlobal.SettingOption.ControlSwitch));
					callback(id, PopupState.EventTrigged, (int)OptionBtnIndex.ControlSwitch);
					break;
				case OptionBtnIndex.Opening:
                    {
						Hashtable _data = new Hashtable();
						_data.Add(POPUP_KEY.TYPE, PopupType.Confirm);
						_data.Add(POPUP_KEY.MSG, "LOAD_OPENING");
						_data.Add(POPUP_KEY.BTN_LABLE_1, "Yes");

						// Asks for confirmation first. Only an EventTrigged answer hides the
						// banner and loads the Opening scene; any other state does nothing here.
						GamePrepareManager.Instance.PopupController.PopImmediate(_data, (int popId, PopupState ps, int pReturnVal) =>
						{
							if (ps == PopupState.EventTrigged)
							{
                                AdManager.Instance.ShouldShowBanner = false;
                                PlayOpening();
							}
						});

						break;
					}
				case OptionBtnIndex.Notification:
					SetButtonState((int)OptionBtnIndex.Notification, GameSave.GetInstance().SwitchGameSettingState(GameGlobal.SettingOption.Notification));
					callback(id, PopupState.EventTrigged, (int)OptionBtnIndex.Notification);
					break;
				// Credits and Languages only report their index through the callback, and the
				// receiver decides what to open.
				case OptionBtnIndex.Crdits:
					callback(id, PopupState.EventTrigged, (int)OptionBtnIndex.Crdits);
					break;
				case OptionBtnIndex.Languages:
					callback(id, PopupState.EventTrigged, (int)OptionBtnIndex.Languages);
					break;
				
				default:
					break;
			}
		}

		public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData(pId, pPopupData, pController, pCallback);

			SetButtonStates();
		}

		/// <summary>
		/// Music, SFX, ControlSwitch and Notification are refreshed here; other buttons keep their
		/// prefab sprites on open.
		/// </summary>
		public void SetButtonStates()
		{
			SetButtonState((int)OptionBtnIndex.Music, GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.Music));
			SetButtonState((int)OptionBtnIndex.SFX, GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.SFX));
			SetButtonState((int)OptionBtnIndex.ControlSwitch, GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.ControlSwitch));
			SetButtonState((int)OptionBtnIndex.Notification, GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.Notification));
		}
		/// <summary>
		/// Swaps only the normal sprite. idx is an OptionBtnIndex value used directly as the array
		/// position.
		/// </summary>
		private void SetButtonState(int idx, bool state)
		{
			btn_Options[idx].normalSprite = state ? spNameOn : spNameOff;
		}

        private void OnLanguageChange()
        {
            OnSceneDebug.Log("optionPopup.OnLanguageChange() with Localization.language=" + Localization.language);
            SetFontSizeForDifferentLanguages();
        }
        
        
	}
}
