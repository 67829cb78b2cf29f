/*
 * Holds the leaderboard id and two score calls. As written, both calls invoke the callback at once
 * with 0 and false and send nothing anywhere.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderboardHelper {

    public static string leaderboardId = "furball_rampage_leaderboard";

    public static void SubmitPlayerScore (int score, ServerIntDelegate callback) {
        callback(0, false);
    }

    public static void GetPlayerScore (ServerIntDelegate callback) {

        List<string> userColumns = new List<string>();
        userColumns.Add("userId");
        userColumns.Add("rank");
        userColumns.Add("displayValue");
        userColumns.Add("value");
        callback(0, false);
    }
}
