/*
 * Once startFollowing is set, moves this object every physics step to the target's position,
 * scaled per axis by followFactor and shifted by followoffset; target must be assigned by then.
 */
using UnityEngine;

public class FollowPlayerCam : MonoBehaviour 
{
	public bool						startFollowing;
	public Transform				cachedTransform;
	public tk2dCamera				targetCamera;
	public Transform				target;
	
	public Vector3					followFactor = Vector3.one;
	public Vector3					followoffset = Vector3.zero;
	
	void Awake()
	{
		if( cachedTransform == null )
		{
			cachedTransform = transform;
		}
		if( targetCamera == null )
		{
			targetCamera = GetComponent<tk2dCamera>();
		}
	}
	
	public void SetFollowOffset( Vector3 offset )
	{
		followoffset = offset;
	}

	void FixedUpdate()
	{
		if( startFollowing )
		{
			// With followFactor (1,0,0) and offset (0,2,-10), only the target's x is tracked, with
			// y held at 2 and z at -10.
			cachedTransform.position = Vector3.Scale( target.position , followFactor ) + followoffset;
		}
	}
}
