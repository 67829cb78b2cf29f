/*
 * Shows the current mission and lets the player either renew it or claim its reward, then
 * refreshes the view after either succeeds. SetPopupData reads the saved completion flag, which
 * decides whether renew and close or complete is offered, and UpdateMission then draws the
 * mission. Both button handlers show a loading popup and ask the mission manager. On success they
 * clear the saved flag and run RenewMission, which fades an overlay in, redraws, fades it out and
 * only then allows renewing again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GamePopup
{
	public class MissionPopup : BasicPopup
	{
		[SerializeField] Mission currentMission;

		[SerializeField] UILabel lb_missionDesc;
		[SerializeField] UIButton btn_renew;
		[SerializeField] UIButton btn_complete;
        [SerializeField] UILabel lb_reload;
        [SerializeField] UILabel lb_price;
        [SerializeField] UILabel lb_rewardVal;
        [SerializeField] UISprite sp_currency;
        [SerializeField] UISprite sp_fade;
        [SerializeField] UILabel lb_new;
        
        bool complete = false;
        /// <summary>
        /// Cleared while the renew fade runs, so OnClickRenew ignores clicks until the fade-out
        /// finishes.
        /// </summary>
        bool canRenew = true;

		public MissionPopup()
		{
		}
		
		public override PopupType GetPopupType()
		{
			return PopupType.Mission;
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();
			EventDelegate.Add(btn_renew.onClick, OnClickRenew);
			EventDelegate.Add(btn_complete.onClick, OnClickComplete);
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();
			EventDelegate.Remove(btn_renew.onClick, OnClickRenew);
			EventDelegate.Remove(btn_complete.onClick, OnClickComplete);
		}
		
		public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData(pId, pPopupData, pController, pCallback);
			complete = GameSave.GetInstance().MissionComplete;
			UpdateMission();
		}

		void UpdateMission()
		{
			currentMission = GamePrepareManager.Instance.MissionManager.GetCurrentMission();

			lb_missionDesc.text = string.Format(Localization.Get(currentMission.desc), currentMission.value);


			btn_close.gameObject.SetActive(!complete);
			btn_complete.gameObject.SetActive(complete);
			btn_renew.gameObject.SetActive(!complete);
			
			if(complete == true)
			{
				lb_new.enabled = true;
                lb_new.bitmapFont = Localization.GetFont();
                lb_new.text = Localization.Get("COMPLETE");
			}

			lb_price.text = currentMission.refreshcoins.ToString("N0");
            lb_rewardVal.text = currentMission.reward.value.ToString("N0");

            // Places the currency icon just left of the reward label and 6 units lower. With a
            // label width of 40, the icon sits 45 units left of the label's position.
            sp_currency.cachedTransform.localPosition = lb_rewardVal.cachedTransform.localPosition + (lb_rewardVal.width + 5f) * Vector3.left + Vector3.down * 6f;

			if (currentMission.reward.type == MissionRewardType.Coins)
			{
                sp_currency.spriteName = "UI_Coins";

                sp_currency.width = 56;
                sp_currency.height = 56;
            }
            else if (currentMission.reward.type == MissionRewardType.Coupons)
			{
                sp_currency.spriteName = "UI_Coupon";

                sp_currency.width = 56;
                sp_currency.height = 56;
            }
		}

		protected virtual void OnClickRenew()
		{
			if(canRenew == false) return;
            
            AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);

			int loadingId = controller.PopLoading();

			// The loading popup is closed whether or not the request succeeded; on success the
			// view is rebuilt for the next mission.
			GamePrepareManager.Instance.MissionManager.RenewMission((bool success)=>{
				if(success)
				{
					GameSave.GetInstance().MissionComplete = false;
					complete = false;
					RenewMission();
				}
					
				controller.CloseByID(loadingId);
			});
		}

		protected virtual void OnClickComplete()
		{
            AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.GOT_REWARD);

            int loadingId = controller.PopLoading();

			GamePrepareManager.Instance.MissionManager.CompleteCurrentMission((bool success)=>{
				if(success)
				{
					GameSave.GetInstance().MissionComplete = false;
					complete = false;
					RenewMission();
				}
				
				controller.CloseByID(loadingId);
			});
		}

		void RenewMission()
		{
			canRenew = false;

			StartCoroutine(IEnumeratorFade(0f, 1f, 0.2f, ()=>{

				// The callback fires with value 1 while the overlay is opaque, before the new
				// mission is drawn.
				callback(id, PopupState.EventTrigged, 1);
				UpdateMission();

				lb_new.enabled = true;
                lb_new.bitmapFont = Localization.GetFont();
                lb_new.text = Localization.Get("NEW_MISSION");

				StartCoroutine(IEnumeratorFade(1f, 0f, 0.2f, ()=>{			
					canRenew = true;
				}));
			}));
		}

        /// <summary>
        /// Moves sp_fade's alpha from startVal to endVal over about time seconds, one step per
        /// frame, then runs the callback. With time 0.2 the rate is 5, so t reaches 1 after roughly
        /// 0.2 s of frames. Mathf.Lerp clamps t, so the last frame lands exactly on endVal.
        /// </summary>
        IEnumerator IEnumeratorFade(float startVal, float endVal, float time, GameDelegate.VoidDelegate callback)
        {
            Color c = Color.white;

            c.a = startVal;
            
            float t = 0;
            float rate = 1f / time;

            while (t < 1)
            {
                t += Time.deltaTime * rate;

                c.a = Mathf.Lerp(startVal, endVal, t);
                sp_fade.color = c;

                yield return null;
            }

            if (callback != null)
                callback();
        }
	}
}
