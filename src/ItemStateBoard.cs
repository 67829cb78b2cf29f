using UnityEngine;

/// <summary>
/// Item state board.
/// This class is use to control the item icon state in InGame UI. 
/// </summary>
public class ItemStateBoard : MonoBehaviour {

    /// <summary>
    /// The item icons( left-bottom item icons in InGame UI)
    /// </summary>
    [SerializeField]
	private UISprite[] itemIcons;

    /// <summary>
    /// Sets the item state.
    /// use the bits of value to set the icon state
    /// </summary>
    /// <param name="stateValue">State value is a int value, and it paires with usage of tool item.
    /// </param>
	public void SetItemState(int stateValue)
	{
		for(int a = 0; a < itemIcons.Length; a++)
		{
            // Bit a of stateValue drives icon a: 5 (binary 101) shows icons 0 and 2 and hides icon
            // 1. Bits past the icon count are ignored.
            itemIcons[a].gameObject.SetActive(((stateValue >> a) & 1) == 1);
		}
	}

    /// <summary>
    /// Sets the item state.
    /// set item icons' state depends on parameter
    /// </summary>
    /// <param name="states">State.</param>
	public void SetItemState(params bool[] states)
	{
		// A count that does not match the icons is ignored and leaves every icon as it was.
		if(states.Length != itemIcons.Length)return;
		for(int a = 0; a < itemIcons.Length; a++)
		{
			itemIcons[a].gameObject.SetActive(states[a]);
		}
	}

}
