using UnityEngine;

/// <summary>
/// Attachment point should be placed on the target bones or game objects that you want to attach items to.
/// An example usage of this can be seen in the Item Wizard example.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	/// <summary>
	/// Equipment slot that this game object represents.
	/// </summary>

	public InvBaseItem.Slot slot = InvBaseItem.Slot.None;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified prefab.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Passing the same prefab again returns the existing child without creating a new one.
		// Passing null removes the current child.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform ct = mChild.transform;
				// The local transform is reset after parenting so the item sits exactly on the
				// point with its prefab's own size.
				ct.parent = t;
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
