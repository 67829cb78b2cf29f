/*
 * A crowd character that runs right at a data-driven speed until a hand or foot trigger touches
 * it. A hook-layer collider reports it through OnCatched, and Catched then parents it to the hand
 * and stops its running. A foot-layer collider kills it instead: it plays a fall animation and
 * fades out over 2 s before OnRemove is raised.
 */
using UnityEngine;
using System.Collections;
using GoogleFu;

public class People : MonoBehaviour
{
    public delegate void CatchedDelegate (People target);
    public CatchedDelegate OnCatched;

    public delegate void RemoveDelegate (People target);
    public RemoveDelegate OnRemove;

    public enum PeopleState
    {
        Stand,
        Run,
        Fly,
        Catched,
        Fall
    }

    public int collectFlagIdx = 0;
    public Transform cachedTransform;
    public tk2dSprite sprite;
    public tk2dSpriteAnimator animater;
    public CircleCollider2D cachedCollider;

    [SerializeField]
    private PeopleState state;
    public float speed;

    public bool isDead;
    public bool isCatched;
    public int coinVal;
    public int scoreVal;
    public PeopleStatsRow peopleData;

    public void InitCharacter(PeopleStatsRow data) {
        this.peopleData = data;

        // Base speed plus a random extra between 0 and _SPEEDDEV.
        speed = data._SPEED + Random.Range( 0, data._SPEEDDEV*10)/10f;

        isDead = false;
        isCatched = false;
        coinVal = data._COIN;
        scoreVal = data._SCORE;
        sprite.color = Color.white;
        animater.Play(data._SKIN + "_run");
        Run();
    }

    /// <summary>
    /// Only the Run state moves the character; in Catched it stays where its parent holds it.
    /// </summary>
    void FixedUpdate () {
        if (isDead)
            return;
        switch(state)
        {
            case PeopleState.Stand:
                break;
            case PeopleState.Run:
                Vector3 p = cachedTransform.localPosition;
                p.x += speed * Time.deltaTime;
                cachedTransform.localPosition = p;
                break;

        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Each character reacts only once, since caught or dead ones ignore later triggers.
        if (isCatched || isDead)
            return;

        if( coll.gameObject.layer == (int)GameGlobal.GameLayer.Hook)
        {
            if(OnCatched!=null)
            {
                OnCatched(this);
            }
        }
        else if(coll.gameObject.layer == (int)GameGlobal.GameLayer.Foot)
        {
            Dead();
        }
    }

    private void Dead()
    {
        AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_CROWD);

        isDead = true;
        animater.Play(peopleData._SKIN + "_fall");
        StartCoroutine(Dying(2f));        
    }

    IEnumerator Dying(float time)
    {
        float t = 0f;
        float rate = 1f / time;
        while ( t <1f )
        {
            t += Time.deltaTime * rate;
            // Color.black has only an alpha component, so alpha becomes 1 - t; for example, at t
            // 0.5 the sprite is half faded.
            sprite.color = Color.white - Color.black * ((1 -Mathf.Lerp(1f, 0f, t )));
            
            yield return null;
        }
        RemoveFromStage();
    }

    public void RemoveFromStage()
    {
        if(OnRemove!=null)
            OnRemove(this);
    }

    private void Stand()
    {
        state = PeopleState.Stand;
    }

    private void Run()
    {
        state = PeopleState.Run;
    }

    /// <summary>
    /// Parented to the hand, it now moves with it, and isCatched stops any further trigger
    /// handling.
    /// </summary>
    public void Catched(Transform holderTrans)
    {
        cachedTransform.parent = holderTrans;
        isCatched = true;

        state = PeopleState.Catched;
    }
}
