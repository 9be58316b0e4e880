// Stand-in for the leaderboard service (Game Center, Play Games): each request is printed.
using UnityEngine;

public static class GameCenter {
	public static void Show() {
		Debug.Log("GameCenter: show leaderboard");
	}

	public static void SendScore(string leaderboardID, int score) {
		Debug.Log("GameCenter: score " + score + " to " + leaderboardID);
	}
}
