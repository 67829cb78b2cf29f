/*
 * Shows the level bonus, coin and gem figures from the popup data and reports a share press
 * through the callback. Each value is written only when its key is present. Coin and gem use "N0"
 * digit grouping, and the bonus gets a percent sign, so 15 becomes "15%".
 */
using UnityEngine;
using System.Collections;

namespace GamePopup
{
	public class RankPopup : BasicPopup
	{

        public UILabel lb_levelBonus;
        public UILabel lb_coin;
        public UILabel lb_gem;


		public UIButton btn_share;

		public RankPopup()
		{
		}
		
		public override PopupType GetPopupType()
		{
			return PopupType.Rank;
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();

            // Subscribed here and removed in OnDisable, so the handler is not attached twice when
            // the popup is enabled again.
            btn_share.GetComponent<UIEventListener>().onPress += HandleOnPressShare;
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();

			btn_share.GetComponent<UIEventListener>().onPress -= HandleOnPressShare;
		}

		/// <summary>
		/// Press-down plays a sound; release invokes the callback with value 1 when one is set.
		/// </summary>
		private void HandleOnPressShare(GameObject go, bool state)
		{
			if (state == true)
				AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
            else
            {
                if(callback != null)
                {
                    callback(id, PopupState.EventTrigged, 1);
                }
            }
		}
		
		public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData(pId, pPopupData, pController, pCallback);

            if (pPopupData.ContainsKey(POPUP_KEY.SCORE_BONUS))
            {
                lb_levelBonus.text = ((int)pPopupData[POPUP_KEY.SCORE_BONUS]).ToString() + "%";
            }

            if (pPopupData.ContainsKey(POPUP_KEY.COIN))
            {
                lb_coin.text = ((int)pPopupData[POPUP_KEY.COIN]).ToString("N0");
            }

            if (pPopupData.ContainsKey(POPUP_KEY.GEM))
            {
                lb_gem.text = ((int)pPopupData[POPUP_KEY.GEM]).ToString("N0");
            }

        }
    }
}
