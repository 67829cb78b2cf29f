/*
 * Declares the popup callback signature and the enums that describe a popup: its lifecycle state,
 * its kind, and the keys for the values it carries. PopupCallback reports a popup id, a PopupState
 * and an integer return value.
 */
using UnityEngine;

namespace GamePopup
{
	public delegate void PopupCallback ( int id, PopupState state, int returnVal );
	
	public enum PopupState
	{
		InQueue = 0,
		Popping,
		OnTop,
		Covered,
		Closing,
		Disappear,
		EventTrigged
	}
	
	public enum PopupType
	{
		Basic = 0,
		Message,
		Confirm,
		Mission,
		Hamster,
		SideKick,
		Purchase,
		UpgradeHamster,
		UpgradeSideKick,
		Shop,
		Collection,
		DailyBonus,
		Result,
		Option,
		Languages,
		Rank,
		Advance,
		Credits,
		Tutorial
	}
	
	/// <summary>
	/// Values are implicit and follow declaration order, so inserting a member shifts the number of
	/// every later key.
	/// </summary>
	public enum POPUP_KEY
	{
		ID = 0,
		TYPE,
		ICON,
		TITLE,
		MSG,
		PRICE,
		CURRENCY,
		HAMSTER_DATA,
		SIDEKICK_DATA,
		SIDEKICK_DATA_LIST,
		SCORE,
		SCORE_BONUS,
		COIN,
		COIN_BONUS,
		EXP,
		EXP_BONUS,
		GEM,
		PPL_UNLOCK,
		DAILYBONUSD_ATA,
		BONUS_GOT,
		BONUS_GIVE,
		AUTO_CLOSE,
		SELECTED_INDEX,
		BTN_LABLE_1,
		ICON_LIST,
		ICON_HEIGHT,
		SHOW_BANNER,
		HIDE_CLOSE,
		BTN_LABLE_2,
		DELEGATE_1,
		DELEGATE_2
	}
}
