/*
 * Base tile that places itself at the level position plus its grid offset. It can also destroy
 * itself once the player has passed it by a set distance.
 */
using UnityEngine;
using System.Collections;

public class Tile : MonoBehaviour 
{
	public int tileID;
	public bool usePool;
	//blank for set later
	public TileData data;
	
	public Transform cachedTransform;
	
	public int maxPoolNum = 10;
	public int preloadNum = -1;

	virtual public void SetTile(TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up *data.y;
	}
	
	IEnumerator WaitForDestroy(float t, int d, bool kata)
	{
		bool check = true;
		while(check)
		{
			yield return new WaitForSeconds(t);
			if(kata)
			{
				// Checked every t seconds: with the player at x 50, the tile at x 35 and d at 10,
				// the gap of 15 exceeds 10, so the tile is destroyed.
				if(InGameManager.Instance.kataPlayer.cachedTransform.position.x - cachedTransform.position.x > d)
					check = false;
			}
			else
			{
				if(InGameManager.Instance.currentPlayer.cachedTransform.position.x - cachedTransform.position.x > d)
					check = false;
			}
		}
		
		Destroy(gameObject);
	}
	
	public void SetAutoDestroy(float checkTime, int distance, bool kata)
	{
		StartCoroutine(WaitForDestroy(checkTime, distance, kata));
	}
}
