/*
 * Lazily created singleton that loads the level list asset from Resources on first access and
 * serves level data from it.
 */
using UnityEngine;

public class LevelManager {
  private static LevelManager _inst;
  private LevelListData _levelList;
  private bool _initialized;

  public static LevelManager Instance {
    get {
      if (_inst == null) {
        _inst = new LevelManager();
        _inst.InitLevelManager();
      }
      return _inst;
    }
  }

  private void InitLevelManager() {
    // The 'as' cast gives null when the asset is missing or has another type, leaving _initialized
    // false.
    _levelList = Resources.Load(GameGlobal.LEVEL_FOLDER_PATH + GameGlobal.LEVEL_LIST_ASSET_NAME, typeof(LevelListData)) as LevelListData;
    if ( _levelList != null ) {
      _initialized = true;
    }
  }

  /* methods */
  public int GetNumOfLevel() {
    // Until the list has loaded, every getter returns 0 or null instead of touching the list.
    if (_initialized) {
      return _levelList.levelReferenceList.Length;
    }
    return 0;
  }

  public LevelData GetLevelData(int idx) {
    if (_initialized) {
      if (idx < _levelList.levelReferenceList.Length) {
        return _levelList.levelReferenceList[idx];
      }
      return null;
    }
    return null;
  }

  public LevelData GetBonusLevelData() {
    if (_initialized) {
      return _levelList.bonusReference;
    }
    return null;
  }

  public LevelData GetKataLevelData() {
    if(_initialized) {
      return _levelList.kataReference;
    }
    return null;
  }
}
