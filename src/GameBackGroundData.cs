using UnityEngine;


/// <summary>
/// Per-background settings asset; the per-layer arrays are expected to line up index by index.
/// </summary>
public class GameBackGroundData : ScriptableObject
{
	public tk2dSpriteCollectionData bgSpColData;
	public int[] bgOrders;
	public float[] bgSpeeds;
	/// <summary>
	/// Indices of the layers that scroll at their own speed, whatever the character's speed.
	/// </summary>
	public int[] ignoreSpeedFactors;
	public bool useEffect;
	/// <summary>
	/// Index into the layer arrays; it must stay within their length when useEffect is set.
	/// </summary>
	public int effectRootIdx;
	public float effectInterval;
	public string bgNameKey;

}
