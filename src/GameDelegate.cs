/*
 * Groups the game's callback signatures as nested delegate types, referred to as
 * GameDelegate.IntDelegate and so on. The class holds nothing but these types, so one signature
 * can be shared by events and handlers throughout the game.
 */
using UnityEngine;

public class GameDelegate
{
	public delegate void VoidDelegate ();

	public delegate void TransformDelegate (Transform tranValue);

	public delegate void IntBoolDelegate (int intValue, bool boolValue);

	public delegate void DuoIntDelegate (int intValue1, int intValue2);

	public delegate void IntDelegate (int intValue);

	public delegate void FloatDelegate (float floatValue);

	public delegate void DoubleDelegate (double doubleValue);

	public delegate void BoolDelegate (bool boolValue);

	public delegate void StringDelegate (string stringValue);

	public delegate void StringListDelegate (string[] values);

	public delegate void Vector3Delegate (Vector3 vectorValue);

	public delegate void Vector2Delegate (Vector2 vectorValue);

	public delegate void GODelegate (GameObject go);

	public delegate void Collider2DDelegate (Collider2D collValue);

	public delegate void TileDelegate (Tile tileValue);
}
