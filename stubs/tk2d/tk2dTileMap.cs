// Stand-in for 2D Toolkit's tile map (tk2d library): tk2dTileMap holds its tiles per layer in memory,
// tk2dTileMapData the map's settings, tile prefabs and per-tile info (TileInfo, the data level files carry).
using UnityEngine;

namespace tk2dRuntime.TileMap
{
    [System.Serializable]
    public class TileInfo
    {
        public string stringVal = "";
        public int intVal;
        public float floatVal;
    }
}

public class tk2dTileMapData : ScriptableObject
{
    public Vector3 tileOrigin;
    public GameObject[] tilePrefabs = new GameObject[0];
    public tk2dRuntime.TileMap.TileInfo[] tileInfo = new tk2dRuntime.TileMap.TileInfo[0];
    public int NumLayers = 1;
}

public class tk2dTileMap : MonoBehaviour
{
    public tk2dTileMapData data;
    public int width = 128;
    public int height = 128;
    [SerializeField]
    private tk2dSpriteCollectionData spriteCollection;
    /// <summary>Tile ids per layer, x-major rows of width * height; -1 is an empty cell.</summary>
    [SerializeField]
    private int[][] layers;

    public tk2dSpriteCollectionData SpriteCollectionInst
    {
        get { return spriteCollection; }
        set { spriteCollection = value; }
    }

    /// <summary>The tile id at a cell, or -1 when the cell is empty or outside the map.</summary>
    public int GetTile(int x, int y, int layer)
    {
        if (layers == null || layer < 0 || layer >= layers.Length || layers[layer] == null) return -1;
        if (x < 0 || x >= width || y < 0 || y >= height) return -1;
        return layers[layer][y * width + x];
    }

    public void SetTile(int x, int y, int layer, int tile)
    {
        if (x < 0 || x >= width || y < 0 || y >= height) return;
        int count = data != null ? Mathf.Max(data.NumLayers, layer + 1) : layer + 1;
        if (layers == null || layers.Length < count)
        {
            int[][] grown = new int[count][];
            if (layers != null) layers.CopyTo(grown, 0);
            layers = grown;
        }
        if (layers[layer] == null)
        {
            layers[layer] = new int[width * height];
            for (int i = 0; i < layers[layer].Length; i++) layers[layer][i] = -1;
        }
        layers[layer][y * width + x] = tile;
    }

    /// <summary>The info the map data keeps for a tile id, or null when it keeps none.</summary>
    public tk2dRuntime.TileMap.TileInfo GetTileInfoForTileId(int tileId)
    {
        if (data == null || data.tileInfo == null || tileId < 0 || tileId >= data.tileInfo.Length) return null;
        return data.tileInfo[tileId];
    }
}
