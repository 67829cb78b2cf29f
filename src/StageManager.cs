/*
 * Coordinates three tile spawners, one each for the normal, bonus and kata modes, together with
 * the level and background they show. Init must run first: it initializes every spawner,
 * subscribes to each one's end-of-level event and loads level 0 plus the bonus and kata layouts.
 * Player movement reaches the active mode's spawner through AddTileWhenPlayerMove. When the normal
 * spawner runs out of tiles, its handler passes it the next level and fades in a new background
 * whenever that level's background differs.
 */
using UnityEngine;

public class StageManager : MonoBehaviour
{
    public TileSpawnController normalTileSpawner;
    public TileSpawnController bonusTileSpawner;
    public TileSpawnController kataTileSpawner;

    public GameBackGroundData currentBgData;

    public int currentLevel;

    public Vector3 offsetNormal = Vector3.zero;
    public Vector3 offsetBonus = Vector3.zero;
    public Vector3 offsetKata = Vector3.zero;

    public Vector3 normalPlayerOffset = Vector3.zero;
    public Vector3 bonusPlayerOffset = Vector3.zero;
    public Vector3 kataPlayerOffset = Vector3.zero;


    public Vector3 GetPlayerStartPos(GameGlobal.GameMode mode) {
        switch(mode) {
        case GameGlobal.GameMode.Normal:
            // Only the Normal case adds one unit up; the default case uses the normal spawner
            // without it.
            return normalTileSpawner.tileRoot.localPosition + normalPlayerOffset + Vector3.up;
        case GameGlobal.GameMode.Bonus:
            return bonusTileSpawner.tileRoot.localPosition + bonusPlayerOffset;
        case GameGlobal.GameMode.Kata:
            return kataTileSpawner.tileRoot.localPosition + kataPlayerOffset;
        default:
            return normalTileSpawner.tileRoot.localPosition + normalPlayerOffset;
        }
    }

    public Vector3 GetCamOffset(GameGlobal.GameMode mode) {
        switch(mode) {
        case GameGlobal.GameMode.Normal:
            return normalTileSpawner.tileRoot.localPosition + offsetNormal;
        case GameGlobal.GameMode.Bonus:
            return bonusTileSpawner.tileRoot.localPosition + offsetBonus;
        case GameGlobal.GameMode.Kata:
            return kataTileSpawner.tileRoot.localPosition + offsetKata;
        default:
            return normalTileSpawner.tileRoot.localPosition + offsetNormal;
        }
    }

    public void Init()
    {
        normalTileSpawner.Init();
        normalTileSpawner.OnAllTileSpawned += HandleOnAllNormalTileSpawned;

        bonusTileSpawner.Init();
        bonusTileSpawner.OnAllTileSpawned += HandleOnAllBonusTileSpawned;

        kataTileSpawner.Init();
        kataTileSpawner.OnAllTileSpawned += HandleOnAllKataTileSpawned;

        InitLevel();
    }

    private void InitLevel()
    {
        currentLevel = 0;
        var levelData = LevelManager.Instance.GetLevelData(currentLevel);
        // Backgrounds are compared by reference, so the UI reloads only when level 0 uses a
        // different asset from the one already assigned.
        if (currentBgData != levelData.bgData)
        {
            currentBgData = levelData.bgData;
            InGameManager.Instance.uiController.LoadBG(currentBgData);
        }

        normalTileSpawner.InitLevel(levelData);
        normalTileSpawner.LoadStartTile();

        InGameManager.Instance.uiController.ShowStageLable(levelData.bgData.bgNameKey);

        bonusTileSpawner.InitLevel(LevelManager.Instance.GetBonusLevelData());
        bonusTileSpawner.LoadStartTile();

        kataTileSpawner.InitLevel(LevelManager.Instance.GetKataLevelData());
        kataTileSpawner.LoadStartTile();
    }

    public LevelData LoadNextLevel()
    {
        // Returns the data for currentLevel without advancing it.
        return LevelManager.Instance.GetLevelData(currentLevel);
    }

    public void ResetKataLevel()
    {
        kataTileSpawner.ResetLevel();
        kataTileSpawner.LoadStartTile();
    }

    public void AddTileWhenPlayerMove(float distance)
    {
        // Spawning pauses during a mode transition. The skipped distance is covered by the next
        // call, because spawners fill every tile up to the distance they are given.
        if (InGameManager.Instance.inModeTransition == true)
            return;

        switch (InGameManager.Instance.gameMode)
        {
            case GameGlobal.GameMode.Normal:
                // The distance is truncated, so 12.9 becomes 12.
                normalTileSpawner.LoadTileToDis((int) distance);
                break;
            case GameGlobal.GameMode.Bonus:
                bonusTileSpawner.LoadTileToDis((int) distance);
                break;
            case GameGlobal.GameMode.Kata:
                kataTileSpawner.LoadTileToDis((int) distance);
                break;
        }
    }

    #region Dynamically Load Level

    void HandleOnAllNormalTileSpawned(TileSpawnController spawner)
    {
        // Advances until the last level and then stays there. With 5 levels the index runs from 0
        // to 4, and level 4 then repeats.
        if (currentLevel < LevelManager.Instance.GetNumOfLevel() - 1)
            currentLevel++;

        var levelData = LevelManager.Instance.GetLevelData(currentLevel);
        spawner.SetNextLevelData(levelData);
        if (currentBgData != levelData.bgData)
        {
            currentBgData = levelData.bgData;
            // The stage label appears only after the fade finishes.
            InGameManager.Instance.uiController.LoadBGWithFade(currentBgData, ()=> {
                InGameManager.Instance.uiController.ShowStageLable(currentBgData.bgNameKey);
            });
        }
    }

    void HandleOnAllBonusTileSpawned(TileSpawnController spawner)
    {
        // Bonus mode gets the same bonus layout again each time it runs out.
        spawner.SetNextLevelData(LevelManager.Instance.GetBonusLevelData());
    }

    /// <summary>
    /// Nothing is passed to the spawner, so the kata spawner stays stopped after its level ends
    /// until ResetKataLevel resets it.
    /// </summary>
    void HandleOnAllKataTileSpawned(TileSpawnController spawner)
    {

    }
    #endregion
}
