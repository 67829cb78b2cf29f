/*
 * Rotates its object about its local up axis every frame, at a speed that the three spin methods
 * set.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/Demo/tk2dDemoButtonController")]
public class tk2dDemoButtonController : MonoBehaviour
{
	private float spinSpeed = 0.0f;
	
	void Update()
	{
		// The angle is scaled by frame time, so a speed of 4 turns the object 4 degrees per
		// second.
		transform.Rotate(Vector3.up, spinSpeed * Time.deltaTime);
	}
	
	void SpinLeft()
	{
		spinSpeed = 4.0f;
	}
	
	void SpinRight()
	{
		spinSpeed = -4.0f;
	}
	
	void StopSpinning()
	{
		spinSpeed = 0.0f;
	}
}
