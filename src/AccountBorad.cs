/*
 * Shows the player's coin and coupon balances, stamina and experience on a menu panel. Setup
 * copies the saved totals into the counters directly, with no animation. After that, while the
 * panel is enabled, change events from GameSave animate each counter by the gap between the new
 * value and its target. Handlers are added in OnEnable and removed in OnDisable, so a disabled
 * panel gets no updates.
 */
using UnityEngine;
using System.Collections;

public class AccountBorad : UIBoard
{
	public PulsateNumber coinNumber;
	public UIButton btn_addcoin;

	public PulsateNumber gemNumber;
	public PulsateNumber couponNumber;

	public UIButton btn_addgem;

	public StaminaSlot staminaSlot;
	public ExpBar expBar;

	void OnEnable()
	{
		EventDelegate.Add(btn_addcoin.onClick,OnClickAddCoin);
		GameSave.GetInstance().OnCoinsValueChange += HandleOnCoinsValueChange;
		GameSave.GetInstance().OnCouponValueChange += HandleOnCouponValueChange;
	}

	void OnDisable()
	{
		EventDelegate.Remove(btn_addcoin.onClick,OnClickAddCoin);
		GameSave.GetInstance().OnCoinsValueChange -= HandleOnCoinsValueChange;
		GameSave.GetInstance().OnCouponValueChange -= HandleOnCouponValueChange;
	}

	public void Setup()
	{
		coinNumber.CurrentNum = GameSave.GetInstance().TotalCoins;
		couponNumber.CurrentNum = GameSave.GetInstance().Coupons;
		staminaSlot.Setup ();
	}

	private void HandleOnMobaCoinsValueChange (int value)
	{
		if (value != gemNumber.CurrentNum)
		{
			AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.COIN);
			gemNumber.Add(value - gemNumber.TargetNum);
		}
	}

	/// <summary>
	/// The check is against CurrentNum but the step is taken from TargetNum, so a change that
	/// arrives mid-animation adds only the remaining gap. Example: target 100, new value 150,
	/// Add(50).
	/// </summary>
	private void HandleOnCoinsValueChange (int value)
	{
		if (value != coinNumber.CurrentNum)
		{
			PlayAddCoinSFX();
			coinNumber.Add(value - coinNumber.TargetNum);
		}
	}

	/// <summary>
	/// Follows the same gap rule as the coin handler but plays no sound. If the reference is null,
	/// it finds the counter on the scene object named "Coupon_field".
	/// </summary>
	void HandleOnCouponValueChange (int value)
	{
		if(couponNumber == null)
		{
			Debug.Log("Brute Force Solution at AcountBoard!!");
			couponNumber = GameObject.Find("Coupon_field").GetComponent<PulsateNumber>();
		}
		if(value !=  couponNumber.CurrentNum)
		{
			couponNumber.Add(value - couponNumber.TargetNum);
		}
	}

	private void PlayAddCoinSFX()
	{
		// Ten coin sounds, 0.03 s apart, give a rattle of about 0.3 s.
		StartCoroutine(IEnumeratorPlayAddCoinSFX(10, 0.03f));
	}

	private IEnumerator IEnumeratorPlayAddCoinSFX(int times, float interval)
	{
		int i = 0;
		while(i < times)
		{
			AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.COIN);
			yield return new WaitForSeconds(interval);
			i++;
		}
	}

	public void UpdateExp(int rank,int exp,int maxExp)
	{
		expBar.UpdateRank(rank);
		expBar.UpdateExp(exp,maxExp);
	}

	private void OnClickAddCoin()
	{
		AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
		// The click sound plays first, then the shop popup opens through GamePrepareManager.
		GamePrepareManager.Instance.PopupController.PopShop();
	}

	private void OnClickAddGem()
	{
		AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
	}
}
