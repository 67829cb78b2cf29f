/*
 * Holds one skill for a Player, copied from HamsterSkillData by SetSkill. A DASH skill runs a
 * coroutine that counts down its cooldown and asks the owner to dash. DES_OBS and TIME_EX skills
 * are only read, through CrashObs and GetTimeEx. Player state changes pause both the cooldown and
 * the dash attempts.
 */
using UnityEngine;
using System.Collections;

public class HamsterSkill : MonoBehaviour 
{
	public HamsterSkillType		type = HamsterSkillType.NONE;
	public string 				visual = string.Empty;
	public float 				skillCD;
	public float 				skillVal;
	public bool 				usingSkill;
	public bool					pauseSkill;
	public float 				currentCD;
	
	private Player				owner;

	public void SetSkill ( Player target, HamsterSkillData data)
	{
		owner = target;
		owner.OnPlayerChangeState +=HandleOnPlayerChangeState;
		type = data.type;
		skillCD = data.skillCD;
		skillVal = data.skillVal;
		visual = data.visual;
		// The first dash waits 3 seconds, whatever skillCD is.
		currentCD = 3.0f;
		
		StartSkill();
	}

	void HandleOnPlayerChangeState (GameGlobal.PlayerState pState, bool dash, bool magnet, bool bonus)
	{
		// Any state not listed below, when bonus is false, resumes the skill.
		pauseSkill = false;
		if( bonus )
		{
			pauseSkill = true;
			return;
		}
		switch( pState )
		{
		case GameGlobal.PlayerState.EXPIRE:
		case GameGlobal.PlayerState.TUNNELING:
		case GameGlobal.PlayerState.KATA:
			pauseSkill = true;
			break;
		}
	}

	private void StartSkill()
	{
		if( type == HamsterSkillType.DASH )
		{
			StartCoroutine( PendingToExertSkill() );
		}
	}
	
	
	#region Dash Skill
	private IEnumerator PendingToExertSkill()
	{
		while( true )
		{				
			while( currentCD > 0 )
			{
				yield return null;
				if( !pauseSkill && !usingSkill )
				{
					currentCD -= Time.deltaTime;
				}
			}
			
			// Retries every frame until the owner accepts the dash, then restarts the full
			// cooldown.
			while( !ExertSkill() )
			{
				yield return null;
			}
			currentCD = skillCD;
		}
	}
	
	private bool ExertSkill()
	{
		if(  pauseSkill || usingSkill )
		{
			return false;
		}
		return owner.SkillDash( skillVal, visual );
	}
	#endregion

	#region SKILL - DES_OBS
	public bool CrashObs()
	{
		// skillVal is a percent chance: the int roll runs 0 to 99, so skillVal 30 succeeds on
		// rolls 0 to 29.
		return type  == HamsterSkillType.DES_OBS && Random.Range(0,100) < skillVal;
	} 
	#endregion
	#region SKILL - TIME_EX
	public float GetTimeEx()
	{
		return type == HamsterSkillType.TIME_EX ? skillVal : 0.0f;
	}
	#endregion
}
