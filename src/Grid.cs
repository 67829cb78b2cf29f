/*
 * Draws an editor gizmo grid starting at this object's position plus offset. Vertical lines are
 * spaced gridWidth apart up to 1025 units right, and horizontal lines gridHeight apart up to 21
 * units up.
 */
using UnityEngine;

public class Grid : MonoBehaviour 
{
	public float gridWidth = 1f;
	public float gridHeight = 1f;
	public Color color = Color.white;
	public Vector2 offset = Vector2.zero;
	public bool draw = true;

	void OnDrawGizmos()
	{
		// Spacing of zero or less would never advance the loops, so drawing is skipped.
		if(!draw || gridWidth <= 0 || gridHeight <= 0)
			return;

		Gizmos.color = color;
		Vector3 pos = transform.position;

		for (float x = pos.x + offset.x; x < pos.x + 1025; x += gridWidth) 
		{
			Gizmos.DrawLine(new Vector3(x, 0, pos.z), 
							new Vector3(x, 20, pos.z));
		}
		
		for (float y = pos.y + offset.y; y <pos.y + 21; y += gridHeight) 
		{
			Gizmos.DrawLine(new Vector3(pos.x + offset.x, y, pos.z), 
							new Vector3(1025+ pos.x + offset.x, y, pos.z));
		}
	}
}
