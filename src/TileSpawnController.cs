/*
 * Streams one track of tiles and powerups ahead of the player, level after level. Init creates the
 * pool and the prefab table, InitLevel registers the first level's prefabs and LoadStartTile fills
 * the first stretch. After that, each LoadTileToDis call spawns everything up to the player's
 * distance plus preLoadDistance. When a level's tile list runs out, MoveToNextLevel stops spawning
 * and raises OnAllTileSpawned, and SetNextLevelData swaps in the next level and resumes. Powerup
 * sets are spawned over several frames by a coroutine that follows targetDis.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class TileSpawnController : MonoBehaviour
{
    public delegate void AllTileSpawnedDelegate(TileSpawnController spawner);

    /// <summary>
    /// Raised after spawning stops at the end of a level. Spawning stays stopped until
    /// SetNextLevelData or ResetLevel clears the flag.
    /// </summary>
    public event AllTileSpawnedDelegate OnAllTileSpawned;

    /// <summary>
    /// Receives the fraction of the current level's tiles spawned so far, ending at 1.
    /// </summary>
    public GameDelegate.FloatDelegate progressDelegate;

    public Tile[] defaultTilePrefabList;
    public TileData safetyZoneFloorData;
    public PowerUps defaultPowerUpsPrefab;

    public bool repeatTile;

    /// <summary>
    /// startLoadDistance limits the first fill, and preLoadDistance sets how far past the player
    /// each later fill reaches.
    /// </summary>
    public int startLoadDistance = 60;
    public int preLoadDistance = 60;

    public Transform tileRoot;

    /// <summary>
    /// Origin that level-local tile positions are placed from. Init and ResetLevel set its x to
    /// minus tileRoot's world x, and each finished level moves it right by that level's width.
    /// </summary>
    public Vector3 currentLavelPos;
    public LevelData currentLevelData;
    public PowerupsData currentPowerupsData;
    public int currentIdx;
    /// <summary>
    /// Level-local x plus sumDistance for the last spawned tile. LoadTileToDis spawns only when its
    /// target passes this value.
    /// </summary>
    public int currentDis;
    public int sumDistance;
    /// <summary>
    /// The latest target passed to the fill methods; powerup set coroutines spawn only up to it.
    /// </summary>
    public int targetDis;
    public int currentPUIdx;

    public tk2dSpriteCollectionData currentSpColData;

    public PowerUps lastSpawnPowerUps = null;

    private SpawnPool tilePool;
    /// <summary>
    /// Default prefabs sit at keys 0 to n-1, the current level's extra prefabs from key n on, and
    /// the powerups prefab at key 99.
    /// </summary>
    private Dictionary<int, Tile> prefabsDict;

    private TileData tempTileData;

    /// <summary>
    /// Counts every spawned level tile and is never reset, so tileID stays distinct across levels
    /// and resets.
    /// </summary>
    private int spawnCount = 0;

    private bool stopAddTile = false;

    private GameDelegate.VoidDelegate loadCompleteDelegate;

    #region Process Controller
    public void Init()
    {
        currentIdx = 0;
        currentDis = 0;
        sumDistance = 0;
        currentPUIdx = 0;

        currentLavelPos = Vector3.left * tileRoot.position.x;

        // This pool will be used to spawn tiles
        tilePool = PoolManager.Pools.Create(gameObject.name, gameObject);
        prefabsDict = new Dictionary<int, Tile>();
    }

    public void InitLevel(LevelData startLevelData)
    {
        // Dictionary.Add throws on a repeated key, so this may run only once after Init; later
        // levels go through SetNextLevelData.
        currentLevelData = startLevelData;
        currentSpColData = currentLevelData.tileSpColData;
        for (int i = 0; i < defaultTilePrefabList.Length; i++)
        {
            PrepareTileInPrefabsDict(defaultTilePrefabList[i], i, true);
        }

        for (int i = 0; i < currentLevelData.extraPrefabs.Length; i++)
        {
            PrepareTileInPrefabsDict(currentLevelData.extraPrefabs[i], defaultTilePrefabList.Length + i, false);
        }

        if (currentLevelData.powerupsSettings.Length > 0)
        {
            // Random.Range with ints excludes the maximum, so with three settings the index is 0,
            // 1 or 2.
            int tempRandomIdx = Random.Range(0, currentLevelData.powerupsSettings.Length);
            currentPowerupsData = currentLevelData.powerupsSettings[tempRandomIdx];
            // Registered only if the first level has powerup settings. The default and extra
            // prefab keys must stay below 99 to avoid colliding with this key.
            PrepareTileInPrefabsDict(defaultPowerUpsPrefab, 99, true);
        }
    }
    #endregion

    #region Tile Controller
    /// <summary>
    /// Add a tile into dictionary and its pool if tile use pool.
    /// </summary>
    /// <param name="targetTile">The tile prefab that wants be added.</param>
    /// <param name="id">The key value in dictionary.</param>
    /// <param name="usePool">Determined the tile if use pool.</param>
    public void PrepareTileInPrefabsDict(Tile targetTile, int id, bool usePool)
    {
        prefabsDict.Add(id, targetTile);
        if (usePool)
        {
            CreateTilePool(prefabsDict[id].cachedTransform, prefabsDict[id].maxPoolNum, prefabsDict[id].preloadNum);
        }
    }
    /// <summary>
    /// Remove a tile that id match to key in dictionary.
    /// </summary>
    /// <param name="id"></param>
    public void RemoveTileInPrefabsDict(int id)
    {
        prefabsDict.Remove(id);
    }

    /// <summary>
    /// Create a pool for prefab object.
    /// </summary>
    /// <param name="tileTrans">The prefab tile.</param>
    /// <param name="maxAmount">
    /// How much object of prefab pool can have.
    /// </param>
    /// <param name="preloadAmount">
    /// How much object of prefab could create before game start.
    /// </param>
    public void CreateTilePool(Transform tileTrans, int maxAmount, int preloadAmount)
    {
        PrefabPool tempPrefabPool = new PrefabPool(tileTrans);
        tempPrefabPool.preloadAmount = preloadAmount;
        // With limitFIFO set, once limitAmount instances are out, a new spawn recycles the oldest
        // instance instead of creating another.
        tempPrefabPool.limitInstances = true;
        tempPrefabPool.limitAmount = maxAmount;
        tempPrefabPool.limitFIFO = true;
        tilePool.CreatePrefabPool(tempPrefabPool);
    }

    /// <summary>
    /// Spawn tile from dictionary by key.
    /// </summary>
    /// <param name="id">The id of tile in dictionary.</param>
    /// <param name="stageRoot">Select the level that root root.</param>
    /// <returns>Return a tile.</returns>
    public Tile SpawnTile(int id, Transform stageRoot)
    {
        if (!prefabsDict.ContainsKey(id))
            return null;

        // The choice follows the prefab's own usePool, not the flag given at registration. Pooled
        // tiles are parented to stageRoot, while instantiated ones get no parent.
        if (prefabsDict[id].usePool)
            return tilePool.Spawn(prefabsDict[id].cachedTransform, stageRoot).GetComponent<Tile>();

        return Instantiate(prefabsDict[id]) as Tile;
    }
    #endregion

    public void ResetLevel()
    {
        currentIdx = 0;
        currentDis = 0;
        sumDistance = 0;
        targetDis = 0;
        currentPUIdx = 0;
        // Prefab registrations and currentLevelData are kept, so the same level restarts from its
        // first tile.
        currentLavelPos = Vector3.left * tileRoot.position.x;
        stopAddTile = false;
        // Only pooled tiles are returned here; instantiated tiles were given their own
        // auto-destroy when spawned.
        DespawnAllTile();
    }

    public void LoadStartTile()
    {
        AddTiles(startLoadDistance);
        AddPowerups(startLoadDistance);
    }

    public void DespawnAllTile()
    {
        tilePool.DespawnAll();
    }

    #region Add Safety Zone

    public void AddSafetyZone() {

        int tEndX = currentLevelData.tiles[currentIdx].x;

        // Lays 14 floor tiles 2 units apart ending just before the current tile. With that tile at
        // x 100, the floor sits at 72, 74, ..., 98.
        for (int i=14; i>0; i--) {
            // The one safetyZoneFloorData object is rewritten on each pass and handed to SetTile,
            // and afterwards its x keeps the last value.
            safetyZoneFloorData.x = tEndX - 2*i;

            var tempTile = SpawnTile(safetyZoneFloorData.id, tileRoot);

            if (tempTile != null)
            {
                if (tempTile.GetType() == typeof(SpriteTile) || tempTile.GetType().IsSubclassOf(typeof(SpriteTile)))
                {
                    ((SpriteTile)tempTile).SetSpriteData(currentSpColData);
                }
                tempTile.SetTile(safetyZoneFloorData, currentLavelPos);
            }
        }
    }

    #endregion

    #region Dynamically Load Tiles and Powerups

    private void AddTiles(int dis)
    {
        if (stopAddTile)
            return;

        // At the end of a level this blocks further spawning until SetNextLevelData clears
        // stopAddTile; a handler that sets the next level at once lets the call go on to its tile 0.
        if (currentIdx >= currentLevelData.tiles.Length)
            MoveToNextLevel();
        if (stopAddTile)
            return;

        tempTileData = currentLevelData.tiles[currentIdx];
        // Tile x is local to the level. With sumDistance 350, a tile at x 20 sits at 370: it
        // spawns when dis is 400 and is left for later when dis is 360. Tiles are read in list
        // order, so the first one beyond dis ends the pass.
        if (tempTileData.x + sumDistance > dis)
            return;

        currentDis = tempTileData.x + sumDistance;
        var tempTile = SpawnTile(tempTileData.id, tileRoot);
        if (tempTile != null)
        {
            spawnCount ++;
            if (tempTile.GetType() == typeof(SpriteTile) || tempTile.GetType().IsSubclassOf(typeof(SpriteTile)))
            {
                ((SpriteTile)tempTile).SetSpriteData(currentSpColData);
            }
            tempTile.SetTile(tempTileData, currentLavelPos);
            tempTile.tileID = spawnCount;
            if (!tempTile.usePool) {
                // Only instantiated tiles get an auto-destroy; pooled ones are reused by the pool.
                tempTile.SetAutoDestroy(3.0f, 60, false);
            }
        }

        currentIdx ++;

        // For example, 30 of 120 tiles gives 0.25.
        if (progressDelegate != null)
            progressDelegate((float)currentIdx / (float)currentLevelData.tiles.Length);

        // Each spawned tile adds one level of recursion, so one pass recurses once per tile that
        // fits within dis.
        AddTiles(dis);

    }

    private void AddPowerups(int dis)
    {
        if (stopAddTile)
            return;

        if (currentPowerupsData == null)
            return;

        // Once the level's powerup list is used up, nothing more is added until MoveToNextLevel
        // resets currentPUIdx.
        if (currentPUIdx >= currentPowerupsData.tiles.Length)
            return;

        tempTileData = currentPowerupsData.tiles[currentPUIdx];

        if (tempTileData.x + sumDistance > dis)
            return;

        // A negative id means a single powerup from the default prefab; any other id means a whole
        // powerup set.
        if (tempTileData.id < 0)
        {
            var tempTile = tilePool.Spawn(defaultPowerUpsPrefab.cachedTransform, tileRoot).GetComponent<PowerUps>();

            if (tempTile != null)
            {
                tempTile.SetTile(tempTileData, currentLavelPos);
                lastSpawnPowerUps = tempTile;
            }
        }
        else {
            AddPowerupsSet(tempTileData);
        }

        currentPUIdx ++;

        AddPowerups(dis);
    }

    private void AddPowerupsSet(TileData data)
    {
        int tempIdx = -1;
        // info.intVal is the lowest set index and info.floatVal the exclusive upper bound, and
        // both are clamped in place on the TileData. intVal 1 with floatVal 4 picks 1, 2 or 3, and
        // equal values pick that index. floatVal 2.5 with intVal 1 truncates to Range(1, 2), which
        // always gives 1.
        if (data.info.intVal < 0) data.info.intVal = 0;
        if (data.info.floatVal > currentPowerupsData.powerUpsSets.Length) data.info.floatVal = currentPowerupsData.powerUpsSets.Length;
        if (data.info.floatVal == data.info.intVal) tempIdx = data.info.intVal;
        else tempIdx = Random.Range(data.info.intVal, (int)data.info.floatVal);
        // The set's tile positions are offsets from the level origin shifted by this entry's x and
        // y.
        Vector3 tempPos = currentLavelPos + Vector3.right * data.x + Vector3.up * data.y;

        var tempPowerUpsData = currentPowerupsData.powerUpsSets[tempIdx].GetTiles();
        StartCoroutine(PendingProcessPowerupsSet(tempPos, tempPowerUpsData));
    }

    IEnumerator PendingProcessPowerupsSet(Vector3 startPos, TileData[] tileDataList)
    {
        int idx = 0;
        while (idx < tileDataList.Length) {
            // Waits one frame at a time until the next tile's x plus startPos.x is within
            // targetDis. It then spawns that tile and every following tile that also fits before
            // yielding again, always in list order.
            if (tileDataList[idx].x + startPos.x > targetDis) {
                yield return null;
            }
            else {
                do {
                    var tempTile = tilePool.Spawn(defaultPowerUpsPrefab.cachedTransform, tileRoot).GetComponent<PowerUps>();

                    if (tempTile != null)
                    {
                        tempTile.SetTile(tileDataList[idx], startPos);
                        lastSpawnPowerUps = tempTile;
                    }
                    idx++;
                } while (idx < tileDataList.Length && tileDataList[idx].x + startPos.x <= targetDis);
                yield return null;
            }
        }
    }
    #endregion

    #region Dynamically Load Level

    private void MoveToNextLevel()
    {
        currentIdx = 0;
        currentPUIdx = 0;
        // Later tiles are offset by the finished level's width, e.g. widths 200 and 150 put level
        // three at x 350, from the origin Init set.
        sumDistance += currentLevelData.levelWidth;
        currentLavelPos = Vector3.left * tileRoot.position.x + Vector3.right * sumDistance;

        // The flag is set before the event, so a handler that calls SetNextLevelData clears it
        // before control returns to AddTiles.
        stopAddTile = true;

        if (OnAllTileSpawned != null)
            OnAllTileSpawned(this);
    }

    public void SetNextLevelData(LevelData nextLevelData)
    {
        //Remove prefab for previous level
        for (int i = 0; i < currentLevelData.extraPrefabs.Length; i++)
        {
            RemoveTileInPrefabsDict(defaultTilePrefabList.Length + i);
        }

        //load next level data
        currentLevelData = nextLevelData;
        if (currentSpColData != currentLevelData.tileSpColData)
        {
            currentSpColData = currentLevelData.tileSpColData;
        }
        for (int i = 0; i < currentLevelData.extraPrefabs.Length; i++)
        {
            PrepareTileInPrefabsDict(currentLevelData.extraPrefabs[i], defaultTilePrefabList.Length + i, false);
        }

        // The powerups prefab is not registered again here, and a level with no settings turns
        // powerup spawning off.
        if (currentLevelData.powerupsSettings.Length > 0)
        {
            int tempRandomIdx = Random.Range(0, currentLevelData.powerupsSettings.Length);
            currentPowerupsData = currentLevelData.powerupsSettings[tempRandomIdx];
        }
        else
        {
            currentPowerupsData = null;
        }

        stopAddTile = false;
    }

    public void LoadTileToDis(int disValue)
    {
        int tempTargetDis = disValue + preLoadDistance;
        // Acts only when the new target passes the last spawned tile. A player at 100 with preload
        // 60 targets 160, which spawns only if currentDis is below 160. targetDis and the powerups
        // are updated only in that case as well.
        if (tempTargetDis > currentDis) {
            targetDis = tempTargetDis;
            AddTiles(tempTargetDis);
            AddPowerups(tempTargetDis);
        }
    }
    #endregion
}

[System.Serializable]
public class TileData
{
    /// <summary>
    /// x and y are offsets from the level or set origin. id is the prefab key, or a negative value
    /// for a single powerup, and info's intVal and floatVal give the index range for powerup sets.
    /// </summary>
    public int x;
    public int y;
    public int id;
    public tk2dRuntime.TileMap.TileInfo info;

    public TileData()
    {
        x = 0;
        y = 0;
        id = 0;
        info = new tk2dRuntime.TileMap.TileInfo();
    }

    public TileData(int pX, int pY, int pID, tk2dRuntime.TileMap.TileInfo pTileInfo)
    {
        x = pX;
        y = pY;
        id = pID;
        info = pTileInfo;
    }
}
