/*
 * Looks up player rank rows by id and adds experience, carrying the overflow through as many
 * rank-ups as the defined ranks allow. A rank counts as defined when its padded id is a member of
 * PlayerRankStats.rowIds. AddExp saves the new rank and experience through GameSave. On success it
 * updates the menu and reports the number of levels gained; on failure it reports -1.
 */
using System;
using GoogleFu;
using UnityEngine;

public class PlayerDataManager : MonoBehaviour {

    public PlayerRankStats playerRankStats;

    private string GetPlayerRankID(int rank) {
        // For example, rank 12 gives "RANK_0012".
        return "RANK_" + rank.ToString("0000");
    }

    public bool IsPlayerRankDefined(int rank) {
        string result = GetPlayerRankID(rank);
        return Enum.IsDefined(typeof(PlayerRankStats.rowIds), result);
    }

    public PlayerRankStatsRow GetRankStatsRow() {
        int currentRank = GameSave.GetInstance().PlayerRank;
        if(IsPlayerRankDefined(currentRank)) {
            return playerRankStats.GetRow(GetPlayerRankID(currentRank));
        }
        return null;
    }

    public PlayerRankStatsRow GetRankStatsRow(int rank) {
        if(IsPlayerRankDefined(rank)) {
            return playerRankStats.GetRow(GetPlayerRankID(rank));
        }
        return null;
    }

    public void AddExp(int expVal, GameDelegate.IntDelegate callback) {
        int currentExp = GameSave.GetInstance().PlayerExp;
        int currentRank = GameSave.GetInstance().PlayerRank;
        int maxExp = GetRankStatsRow(currentRank)._EXP;
        int levelUp = 0;
        // Overflow past the current cap carries into the next ranks. E.g. 80 of 100 plus 50 leaves
        // 30 over; if the next rank's cap is 200, that rank is reached with 30 experience and
        // levelUp is 1.
        if(currentExp + expVal > maxExp && IsPlayerRankDefined(currentRank + 1)) {
            int totalExp = currentExp + expVal - maxExp;
            while(IsPlayerRankDefined(currentRank + 1)) {
                levelUp++;
                currentRank += 1;
                maxExp = GetRankStatsRow(currentRank)._EXP;
                if(totalExp <= maxExp) {
                    break;
                }
                else if(IsPlayerRankDefined(currentRank + 1)) {
                    // At the last defined rank the remainder is not subtracted, and the loop ends
                    // with it kept whole.
                    totalExp -= maxExp;
                }
            }
            currentExp = totalExp;

            FlurryManager.LogPlayerLevel(currentRank);
        }
        else {
            // Reaching the cap exactly, or having no next rank, just adds the experience without
            // ranking up.
            currentExp += expVal;
        }
        GameSave.GetInstance().SetPlayerRankData(currentRank, currentExp, delegate(bool success) {
            if(success) {
                GamePrepareManager.Instance.MenuUIController.UpdateExp(currentRank, currentExp, maxExp);
                callback(levelUp);
            }
            else {
                callback(-1);
            }
        });
    }
}
