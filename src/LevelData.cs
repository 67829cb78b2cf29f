/*
 * Holds one level's tile settings, power-up settings, sprite collection, background and extra tile
 * prefabs.
 */
using UnityEngine;

public class LevelData : TilesSettingData
{
  public PowerupsData[] powerupsSettings;

  /* tk2d relate -> Sprite & Reference */
  public tk2dSpriteCollectionData tileSpColData;
  public GameBackGroundData bgData;

  public Tile[] extraPrefabs;

  public TileData[] tiles;
}
