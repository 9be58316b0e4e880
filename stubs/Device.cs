// Stand-in for the phone's vibrator: each vibration is printed.
using UnityEngine;

public static class Device {
	public static void Vibrate(long milliseconds, bool strong) {
		Debug.Log("Device: vibrate " + milliseconds + " ms" + (strong ? ", strong" : ""));
	}
}
