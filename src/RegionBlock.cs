/*
 * Tells the game manager when the player body enters this tile.
 */
using UnityEngine;

public class RegionBlock : SpriteTile 
{
	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.gameObject.layer == (int)GameGlobal.GameLayer.PlayerBody)
		{
			InGameManager.Instance.PlayerEnterRegion(this);
		}	
	}
}
