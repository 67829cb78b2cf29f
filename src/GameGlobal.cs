/*
 * Holds shared constants and enums: level asset folder paths and name parts, layer numbers, player
 * state bits, version strings and settings options. The fields are static but not readonly, so any
 * code can reassign them at runtime.
 */
using System;
using UnityEngine;

public static class GameGlobal
{
	public enum GameMode
	{
		Normal,
		Bonus,
		Kata
	}
	
	public static string LEVEL_LIST_ASSET_NAME = "levelList";

	public static string LEVEL_ASSET_NAME_FORMAL = "0000";

	public static string LEVEL_ASSET_FILE_FORMAL = ".asset";

	public static string LEVEL_EDIT_FOLDER_PATH = "Assets/GameData/Level/";

	public static string LEVEL_FOLDER_PATH = "LevelData/";
	
	public enum InGameButtonID
	{
		LEFT,
		RIGHT
	}
	
	public enum ControlState
	{
		NONE,
		JUMP,
		SLIDE
	}
	
	public enum GameLayer
	{
		NONE = 0, 
		/// <summary>
		/// Numbering starts at 8, the first index Unity leaves for user-defined layers.
		/// </summary>
		Player = 8, 
		Ground = 9, 
		Blocks = 10, 
		Obstacles = 11,
		Powerups = 12,
		Region = 13,
		PlayerChecker = 14,
		Magnetic = 15,
		Hook = 16,
		People = 17,
		Foot = 18,
		PlayerBody = 19,
		UI = 20
	}

	public enum PlayerState
	{
		/// <summary>
		/// Values are powers of two, so states can be combined as bits; for example, JUMP | FALLING
		/// is 2 | 8 = 10, and each state can be tested with a mask.
		/// </summary>
		RUN = 1,
		JUMP = 2,
		SLIDE = 4,
		FALLING = 8,
		LANDING = 16,
		HIT = 32,
		EXPIRE = 64,
		REVIVE = 128,
		TUNNELING = 256,
		KATA = 512
	}
	
	public enum KataPlayerState
	{
		MOVE = 1,
		HOOK = 2,
		BLOCKED = 4,
		TRANS = 8
	}

	public static int PLAYER_Z_ORDER = 0;

	public static string Version = "1.1.1";
	
	/// <summary>
	/// FlurryManager.LogGameVersionCode sends this string as its Version parameter.
	/// </summary>
	public static string VersionCode = "19";

	public static int MAX_GAME_TIME_LIFE = 300;
	
	public static int START_COINS = 3000;
	
	public enum SettingOption
	{
		Music,
		SFX,
		ControlSwitch,
		Notification,
		Languages,
		FBLogout,
		FBLogin
	}
	
	public enum Language
	{
		EN,
		ZH_CN,
		ZH_TW
	}
}
