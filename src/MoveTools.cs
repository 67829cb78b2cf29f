using UnityEngine;
using System.Collections;

/// <summary>
/// Moves transforms at a steady speed and calls back on arrival: a board sliding to its shown or
/// hidden place, a coin flying to the coin counter. One per scene, made when first asked for.
/// </summary>
public class MoveTools : MonoBehaviour {
	private static MoveTools _inst;

	public static MoveTools Instance {
		get {
			if (_inst == null) {
				_inst = new GameObject("MoveTools").AddComponent<MoveTools>();
			}
			return _inst;
		}
	}

	/// <summary>
	/// Moves target to localPos at speed (units a second), after delay seconds; with
	/// ignoreTimeScale the move also runs while the game is paused.
	/// </summary>
	public void MoveToLocalPos(Transform target, Vector3 localPos, float speed, bool ignoreTimeScale, float delay, GameDelegate.VoidDelegate callback) {
		StartCoroutine(MoveLocal(target, localPos, speed, ignoreTimeScale, delay, callback));
	}

	/// <summary>
	/// Moves target towards goal's position, following it if it moves, after delay seconds.
	/// </summary>
	public void MoveToTarget(Transform target, Transform goal, float speed, float delay, GameDelegate.VoidDelegate callback) {
		StartCoroutine(MoveTo(target, goal, speed, delay, callback));
	}

	private IEnumerator MoveLocal(Transform target, Vector3 localPos, float speed, bool ignoreTimeScale, float delay, GameDelegate.VoidDelegate callback) {
		for (float waited = 0; waited < delay; waited += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) {
			yield return null;
		}
		while (target != null && target.localPosition != localPos) {
			float step = speed * (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
			target.localPosition = Vector3.MoveTowards(target.localPosition, localPos, step);
			yield return null;
		}
		if (callback != null) {
			callback();
		}
	}

	private IEnumerator MoveTo(Transform target, Transform goal, float speed, float delay, GameDelegate.VoidDelegate callback) {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		while (target != null && goal != null && target.position != goal.position) {
			target.position = Vector3.MoveTowards(target.position, goal.position, speed * Time.deltaTime);
			yield return null;
		}
		if (callback != null) {
			callback();
		}
	}
}
