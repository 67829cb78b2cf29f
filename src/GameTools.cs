using UnityEngine;

public static class GameTools {

	/// <summary>
	/// Picks an index with probability in proportion to its rate; a rate of 0 (or less) is never
	/// picked. With no positive rate at all, the first index is returned.
	/// </summary>
	public static int ChooseWithRates(int[] rates) {
		int total = 0;
		foreach (int rate in rates) {
			if (rate > 0) {
				total += rate;
			}
		}
		if (total == 0) {
			return 0;
		}
		int pick = Random.Range(0, total);
		for (int i = 0; i < rates.Length; i++) {
			if (rates[i] <= 0) {
				continue;
			}
			if (pick < rates[i]) {
				return i;
			}
			pick -= rates[i];
		}
		return rates.Length - 1;
	}
}
