/*
 * Animates a label counting toward a target number. Setting TargetNum or calling Add moves the
 * target and starts a coroutine that eases the shown value toward it over about addTime seconds.
 * If a count is already running, no new coroutine starts, because the running one reads targetNum
 * every frame and picks up the change. Optionally, a floating +N or -N label slides and fades, and
 * the main label pulses in scale. CurrentNum jumps at once with no animation. The finished flag is
 * shared by the count coroutine and OnEnable.
 */
using UnityEngine;
using System.Collections;

public class PulsateNumber : MonoBehaviour {
    public UILabel numText;
    public Transform iconTrans;

	public bool showAddNum;

	public bool scaleAnimetion;

	[SerializeField] private float targetNum;
    [SerializeField] private float currentNum;
 	public float addTime = 0.5f;
    private bool finished = true;
    
    public int CurrentNum
    {
        get
        {
            return (int)currentNum;
        }
        set
        {
            // Both values are set together, so a running count has nothing left to move toward.
            currentNum = value;
            targetNum = value;
            numText.text = ((int)currentNum).ToString("N0");
        }
    }

    public int TargetNum {
        get
        {
            return (int)targetNum;
        }
        set
        {
            // This setter shows the floating label only for increases.
            if(showAddNum)
            {
                if(value-targetNum >0)
                {
                    StartCoroutine(ShowCoinsAnimation((int)(value-targetNum), showAddNum, scaleAnimetion));
                }
            }
            targetNum = value; 
            // A running count reads the new target each frame, so no second coroutine is started.
            if (!finished)
                return;

            StartCoroutine(PendingToAddCoins());
        }
    }

    public void Add(int num)
    {
        targetNum += num;

        // Add animates any nonzero change, decreases included, and also runs when only the scale
        // pulse is on.
        if(showAddNum || scaleAnimetion)
        {
           StartCoroutine(ShowCoinsAnimation(num, showAddNum, scaleAnimetion));
        }

        if (!finished)
            return;

        StartCoroutine(PendingToAddCoins());
    }

    /// <summary>
    /// A count stopped by deactivation goes on when the label is active again.
    /// </summary>
    private void OnEnable()
    {
        if (!finished)
            StartCoroutine(PendingToAddCoins());
    }

    private IEnumerator PendingToAddCoins()
    {
        // Clamped so the rate is at most 10; e.g. addTime 0.5 gives rate 2, so t reaches 1 in
        // about half a second.
        if (addTime < 0.1f)
            addTime = 0.1f;

        finished = false;

        float t = 0;
        float rate = 1f/addTime;

        while (t < 1f)
        {
            t += Time.deltaTime * rate;
            // Lerps from the already moved value with a growing t, so the count moves fast at
            // first and lands exactly on the target once t reaches 1.
            currentNum = Mathf.Lerp(currentNum, targetNum, t);
            numText.text = ((int)currentNum).ToString("N0");
            yield return null;
        }

        finished = true;
    }

    private IEnumerator ShowCoinsAnimation(int num, bool addLabel, bool scaleAni)
    {
        if (num == 0)
            yield break;

        if (addTime < 0.1f)
            addTime = 0.1f;
        
        float t = 0;
        float rate = 1f/addTime;

        UILabel lb = null;
        Vector3 startPos = Vector3.zero;
        Vector3 endPos =  Vector3.zero;
        Color startColor = Color.white;

        if(addLabel)
        {
             lb = Instantiate(numText) as UILabel;

            if (num > 0)
            {
                startPos = numText.cachedTransform.localPosition + Vector3.down*50;
                endPos = numText.cachedTransform.localPosition;
                startColor = Color.green;
                lb.text = "+"+num.ToString("N0");
            }
            else
            {
                endPos = numText.cachedTransform.localPosition + Vector3.up*50;
                startPos = numText.cachedTransform.localPosition;
                startColor = Color.red;
                lb.text = string.Empty+num.ToString("N0");
            }

            lb.cachedTransform.parent = transform;
            lb.cachedTransform.localScale = Vector3.one;
            lb.cachedTransform.localPosition = startPos;
        }

        while (t < 1f)
        {
            t += Time.deltaTime * rate;

            if(addLabel)
            {
                lb.cachedTransform.localPosition = Vector3.Lerp(startPos, endPos, t);
                // Alpha falls from 1 to 0 as t goes from 0 to 1, while the RGB channels stay at
                // the start color.
                lb.color = startColor - Color.black * (1-Mathf.Lerp(1, 0, t));
            }

            if(scaleAni)
            {
                // Sin(t*12) runs through almost two cycles; Vector3.Lerp clamps its parameter, so
                // the negative halves hold the scale at 1 and the peaks reach 1.2.
                numText.cachedTransform.localScale = Vector3.Lerp(Vector3.one, Vector3.one + Vector3.one * 0.2f, Mathf.Sin(t * 12));
            }

            yield return null;
        }

         if(addLabel)
        {
            Destroy(lb.cachedGameObject);
        }
    }
}
