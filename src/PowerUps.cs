/*
 * A collectible that reads its type, subtype, id and path from the tile's integer value. It then
 * sizes its collider, picks a sprite or animation by type, and may follow a path. Touching the
 * player body hands it to the game manager. Touching the magnetic layer asks for a pull, after
 * which PlayMagneticAnimation flies it toward a target while the player's magnet is active. The
 * pulled and disappear flags stop path motion and block repeated pulls; each placement clears
 * both.
 */
using UnityEngine;
using System.Collections;

public class PowerUps : SpriteTile 
{	
	public enum PowerUpsType
	{
		SEED=1,
		COIN,
		DASH,
		MAGNET,
		RANDOM,
		KATA_BOUNS,
		LIFE,
		TIMEFREEZE,
		RAIN,
		R_CHAR,
		DASH_SK,
		MAGNET_SK
	}
	
	public enum PowerUpsSubType
	{
		A=1,
		B=2,
		C=3,
		D=4,
		E=5,
		F=6,
	}
	
	[SerializeField]private tk2dSpriteAnimator animater;

	public CircleCollider2D cachedCollider;
	
	public PowerUpsType type;
	public PowerUpsSubType sType;
	public int igpID;
	public float value;
	public bool inTunnel;
	
	public bool antiMagnetic;
	
	protected bool pulled;
	protected bool disappear;
	
	//for magnet
	private Transform magnetTran;
	
	public PathMoveManager.PathType moveType;
	public float pathScale;
	public float speed;
	public bool loop;
	public bool pinpong;
	
	public float magnetMoveTime = 1;
	public float magnetMoveTimeDash = 0.5f;
	private float pullTime = 10;
	
	public override void SetTile (TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localScale = Vector3.one;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up *data.y;
		cachedCollider.enabled = true;
		
		SetType(pData);
		
		pulled = false;
		disappear = false;
		
		// inTunnel round-trips through floatVal: any positive value sets it, and LoadTileData
		// writes back 1 or -1.
		inTunnel = pData.info.floatVal>0;
		
		MoveOnPath(null);
	}
	
	/// <summary>
	/// Takes a world position and leaves inTunnel and localScale as they were.
	/// </summary>
	public void SetTileWithFixedPosition(TileData pData, Vector3 fixedPos) {
		data = pData;
		cachedTransform.position = fixedPos;
		cachedCollider.enabled = true;
		
		SetType(pData);
		
		pulled = false;
		disappear = false;
		
		MoveOnPath(null);
	}
	
	public TileData LoadTileData()
	{
		//+ inTunnel parameter
		data.info.floatVal = inTunnel? 1 : -1; 
		// The int casts truncate toward zero, so a local x of 3.7 is saved as 3.
		return new TileData((int)cachedTransform.localPosition.x, (int)cachedTransform.localPosition.y, 0, data.info);
	}
	
	public void Disappear()
	{
		animater.enabled = true;
		disappear = true;
		animater.Play("disappear");
	}
	
	void OnTriggerEnter2D(Collider2D coll)
	{
		if(disappear) return;
		
		// Anti-magnetic items react only to the player body and never to the magnetic layer.
		if(antiMagnetic)
		{
			if(coll.gameObject.layer == (int)GameGlobal.GameLayer.PlayerBody)
			{
				cachedCollider.enabled = false;
				InGameManager.Instance.PickPowerUps(this);
			}
			return;
		}
		
		
		if(coll.gameObject.layer == (int)GameGlobal.GameLayer.PlayerBody)
		{
			cachedCollider.enabled = false;
			InGameManager.Instance.PickPowerUps(this);
		}
		else if(!pulled && coll.gameObject.layer == (int)GameGlobal.GameLayer.Magnetic)
		{
			//activate magnetic animation
			InGameManager.Instance.PullPowerUps(this);
		}
	}
	
	void OnTriggerStay2D(Collider2D coll)
	{
		if(coll.gameObject.layer == (int)GameGlobal.GameLayer.PlayerBody)
		{
			cachedCollider.enabled = false;
			InGameManager.Instance.PickPowerUps(this);
		}
		else if(!antiMagnetic && !pulled && !disappear && coll.gameObject.layer == (int)GameGlobal.GameLayer.Magnetic)
		{
			InGameManager.Instance.PullPowerUps(this);
		}
	}
	
