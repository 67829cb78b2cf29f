using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleFu;

/// <summary>
/// The last run's result, carried from the StartLevel scene back to the menu's result popup. Exp
/// is runDistance * disExpMultiple * expMultipleDict["EXTRAEXP"].
/// </summary>
public class GameResultStates {
	public bool resultSaved;
	public int score;
	public int coin;
	public float runDistance;
	public int stateReach;
	public float disExpMultiple;
	public Dictionary<string, object> scoreMultipleDict = new Dictionary<string, object>();
	public Dictionary<string, object> coinMultipleDict = new Dictionary<string, object>();
	public Dictionary<string, object> expMultipleDict = new Dictionary<string, object>();
	public Dictionary<string, object> collectPeopleDict = new Dictionary<string, object>();
}

/// <summary>
/// Lives across scene loads: builds the next run's GameStates from the tables and the save, and
/// holds the last run's result. SaveGameRecord writes that result to the save, where
/// GameSave.LastGame* reads it back after a restart.
/// </summary>
public class GameStateManager : MonoBehaviour {
	private static GameStateManager _inst;

	public static GameStateManager Instance {
		get {
			if (_inst == null) {
				GameObject go = new GameObject("GameStateManager");
				DontDestroyOnLoad(go);
				_inst = go.AddComponent<GameStateManager>();
			}
			return _inst;
		}
	}

	private GameStates currentStates = new GameStates();
	private GameResultStates resultStates = new GameResultStates();

	private float rankScoreMultiple = 1f;
	private float eventCoinMultiple = 1f;
	private float eventExpMultiple = 1f;
	private float extraExpMultiple = 1f;
	private float seedScoreMultiple = 1f;

	public GameStates CurrentStates {
		get { return currentStates; }
	}

	public GameResultStates ResultStates {
		get { return resultStates; }
	}

	/// <summary>
	/// A new run starts from fresh settings and an empty result.
	/// </summary>
	public void ResetState() {
		currentStates = new GameStates();
		resultStates = new GameResultStates();
		rankScoreMultiple = 1f;
		extraExpMultiple = 1f;
		seedScoreMultiple = 1f;
	}

	public void SetupInGameSetting(InGameSettingStatsRow row) {
		currentStates.obsDamage = row._OBSDAMAGE;
		currentStates.maxKataEN = row._MAXKATAEN;
		resultStates.disExpMultiple = row._DISTEXP;
		eventCoinMultiple = row._EVENTCOIN;
		eventExpMultiple = row._EVENTEXP;
	}

	public void SetPlayRankScoreMultiple(float multiple) {
		rankScoreMultiple = multiple;
	}

	public void SetupHamster(HamsterStatsRow row, SkillStatsRow skillRow) {
		HamsterData data = new HamsterData();
		data.skin = row._SKIN;
		data.runSpeed = row._SPEED;
		data.maxJump = row._JUMP;
		data.dashSpeed = row._DASHSPEED;
		data.dashTime = row._DASHTIME;
		data.magnetSize = row._MAGNETSIZE;
		data.skillData = new HamsterSkillData();
		if (skillRow != null) {
			data.skillData.type = (HamsterSkillType)Enum.Parse(typeof(HamsterSkillType), skillRow._TYPE);
			data.skillData.skillCD = skillRow._CD;
			data.skillData.skillVal = skillRow._VAL;
			data.skillData.visual = skillRow._VISUAL;
		} else {
			data.skillData.type = HamsterSkillType.NONE;
		}
		currentStates.hamsterData = data;
		currentStates.maxTimeLife = row._TIMELIFE;
		currentStates.lifeConsumeSpeed = row._TIMECONSUMSP;
		currentStates.timeBarSize = row._TIMEBARSIZE;
		currentStates.kataBarSize = row._KATABARSIZE;
		currentStates.kataENConsumeSpeed = row._KATACONSUMSP;
	}

	public void SetupSideKick(SideKickData data) {
		currentStates.sideKickData = data;
	}

