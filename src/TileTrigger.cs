/*
 * Passes trigger events on to both of its events: on enter when triggerEnter is true, and on exit
 * otherwise. The collider-taking event also receives the collider.
 */
using UnityEngine;

public class TileTrigger : MonoBehaviour
{
	public bool triggerEnter = true;
	
	public event GameDelegate.VoidDelegate onTriggerTile;
	public event GameDelegate.Collider2DDelegate onTriggerTileCollider;
	
	void OnTriggerEnter2D(Collider2D coll)
	{
		if(triggerEnter)
		{
			if(onTriggerTile!=null) onTriggerTile();
			if(onTriggerTileCollider != null) onTriggerTileCollider(coll);
		}
	}
	
	void OnTriggerExit2D(Collider2D coll)
	{
		if(!triggerEnter)
		{
			if(onTriggerTile!=null) onTriggerTile();
			if(onTriggerTileCollider != null) onTriggerTileCollider(coll);
		}
	}
}
