/*
 * Shows the rank and experience progress as a percent label and a fill sprite.
 */
using UnityEngine;

public class ExpBar : MonoBehaviour {

	public UILabel lb_rank;
	public UILabel lb_exp;
	public UISprite sp_exp;

	public float barOffset;
	public float barMax = 100f;

	public int rank;
	public int maxExp;
	public int currentExp;

	public void UpdateBar(int rank, int current, int max)
	{
		UpdateRank(rank);
		UpdateExp(current, max);
	}

	public void UpdateExp(int current, int max)
	{
		maxExp = max;
		UpdateExp(current);
	}

	public void UpdateExp(int current)
	{
		currentExp = current;
		// The percent is capped at 99, so the label never reads 100%. Example: 50 of 200 gives
		// "25%".
		float percent = Mathf.Min(99f, (float)current / maxExp * 100f);
		lb_exp.text = percent.ToString("0") + "%";
		// Maps the ratio onto the range from barOffset to barMax. Example: offset 0.1, barMax 1,
		// half the experience gives 0.55.
		sp_exp.fillAmount = barOffset + (barMax - barOffset) * ((float)current / maxExp);
	}

	public void UpdateRank(int r)
	{
		rank = r;
		lb_rank.text = string.Empty + r;
	}

}
