/*
 * Turns the layers of a tk2d tile map into level assets. GetLevelData builds a LevelData from the
 * Tile prefabs on a layer, and GetPowerupsData builds a PowerupsData from the power-up prefabs.
 * SaveToRecord keeps results in two dictionaries keyed by asset name. Every LevelData built
 * afterwards carries all recorded power-up sets, so power-ups must be recorded before the level
 * that needs them. Init must run first to size the per-layer editLevel and saveToPowerups arrays.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(tk2dTileMap))]
public class TileMapDataToAsset : MonoBehaviour 
{
	public tk2dTileMap 						targetTileMap;
	public TileSpawnController				tileController;			//reference
	
	public tk2dSpriteCollectionData			tileSpColData;
	public GameBackGroundData				bgData;
	public int[]							editLevel;				// edit level
	public bool[]							saveToPowerups;
	public LevelListData					listData;

	public PowerUpsSet[]					powerUpsSets;
	public Dictionary<string,LevelData> 	levelList= new Dictionary<string, LevelData>();			//all the record levels
	public Dictionary<string,PowerupsData>  powerupsList = new Dictionary<string, PowerupsData>();	//all the record Powerups
	
	
	public void Init()
	{
		if(targetTileMap == null)
		{
			targetTileMap = GetComponent<tk2dTileMap>();
		}
		
		// With zero layers, the arrays keep whatever they held before.
		if( targetTileMap.data.NumLayers != 0 )
		{
			editLevel = new int[ targetTileMap.data.NumLayers ];
			saveToPowerups = new bool [ targetTileMap.data.NumLayers ];
		}
	}
	
	
	
	public void PrintData()
	{
		string temp = "TileMapDataToJson - ";
		temp += targetTileMap.SpriteCollectionInst.assetName + "\n";
		temp += "tileOrigin -" + targetTileMap.data.tileOrigin.ToString() + "\n";
		temp += "size -" + targetTileMap.width + ":" + targetTileMap.height + "\n";
		
		Debug.Log(temp);
	}

	public int GetTileMapPrefabs(ref List<GameObject> prefabList,ref List<string> prefabNameList)
	{
		prefabList.Clear();
		prefabNameList.Clear();
		for( int i = 0; i < targetTileMap.data.tilePrefabs.Length; i++ )
		{
			// Prefabs are deduplicated by name, so the first of several same-named prefabs is
			// kept; the return value is the number of distinct names.
			if( targetTileMap.data.tilePrefabs[i] != null && !prefabNameList.Contains( targetTileMap.data.tilePrefabs[i].name ) )
			{
				prefabNameList.Add( targetTileMap.data.tilePrefabs[i].name );
				prefabList.Add( targetTileMap.data.tilePrefabs[i] );
			}
		}
		return prefabList.Count;
	}

	public LevelData GetLevelData(int layerIdx)
	{
		LevelData tmpLevelData = ScriptableObject.CreateInstance<LevelData>();
		tmpLevelData.levelWidth = targetTileMap.width;
		tmpLevelData.levelHeight = targetTileMap.height;
		List<Tile> tmpTileList = new List<Tile>();
		List<TileData> tmpTilemap = new List<TileData>();

		// Cells are visited column by column, with x outermost, and tiles are stored in that
		// order.
		for( int x = 0; x < targetTileMap.width; x++ )
		{
			for( int y = 0; y < targetTileMap.height; y++ )
			{
				int tmpIdx = targetTileMap.GetTile( x, y, layerIdx );
				if( tmpIdx == -1 )						//empty tile
				{
					continue;
				}
				
				if( targetTileMap.data.tilePrefabs[tmpIdx] == null )
				{
					continue;
				}
				
				Tile tmpTile = targetTileMap.data.tilePrefabs[tmpIdx].GetComponent<Tile>();
				if( tmpTile == null )
				{
					continue;
				}
				
				// Tiles found in the controller's default list keep their index there; others go
				// into extraPrefabs and are numbered after the default list. With 5 defaults, the
				// first new tile gets 5, the next distinct one gets 6, and repeats reuse their
				// number.
				int tmpTileIdx = FindPrefabsIdx( tmpTile, tileController.defaultTilePrefabList );
				if( tmpTileIdx == -1 )
				{
					tmpTileIdx = tmpTileList.IndexOf( tmpTile );
					if( tmpTileIdx == -1 )
					{
						tmpTileList.Add( tmpTile );
						tmpTileIdx = tmpTileList.Count - 1;
					}
					tmpTileIdx += tileController.defaultTilePrefabList.Length;
				}
				else
				{
					
				}
				tk2dRuntime.TileMap.TileInfo tileInfo = targetTileMap.GetTileInfoForTileId( tmpIdx );
				tmpTilemap.Add( new TileData( x,y ,tmpTileIdx, tileInfo ) );
			}
		}

		tmpLevelData.tileSpColData = tileSpColData;
		tmpLevelData.bgData = bgData;
		
		// Built from every recorded power-up, whatever layerIdx is; the dictionary's enumeration
		// order sets the array order.
		PowerupsData[] powerupsList = new PowerupsData[ this.powerupsList.Keys.Count ];
		int idx = 0;
		foreach( string name in this.powerupsList.Keys )
		{
			powerupsList[idx] = this.powerupsList[name];
			idx++;
		}

		tmpLevelData.powerupsSettings = powerupsList;
		tmpLevelData.extraPrefabs = tmpTileList.ToArray();
		tmpLevelData.tiles = tmpTilemap.ToArray();
		return tmpLevelData;
	}

	public PowerupsData GetPowerupsData(int layerIdx)
	{
		PowerupsData tmpLevelData = ScriptableObject.CreateInstance<PowerupsData>();
		tmpLevelData.levelWidth = targetTileMap.width;
		tmpLevelData.levelHeight = targetTileMap.height;
		List<TileData> tmpTilemap = new List<TileData>();
		
		for( int x = 0; x < targetTileMap.width; x++ )
		{
			for( int y = 0; y < targetTileMap.height; y++ )
			{
				int tmpIdx = targetTileMap.GetTile( x, y, layerIdx );
				if( tmpIdx == -1 )						//empty tile
				{
					continue;
				}
				
				if( targetTileMap.data.tilePrefabs[tmpIdx] == null )
				{
					continue;
				}

				// -1 marks the default power-up prefab and 0 any prefab with a PowerUpsSet; other
				// prefabs are left out.
				int type = -1;
				if( targetTileMap.data.tilePrefabs[tmpIdx] != tileController.defaultPowerUpsPrefab.gameObject )
				{
					PowerUpsSet set = targetTileMap.data.tilePrefabs[tmpIdx].GetComponent<PowerUpsSet>();
					if( set != null )
					{
						type = 0;
					}
					else
					{
						continue;
					}
				}

				tk2dRuntime.TileMap.TileInfo tileInfo = targetTileMap.GetTileInfoForTileId( tmpIdx );
				tmpTilemap.Add( new TileData( x,y ,type, tileInfo ) );
			}
		}
		
		tmpLevelData.tiles = tmpTilemap.ToArray();
		
		return tmpLevelData;
	}
	/*for Level Data*/
	public int FindPrefabsIdx(Tile target ,Tile[] list)
	{
		// Compares with Unity object equality and returns -1 when absent, which GetLevelData
		// treats as an extra prefab.
		for( int i = 0; i < list.Length; i++ )
		{
			if( list[i] == target )
			{
				return i;
			}
		}
		return -1;
	}



	public string GetAllAssetsName()
	{
		return string.Empty;
	}
	
	// this handle the record
	public void SaveToRecord(TilesSettingData resource,bool powerups)
	{
		// Adds or replaces by resource.name; the cast throws if resource is not the type chosen by
		// the powerups flag.
		if( powerups )
		{
			if( powerupsList.ContainsKey(resource.name) )
			{
				powerupsList[resource.name] = (PowerupsData) resource;
			}
			else
			{
				powerupsList.Add(resource.name, (PowerupsData) resource );
			}
		}
		else
		{
			if( levelList.ContainsKey(resource.name) )
			{
				levelList[resource.name] = (LevelData) resource;
			}
			else
			{
				levelList.Add(resource.name, (LevelData) resource );
			}
		}
	}
}
