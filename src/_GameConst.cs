/*
 * Shared game-wide delegate and enums for missions, rewards, consumables, skills, upgrades and
 * currencies.
 */
using UnityEngine;


public delegate void ServerIntDelegate(int intValue, bool success);

public enum MissionType
{
	RunDistance,
	DestroyObs,
	JumpTime,
	ReachKata,
	DestroyBuilding,
	EatPeople,
	CollectCoins,
	CollectSeeds,
}

/// <summary>
/// Values are explicit and skip 1, so Coupons is 2.
/// </summary>
public enum MissionRewardType
{
	Coins = 0,
	Coupons = 2
}

public enum ConsumablesType
{
	RESURRECT = 0,
	ADDLIFE,
	PUPSEX,
	DASHSTART,
	EXTRAEXP
}

public enum SKSkillType
{
	NONE = 0,
	POWERUP
}

public enum HamsterSkillType
{
	/// <summary>
	/// Numbering starts at 1, so DES_OBS is 2 and TIME_EX is 4.
	/// </summary>
	NONE = 1,
	DES_OBS,
	DASH,
	TIME_EX
}

public enum UpgradesType
{
	LIFE= 0,
	SEED,
	KATA,
	DASH,
	MAGNET
}


public enum GameCurrency
{
	COIN= 0,
	COUPON,
	GEM
}
