// Stand-in for the analytics SDK: each event is printed.
using UnityEngine;

public static class Analytics {
	public static void SendProgressionEvent(string status, string progression) {
		Debug.Log("Analytics: " + status + " " + progression);
	}
}
