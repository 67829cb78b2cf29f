using UnityEngine;

/// <summary>
/// The on-device debug log; here it goes to the debug log.
/// </summary>
public static class OnSceneDebug {

	public static void Log(string msg) {
		Debug.Log(msg);
	}
}
