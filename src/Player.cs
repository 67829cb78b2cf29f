/*
 * Drives the runner character. Each physics step moves it either along a scripted path or by its
 * own run, dash and gravity rules, and reports position and speed ratio through events. Input
 * comes through UpdateControlState, contacts through OnCollisionEnter2D, and Spine clip
 * completions through HandleSpineAnimationComplete, which finishes landings, hits, dashes, expiry
 * and revival. A GameGlobal.PlayerState machine gates each action, while dash, magnet and
 * invincibility run as timed overlays with their own flags, timers and animation tracks. Init must
 * run first, since it subscribes the animation handler and loads the stats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using UnityEngine.UI;

using AnimationState = Spine.AnimationState;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Listeners get the state together with the dash, magnet and bonus flags, so any change to one
    /// of them is reported with the others.
    /// </summary>
    public delegate void PlayerStateDelegate(GameGlobal.PlayerState state, bool dash, bool magnet, bool bonus);
    public event PlayerStateDelegate OnPlayerChangeState;

    public HamsterSkill skill;

    public CharEffect effectPrefeb;
    public SkeletonAnimation skeletonAnimation;
    public Transform cachedTransform;
    public Transform sideKickPoint;
    public CircleCollider2D footCollider;
    public BoxCollider2D standCollider;
    public CircleCollider2D magnetCollider;
    /// <summary>
    /// Shapes the first growth phase of UpdateScale; the default rises from 0 to 1 with flat ends.
    /// </summary>
    [SerializeField]
    private AnimationCurve growCurve = new AnimationCurve(new Keyframe(0f,0f,0f,1f), new Keyframe(1f,1f,1f,0f));

    public event GameDelegate.FloatDelegate OnPlayerMove;
    public event GameDelegate.FloatDelegate OnSpeedChange;
    public event GameDelegate.VoidDelegate OnTimeOver;

    public float maxRunSpeed;
    public float maxFallSpeed;
    public float jumpSpeed;
    public float gravity;
    public int maxJumpStep;
    public float invincibleTime;
    public int flashTime;
    public float maxDashSpeed;
    public float maxDashTime;
    public float charMagnetSize;
    public float maxMagnetSize;
    private bool enterBonus;
    private bool timeOver;
    /// <summary>
    /// Spine track index for the body animations, left at its default of 0 here. Tracks 1 and 2
    /// carry the invincibility and magnet overlays.
    /// </summary>
    private int normalLayer;

    [SerializeField]
    private GameGlobal.PlayerState currentState;
    /// <summary>
    /// Floor height for the y position while invincible or in KATA or EXPIRE; Init sets it to 2.
    /// </summary>
    [SerializeField]
    private float groundedLevel;
    [SerializeField]
    private Vector2 currentSpeed;
    /// <summary>
    /// Jumps made since the last landing or run; Jump refuses once this reaches maxJumpStep.
    /// </summary>
    [SerializeField]
    private int jumpCount;
    /// <summary>
    /// While set, CheckHit returns false and the vertical position cannot fall below groundedLevel.
    /// </summary>
    [SerializeField]
    private bool invincible;
    [SerializeField]
    private bool dashing;
    /// <summary>
    /// Seconds of dash left. Dash calls add to it, and reaching zero starts the dash end clip.
    /// </summary>
    [SerializeField]
    private float dashTime;
    [SerializeField]
    private float magnetTime;
    [SerializeField]
    private bool magnetActived;
    public bool ultraDashing;
    /// <summary>
    /// Last input decision; the landing and hit completions use it to choose between Slide and Run.
    /// </summary>
    [SerializeField]
    private GameGlobal.ControlState controlState;
    [SerializeField]
    private Vector3 lastPos;
    private Vector3 newPos;
    /// <summary>
    /// Frame time stored by the normal movement branch; the KATA and EXPIRE fall reuses the last
    /// value stored.
    /// </summary>
    private float deltaTime;

    /// <summary>
    /// Set once the dash end clip has been requested, so it is not restarted every frame while
    /// dashTime stays negative.
    /// </summary>
    private bool playerEndDash;

    private Vector3[] movePath;
    private GameDelegate.VoidDelegate pathMoveCallback;
    private bool moveOnPath;
    /// <summary>
    /// Path parameter from 0 to 1 that LinePath.MoveOnPath advances; path movement stops once it
    /// reaches 1.
    /// </summary>
    private float pathMoveTime;

    public GameGlobal.PlayerState CurrentState
    {
        get { return currentState; }
        set
        {
            currentState = value;
            if (OnPlayerChangeState != null)
                OnPlayerChangeState(currentState, dashing, magnetActived, enterBonus);
        }
    }

    public bool TimeOver
    {
        get { return timeOver; }
        // Setting this to true starts expiry at once; setting it to false only clears the flag.
        set
        {
            timeOver = value;
            if (timeOver == true)
                Expire();
        }
    }

    public bool EnterBonus
    {
        get { return enterBonus; }
        set
        {
            enterBonus = value;
            if (OnPlayerChangeState != null)
                OnPlayerChangeState(currentState, dashing, magnetActived, enterBonus);
        }
    }

    public bool Dashing
    {
        get { return dashing; }
    }

    public bool MagnetActived
    {
        get { return magnetActived; }
    }

    /// <summary>
    /// Ignored while tunneling or ultra dashing. Both flags true jumps. jumpBtn alone only clears
    /// the control state. btnDown alone slides. Neither flag set returns to running.
    /// </summary>
    public void UpdateControlState(bool jumpBtn, bool btnDown)
    {
        if (CurrentState == GameGlobal.PlayerState.TUNNELING || ultraDashing) return;
        if (jumpBtn && btnDown)
        {
            controlState = GameGlobal.ControlState.JUMP;
            Jump();
        }
        else if (jumpBtn == true && btnDown == false)
        {
            controlState = GameGlobal.ControlState.NONE;
        }
        else if (jumpBtn == false && btnDown == true)
        {
            controlState = GameGlobal.ControlState.SLIDE;
            Slide();
        }
        else if (jumpBtn == false && btnDown == false)
        {
            controlState = GameGlobal.ControlState.NONE;
            Run();
        }
    }

    void FixedUpdate()
    {
        UpdateMovement();
    }

    private void UpdateMovement()
    {
        // lastPos is taken before any movement, so it is the starting point for this step.
        lastPos = cachedTransform.position;
        if (moveOnPath)
        {
            // Path movement runs at maxDashSpeed with cubic easing, and the reported speed ratio
            // is dash speed over run speed.
            cachedTransform.position = LinePath.MoveOnPath(movePath, cachedTransform.position, ref pathMoveTime, maxDashSpeed, 100f, EasingType.OUT_CUBIC);
            if (OnSpeedChange != null)
            {
                Debug.Log("moveOnPath: OnSpeedChange:" + maxDashSpeed/maxRunSpeed);
                OnSpeedChange(maxDashSpeed/maxRunSpeed);
            }
            if (OnPlayerMove != null)
            {
                OnPlayerMove(cachedTransform.position.x);
            }
            // Path movement ends at the final path point; then the callback, if one is set, runs.
            if (pathMoveTime >= 1.0f)
            {
                moveOnPath = false;
                if (pathMoveCallback != null) pathMoveCallback();
            }
        }
        else
        {
            // KATA and EXPIRE drop straight down at twice maxFallSpeed, clamped at groundedLevel.
            // REVIVE holds position. All three report a speed ratio of 0.
            if (CurrentState == GameGlobal.PlayerState.KATA || CurrentState == GameGlobal.PlayerState.EXPIRE || CurrentState == GameGlobal.PlayerState.REVIVE)
            {
                if (CurrentState == GameGlobal.PlayerState.KATA || CurrentState == GameGlobal.PlayerState.EXPIRE)
                {
                    newPos = lastPos;
                    currentSpeed.y = maxFallSpeed * 2.0f;
                    newPos.y = Mathf.Max(groundedLevel, newPos.y + currentSpeed.y * deltaTime);
                    cachedTransform.position = newPos;
                }
                if (OnSpeedChange != null) 
                {
                    OnSpeedChange(0);
                }
            }
            else 
            {
                newPos = lastPos;
                deltaTime = Time.deltaTime;

                if (dashing)
                {
                    // The end clip starts once dashTime goes negative. The dash itself stops only
                    // when that clip completes and DashEnd runs.
                    if(dashTime < 0)
                        EndDashAnimation(ultraDashing);
                    dashTime -= deltaTime;
                    if (ultraDashing == true)
                    {
                        // Speed closes a tenth of the gap per 0.01 s. With a target of 10, a speed
                        // of 0 and a step of 0.02 s it rises to 2. Ultra dash aims at twice
                        // maxDashSpeed.
                        currentSpeed.x += ((maxDashSpeed * 2) - currentSpeed.x) * 10.0f * deltaTime;
                    }
                    else
                    {
                        currentSpeed.x += (maxDashSpeed - currentSpeed.x) * 10.0f * deltaTime;
                    }
                }
                else
                {
                    currentSpeed.x += (maxRunSpeed - currentSpeed.x) * 10.0f * deltaTime;
                }

                if (magnetActived)
                {
                    magnetTime -= deltaTime;
                    if (magnetTime <= 0)
                        EndMagnet();
                }

                // Gravity is applied only while the result stays above maxFallSpeed, so gravity
                // alone never pushes vertical speed past that limit.
                if (currentSpeed.y + gravity * deltaTime > maxFallSpeed)
                {
                    currentSpeed.y += gravity * deltaTime;
                }

                // This runs after gravity, so the fixed speeds set here override it. Only JUMP,
                // HIT and any state not listed keep the gravity result.
                switch (CurrentState)
                {
                    case GameGlobal.PlayerState.JUMP:
                        // A jump turns into a fall once vertical speed drops below half of
                        // maxFallSpeed.
                        if (currentSpeed.y < maxFallSpeed / 2.0f)
                        {
                            Falling();
                        }
                        break;
                    case GameGlobal.PlayerState.FALLING:
                        currentSpeed.y = maxFallSpeed * 2.0f;
                        break;
                    case GameGlobal.PlayerState.RUN:
                    case GameGlobal.PlayerState.SLIDE:
                    case GameGlobal.PlayerState.LANDING:
                        currentSpeed.y = maxFallSpeed;
                        break;
                }

                // Without invincibility nothing stops the player from dropping below
                // groundedLevel.
                if (invincible)
                {
                    newPos.y = Mathf.Max(groundedLevel, newPos.y + currentSpeed.y * deltaTime);
                }
                else
                {
                    newPos.y += currentSpeed.y * deltaTime;
                }

                newPos.x += currentSpeed.x * deltaTime;
                cachedTransform.position = newPos;

                if (OnPlayerMove != null)
                    OnPlayerMove(cachedTransform.position.x);
                if (OnSpeedChange != null) 
                {
                    OnSpeedChange(currentSpeed.x/maxRunSpeed);
                }
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Tunneling ignores all contacts, so path movement is not cut short by landing.
        if (CurrentState == GameGlobal.PlayerState.TUNNELING)
        {
            return;
        }
        if (coll.gameObject.layer == (int)GameGlobal.GameLayer.Ground || coll.gameObject.layer == (int)GameGlobal.GameLayer.Blocks)
        {
            // Ground and block contacts end only a fall or a hit. Other states do not change here.
            if (CurrentState == GameGlobal.PlayerState.FALLING || CurrentState == GameGlobal.PlayerState.HIT)
            {
                Landing();
            }
        }
    }

    /// <summary>
    /// The start clip plays once and the dash loop is queued behind it on the same track.
    /// </summary>
    public void PlayDashAnimation(bool isUltra)
    {
        if(isUltra)
        {
            skeletonAnimation.state.SetAnimation(normalLayer, "Dash_Consumable_Start", false);
            skeletonAnimation.state.AddAnimation(normalLayer, "Dash_Consumable", true, 0);
        }
        else
        {
            skeletonAnimation.state.SetAnimation(normalLayer, "Ingame_Dash_Starts", false);
            skeletonAnimation.state.AddAnimation(normalLayer, "Ingame_Dash", true, 0);
        }
    }

    /// <summary>
    /// Only queues the named loop after the current clip; nothing is cleared first.
    /// </summary>
    public void PlayDashAnimation(string animationName)
    {
        skeletonAnimation.state.AddAnimation(normalLayer, animationName, true, 0);
    }

    public void EndDashAnimation(bool isUltra)
    {
        // Dash end clip completion calls DashEnd, which clears this flag for the next dash.
        if (playerEndDash == true)
        {
            return;
        }
        playerEndDash = true;
        if(isUltra)
        {
            skeletonAnimation.state.SetAnimation(normalLayer, "Dash_Consumable_Ends", false);
        }
        else
        {
            skeletonAnimation.state.SetAnimation(normalLayer, "Ingame_Dash_end", false);
        }
    }

    /// <summary>
    /// Does nothing while dashing, so the dash clip keeps playing until DashEnd calls this again
    /// for the current state.
    /// </summary>
    public void ChangeAnimation(GameGlobal.PlayerState state, int jump)
    {
        if (dashing == true)
        {
            return;
        }
        switch (state)
        {
            case GameGlobal.PlayerState.RUN:
                skeletonAnimation.state.SetAnimation(normalLayer, "Running", true);
                break;
            case GameGlobal.PlayerState.JUMP:
                // jump is the count before the increment in Jump, so 0 plays the first-jump pair
                // and any later jump loops Jump_2b.
                if (jump == 0)
                {
                    skeletonAnimation.state.SetAnimation(normalLayer, "Jump_1", false);
                    skeletonAnimation.state.AddAnimation(normalLayer, "Jump_2a", true, 0);
                }
                else
                {
                    skeletonAnimation.state.SetAnimation(normalLayer, "Jump_2b", true);
                }
                break;
            case GameGlobal.PlayerState.SLIDE:
                skeletonAnimation.state.SetAnimation(normalLayer, "Slide", true);
                break;
            case GameGlobal.PlayerState.FALLING:
                skeletonAnimation.state.SetAnimation(normalLayer, "Jump_3", false);
                break;
            case GameGlobal.PlayerState.LANDING:
                skeletonAnimation.state.SetAnimation(normalLayer, "Jump_4", false);
                break;
            case GameGlobal.PlayerState.HIT:
                skeletonAnimation.state.SetAnimation(normalLayer, "Hit_1", false);
                break;
            case GameGlobal.PlayerState.EXPIRE:
                skeletonAnimation.state.SetAnimation(normalLayer, "Fail_1", false);
                skeletonAnimation.state.AddAnimation(normalLayer, "Fail_2", true, 0);
                break;
            case GameGlobal.PlayerState.REVIVE:
                skeletonAnimation.state.SetAnimation(normalLayer, "Revive", false);
                break;
            case GameGlobal.PlayerState.TUNNELING:
                skeletonAnimation.state.SetAnimation(normalLayer, "Running", true);
                break;
            case GameGlobal.PlayerState.KATA:
                skeletonAnimation.state.SetAnimation(normalLayer, "Grow", true);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Runs for clip completions on every track and matches on the clip name.
    /// </summary>
    private void HandleSpineAnimationComplete(AnimationState state, int trackIndex, int loopCount)
    {
        string aniName = state.GetCurrent(trackIndex).ToString();
        if (aniName == "Dash_Consumable_Ends" || aniName == "Ingame_Dash_end")
        {
            DashEnd();
        }
        if (aniName == "Jump_4")
        {
            // After a landing or hit clip, a slide input still in effect goes back to sliding; any
            // other input goes back to running.
            if (controlState == GameGlobal.ControlState.SLIDE)
            {
                Slide();
            }
            else
            {
                Run();
            }
		}
		else if (aniName == "Hit_1")
		{
			if (controlState == GameGlobal.ControlState.SLIDE)
			{
				Slide();
			}
			else
			{
				Run();
			}
		}
		else if (aniName == "Fail_1")
		{
			ExpireAnimationEnd();
		}
		else if (aniName == "Revive")
		{
			ReviveAnimationEnd();
		}
    }

    private void HandleSpineAnimationEvent(AnimationState state, int trackIndex, Spine.Event e)
    {
    }

    /// <summary>
    /// Subscribes the completion handler, so calling it again on the same skeleton adds a second
    /// subscription.
    /// </summary>
    public void Init(HamsterData hamsterData)
    {
        CurrentState = GameGlobal.PlayerState.FALLING;
        skeletonAnimation.state.Complete += new AnimationState.CompleteDelegate(HandleSpineAnimationComplete);

        maxRunSpeed = hamsterData.runSpeed;
        maxJumpStep = hamsterData.maxJump;
        maxDashSpeed = hamsterData.dashSpeed;
        maxDashTime = hamsterData.dashTime;
        charMagnetSize = hamsterData.magnetSize;

        skill.SetSkill(this, hamsterData.skillData);
        skeletonAnimation.skeleton.SetSkin(hamsterData.skin);
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
        ChangeAnimation(GameGlobal.PlayerState.FALLING, 0);
        jumpCount = 0;
        currentSpeed = Vector2.zero;
        // Floor height used by the invincible and expire movement.
        groundedLevel = 2.0f;
        invincible = false;
        dashing = false;
        ultraDashing = false;
        enterBonus = false;
        magnetTime = 0f;
        magnetActived = false;
        magnetCollider.radius = charMagnetSize;
        controlState = GameGlobal.ControlState.NONE;

    }

    public void Run()
    {
        // PlayerState values are tested as bit flags here: a state qualifies when its bits overlap
        // the listed set. Running can resume only from slide, landing, hit, revive or tunneling.
        if((CurrentState & (GameGlobal.PlayerState.SLIDE | GameGlobal.PlayerState.LANDING | GameGlobal.PlayerState.HIT | GameGlobal.PlayerState.REVIVE | GameGlobal.PlayerState.TUNNELING)) > 0)
        {
            jumpCount = 0;
            standCollider.enabled = true;
            CurrentState = GameGlobal.PlayerState.RUN;
            ChangeAnimation(CurrentState, jumpCount);
        }
    }

    public void Jump()
    {
        // With maxJumpStep 2, jumps are allowed at counts 0 and 1 and refused at 2 until a landing
        // or run resets the count.
        if(maxJumpStep > jumpCount && (CurrentState&(GameGlobal.PlayerState.RUN | GameGlobal.PlayerState.FALLING | GameGlobal.PlayerState.LANDING | GameGlobal.PlayerState.JUMP | GameGlobal.PlayerState.SLIDE)) > 0)
    {
            CurrentState = GameGlobal.PlayerState.JUMP;
            ChangeAnimation(CurrentState, jumpCount);
            jumpCount++;
            currentSpeed.y = jumpSpeed;
            InGameManager.Instance.PlayerJump();
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.JUMP);
        }
    }

    public void Slide()
    {
        // Sliding disables the standing collider; Run enables it again.
        if ((CurrentState & (GameGlobal.PlayerState.RUN | GameGlobal.PlayerState.LANDING | GameGlobal.PlayerState.HIT)) > 0)
        {
            standCollider.enabled = false;
            CurrentState = GameGlobal.PlayerState.SLIDE;
            ChangeAnimation(CurrentState, jumpCount);
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.SLIDE);
        }
    }

    public void Falling()
    {
        if((CurrentState & (GameGlobal.PlayerState.RUN | GameGlobal.PlayerState.JUMP | GameGlobal.PlayerState.SLIDE | GameGlobal.PlayerState.HIT)) > 0)
        {
            CurrentState = GameGlobal.PlayerState.FALLING;
            ChangeAnimation(CurrentState, jumpCount);
        }
    }

    public void Landing()
    {
        // Only a fall or a hit can turn into a landing, which zeroes vertical speed and the jump
        // count.
        if (CurrentState != GameGlobal.PlayerState.LANDING && CurrentState != GameGlobal.PlayerState.RUN)
        {
            if (CurrentState == GameGlobal.PlayerState.FALLING || CurrentState == GameGlobal.PlayerState.HIT)
            {
                CurrentState = GameGlobal.PlayerState.LANDING;
                jumpCount = 0;
                currentSpeed.y = 0f;
                ChangeAnimation(CurrentState, jumpCount);
            }
        }
    }

    public bool CheckCrash()
    {
        // A dash or the skill lets the player break through an obstacle instead of being hit.
        if (Dashing || skill.CrashObs())
        {
            return true;
        }
        return false;
    }

    public bool CheckHit()
    {
        if (CurrentState != GameGlobal.PlayerState.HIT && invincible == false)
        {
            return true;
        }
        return false;
    }

    public void Hit()
    {
        CurrentState = GameGlobal.PlayerState.HIT;
        ChangeAnimation(CurrentState, jumpCount);
        if (TimeOver == false)
        {
            invincible = true;
            // Reversing horizontal speed pushes the player back. UpdateMovement then eases it
            // toward run speed again.
            currentSpeed.x *= (-1);
            if (OnSpeedChange != null) 
            {
                OnSpeedChange(currentSpeed.x/maxRunSpeed);
            }
            StartInvincibleTweening();
        }
    }

    public void Expire()
    {
        if (magnetActived == true)
        {
            EndMagnet();
        }
        // During a dash only the end clip starts. DashEnd later sees TimeOver and calls Expire
        // again to finish the expiry.
        if (dashing == true)
        {
            EndDashAnimation(ultraDashing);
            return;
        }
        // The death sound and clip play only on the first entry into EXPIRE.
        if (CurrentState != GameGlobal.PlayerState.EXPIRE)
        {
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.DEATH);
            ChangeAnimation(GameGlobal.PlayerState.EXPIRE, jumpCount);
        }
        CurrentState = GameGlobal.PlayerState.EXPIRE;
    }

    public void ExpireAnimationEnd()
    {
        if (OnTimeOver != null)
        {
            OnTimeOver();
        }
    }

    public void Revive()
    {
        AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.REVIVE);
        CurrentState = GameGlobal.PlayerState.REVIVE;
        ChangeAnimation(CurrentState, jumpCount);
    }

    public void ReviveAnimationEnd()
    {
        // TimeOver is cleared before Run, and Run accepts REVIVE, so the player returns to running
        // with a fresh invincibility period.
        TimeOver = false;
        invincible = true;
        StartInvincibleTweening();
        Run();
    }

    public void StartInvincibleTweening()
    {
        skeletonAnimation.state.SetAnimation(1, "Invincible", true);
        // The coroutine is stopped and started by name, so a new call restarts the full
        // invincibleTime countdown.
        StopCoroutine("UpdateInvincible");
        StartCoroutine("UpdateInvincible", invincibleTime);
    }

    private IEnumerator UpdateInvincible(float time)
    {
        yield return new WaitForSeconds(time);
        InvincibleEnd();
    }

    private void InvincibleEnd()
    {
        skeletonAnimation.state.ClearTrack(1);
        // Invincibility from an active dash survives the end of the blink period.
        if (dashing == false)
        {
            invincible = false;
        }
    }

    public void UltraDash(float time)
    {
        // ultraDashing is set before Dash so the ultra clip and double speed target apply. The
        // magnet runs for the same time, without its effect clip.
        ultraDashing = true;
        Dash(time, 0f, false);
        Magnet(time, false, false);
    }

    /// <summary>
    /// Unlike Dash, it always replays the named loop, leaves the collider size alone, and reports
    /// whether the dash was accepted.
    /// </summary>
    public bool SkillDash(float skillVal, string visual)
    {
        if ((ultraDashing == true && dashing == true) || CurrentState == GameGlobal.PlayerState.EXPIRE)
        {
            return false;
        }
        dashTime += skillVal;
        PlayDashAnimation(visual);
        InvincibleEnd();
        playerEndDash = false;
        dashing = true;
        if (OnPlayerChangeState != null)
            OnPlayerChangeState(currentState, dashing, magnetActived, enterBonus);
        invincible = true;

        return true;
    }

    public void Dash(float extTime)
    {
        Dash(maxDashTime, extTime, true);
    }

    public void Dash(float pDashTime, float extTime, bool skillEx = true)
    {
        // An ultra dash already in progress cannot be extended, and nothing dashes after expiry.
        if ((ultraDashing == true && dashing == true) || CurrentState == GameGlobal.PlayerState.EXPIRE)
        {
            return;
        }
        // Time is added before the dashing check, so a second Dash during a dash only extends it
        // without restarting the animation.
        dashTime += pDashTime + extTime;
        if (skillEx == true)
        {
            dashTime += skill.GetTimeEx();
        }
        if (dashing == true)
        {
            return;
        }
        PlayDashAnimation(ultraDashing);
        InvincibleEnd();
        playerEndDash = false;
        dashing = true;
        if (OnPlayerChangeState != null)
            OnPlayerChangeState(currentState, dashing, magnetActived, enterBonus);
        invincible = true;
        // The standing box grows to 1.3 by 3.2 for the dash; DashEnd restores 1.3 by 2.0.
        standCollider.size = new Vector2(1.3f, 3.2f);
        standCollider.center = new Vector2(0.0f, 1.6f);
    }

    public void DashEnd()
    {
        playerEndDash = false;
        ultraDashing = false;
        dashing = false;
        if (OnPlayerChangeState != null)
            OnPlayerChangeState(currentState, dashing, magnetActived, enterBonus);
        dashTime = 0;
        // A time over that arrived during the dash ends in expiry here instead of invincibility.
        if (TimeOver)
        {
            Expire();
        }
        else
        {
            invincible = true;
            StartInvincibleTweening();
            standCollider.size = new Vector2(1.3f, 2.0f);
            standCollider.center = new Vector2(0.0f, 1.0f);
            ChangeAnimation(CurrentState, jumpCount);
        }
    }

    public void Magnet(float pMagnetTime, bool skillEx, bool playEffect = true)
    {
        // A shorter new duration never cuts the remaining magnet time; the skill bonus is added on
        // top.
        magnetTime = Mathf.Max(magnetTime, pMagnetTime);
        magnetActived = true;
        if (skillEx == true)
        {
            magnetTime += skill.GetTimeEx();
        }
        if (OnPlayerChangeState != null)
            OnPlayerChangeState(currentState, dashing, true, enterBonus);
        magnetCollider.radius = maxMagnetSize;
        if (playEffect == true)
        {
            skeletonAnimation.state.SetAnimation(2, "Magnet_effect", true);
        }
    }

    public void EndMagnet()
    {
        skeletonAnimation.state.ClearTrack(2);
        magnetTime = 0f;
        magnetActived = false;
        if (OnPlayerChangeState != null)
            OnPlayerChangeState(currentState, dashing, false, enterBonus);
        magnetCollider.radius = charMagnetSize;
    }

    public void EnterTunnel()
    {
        AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.TUNNEL);
        InvincibleEnd();
        CurrentState = GameGlobal.PlayerState.TUNNELING;
        ChangeAnimation(CurrentState, jumpCount);
        // The foot collider becomes a trigger so the player passes through geometry while
        // tunneling.
        footCollider.isTrigger = true;
    }
    /// <summary>
    /// Only stores the path and callback; UpdateMovement moves along it from the start on later
    /// physics steps.
    /// </summary>
    public void MovePlayerPosOnPath(Vector3[] path, float speed, GameDelegate.VoidDelegate callback)
    {
        movePath = path;
        pathMoveCallback = callback;
        moveOnPath = true;
        pathMoveTime = 0f;
    }
    public void ExitTunnel()
    {
        lastPos = cachedTransform.position;
        // z is reset to 0 so the player returns to the play plane after a path that may have left
        // it.
        lastPos.z = 0;
        cachedTransform.position = lastPos;
        footCollider.isTrigger = false;
        invincible = true;
        StartInvincibleTweening();
        jumpCount = 0;
        Run();
    }


    public void StartKataMutation(GameDelegate.VoidDelegate callback)
    {
        // The dash, magnet and blink overlays are ended before KATA, and invincible is set again
        // after InvincibleEnd clears the blink.
        DashEnd();
        EndMagnet();
        InvincibleEnd();
        invincible = true;
        CurrentState = GameGlobal.PlayerState.KATA;
        ChangeAnimation(CurrentState, jumpCount);
        AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_TRANS);
        StopCoroutine("UpdateScale");
        StartCoroutine(UpdateScale(1f, 5f, 0.3f, callback));
    }

    /// <summary>
    /// Waits 0.5 s, grows the scale from 1 to 3 along growCurve in about 0.3 s (rate 3.33 per
    /// second), waits 0.3 s, then runs the callback. It then scales from 5 to 30 over 0.6 s and
    /// resets to 1.
    /// </summary>
    private IEnumerator UpdateScale(float startS, float endS, float time, GameDelegate.VoidDelegate callback)
    {
        yield return new WaitForSeconds(0.5f);
        float t = 0f;
        float rate = 1.0f / 0.3f;
        float from = 1.0f;
        float to = 3.0f;
        float factor = 0f;
        while(t<1.0f)
        {
            t += Time.deltaTime * rate;
            factor = growCurve.Evaluate(t);
            cachedTransform.localScale = Vector3.one * (from * (1.0f - factor) + to * factor);
            yield return null;
        }
        yield return new WaitForSeconds(0.3f);
        callback();
        t = 0f;
        rate = 1.0f / 0.6f;
        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            cachedTransform.localScale = Vector3.one * Mathf.Lerp(5.0f, 30.0f, t);
            yield return null;
        }
        cachedTransform.localScale = Vector3.one;
    }


    public void EndKataRecovery(GameDelegate.VoidDelegate callback)
    {
        InvincibleEnd();
        invincible = false;
        CurrentState = GameGlobal.PlayerState.FALLING;
        cachedTransform.localScale = Vector3.one;
        // Restores the skeleton's blue colour channel to full.
        skeletonAnimation.skeleton.B = 1;
        ChangeAnimation(CurrentState, jumpCount);
        callback();
    }

}
