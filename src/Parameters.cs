/*
 * Tuning values for the game. The tower size and the number of colours grow with Controller's
 * level.
 */
using UnityEngine;

public static class Parameters {

	public const long VIBRATION_ON_WIN = 400;
	public const long VIBRATION_ON_LOSE = 600;
	public const long VIBRATION_ON_UNLOCK_BLOCKS = 40;
	public const long VIBRATION_ON_LOCK_BLOCKS = 20;

	/// <summary>
	/// The two palettes are paired by index, so a block's colour index picks its colour from either
	/// one.
	/// </summary>
	public static readonly Color[] NORMAL_BLOCK_COLORS = {
		new Color(0.91f, 0.30f, 0.24f), new Color(0.18f, 0.80f, 0.44f), new Color(0.20f, 0.60f, 0.86f),
		new Color(0.95f, 0.77f, 0.06f), new Color(0.61f, 0.35f, 0.71f), new Color(0.90f, 0.49f, 0.13f)
	};
	public static readonly Color[] COLORBLIND_BLOCK_COLORS = {
		new Color(0.84f, 0.37f, 0f), new Color(0f, 0.62f, 0.45f), new Color(0f, 0.45f, 0.70f),
		new Color(0.94f, 0.89f, 0.26f), new Color(0.80f, 0.47f, 0.65f), new Color(0.34f, 0.71f, 0.91f)
	};

	public static float NB_OF_FLOORS {
		get { return 4f + Controller.GetLevelFloat(); }
	}
	public static float NB_OF_BLOCK_PER_FLOOR {
		get { return 8f; }
	}
	public static float TOWER_FLOORS_PLAYABLE {
		get { return 4f; }
	}
	public static float FLOOR_HEIGHT {
		get { return 0.2f; }
	}
	public static float CLEAN_PERCENT_TO_PASS_LEVEL {
		get { return 0.8f; }
	}
	/// <summary>
	/// For example, level 0 gives 2 colours and level 12 gives 2 + 2 = 4. The cap of 6 is reached
	/// at level 20.
	/// </summary>
	public static float NB_OF_COLORS {
		get { return Mathf.Min(2f + Mathf.FloorToInt(Controller.GetLevelFloat() / 5f), NORMAL_BLOCK_COLORS.Length); }
	}
	/// <summary>
	/// There is one ball per block. Level 3 gives (4 + 3) × 8 = 56 balls.
	/// </summary>
	public static float NB_OF_BALLS {
		get { return NB_OF_FLOORS * NB_OF_BLOCK_PER_FLOOR; }
	}
}
