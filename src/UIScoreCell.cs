/*
 * Fills one leaderboard row with rank, name and score, and tints the background by the parity of
 * the rank. The dictionary overload reads the score and user entries from a data map; the other
 * overload takes the values directly and also starts downloading a thumbnail into the row's
 * texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIScoreCell : MonoBehaviour {

    [SerializeField]
    private UILabel lb_rank;

    [SerializeField]
    private UILabel lb_name;

    [SerializeField]
    private UILabel lb_score;

    [SerializeField]
    private UITexture tt_pic;

    [SerializeField]
    private UISprite sp_bg;

    [SerializeField]
    private UIButton btn_send;

    [SerializeField]
    private Color oddRankColor;

    [SerializeField]
    private Color evenRankColor;

#region Public methods

    public void SetupCell (int rank, Dictionary<string,object> data) {

        // Zero-padded names ("7" becomes "007") sort as strings in rank order for ranks below
        // 1000.
        name = rank.ToString("000");

        // Even ranks get evenRankColor and odd ranks, such as rank 1, get oddRankColor.
        if(rank % 2 == 0) {
            sp_bg.color = evenRankColor;
        } else {
            sp_bg.color = oddRankColor;
        }

        lb_rank.text = rank.ToString();
        // data["score"] must be a boxed long, and data["user"] a dictionary with string "name" and
        // "id" entries, or these casts throw. "N0" adds group separators for the current culture,
        // so 12345 becomes "12,345" in en-US.
        lb_score.text = ((long)data["score"]).ToString("N0");
        lb_name.text = (string)((Dictionary<string,object>)data["user"])["name"];
        string faceId = (string)((Dictionary<string,object>)data["user"])["id"];

    }

    public void SetupCell (int rank, int score, string userName, string thumbnailUrl) {
        
        name = rank.ToString("000");
        
        if(rank % 2 == 0) {
            sp_bg.color = evenRankColor;
        } else {
            sp_bg.color = oddRankColor;
        }
        
        lb_rank.text = rank.ToString();
        lb_score.text = score.ToString("N0");
        lb_name.text = userName;

        StartCoroutine (LoadThumbnail (thumbnailUrl));
    }

    /// <summary>
    /// Waits for the download, applies the texture only if it is non-null, then disposes the
    /// request.
    /// </summary>
    private IEnumerator LoadThumbnail (string thumbnailUrl) {
        WWW www = new WWW (thumbnailUrl);
        yield return www;
        if (www.texture != null) {
            tt_pic.mainTexture = www.texture;
        }
        www.Dispose ();
    }

#endregion

}
