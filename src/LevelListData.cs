/*
 * Asset listing the regular levels, plus a single bonus level and a single kata level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelListData : ScriptableObject {

  public LevelData[] levelReferenceList;
  public LevelData bonusReference;
  public LevelData kataReference;

  /// <summary>
  /// An index at or past the end appends, so index 10 on a three-item list lands at index 3; a
  /// smaller index replaces the existing entry.
  /// </summary>
  public void AddLevel(LevelData levelData, int levelIdx)
  {
    List<LevelData> tempList = new List<LevelData>();
    if (levelReferenceList != null && levelReferenceList.Length > 0) {
      tempList.AddRange(levelReferenceList); 
    }
    if (levelIdx >= tempList.Count) {
      tempList.Add(levelData);
    }
    else
    {
      tempList[levelIdx] = levelData;
    }
    levelReferenceList = tempList.ToArray();
  }
}
