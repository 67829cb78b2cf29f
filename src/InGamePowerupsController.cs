/*
 * Spawns pooled raindrop tiles at random points inside a box over a set time, and picks random
 * power-up types by weighted rates from a stats table. InitController must run before MakeItRain,
 * because it creates the pool that ProduceRaindrop spawns from. MakeItRain starts a coroutine that
 * spreads 20 drops over ticks of 0.2 seconds and invokes the callback when it ends. GetCoinSprite
 * separately maps a coin value to a sprite name by value band.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class InGamePowerupsController : MonoBehaviour {

    /* Raindrop */
    public PowerUps raindropPrefab;
    public TileData raindropData;
    public BoxCollider2D raindropBox;
    public Transform raindropBoxTrans;
    private SpawnPool raindropPool;
    private bool isRaining = false;

    /// <summary>
    /// Bands are checked from lowest upward, so a value maps to the first band it is below; e.g. 7
    /// gives COIN_2, negatives give COIN_1, and 100 or more gives COIN_6.
    /// </summary>
    public static string GetCoinSprite(int val) {
        if (val < 5) {
            return "COIN_1";
        }
        else if(val < 10) {
            return "COIN_2";
        }
        else if(val < 20) {
            return "COIN_3";
        }
        else if(val < 50) {
            return "COIN_4";
        }
        else if(val < 100) {
            return "COIN_5";
        }
        else {
            return "COIN_6";
        }
    }

    public void InitController() {
        CreateRaindropPool();
    }

    public PowerUps.PowerUpsType PickRandomPowerUps() {
        // The rate array runs parallel to the table rows, so the index ChooseWithRates returns
        // selects the matching row.
        int[] rates = new int[GoogleFu.RandomPupsStats.Instance.Rows.Count];
        for(int i = 0; i < GoogleFu.RandomPupsStats.Instance.Rows.Count; ++i) {
            rates[i] = GoogleFu.RandomPupsStats.Instance.Rows[i]._RATE;
        }
        int selectIdx = GameTools.ChooseWithRates(rates);
        string type = GoogleFu.RandomPupsStats.Instance.Rows[selectIdx]._TYPE;
        // The row's type text must name a PowerUpsType member, or Enum.Parse throws.
        return (PowerUps.PowerUpsType)Enum.Parse(typeof(PowerUps.PowerUpsType), type);
    }

    public void CreateRaindropPool() {
        raindropPool = PoolManager.Pools.Create(name, gameObject);
        PrefabPool tempPool = new PrefabPool(raindropPrefab.cachedTransform);
        // The pool is capped, and with FIFO limiting the oldest drop is recycled when the cap is
        // reached.
        tempPool.limitInstances = true;
        tempPool.limitFIFO = true;
        raindropPool.CreatePrefabPool(tempPool);
    }

    public void MakeItRain(float time, PowerUps.PowerUpsType rainType, GameDelegate.VoidDelegate callback = null) {
        StartCoroutine(ProduceRaindrop(time, 20, 0.2f, callback));
    }

    private IEnumerator ProduceRaindrop(float time, int raindropVal, float interval, GameDelegate.VoidDelegate callback) {
        float t = 0;
        float rate = 1f / time;
        // Drops per tick are the total divided by the tick count. With time 2, 20 drops and
        // interval 0.2, that is 10 ticks of 2 drops. With time 5 there are 25 ticks of 0.8: the
        // fractions add up, so a drop falls on most ticks and 20 in all.
        float intervalQty = raindropVal / (time / interval);
        float dropsDue = 0f;
        Vector3 raindropPos = Vector3.zero;
        // Each tick adds interval/time to t, so the loop runs about time/interval ticks; e.g. time
        // 2 and interval 0.2 give 10 ticks.
        while(t < 1.0f) {
            t += interval * rate;
            for(dropsDue += intervalQty; dropsDue >= 1f; --dropsDue) {
                // The offset is uniform across the box and centred on its center in the box's
                // local space; TransformPoint on raindropBoxTrans later turns it into a world
                // position.
                raindropPos.x = UnityEngine.Random.Range(0, raindropBox.size.x) - raindropBox.size.x / 2 + raindropBox.center.x;
                raindropPos.y = UnityEngine.Random.Range(0, raindropBox.size.y) - raindropBox.size.y / 2 + raindropBox.center.y;
                PowerUps tempTile = raindropPool.Spawn(raindropPrefab.cachedTransform).GetComponent<PowerUps>();
                if(tempTile != null) {
                    tempTile.speed = 1f;
                    // Each drop plays its path once, with no loop or ping-pong, and gets a random
                    // path scale between 10 and 15.
                    tempTile.pathScale = UnityEngine.Random.Range(10f, 15f);
                    tempTile.loop = false;
                    tempTile.pinpong = false;
                    tempTile.SetTileWithFixedPosition(raindropData, raindropBoxTrans.TransformPoint(raindropPos));
                }
            }
            yield return new WaitForSeconds(interval);
        }

        // The callback runs only after the last tick's wait has passed.
        if(callback != null) {
            callback();
        }
    }
}
