/*
 * Picks, stores and advances the player's current mission, reading mission and reward rows by ids
 * built from type short names and progress numbers. The current mission id and reward type are
 * stored in GameSave, so a reload rebuilds the same mission, and GetCurrentMission caches the
 * result in currentMission. Completing a mission pays its reward, raises that type's progress if a
 * next level exists, then draws a mission of another type. Skipping charges coins and draws
 * without raising progress. Both end by saving through SaveMissionData.
 */
using System;
using GoogleFu;
using PathologicalGames;
using UnityEngine;

[Serializable]
public class Mission {
    public string missionid;
    public MissionType type;
    public int level;
    public int value;
    public MissionReward reward;
    public string desc;
    public int refreshcoins;
    public String achievementID;

    /// <summary>
    /// The row's type text must name a MissionType member, or Enum.Parse throws; the reward is
    /// built separately and passed in.
    /// </summary>
    public Mission(string _id, MissionStatsRow _row, MissionReward _reward) {
        missionid = _id;
        type = (MissionType)Enum.Parse(typeof(MissionType), _row._TYPE);
        level = _row._LEVEL;
        value = _row._VALUE;
        refreshcoins = _row._REFRESHCOINS;
        desc = _row._DESCRIPTION;
        achievementID = _row._PLAYACHIEVEMENTID;
        reward = _reward;
    }
}

[Serializable]
public class MissionReward {
    public string missionid;
    public MissionRewardType type;
    public int value;
    public MissionReward(string _id, MissionRewardType _type, int _value) {
        missionid = _id;
        type = _type;
        value = _value;
    }
}

public class MissionManager : MonoBehaviour {
    public MissionStats missionStats;
    public MissionRewardStats rewardStats;

    private Mission currentMission;

    /// <summary>
    /// Indexed by a MissionType's integer value, so entry i serves the type whose value is i.
    /// </summary>
    private string[] missionTypeShortNames = {"RD", "DO", "JT", "RK", "DB", "EP", "CC", "CS"};
    private string missionRewardShortName = "MRID";

    private MissionType GetRandomMissionType() {
        Array targetValues = Enum.GetValues(typeof(MissionType));
        return (MissionType)targetValues.GetValue(UnityEngine.Random.Range(0, targetValues.Length));
    }

    private MissionRewardType GetRandomRewardType() {
        // Range(0, 3) yields 0, 1 or 2, which is cast straight to a reward type.
        int randomVal = UnityEngine.Random.Range(0, 3);
        return (MissionRewardType)(randomVal);
    }

    /// <summary>
    /// Keeps drawing until the result differs from except, so the enum needs at least two members
    /// for the loop to end.
    /// </summary>
    private MissionType GetRandomMissionType(MissionType except) {
        Array targetValues = Enum.GetValues(typeof(MissionType));
        MissionType rndType = except;
        while(rndType == except) {
            rndType = (MissionType)targetValues.GetValue(UnityEngine.Random.Range(0, targetValues.Length));
        }
        return rndType;
    }

    private string GetMissionStatsID(MissionType targetType, int process) {
        // Progress is padded to two digits; e.g. type value 1 with progress 3 gives "DO_03".
        return missionTypeShortNames[(int)targetType] + "_" + process.ToString("00");
    }

    private string GetNextRandomMissionID() {
        MissionType rndType  = GetRandomMissionType();
        int missionProcess = GameSave.GetInstance().GetMissionProcess(rndType);
        return GetMissionStatsID(rndType, missionProcess);
    }

    private string GetNextRandomMissionID(MissionType except) {
        MissionType rndType = GetRandomMissionType(except);
        int missionProcess = GameSave.GetInstance().GetMissionProcess(rndType);
        return GetMissionStatsID(rndType, missionProcess);
    }

    public string GetMissionRewardStatsID(int id) {
        // For example, id 7 gives "MRID_07".
        return missionRewardShortName + "_" + id.ToString("00");
    }

    public MissionReward GetMissionReward(MissionStatsRow statsRow, bool rerandom) {
        MissionRewardType type = MissionRewardType.Coins;
        int val = 0;
        string missionRId = GetMissionRewardStatsID(statsRow._REWARDID);
        MissionRewardStatsRow rewardRow = rewardStats.GetRow(missionRId);
        int currentRewardType = GameSave.GetInstance().CurrentRewardType;

        // The chosen reward type is saved. Rebuilding the same mission after a reload keeps it
        // unless rerandom is set. A negative saved value means none is stored yet.
        if(currentRewardType < 0 || rerandom) {
            // The rates cover coins, a middle slot with rate 0, and coupons, so the chosen index
            // is cast directly to the reward type with that value.
            type = (MissionRewardType)GameTools.ChooseWithRates(new int[] { rewardRow._COINSRATE, 0, rewardRow._COUPONSRATE });
            GameSave.GetInstance().CurrentRewardType = (int)type;
        }
        else {
            type = (MissionRewardType)currentRewardType;
        }

        // Any type other than Coins or Coupons leaves the value at 0.
        switch(type) {
            case MissionRewardType.Coins:
                val = rewardRow._COINS;
                break;
            case MissionRewardType.Coupons:
                val = rewardRow._COUPONS;
                break;
        }
        return new MissionReward(missionRId, type, val);
    }

