/*
 * Stores bools and ints in PlayerPrefs, with a bool kept as 1 or 0. Every save is written out
 * immediately.
 */
using UnityEngine;

public static class Data {

	public static bool LoadBool(string key, bool defaultValue) {
		// Any stored value other than 1 reads as false.
		return LoadInt(key, defaultValue ? 1 : 0) == 1;
	}
	public static void SaveBool(string key, bool value) {
		SaveInt(key, value ? 1 : 0);
	}
	public static int LoadInt(string key, int defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue);
	}
	public static void SaveInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}
}
