/*
 * Spawns people from buildings through a capped pool and picks each person's kind by weighted
 * rates from the current stats rows. Init must run first: it copies the base rates and builds the
 * pool. Rates grow with the number of buildings seen, each row adding its increment per building.
 * Once a unique person appears, the rates of unique rows drop to zero until Reset. Caught people
 * whose collect flag is still false are recorded in unlockPeople before the catch is passed to
 * InGameManager. Removed people go back to the pool.
 */
using System.Collections.Generic;
using GoogleFu;
using UnityEngine;
using PathologicalGames;

public class PeopleManager : MonoBehaviour {

    public enum PeopleType {
        Citizen = 0,
        Athlete,
        Hero,
    }

    public int[] peopleRates;
    public Transform peopleHolder;

    public People charPrefab;
    private SpawnPool peoplePool;

    public int preloadAmount = 10;
    public int maxAmount = 10;

    public float groundLevel;

    public bool uniquePeopleReleased = false;
    public int buildingCount = 0;

    private int lastBuildingID = -1;

    public Dictionary<string, object> unlockPeople;

    public void Init() {
        PeopleStatsRow[] allRows = GameStateManager.Instance.CurrentStates.peopleStatsRows;
        peopleRates = new int[allRows.Length];
        for(int i = 0; i < allRows.Length; ++i) {
            peopleRates[i] = allRows[i]._RATE;
        }
        unlockPeople = new Dictionary<string, object>();

        peoplePool = PoolManager.Pools.Create(name, gameObject);
        PrefabPool pre = new PrefabPool(charPrefab.cachedTransform);
        // The pool preloads preloadAmount people, caps the total at maxAmount and, with FIFO
        // limiting, recycles the oldest person when full.
        pre.preloadAmount = preloadAmount;
        pre.limitInstances = true;
        pre.limitAmount = maxAmount;
        pre.limitFIFO = true;
        peoplePool.CreatePrefabPool(pre);
    }

    public void Reset() {
        peoplePool.DespawnAll();
        // Clearing these flags without recalculating leaves the old rates in place until the next
        // CalculateNewRate.
        uniquePeopleReleased = false;
        buildingCount = 0;
    }

    /// <summary>
    /// Each rate is base plus increment times buildingCount; e.g. base 10, increment 2 and 3
    /// buildings give 16. Unique rows get 0 once one has been released.
    /// </summary>
    public void CalculateNewRate() {
        PeopleStatsRow[] allRows = GameStateManager.Instance.CurrentStates.peopleStatsRows;
        for(int pIdx = 0; pIdx < allRows.Length; ++pIdx) {
            if(allRows[pIdx]._UNIQUE && uniquePeopleReleased) {
                peopleRates[pIdx] = 0;
            }
            else {
                peopleRates[pIdx] = allRows[pIdx]._RATE + allRows[pIdx]._RATEINC * buildingCount;
            }
        }
    }

    public void ReleaseCharacter(Building building) {
        // A building counts as new only when its tileID differs from the last caller's, so
        // switching back and forth between two buildings counts each switch.
        if(building.tileID != lastBuildingID) {
            if(lastBuildingID > -1) {
                // Rates are recomputed before buildingCount goes up, so they use the count from
                // before this building; the first building keeps the base rates from Init.
                CalculateNewRate();
            }
            lastBuildingID = building.tileID;
            buildingCount++;
        }

        int selectIdx = GameTools.ChooseWithRates(peopleRates);

        PeopleStatsRow targetRow = GameStateManager.Instance.CurrentStates.peopleStatsRows[selectIdx];
        Vector3 targetPos = building.exitPoints[targetRow._TYPE] + building.cachedTransform.position;
        // Clamped so that no one appears below ground level.
        targetPos.y = Mathf.Max(targetPos.y, groundLevel);

        People people = peoplePool.Spawn(charPrefab.cachedTransform, peopleHolder).GetComponent<People>();
        // The chosen row index is kept so that the catch handler can check that row's collect
        // flag.
        people.collectFlagIdx = selectIdx;

        people.OnCatched = HandleOnCatchPeople;
        people.OnRemove = HandleOnRemovePeople;
        people.cachedTransform.position = targetPos;

        people.InitCharacter(targetRow);
        if(targetRow._UNIQUE) {
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_SPECIAL_CHARACTER);
            uniquePeopleReleased = true;
            CalculateNewRate();
        }
    }

    private void HandleOnCatchPeople(People target) {
        // Only people not yet collected are recorded, and each ID is added once.
        if(!GameStateManager.Instance.CurrentStates.peopleCollectFlags[target.collectFlagIdx]) {
            if(!unlockPeople.ContainsKey(target.peopleData._ID)) {
                unlockPeople.Add(target.peopleData._ID, 1);
            }
        }
        InGameManager.Instance.CatchCharacter(target);
    }

    private void HandleOnRemovePeople(People target) {
        peoplePool.Despawn(target.cachedTransform);
    }
}
