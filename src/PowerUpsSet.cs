/*
 * Holds a serialized array of power-up tiles. SetTiles ignores null or empty arrays and keeps the
 * current ones, and GetTotalTile returns 0 when no array is set.
 */
using UnityEngine;

public class PowerUpsSet : MonoBehaviour {
    [SerializeField]
    private TileData[] pupsDataList;

    public int GetTotalTile()
    {
        if(pupsDataList == null)
            return 0;
        return pupsDataList.Length;
    }

    public TileData[] GetTiles()
    {
        if(pupsDataList == null)
            return null;
        return pupsDataList;
    }

    public void SetTiles(TileData[] tiles)
    {
        if (tiles != null && tiles.Length > 0)
            this.pupsDataList = tiles;
    }
}
