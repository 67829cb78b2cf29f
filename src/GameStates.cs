using System.Collections.Generic;

/// <summary>
/// Every setting of the next run, built in the menu from the tables and the save, and read by the
/// StartLevel scene.
/// </summary>
public class GameStates {
	public HamsterData hamsterData;
	public SideKickData sideKickData = new SideKickData();
	public Mission currentMission;

	public bool playBGM;
	public bool playSFX;
	public bool switchControl;

	public float maxTimeLife;
	/// <summary>
	/// Extra life from the ADDLIFE item, spent before the normal life.
	/// </summary>
	public float additionalTimeLife;
	public float lifeConsumeSpeed;
	public string lifeIcon;
	public float timeBarSize;

	public float maxKataEN;
	public float kataENConsumeSpeed;
	public float kataBarSize;

	public int obsDamage;

	/// <summary>
	/// The items taken into the run, as a bit mask: bit n is the ConsumablesType whose value is n.
	/// </summary>
	public int consStates;
	public bool canDashStart;
	public float dashStartTime;
	public bool powerupExtend;

	public float magnetTime;
	public string seedIcon;
	public string magnetIcon;

	/// <summary>
	/// Keyed by power-up id (type * 100 + subtype), from InGamePupsStats.
	/// </summary>
	public Dictionary<int, float> inGamePowupsValueList = new Dictionary<int, float>();
	public Dictionary<int, int> inGamePowupsScoreList = new Dictionary<int, int>();
	public Dictionary<int, int> inGamePowupsKataEnList = new Dictionary<int, int>();
	public Dictionary<int, int> inGamePowupsCoinList = new Dictionary<int, int>();

	public GoogleFu.PeopleStatsRow[] peopleStatsRows;
	public bool[] peopleCollectFlags;
}
