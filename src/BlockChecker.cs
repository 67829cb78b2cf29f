/*
 * Watches for a box collider that enters this trigger from above and within its horizontal span,
 * but only while checkOnBlock is on. When one does, it makes that collider solid and raises
 * OnBlock with true and the box's top edge. When that same collider leaves, it raises OnBlock with
 * false and the top edge.
 */
using UnityEngine;

public class BlockChecker : MonoBehaviour
{
	public delegate void OnBlockDelegate(bool b, float f);
	public event OnBlockDelegate OnBlock;

	public Collider2D targetBlock;
	public BoxCollider2D cachedCollider;
	public Transform cachedTransform;
	public float blockLevel;
	
	[SerializeField]private bool checkOnBlock;
	public bool CheckOnBlock{
		get{ return checkOnBlock; }
		set{ checkOnBlock = value; }
	}
	
	void Awake ()
	{
		cachedTransform = transform;
		cachedCollider = (BoxCollider2D) collider2D;
	}
	
	void OnTriggerEnter2D(Collider2D coll)
	{
		if(!checkOnBlock) return;
		
		Vector3 collPos = coll.transform.position;
		BoxCollider2D box = (BoxCollider2D) coll;
		
		// x holds the left edge, y the top, z the right and w the bottom, in world units; for
		// example, a box at x 10 with width 2 and centre 0 gives x 9 and z 11.
		Vector4 rect = Vector4.zero;
		rect.x = collPos.x + box.center.x - box.size.x/2f;
		rect.y = collPos.y + box.center.y + box.size.y/2f;
		rect.z = rect.x + box.size.x;
		rect.w = rect.y - box.size.y;

		//on top && not touching side
		if(rect.y -0.5f <= cachedTransform.position.y  && rect.x -0.5f <= cachedTransform.position.x && 
			rect.z -0.5f > cachedTransform.position.x)
		{
			targetBlock = coll;
			targetBlock.isTrigger = false;
			blockLevel = rect.y;
			if(OnBlock!=null) OnBlock(true, blockLevel);
		}
	}
	
	void OnTriggerExit2D(Collider2D coll)
	{
		// Only the collider stored on entry is reported; any other collider leaving is ignored.
		if(targetBlock != coll) return;
		
		BoxCollider2D box = (BoxCollider2D) coll;
		float blockTop = coll.transform.position.y + box.center.y + box.size.y/2f;
		
		if(OnBlock!=null) OnBlock( false, blockTop);
	}
	
	Vector4 GetRect(Vector2[] point)
	{
		Vector4 result = Vector4.zero;
		result.x = point[0].x;
		result.y = point[0].y;
		result.z = point[0].x;
		result.w = point[0].y;
		
		for(int i=0; i<point.Length-1; i++)
		{
			result.x = Mathf.Min(result.x, point[i+1].x);
			result.y = Mathf.Max(result.y, point[i+1].y);
			result.z = Mathf.Max(result.z, point[i+1].x);
			result.w = Mathf.Min(result.w, point[i+1].y);
		}
		return result;
	}
}