	public void PlayMagneticAnimation(Transform target, bool speedUp)
	{
		// Here pullTime is the flight time in seconds; a shorter time while dashing makes the item
		// fly faster.
		if(speedUp)
			pullTime = magnetMoveTimeDash;
		else
			pullTime = magnetMoveTime;
		
		magnetTran = target;
		pulled = true;
		
		StartCoroutine(MoveTile(cachedTransform.position, pullTime));
	}
	
	IEnumerator MoveTile(Vector3 startPos, float time)
	{
		float pos = 0;
		float rate = 1/time;
		
		// pos is not capped, but Lerp clamps it. After the flight time the item sits on the target
		// and follows it until it disappears or the magnet turns off.
		while( !disappear && InGameManager.Instance.PlayerMagneticActive)
		{
			pos += Time.deltaTime * rate;
			cachedTransform.position = Vector3.Lerp(startPos, magnetTran.position, pos);
			yield return null;
		}
		
		EndMagneticAnimation();
	}
	
	void EndMagneticAnimation()
	{
	}
	
	void ParseType(int intVal)
	{
		// The value is split by digit position: for 20305, igpID is 305, the subtype is 5 (E), the
		// type is 3 (DASH) and moveType is 2.
		igpID = intVal%10000;
		sType = (PowerUpsSubType)(intVal%100);
		type = (PowerUpsType) ((intVal/100)%100);
		
		moveType = (PathMoveManager.PathType) (intVal/10000);
	}
	
	public virtual void SetType(TileData pData)
	{	
		SetType(pData.info.intVal, pData.info.floatVal, pData.info.stringVal);
	}
	
	public virtual void SetType(int pType, float pValue, string pString)
	{
		ParseType(pType);
		value = pValue;
		
		animater.enabled = true;
		switch(type)
		{
		case PowerUpsType.SEED:
			animater.enabled = false;
			cachedCollider.radius = 0.5f;
			if(sType == PowerUpsSubType.A)
			{
				sprite.SetSprite(GameStateManager.Instance.CurrentStates.seedIcon);
			}
			else
			{
				sprite.SetSprite(pString);
			}
			break;
		case PowerUpsType.MAGNET:
			cachedCollider.radius = 0.5f;
			animater.Play(GameStateManager.Instance.CurrentStates.magnetIcon);
			break;
		case PowerUpsType.COIN:			
			if(sType == PowerUpsSubType.A || sType == PowerUpsSubType.B || sType == PowerUpsSubType.C)
				cachedCollider.radius = 0.5f;
			else
				cachedCollider.radius = 1.2f;
			
			animater.Play(pString);
			break;
		case PowerUpsType.LIFE:
			// Other LIFE subtypes keep whatever radius the collider already had.
			if(sType == PowerUpsSubType.A)
				cachedCollider.radius = 0.5f;
			else if(sType == PowerUpsSubType.B)
				cachedCollider.radius = 0.8f;
			
			animater.Play(pString);
			break;
		default:
			cachedCollider.radius = 0.5f;
			animater.Play(pString);
			break;
		}
	}
	
	public void MoveOnPath(GameDelegate.VoidDelegate callback)
	{
		if(moveType != PathMoveManager.PathType.NONE)
			StartCoroutine(UpdatePosOnPath(moveType, callback));
		
	}
	
	IEnumerator UpdatePosOnPath(PathMoveManager.PathType mType, GameDelegate.VoidDelegate callback)
	{
		PathMoveData pathData = InGameManager.Instance.pathMoveManager.GetPathMoveData(mType, cachedTransform.localPosition, pathScale);
		
		float t = 0;
		while(true)
		{
			if(pulled || disappear) break;
			if(loop)
			{
				// In ping-pong mode, a sine of Time.time is mapped to the range 0 to 1, so the
				// item swings back and forth. Plain looping wraps t past 1 back to the start.
				if(pinpong)
					t = (Mathf.Sin(Time.time * speed)+1)/2;
				else
				{
					t += Time.deltaTime*speed;
					if(t>1) t--;
				}
			}
			else
			{
				// Without looping, the walk ends once t passes 1, which takes about 2 s at speed
				// 0.5, and then the callback runs.
				if(t>1) break;
				t += Time.deltaTime*speed;
			}
			if(pathData.isCurve)
				cachedTransform.localPosition = Spline.Interp((Spline.Path)pathData.movePath, t, pathData.easingType, true, true);
			else
				cachedTransform.localPosition = LinePath.Interp(pathData.movePath, t, pathData.easingType, true, true);
			yield return null;
		}
		if(callback != null)
			callback();
	}

}
