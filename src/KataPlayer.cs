/*
 * Drives the giant player form, built from two Spine skeletons that play matching layered
 * animations. It walks right with an eased acceleration, grabs People with either hand, digests
 * them into score and a queue of coins, and grows or shrinks during transitions. State is a bit
 * mask of KataPlayerState flags that the entry points read, and TRANS blocks input, hooks and
 * movement until the Roar at the end of StartMutation clears it. Animation callbacks are keyed by
 * animation and fired from skeletonAnimationR's Complete event, while its Spine events switch hand
 * colliders, play sounds and trigger digestion. Init must run first, since it subscribes those
 * handlers and applies the skin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;



public class KataPlayer : MonoBehaviour
{
    /// <summary>
    /// Raised once per held character when an eat animation ends, after that character's coins are
    /// queued and its score added.
    /// </summary>
    public delegate void DigestPeopleDelegate (People target);
    public DigestPeopleDelegate OnDigestPeople;

    /// <summary>
    /// Raised for each queued coin as it is released, with its value and the world position of
    /// poopExitTrans at z 0.
    /// </summary>
    public delegate void PoopCoinDelegate(int coinVal, Vector3 poopPos);
    public PoopCoinDelegate OnPoopCoin;

    public enum KataPlayerAnimation {
        NONE,
        Grow,
        Roar,
        idle,
        Walk,
        Shake,
        Eat_R,
        Eat_L,
        Shrink,
        Poo_gold
    }

    /// <summary>
    /// The values are distinct powers of two, so several can be set in state at once; for example
    /// MOVE together with HOOK is 3.
    /// </summary>
    public enum KataPlayerState {
        MOVE = 1,
        HOOK = 2,
        ATTACK = 4,
        BLOCKED = 8,
        TRANS = 16
    }

    public SkeletonAnimation skeletonAnimationR;
    public SkeletonAnimation skeletonAnimationL;
    public Transform cachedTransform;
    public Transform poopExitTrans;

    public Transform rightHandTrans;
    public Transform leftHandTrans;

    public Collider2D rightHandCollider;
    public Collider2D leftHandCollider;

    public float maxSpeed;
    public float accTime;
    public float speedDownWhenHook;

    public event GameDelegate.FloatDelegate OnPlayerMove;
    public event GameDelegate.FloatDelegate OnSpeedChange;

    /// <summary>
    /// Acceleration progress from 0 to 1: each physics step adds deltaTime/accTime, a hook scales
    /// it down and Stand resets it to 0.
    /// </summary>
    private double runTime = 0;
    /// <summary>
    /// Bit mask of KataPlayerState values; Reset leaves it holding TRANS only (16).
    /// </summary>
    public int state = 0;

    /// <summary>
    /// One slot per Spine track 0 to 2, holding the animation last started on that track; the
    /// completion handler uses the track index to find which callback to run.
    /// </summary>
    public KataPlayerAnimation[] currentAnimation = new KataPlayerAnimation[3];

    [SerializeField]
    private Vector3 lastPos;
    /// <summary>
    /// One-shot callbacks keyed by animation: an entry is removed once it has run, and registering
    /// the same animation again replaces the waiting callback.
    /// </summary>
    private Dictionary<KataPlayerAnimation, GameDelegate.VoidDelegate> animationCallbackDict = new Dictionary<KataPlayerAnimation, GameDelegate.VoidDelegate>();

    /// <summary>
    /// Characters held in a hand until the next eat-end event digests them.
    /// </summary>
    private List<People> charList = new List<People>();

    /// <summary>
    /// Coin values waiting to be released one at a time by PendingToPoolCoins.
    /// </summary>
    public Queue<int> poopList = new Queue<int>();
    /// <summary>
    /// Handle of the last capture sound, kept so that a new one starts only after it has stopped
    /// playing.
    /// </summary>
    AudioObject audioCatch;

    public bool GetState (KataPlayerState flag)
    {
        // True when any bit of flag is set in state.
        return ((state & (int)flag) == 0) ? false : true;
    }

    /// <summary>
    /// Sets or clears only the bits of flag; for example, clearing HOOK from state 3 gives 1.
    /// </summary>
    public void SetState (KataPlayerState flag, bool b)
    {
        if(b)
        {
            state = state | (int)flag;
        }
        else
        {
            state = state & ~((int)flag);
        }
    }

    /// <summary>
    /// Starts the animation on the skeletons and records it in that track's currentAnimation slot:
    /// track 0 holds body loops and transforms, track 1 hand actions and track 2 the coin drop. A
    /// given callback is stored before the animation starts, and passing none leaves any earlier
    /// callback for that animation waiting.
    /// </summary>
    public void PlayerAnimation(KataPlayerAnimation animation, GameDelegate.VoidDelegate finishCallBack=null)
    {
        if(finishCallBack!=null)
        {
            if(animationCallbackDict.ContainsKey(animation))
                animationCallbackDict[animation]=finishCallBack;
            else
                animationCallbackDict.Add(animation, finishCallBack);
        }
        
        
        switch(animation)
        {
            case KataPlayerAnimation.Grow:
                skeletonAnimationR.state.SetAnimation(0, "Grow",false);
                skeletonAnimationL.state.SetAnimation(0, "Grow",false);
                currentAnimation[0]=animation;
                break;
            case KataPlayerAnimation.Roar:
                skeletonAnimationR.state.SetAnimation(0, "Roar",false);
                skeletonAnimationL.state.SetAnimation(0, "Roar",false);        
                currentAnimation[0]=animation;
                break;
            case KataPlayerAnimation.idle:
                // A looping body animation restarts only when something else is on track 0, so
                // repeated Move or Stand calls do not reset the loop.
                if(currentAnimation[0]!=KataPlayerAnimation.idle)
                {
                    skeletonAnimationR.state.SetAnimation(0, "Idle_Layer1",true);
                    skeletonAnimationL.state.SetAnimation(0, "Idle_Layer2",true);            
                    currentAnimation[0]=animation;
                }
                break;
            case KataPlayerAnimation.Walk:
                if(currentAnimation[0]!=KataPlayerAnimation.Walk)
                {
                    skeletonAnimationR.state.SetAnimation(0, "Walk_Layer1",true);
                    skeletonAnimationL.state.SetAnimation(0, "Walk_Layer2",true);            
                    currentAnimation[0]=animation;
                }
                break;    
            case KataPlayerAnimation.Eat_R:
                skeletonAnimationR.state.SetAnimation(1, "R_Eat_Layer1",false);
                skeletonAnimationL.state.SetAnimation(1, "R_Eat_Layer2",false);
                currentAnimation[1]=animation;

                break;
            case KataPlayerAnimation.Eat_L:
                skeletonAnimationR.state.SetAnimation(1, "L_Eat_Layer1",false);
                skeletonAnimationL.state.SetAnimation(1, "L_Eat_Layer2",false);
                currentAnimation[1]=animation;
                break;
            case KataPlayerAnimation.Shake:
                skeletonAnimationR.state.SetAnimation(1, "Shake_Layer1",false);
                skeletonAnimationL.state.SetAnimation(1, "Shake_Layer2",false);
                currentAnimation[1]=animation;
                break;
            case KataPlayerAnimation.Shrink:
                skeletonAnimationR.state.SetAnimation(1, "Shrink_Layer1",false);
                skeletonAnimationL.state.SetAnimation(1, "Shrink_Layer2",false);
                currentAnimation[1]=animation;
                break;

            // Only skeletonAnimationL plays the coin drop, on its own track, so it overlays
            // walking and eating.
            case KataPlayerAnimation.Poo_gold:
                skeletonAnimationL.state.SetAnimation(2, "Poo_gold_Layer2",false);
                currentAnimation[2]=animation;

                break;

        }
    }

    /// <summary>
    /// Looks up the animation recorded for the finished track, runs its callback once and removes
    /// it, so the next completion of that animation needs a new callback.
    /// </summary>
    private void HandleSpineAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if(animationCallbackDict.ContainsKey(currentAnimation[trackIndex]))
        {
            animationCallbackDict[currentAnimation[trackIndex]].Invoke();
            animationCallbackDict.Remove(currentAnimation[trackIndex]);
        }
    }

    private void HandleSpineAnimationEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Eat start and end events bracket the window in which the matching hand collider can
        // catch People, and the end event also digests whatever was caught.
        if(e.Data.Name=="Building_Shake")
        {
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_SHAKE);
        }
        else if (e.Data.Name=="Chewing")
        {

        }
        else if (e.Data.Name=="Roar")
        {
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_ROAR);
        }
        else if (e.Data.Name=="L_Eat_Start")
        {
            leftHandCollider.enabled=true;
        }
        else if (e.Data.Name=="R_Eat_Start")
        {
            rightHandCollider.enabled=true;            
        }
        else if (e.Data.Name=="L_Eat_End")
        {
            leftHandCollider.enabled=false;
            DigestCharacters();
        }
        else if (e.Data.Name=="R_Eat_End")
        {
            rightHandCollider.enabled=false;
            DigestCharacters();
        }
        else if (e.Data.Name=="Foot_Thump")
        {
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_FOOTSTEPS);
        }
    }

    public void Init(HamsterData hamsterData)
    {
        // Completion and Spine events are heard on skeletonAnimationR only.
        skeletonAnimationR.state.Complete += HandleSpineAnimationComplete;
        skeletonAnimationR.state.Event += HandleSpineAnimationEvent;

        // Both skeletons take the hamster's skin name with "_Katamode" appended;
        // SetSlotsToSetupPose then applies the new skin's attachments.
        skeletonAnimationR.skeleton.SetSkin(hamsterData.skin+"_Katamode");
        skeletonAnimationR.skeleton.SetSlotsToSetupPose();

        skeletonAnimationL.skeleton.SetSkin(hamsterData.skin+"_Katamode");
        skeletonAnimationL.skeleton.SetSlotsToSetupPose();
        // Reset leaves only TRANS set, so input and movement stay off until the roar in
        // StartMutation ends.
        Reset();
        PlayerAnimation(KataPlayerAnimation.Grow);

        charList = new List<People>();
        poopList = new Queue<int>();

    }

    /// <summary>
    /// Clears waiting callbacks, track records, hand colliders and acceleration, then sets TRANS so
    /// the player stays frozen until a transition ends.
    /// </summary>
    public void Reset()
    {
        animationCallbackDict = new Dictionary<KataPlayerAnimation, GameDelegate.VoidDelegate>();
        currentAnimation = new KataPlayerAnimation[3];
        rightHandCollider.enabled=false;
        leftHandCollider.enabled=false;
        runTime = 0;
        state = 0;
        SetState(KataPlayerState.TRANS, true);
    }

    /// <summary>
    /// Grows the player from scale 0 to 1 in two steps: 0 to 0.6 over 0.3 s, then, after a 0.2 s
    /// pause, 0.6 to 1 over 0.3 s. When the Roar animation that follows completes, RoarEnd clears
    /// TRANS and starts walking before the caller's callback runs.
    /// </summary>
    public void StartMutation(GameDelegate.VoidDelegate callback)
    {
        SetState(KataPlayerState.TRANS, true);
        PlayerAnimation(KataPlayerAnimation.Grow);

        StopCoroutine("UpdateScale");
        StartCoroutine(UpdateScale(0.0f, 0.6f, 0.3f, 0,()=>
        {
            StartCoroutine(UpdateScale(0.6f, 1f, 0.3f, 0.2f, ()=>
            {
                PlayerAnimation(KataPlayerAnimation.Roar, ()=>
                {
                    RoarEnd();
                    callback.Invoke();
                });
            }));
        }));
    }

    /// <summary>
    /// Shrinks the player away only after the Grow animation completes: scale goes from 1 to 0.6
    /// and then from 0.6 to 0, each step taking 0.2 s after a 0.3 s pause, and the callback runs
    /// last. TRANS stays set, so movement and input are off during and after the shrink.
    /// </summary>
    public void StartRecovery(GameDelegate.VoidDelegate callback)
    {
        StopCoroutine("UpdateHooking");
        SetState(KataPlayerState.TRANS, true);

        StopCoroutine("UpdateScale");
        PlayerAnimation(KataPlayerAnimation.Grow, ()=>
        {
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_SHRINK);
            StartCoroutine(UpdateScale(1f, 0.6f, 0.2f, 0.3f, ()=>
            {
                StartCoroutine(UpdateScale(0.6f, 0.0f, 0.2f, 0.3f,()=>
                {
                    callback.Invoke();
                }));
            }));
        });
    }

    /// <summary>
    /// Waits delay seconds, then lerps the uniform scale from startS to endS over about time
    /// seconds and calls callback once. For example, time 0.3 gives a rate of about 3.33, so t
    /// passes 1 after roughly 0.3 s of frames; Mathf.Lerp clamps t, so the last frame sets exactly
    /// endS.
    /// </summary>
    IEnumerator UpdateScale(float startS, float endS, float time, float delay, GameDelegate.VoidDelegate callback)
    {
        yield return new WaitForSeconds(delay);

        float t = 0f;
        float rate = 1f / time;
        while ( t <1f )
        {
            t += Time.deltaTime * rate;
            cachedTransform.localScale = Vector3.one * Mathf.Lerp (startS, endS, t );
            yield return null;
        }
        callback.Invoke();
    }

    public void updateScaleCallback(float val)
    {
        cachedTransform.localScale = Vector3.one*val;
    }

    /// <summary>
    /// jumpBtn picks the upper hook and any other input picks the lower one; only a press (btnDown)
    /// acts, and nothing happens during a transition.
    /// </summary>
    public void UpdateControlState(bool jumpBtn, bool btnDown)
    {
        if(GetState(KataPlayerState.TRANS))
        {
            return;
        }
        if (jumpBtn) {
            if(btnDown)
            {
                UpperHook();
            }
        }
        else
        {
            if(btnDown)
            {
                LowerHook();            
            }
        }
    }

    /// <summary>
    /// Movement runs in the physics step, so deltaTime here is the fixed step.
    /// </summary>
    void FixedUpdate () {
        UpdateMovement();

    }

    /// <summary>
    /// While TRANS or BLOCKED is set, it reports speed 0 and leaves position and runTime untouched.
    /// Otherwise runTime ramps toward 1, and only when MOVE is set does x advance by the eased
    /// factor times maxSpeed per second. OnPlayerMove is raised with local x even when the player
    /// is not moving. Example: accTime 2 with a 0.02 s step adds 0.01 per step, so full speed is
    /// reached after 100 steps, or 2 s.
    /// </summary>
    private void UpdateMovement()
    {
        if(GetState(KataPlayerState.TRANS) || GetState(KataPlayerState.BLOCKED))
        {
            if(OnSpeedChange != null)
                OnSpeedChange(0);
            return ;
        }

        lastPos = cachedTransform.localPosition;
        Vector3 pos = lastPos;
        if(runTime<1)
        {
            float rate = 1 / (accTime );
            runTime +=  (Time.deltaTime * rate);
        }
        else{
            runTime = 1;
        }
        if(GetState(KataPlayerState.MOVE))
        {
            float speedFactor = Easing.EaseOut(runTime, EasingType.Sine);
            if(OnSpeedChange!=null)
                OnSpeedChange(speedFactor);
            pos.x +=  speedFactor * maxSpeed * Time.deltaTime;
        }

        cachedTransform.localPosition = pos;
        if(OnPlayerMove != null)
            OnPlayerMove(cachedTransform.localPosition.x);
    }

    /// <summary>
    /// Sets ATTACK, during which CatchCharacter ignores new characters, until PassBuilding clears
    /// it.
    /// </summary>
    public void AttackBuilding()
    {
        if(GetState(KataPlayerState.TRANS))
        {
            return;
        }
        SetState(KataPlayerState.ATTACK, true);        
    }

    /// <summary>
    /// Sets BLOCKED, which halts UpdateMovement and turns hooks into Shake; Stand also resets
    /// acceleration.
    /// </summary>
    public void EncounterBuilding()
    {
        if(GetState(KataPlayerState.TRANS))
        {
            return;
        }
        SetState(KataPlayerState.BLOCKED, true);
        Stand();
    }

    /// <summary>
    /// Clears both building flags and resumes walking; the Walk animation plays only if no hook is
    /// running.
    /// </summary>
    public void PassBuilding()
    {
        if(GetState(KataPlayerState.TRANS))
        {
            return;
        }
        SetState(KataPlayerState.ATTACK, false);
        SetState(KataPlayerState.BLOCKED, false);
        Move();
    }

    /// <summary>
    /// Ends the mutation: clearing TRANS enables input and movement again.
    /// </summary>
    private void RoarEnd()
    {
        SetState(KataPlayerState.TRANS, false);
        Move();
    }

    /// <summary>
    /// While a hook animation runs, the walk loop is left for HookEnd to start; MOVE is set either
    /// way.
    /// </summary>
    private void Move()
    {        
        if(!GetState(KataPlayerState.HOOK))
            PlayerAnimation(KataPlayerAnimation.Walk);
        SetState(KataPlayerState.MOVE, true);
    }

    /// <summary>
    /// Resetting runTime makes the next walk start again from a standstill.
    /// </summary>
    private void Stand()
    {      
        runTime = 0;
        
        if(!GetState(KataPlayerState.HOOK))
            PlayerAnimation(KataPlayerAnimation.idle);
        SetState(KataPlayerState.MOVE, false);
    }

    /// <summary>
    /// The upper hook uses the left hand. Multiplying runTime by speedDownWhenHook (0.5, say,
    /// halves the progress) drops the eased speed, which then ramps back up. HOOK blocks any other
    /// hook until HookEnd.
    /// </summary>
    private void UpperHook()
    {
        if(GetState(KataPlayerState.TRANS) || GetState(KataPlayerState.HOOK))
        {
            return;
        }

        runTime = runTime*speedDownWhenHook;
        SetState(KataPlayerState.HOOK, true);

        // Against a building, the left collider stays on for the whole Shake and is turned off
        // when it completes; otherwise the Spine events of Eat_L switch it.
        if(GetState(KataPlayerState.BLOCKED))
        {
            leftHandCollider.enabled = true;
            PlayerAnimation(KataPlayerAnimation.Shake, ()=>{
                leftHandCollider.enabled = false;
                    HookEnd();
            });
        }
        else
        {
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_EAT);
            PlayerAnimation(KataPlayerAnimation.Eat_L, ()=>
            {
                HookEnd();
            });
        }

    }

    /// <summary>
    /// Mirrors UpperHook, using the right hand and Eat_R.
    /// </summary>
    private void LowerHook()
    {
        if(GetState(KataPlayerState.TRANS) || GetState(KataPlayerState.HOOK))
        {
            return;
        }
        runTime = runTime*speedDownWhenHook;
        SetState(KataPlayerState.HOOK, true);

        if(GetState(KataPlayerState.BLOCKED))
        {
            rightHandCollider.enabled = true;
            PlayerAnimation(KataPlayerAnimation.Shake, ()=>
            {
                rightHandCollider.enabled = false;
                HookEnd();
            });
        }
        else
        {
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_EAT);
            PlayerAnimation(KataPlayerAnimation.Eat_R, ()=>
            {
                HookEnd();
            });
        }
    }

    /// <summary>
    /// Runs when a hook animation completes: it clears HOOK and returns to idle or walking
    /// depending on BLOCKED. If a transition has started, the flags are left as they are.
    /// </summary>
    private void HookEnd()
    {
        if(GetState(KataPlayerState.TRANS))
        {
            return;
        }
        SetState(KataPlayerState.HOOK, false);
        if(GetState(KataPlayerState.BLOCKED))
        {
            Stand();            
        }
        else {
            Move();
        }
    }

    /// <summary>
    /// Ignored while ATTACK is set. The character is parented to the right hand when that hand's
    /// collider is on, and to the left hand otherwise.
    /// </summary>
    public void CatchCharacter(People character)
    {
        if(GetState(KataPlayerState.ATTACK))
        {
            return;
        }
        if(audioCatch == null || !audioCatch.inUse)
        {
            audioCatch = AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_CAPTURE);
        }
            
        charList.Add(character);

        if(rightHandCollider.enabled)
            character.Catched(rightHandTrans);
        else
            character.Catched(leftHandTrans);
    }

    /// <summary>
    /// For each held character it queues the coins, adds the score and raises OnDigestPeople, then
    /// empties the list; one grab sound plays per non-empty batch.
    /// </summary>
    private void DigestCharacters()
    {
        if(charList.Count>0)
        {
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_GRAB);
            foreach(People character in charList)
            {        
                AddToPoopList(character.coinVal);
                InGameManager.Instance.AddScore(character.scoreVal);

                if(OnDigestPeople!=null)
                    OnDigestPeople(character);
                
            }
            charList.Clear();
        }
    }

    /// <summary>
    /// True while PendingToPoolCoins is draining poopList, so only one drain runs at a time.
    /// </summary>
    private bool isPendingToPool = false;

    /// <summary>
    /// Enqueues the coin and starts a drain only if none is running; a running drain picks up later
    /// entries.
    /// </summary>
    private void AddToPoopList(int coinVal)
    {
        poopList.Enqueue(coinVal);
        if(isPendingToPool)
            return;
        StartCoroutine(PendingToPoolCoins());
    }

    /// <summary>
    /// Releases queued coins one every 0.2 s. For example, three coins queued together come out at
    /// 0, 0.2 and 0.4 s, because the first dequeue happens as soon as the coroutine starts.
    /// </summary>
    IEnumerator PendingToPoolCoins()
    {
        isPendingToPool = true;
        while(poopList.Count>0)
        {
            PoopCoin(poopList.Dequeue());
            yield return new WaitForSeconds(0.2f);
        }
        isPendingToPool = false;
    }

    /// <summary>
    /// Plays the gold sound and the coin-drop animation, then reports the coin through OnPoopCoin.
    /// </summary>
    private void PoopCoin(int val)
    {
        AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.GOLD);
        PlayerAnimation(KataPlayerAnimation.Poo_gold);
        
        Vector3 pooPos = new Vector3(poopExitTrans.position.x, poopExitTrans.position.y, 0);

        if(OnPoopCoin!=null)
        {
            OnPoopCoin(val, pooPos);
        }
    }

    private void OnDrawGizmos()
    {
    }
}
