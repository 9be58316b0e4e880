/*
 * Turns a hex RGB string such as "FF8000" into an opaque colour; invalid hex throws.
 */
using System;
using UnityEngine;

public static class Utility {

	public static Color HexToColor(string hex) {
		int rgb = Convert.ToInt32(hex, 16);
		return new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
	}
}
