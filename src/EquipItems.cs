using UnityEngine;

/// <summary>
/// Script used in the Item Wizard example to equip several items at the same time.
/// </summary>
[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// Item IDs that should be equipped when the game starts.
	/// </summary>

	public int[] itemIDs;

	/// <summary>
	/// Equips every listed ID once at start, then removes this component. IDs not found in the
	/// database are logged and skipped.
	/// </summary>
	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// Random.Range with ints excludes the upper bound, so quality is 0 to 11.
			int qualityCount = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					InvGameItem gi = new InvGameItem(id, baseItem);
					gi.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
					gi.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					eq.Equip(gi);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		Destroy(this);
	}
}