	/// <summary>
	/// Applies the upgrades' levels: LIFE adds life seconds, SEED multiplies the seeds' score,
	/// MAGNET sets the magnet's time, DASH adds dash seconds and KATA adds seconds to Kata mode
	/// (a full energy bar drains more slowly). The upgrade's icon is what the run shows for life,
	/// seeds and magnets.
	/// </summary>
	public void UpdateUpgradesState(Upgrades[] upgrades) {
		foreach (Upgrades up in upgrades) {
			switch (up.type) {
				case UpgradesType.LIFE:
					currentStates.maxTimeLife += up.value1;
					currentStates.lifeIcon = up.icon;
					break;
				case UpgradesType.SEED:
					seedScoreMultiple = up.value1;
					currentStates.seedIcon = up.icon;
					break;
				case UpgradesType.MAGNET:
					currentStates.magnetTime = up.value1;
					currentStates.magnetIcon = up.icon;
					break;
				case UpgradesType.DASH:
					currentStates.hamsterData.dashTime += up.value1;
					break;
				case UpgradesType.KATA:
					float kataTime = currentStates.maxKataEN / currentStates.kataENConsumeSpeed + up.value1;
					currentStates.kataENConsumeSpeed = currentStates.maxKataEN / kataTime;
					break;
			}
		}
	}

	/// <summary>
	/// The switched-on items that the player holds go into the run: ADDLIFE gives extra life,
	/// PUPSEX longer power-ups, DASHSTART the dash-start prompt and EXTRAEXP an exp multiple.
	/// </summary>
	public void UpdateConsumablesState(Consumables[] consumables) {
		GameSave save = GameSave.GetInstance();
		foreach (Consumables item in consumables) {
			if (!save.GetConsumablesState(item.type) || save.GetConsumableQty(item.type, true) < 1) {
				continue;
			}
			currentStates.consStates |= 1 << (int)item.type;
			switch (item.type) {
				case ConsumablesType.ADDLIFE:
					currentStates.additionalTimeLife = item.value;
					break;
				case ConsumablesType.PUPSEX:
					currentStates.powerupExtend = true;
					break;
				case ConsumablesType.DASHSTART:
					currentStates.canDashStart = true;
					currentStates.dashStartTime = item.value;
					break;
				case ConsumablesType.EXTRAEXP:
					extraExpMultiple = item.value;
					break;
			}
		}
	}

	/// <summary>
	/// Fills the power-up lists by id; a seed's score (type 1) gets the SEED upgrade's multiple.
	/// </summary>
	public void UpdateInGamePupsState(InGamePupsStats table) {
		foreach (InGamePupsStatsRow row in table.Rows) {
			int score = row._SCORE;
			if (row._ID / 100 == (int)PowerUps.PowerUpsType.SEED) {
				score = Mathf.RoundToInt(score * seedScoreMultiple);
			}
			currentStates.inGamePowupsScoreList[row._ID] = score;
			currentStates.inGamePowupsKataEnList[row._ID] = row._KATAEN;
			currentStates.inGamePowupsCoinList[row._ID] = row._COIN;
			currentStates.inGamePowupsValueList[row._ID] = row._VALUE;
		}
	}

	public void SetupPeople(PeopleStatsRow[] rows, bool[] collectFlags) {
		currentStates.peopleStatsRows = rows;
		currentStates.peopleCollectFlags = collectFlags;
	}

	/// <summary>
	/// Puts the run's multiples into the result, for the result popup.
	/// </summary>
	public void SaveInGameMultiple() {
		resultStates.scoreMultipleDict["RANK"] = rankScoreMultiple;
		resultStates.coinMultipleDict["EVENT"] = eventCoinMultiple;
		resultStates.expMultipleDict["EVENT"] = eventExpMultiple;
		resultStates.expMultipleDict["EXTRAEXP"] = extraExpMultiple;
	}

	/// <summary>
	/// Clears the saved record of the last run.
	/// </summary>
	public void ClearGameRecord() {
		GameSave.GetInstance().SetLastGameRecord(null);
	}

	/// <summary>
	/// Saves the last run's result, so the menu shows it after a restart.
	/// </summary>
	public void SaveGameRecord() {
		GameSave.GetInstance().SetLastGameRecord(resultStates);
	}
}
