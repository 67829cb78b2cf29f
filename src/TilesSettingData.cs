/*
 * Asset holding a level width and height, inherited by PowerupsData.
 */
using UnityEngine;

public class TilesSettingData : ScriptableObject
{
	public int levelWidth;
	public int levelHeight;
}
