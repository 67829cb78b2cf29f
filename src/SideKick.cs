/*
 * A companion that trails the player and at intervals turns an upcoming power-up into its own
 * type. Init binds it to the player's move and state events: each move event eases it toward the
 * player's follow point, and each state change decides whether its skill cooldown is paused. A
 * coroutine counts the cooldown down; WaitToPowerups then waits for a suitable power-up to come
 * within range, flies to it, converts it and resumes following.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class SideKick : MonoBehaviour {

	public enum SideKickState{Idle=0,Dash=1,Magnet=2,Slide=3,Tunnel=4}
	public Transform cachedTransform;
	public tk2dSpriteAnimator animator;

	public Transform target;
    public SideKickState state;
	
	public Vector2 followSpeed;
	public Transform followPoint;
	public bool stopFollowing = false;
    
    
    public bool usingSkill = false;
    public bool pauseSkill = false;

	private Vector3 pos;
    private float currentCD;

    public float skillEffectTime = 2f;

	public SideKickData sideKickData;

	// Use this for initialization
	public void Init(Player player, SideKickData skData) {
		
        sideKickData= skData;
		if(cachedTransform == null)
        {
            cachedTransform = transform;
        }
        // It follows the player's transform and sideKickPoint, starting at the player's position
        // with a first cooldown of 1 s.
        this.target = player.cachedTransform;
		this.followPoint = player.sideKickPoint;

		cachedTransform.position = target.position;
        
        pos = cachedTransform.position;

        // Trailing happens only in HandleOnPlayerMove, so the sidekick follows only when the
        // player reports movement.
        player.OnPlayerChangeState +=HandleOnPlayerChangeState ;
        player.OnPlayerMove += HandleOnPlayerMove;

        currentCD = 1;
        PlayAnimation("idle");        
        StartCoroutine(PendingToExertSkill());
	}
    
    public void PlayAnimation(string name)
    {
        animator.Play(sideKickData.skin+"_"+name);
    }

    private void AnimationCompletedHandler(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        if (clip.name == "skillEnd")
        {
            usingSkill = false;
            PlayAnimation("idle");
        }
    }

    /// <summary>
    /// The cooldown drops only on frames where the skill is neither paused nor running. Once it
    /// reaches 0, ExertSkill is retried every frame until it returns true, and the cooldown
    /// restarts from sideKickData.skillCD.
    /// </summary>
    IEnumerator PendingToExertSkill()
    {
        while(true)
        {
            while (currentCD > 0)
            {
                yield return null;
                if(!pauseSkill && !usingSkill)
                    currentCD -= Time.deltaTime;
            }
            while(!ExertSkill())
            {
                yield return null;
            }
            currentCD = sideKickData.skillCD;
        }
    }
    private bool ExertSkill()
    {
        if(pauseSkill && usingSkill)
            return false;
        usingSkill = true;
        StartCoroutine(WaitToPowerups());
        return true;
    }

    /// <summary>
    /// Waits for the spawner's latest power-up with igpID 101 that is outside a tunnel, then for
    /// its x to be less than 14 units ahead, then stops following and moves onto it.
    /// </summary>
    IEnumerator WaitToPowerups()
    {
        //for go
        PlayAnimation("skill");
        //wait to in-front power up

        PowerUps target;
        while (true)
        {
            //wait lunch powerups
            target = InGameManager.Instance.stageManager.normalTileSpawner.lastSpawnPowerUps;
            if (target != null && target.igpID==101 && target.inTunnel == false)
                break;
            yield return null;
        }
        while (true)
        {
            //wait powerups move near
            float distance = target.cachedTransform.position.x - cachedTransform.position.x;
            if(distance < 14f){
                break;
            }
            yield return null;
        }
        //move to powerups
        this.stopFollowing  = true;
        float t = 0f;
        Vector3 startPos = cachedTransform.position;
        while (t<1f)
        {
            // A rate of 4 makes the flight last about 0.25 s; the lerp end is read again each
            // frame, so the sidekick tracks the moving power-up.
            t += Time.deltaTime*4f;
            cachedTransform.position = Vector3.Lerp(startPos, target.cachedTransform.position, t);
            yield return null;
        }
        
        // Converts the power-up to the sidekick's data and enlarges it to 1.3 before following
        // resumes.
        target.SetType(this.sideKickData.pupData);

        target.cachedTransform.localScale = Vector3.one*1.3f;

        usingSkill = false;
        this.stopFollowing = false;
        AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.PET);
        PlayAnimation("idle");
    }

    IEnumerator PendingToEndSkill()
    {
        yield return new WaitForSeconds(skillEffectTime);
        yield return new WaitForSeconds(0.5f);
        usingSkill = false;
        PlayAnimation("idle");
    }

    /// <summary>
    /// Settles on one state per change, in the priority bonus, dash, magnet, then player state. The
    /// skill is paused in every case except Slide, Run and unlisted states.
    /// </summary>
    private void HandleOnPlayerChangeState(GameGlobal.PlayerState pState, bool dash, bool magnet, bool bonus)
    {
        state = SideKickState.Idle;
        pauseSkill = false;

        if(bonus)
        {
            pauseSkill = true;
            return;
        }
        if(dash)
        {
            state = SideKickState.Dash;

            pauseSkill = true;
            return;
        }
        if(magnet)
        {
            state = SideKickState.Magnet;
            pauseSkill = true;
            return;
        }

        switch(pState)
        {
            case GameGlobal.PlayerState.SLIDE:
                state = SideKickState.Slide;
                break;
            case GameGlobal.PlayerState.TUNNELING:
                state = SideKickState.Tunnel;
                pauseSkill = true;
                break;
            case GameGlobal.PlayerState.EXPIRE:
            case GameGlobal.PlayerState.KATA:
                pauseSkill = true;                
                break;
            case GameGlobal.PlayerState.RUN:
            default:
                break;
        }
    }

    

    void HandleOnPlayerMove(float x)
    {
        if(stopFollowing == true)
            return ;
		// x and y ease toward the follow point separately, each by deltaTime times its followSpeed
		// component; y adds a bob of sin(3·time)/2, swinging by ±0.5 units.
		pos.x = Mathf.Lerp(cachedTransform.position.x, followPoint.position.x, Time.deltaTime*followSpeed.x );

        float bob = Mathf.Sin(Time.time*3f)/2;
		pos.y = Mathf.Lerp(cachedTransform.position.y, followPoint.position.y+ bob, Time.deltaTime*followSpeed.y );
        cachedTransform.position = pos;
    }
}
