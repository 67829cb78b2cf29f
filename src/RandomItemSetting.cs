using UnityEngine;

public class RandomItemSetting : MonoBehaviour {

public tk2dTileMap itemTileMap;
public tk2dTileMapData itemTileMapData;

// Use this for initialization
void Awake () {
    // Assigns tile data in Awake so the map has its data before it is used in Start.
    itemTileMap.data = itemTileMapData;
}

// Update is called once per frame
void Update () {
}
}
