/*
 * A tunnel entrance that reacts the first time the player body enters after each placement. It
 * then sends the game manager its path, shifted to the tunnel's world position, together with the
 * tunnel type.
 */
using UnityEngine;

public class Tunnel : Tile 
{
	public enum TunnelType
	{
		Normal = 1,
		Sky,
		Underground,
	}
	
	public TunnelType type = TunnelType.Normal;
	public BoxCollider2D entranceCollider;
	
	public float duration;
	
	public Vector3[] path;
	
	[SerializeField]private bool closed;
	
	public override void SetTile (TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up *data.y;
		InitTunnel();
	}
	
	void InitTunnel()
	{
		closed = false;
	}
	
	Vector3[] GetPath(Vector3 targetPos)
	{
		Vector3[] temp = new Vector3[path.Length];
		for(int i=0; i<path.Length; i++)
		{
			// Path points are local offsets, so a point at (2, 1, 0) on a tunnel at (40, 0, 0)
			// becomes (42, 1, 0).
			temp[i] = path[i] + targetPos;
		}
		return temp;
	}	

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(closed) return;
		
		if(coll.gameObject.layer != (int)GameGlobal.GameLayer.PlayerBody)
		{
			return;
		}
		
		closed = true;
		
		InGameManager.Instance.PlayerEnterTunnel(GetPath(cachedTransform.position), type);
	}
	
	void OnDrawGizmos()
	{
		// Draws the same offset path in the editor, both as a line and as a red spline.
		Vector3[] temp = new Vector3[path.Length];
		
		for(int i=0; i<path.Length; i++)
		{
			temp[i] = path[i] + transform.position;
		}
		
		if(temp.Length>0)
		{
			Line.GizmoDraw(temp);
			Spline.GizmoDraw(Color.red, temp, 1, EasingType.Linear);
		}
	}
}
