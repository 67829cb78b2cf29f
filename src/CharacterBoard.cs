/*
 * Shows the hamster and sidekick previews. Taps on their buttons play a click sound and then call
 * optional callbacks set by the owner, skipping any that are null. Setup applies both skins in one
 * call.
 */
using UnityEngine;

public class CharacterBoard : UIBoard
{
	public tk2dSpriteAnimator sidekick;
	public SkeletonAnimation hamster;

	public UIButton btn_hamster;
	public UIButton btn_sidekick;

	public GameDelegate.VoidDelegate onClickHamster;
	
	public GameDelegate.VoidDelegate onClickSideKick;
	
	void OnEnable()
	{
		EventDelegate.Add(btn_hamster.onClick, OnClickHamster);
		EventDelegate.Add(btn_sidekick.onClick, OnClickSideKick);
	}
	
	void OnDisable()
	{
		EventDelegate.Remove(btn_hamster.onClick, OnClickHamster);
		EventDelegate.Remove(btn_sidekick.onClick, OnClickSideKick);
	}

	private void OnClickHamster()
	{
		AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
		if(onClickHamster != null)
		{
			onClickHamster();
		}
	}

	private void OnClickSideKick()
	{
		AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
		if(onClickSideKick != null)
		{
			onClickSideKick();
		}
	}

	public void Setup(string hamsterSkin,string sidekickSkin,bool showSidekick)
	{
		ChangeHamster(hamsterSkin);
		ChangeSideKick(sidekickSkin,showSidekick);
	}

	public void ChangeHamster(string skinID)
	{
		hamster.initialSkinName = skinID;
		// Reset rebuilds the skeleton so the new initialSkinName takes effect, and the Idle loop
		// on track 0 is then started again.
		hamster.Reset();
		hamster.state.SetAnimation(0,"Idle",true);
	}

	public void ChangeSideKick(string skinID,bool showSidekick)
	{
		Debug.Log("ChangeSideKick " + skinID + " show:" + showSidekick);
		sidekick.gameObject.SetActive(showSidekick);
		// The clip name is the skin ID plus "_idle", e.g. "skinA" gives "skinA_idle". It is played
		// even when the sidekick is hidden.
		sidekick.Play(skinID+"_idle");
	}


}
