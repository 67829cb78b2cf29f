/*
 * End-of-run result popup that counts up score, coins and experience one after another, then
 * reveals the icons of unlocked characters. SetPopupData zeroes the counters, stores the target
 * values and disables the close and share buttons. EndPop starts the animation, which turns both
 * buttons back on only at its end, so neither button takes input before it finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


namespace GamePopup
{
	public class ResultPopup : BasicPopup
	{
		public PulsateNumber lb_score;
        public UILabel lb_levelBonus;
		public PulsateNumber lb_coin;
		public PulsateNumber lb_exp;
		public UISprite[] pplIcons;
		public UIEventListener btn_share;
		public UISprite  sp_close;
		public UISprite sp_share;
		public UISprite sp_expIcon;
		public string disableSpName;
		public string enableSpName;
        private Dictionary<string, object> scoreMultiple;

		private int score;
		private int coin;
		private int exp;
		private int numOfPpl;


        public ResultPopup()
        {
        }

        public override PopupType GetPopupType()
		{
			return PopupType.Result;
		}

		protected override void OnEnable()
		{
			base.OnEnable();

            btn_share.onPress += HandleOnPressShare;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            btn_share.onPress -= HandleOnPressShare;
        }
		
		/// <summary>
		/// Release invokes the callback with value 1 when one is set; press-down only plays a
		/// sound.
		/// </summary>
		private void HandleOnPressShare(GameObject go, bool state)
		{
			if (state == true)
				AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
            else
            {
                if (callback != null)
                {
                    callback(id, PopupState.EventTrigged, 1);
                }
            }
		}

		public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData(pId, pPopupData, pController, pCallback);

			btn_close.collider.enabled = false;
			btn_share.collider.enabled = false;
			sp_close.spriteName = disableSpName;
			sp_share.spriteName = disableSpName;

			if (pPopupData.ContainsKey(POPUP_KEY.SCORE))
			{
				lb_score.CurrentNum = 0;
				score = (int)pPopupData[POPUP_KEY.SCORE];
			}

            if (pPopupData.ContainsKey(POPUP_KEY.SCORE_BONUS))
            {
                scoreMultiple = pPopupData[POPUP_KEY.SCORE_BONUS] as Dictionary<string, object>;

                int bonus = Mathf.RoundToInt((float)Convert.ToDouble(scoreMultiple["RANK"]) * 100f - 100f);

                lb_levelBonus.text = string.Format(Localization.Get("LV_BONUS_RESULT"), bonus.ToString());
            }

			if (pPopupData.ContainsKey(POPUP_KEY.COIN))
			{
				lb_coin.CurrentNum = 0;
				coin = (int)pPopupData[POPUP_KEY.COIN];
			}
				
			if (pPopupData.ContainsKey(POPUP_KEY.EXP))
			{
				lb_exp.CurrentNum = 0;
				exp = (int)pPopupData[POPUP_KEY.EXP];
			}
				
						
			if (pPopupData.ContainsKey(POPUP_KEY.PPL_UNLOCK)){
				Dictionary<string, object> pplUnLock = pPopupData[POPUP_KEY.PPL_UNLOCK] as Dictionary<string, object>;

				// numOfPpl counts every unlocked entry, but only the first pplIcons.Length entries
				// get a sprite, and the animation loop stops at the same length.
				numOfPpl = pplUnLock.Count;

				int i = 0;
				
				foreach(var ppl in pplUnLock.Keys)
				{
					if (i < pplIcons.Length)
						{
						pplIcons[i].spriteName = GamePrepareManager.Instance.CollectionManager.GetPeopleStatsRow(ppl)._SKIN + "_icon";
						
						// Icons are set up hidden and switched on one by one in
						// IEnumeratorResultAnimation.
						pplIcons[i].enabled = false;
						i ++;
					}
				}
			}else
			{
				
				// Without unlock data, every icon stays hidden.
				for (int i = 0; i < pplIcons.Length; i ++)
				{
					pplIcons[i].enabled = false;
				}
			}
		}

		public override void EndPop()
		{
			base.EndPop();

			StartCoroutine(IEnumeratorResultAnimation());
		}
		
		/// <summary>
		/// Timing: after 0.1 s the score counts up, then 0.4 s gaps come before coins, experience
		/// and the icons. The icons therefore start after about 1.3 s and appear 0.1 s apart.
		/// </summary>
		IEnumerator IEnumeratorResultAnimation()
		{			
			yield return new WaitForSeconds(0.1f);

			lb_score.Add(score);
			yield return new WaitForSeconds(0.4f);
			lb_coin.Add(coin);
			yield return new WaitForSeconds(0.4f);
			lb_exp.Add(exp);
			yield return new WaitForSeconds(0.4f);
			for(int i = 0; i < numOfPpl && i < pplIcons.Length; i++)
			{
				yield return new WaitForSeconds(0.1f);
				pplIcons[i].enabled = true;
			}
			
			btn_close.collider.enabled = true;
			sp_close.spriteName = enableSpName;
			btn_share.collider.enabled = true;
			sp_share.spriteName = enableSpName;
        }
	}
}