    public Mission GetCurrentMission() {
        if(currentMission != null) {
            return currentMission;
        }
        string rndID = GameSave.GetInstance().CurrentMissionId;

        // Without a stored id, a random one is drawn and saved, so later calls and reloads give
        // the same mission.
        if(string.IsNullOrEmpty(rndID)) {
            rndID = GetNextRandomMissionID();
            GameSave.GetInstance().CurrentMissionId = rndID;
        }

        MissionStatsRow row = missionStats.GetRow(rndID);
        currentMission = new Mission(rndID, row, GetMissionReward(row, false));
        return currentMission;
    }

    public MissionStatsRow GetMissionRow(MissionType type, int process) {
        string rowID = GetMissionStatsID(type, process);
        return missionStats.GetRow(rowID);
    }

    /// <summary>
    /// The next mission always has a different type from the current one, and its reward type is
    /// rerolled. The new id is only set here; callers persist it through SaveMissionData.
    /// </summary>
    public void NextMission() {
        string rndID = GameSave.GetInstance().CurrentMissionId;

        if(string.IsNullOrEmpty(rndID)) {
            rndID = GetNextRandomMissionID();
            GameSave.GetInstance().CurrentMissionId = rndID;
        }
        else {
            MissionStatsRow currentRow = missionStats.GetRow(rndID);
            // The current row's type is excluded so that consecutive missions differ in type.
            MissionType exceptType = (MissionType)Enum.Parse(typeof(MissionType), currentRow._TYPE);
            rndID = GetNextRandomMissionID(exceptType);
            GameSave.GetInstance().CurrentMissionId = rndID;
        }

        MissionStatsRow nextRow = missionStats.GetRow(rndID);
        // Passing true rerolls the reward type and overwrites the saved one.
        currentMission = new Mission(rndID, nextRow, GetMissionReward(nextRow, true));
    }

    /// <summary>
    /// The balance is checked before spending. After a successful payment the skip is logged, a new
    /// mission is drawn without raising progress, and the callback is handed on to SaveMissionData.
    /// </summary>
    public void RenewMission(GameDelegate.BoolDelegate callback) {
        if(GameSave.GetInstance().TotalCoins < currentMission.refreshcoins) {
            GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(GameCurrency.COIN, currentMission.refreshcoins);
            callback(false);
        }
        else {
            GamePrepareManager.Instance.UsingCoinWithLoading(currentMission.refreshcoins, delegate(bool success) {
                if(success) {
                    FlurryManager.LogMissionSkipped(Enum.GetName(typeof(MissionType), currentMission.type), currentMission.level, Enum.GetName(typeof(MissionRewardType), currentMission.reward.type));
                    NextMission();
                    GameSave.GetInstance().SaveMissionData(callback);
                }
                else {
                    callback(false);
                }
            });
        }
    }

    public void CompleteMission(Mission target) {
        // Progress rises only when a row exists for the next level, so at the last defined level
        // that type keeps its level.
        if(IsMissionDefined(target.type, target.level + 1)) {
            GameSave.GetInstance().SetMissionProcess(target.type, target.level + 1);
        }
    }

    public bool IsMissionDefined(MissionType type, int level) {
        string result = GetMissionStatsID(type, level);
        // Defined means the built id, e.g. "RD_04", is a member of MissionStats.rowIds.
        return Enum.IsDefined(typeof(MissionStats.rowIds), result);
    }

    public void CompleteCurrentMission(GameDelegate.BoolDelegate callback) {
        // Called so that currentMission is filled when nothing is cached yet.
        GetCurrentMission();
        FlurryManager.LogMissionCompletion(Enum.GetName(typeof(MissionType), currentMission.type), currentMission.level, Enum.GetName(typeof(MissionRewardType), currentMission.reward.type));
        if(currentMission.reward.type == MissionRewardType.Coins) {
            GameSave.AddCurrency(GameCurrency.COIN, currentMission.reward.value, delegate(int intVal, bool success) {
                // CompleteMission must run before NextMission, which replaces currentMission.
                CompleteMission(currentMission);
                NextMission();
                GameSave.GetInstance().SaveMissionData(callback);
            });
        }
        else if(currentMission.reward.type == MissionRewardType.Coupons) {
            GameSave.AddCurrency(GameCurrency.COUPON, currentMission.reward.value, delegate(int intVal, bool success) {
                CompleteMission(currentMission);
                NextMission();
                GameSave.GetInstance().SaveMissionData(callback);
            });
        }
    }

    private void Start() { 
        // Loads or draws the mission as soon as the component starts.
        GetCurrentMission();
    }
}
