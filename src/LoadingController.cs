/*
 * Shows a random localized tip, then starts loading StartLevel on the first Update.
 */
using System;
using UnityEngine;

public class LoadingController : MonoBehaviour {

    private bool isLoading = false;
    public UILabel lb_tips;
    public int numOfTips;

    int GetRandomTipsNoForPaidVersion()
    {
        // The integer Range excludes its maximum, so tips run from 1 to numOfTips; tips 14, 20 and
        // 21 are replaced by tip 3.
        int tipNo = UnityEngine.Random.Range(0, numOfTips) + 1;
        if (tipNo == 14 || tipNo == 20 || tipNo == 21)
        {
            tipNo = 3;
        }
        return tipNo;
    }

    // Use this for initialization
    void Start() {
        lb_tips.text = Localization.Get("TIPS_"+GetRandomTipsNoForPaidVersion());
    }
	
  // Update is called once per frame
  void Update () {
    if (!isLoading) {
      // The flag keeps LoadLevel from being called again on later frames while the load is under
      // way.
      isLoading = true;
      Application.LoadLevel("StartLevel");
    }
  }
}
