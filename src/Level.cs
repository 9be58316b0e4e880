/*
 * Holds a level's number, score, result and colour indices. Each Level takes the shared colour
 * template current when it is built.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class Level {

	private static int[] colorTemplate;

	public int score;
	public bool success;
	public int[] colors;
	private readonly int number;

	public Level(int number, int score) {
		this.number = number;
		this.score = score;
		if (colorTemplate == null) {
			CreateNewColorTemplate();
		}
		// colors is the shared array, not a copy. Levels made after CreateNewColorTemplate get the
		// new array, while older ones keep the old one.
		colors = colorTemplate;
	}
	public static implicit operator int(Level level) {
		return level.number;
	}
	/// <summary>
	/// Draws NB_OF_COLORS distinct palette indices, with no repeats. For example, level 12 needs 2
	/// + 12/5 = 4 colours, such as {3, 0, 5, 1}.
	/// </summary>
	public static void CreateNewColorTemplate() {
		List<int> palette = new List<int>();
		for (int i = 0; i < Parameters.NORMAL_BLOCK_COLORS.Length; i++) {
			palette.Add(i);
		}
		colorTemplate = new int[Mathf.FloorToInt(Parameters.NB_OF_COLORS)];
		for (int i = 0; i < colorTemplate.Length; i++) {
			int pick = Random.Range(0, palette.Count);
			colorTemplate[i] = palette[pick];
			palette.RemoveAt(pick);
		}
	}
}
