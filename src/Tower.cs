/*
 * Builds a ring-shaped tower of Block floors, with floor 0 at the bottom. It tracks the blocks
 * left on each floor and of each color in static state that the static queries read. Each
 * BlockFell call moves a falling block down one floor until it leaves floor 0, where it counts as
 * cleared, and the level is won once enough blocks are gone. When the top floor empties, the tower
 * shrinks and the next lower floor becomes playable. A timed animation recolors the floors below
 * the playable range as locked. The UA region rebuilds the tower from on-screen inputs and custom
 * colors.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public sealed class Tower : Singleton<Tower> {

	/// <summary>
	/// Number of blocks of each color still in the tower. A color is removed when its last block
	/// leaves, and SampleColor only returns colors listed here.
	/// </summary>
	private static readonly Dictionary<int, int> colorsLeft = new Dictionary<int, int>();
	private static Block[][] floors;
	/// <summary>
	/// Blocks on each floor. A count goes up when a block drops in from above and down when one
	/// leaves.
	/// </summary>
	private static int[] floorCounts;
	private static int maxFloor;
	private static int[] baseColors;

	private static Color[] uaColors;

	private static float totalCount;
	private static int aliveCount;
	private static float height;
	private static float floorHeight;
	private static int nbOfFloors;
	private static int nbOfBlocksPerFloor;
	private static int floorsPlayable;
	private Color baseLockedColor;
	private Color currentLockedColor;
	private bool lockedBlocksHaveColor = true;
	/// <summary>
	/// Highest floor index shown as locked. It is negative when every floor is playable.
	/// </summary>
	private int endBlacken;
	private int lastFloorBlackened;
	private Animatronic.Value blackenAnim;

	private static float floorWaveAmplitude = 0.05f;
	private static float floorWaveCount = 0f;

	protected override void Awake() {
		base.Awake();
		blackenAnim = new Animatronic.Value(4f, Animatronic.Value.LerpType.Linear, OnBlackenBlocks);
		baseLockedColor = Utility.HexToColor("353535");
		currentLockedColor = baseLockedColor;
	}
	public override int GetPriority() {
		return -2;
	}

	public void Update() {
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				if (ASCSDKInterface.Instance.IsSupportExit()) {
					ASCSDKInterface.Instance.SDKExit();
				}
			}
		}
	}

	/// <summary>
	/// i is an index into the active palette: the custom UA colors when set, otherwise the
	/// colorblind or normal set.
	/// </summary>
	public static Color GetColor(int i) {
		if (uaColors != null) {
			return uaColors[i];
		}
		return ColorblindButton.isOn ? Parameters.COLORBLIND_BLOCK_COLORS[i] : Parameters.NORMAL_BLOCK_COLORS[i];
	}
	/// <summary>
	/// forceColor indexes baseColors rather than holding a color value. Outside the easiest mode,
	/// the forced color is kept only while blocks of it remain.
	/// </summary>
	public static int SampleColor(int forceColor = -1, bool sampleEasiest = false) {
		if (colorsLeft.Count == 0) {
			return 0;
		}
		int c;
		if (forceColor >= 0 && forceColor < baseColors.Length) {
			c = baseColors[forceColor];
		} else {
			c = -1;
		}
		if (sampleEasiest) {
			// Picks the color with the most blocks left, and the first one enumerated wins ties.
			// Every stored count is at least 1, so c is always overwritten.
			float mostRemaining = 0f;
			foreach (KeyValuePair<int, int> pair in colorsLeft) {
				if (pair.Value > mostRemaining) {
					mostRemaining = pair.Value;
					c = pair.Key;
				}
			}
		} else {
			// Draws random base colors until one still has blocks in the tower.
			while (!colorsLeft.ContainsKey(c)) {
				c = baseColors[Random.Range(0, baseColors.Length)];
			}
		}
		return c;
	}
	protected override void OnRefresh(Level level) {
		nbOfFloors = Mathf.FloorToInt(Parameters.NB_OF_FLOORS);
		nbOfBlocksPerFloor = Mathf.FloorToInt(Parameters.NB_OF_BLOCK_PER_FLOOR);
		floorsPlayable = Mathf.FloorToInt(Parameters.TOWER_FLOORS_PLAYABLE);
		floorHeight = Parameters.FLOOR_HEIGHT;
		// With custom UA colors, baseColors stays as the index list that RebuildTower made.
		if (uaColors == null) {
			baseColors = level.colors;
		}
		
		BuildTower();
	}
	private void BuildTower() {
		foreach (Block block in FindObjectsOfType<Block>()) {
			block.Recycle();
		}
		colorsLeft.Clear();
		// Floors 0 to endBlacken start locked. For example, 10 floors with 3 playable gives 6, so
		// floors 7 to 9 are active.
		endBlacken = nbOfFloors - floorsPlayable - 1;
		lastFloorBlackened = -1;
		// Starts at the centre of floor 0. After the loop it is pulled back half a floor so it
		// marks the tower top.
		height = transform.position.y + floorHeight * 0.5f;

		float angle = ((2f * Mathf.PI) / nbOfBlocksPerFloor);
		float sin = Mathf.Sin(angle * 0.5f);
		// r is chosen so that blocks at distance 0.45 − r from the axis just touch their
		// neighbours, since (0.45 − r)·sin(angle/2) = r. With 6 blocks, sin = 0.5, r = 0.15 and
		// coord = 0.3.
		float r = (sin * 0.45f) / (1f + sin);
		float offset = 0f;
		float coord = 0.45f - r;

		floors = new Block[nbOfFloors][];
		floorCounts = new int[nbOfFloors];

		for (int floor = 0; floor < nbOfFloors; floor++) {
			Block[] blocks = new Block[nbOfBlocksPerFloor];
			for (int i = 0; i < nbOfBlocksPerFloor; i++) {
				Block block = Recyclable<Block>.Get();
				float a = i * angle + offset;
				int color = baseColors[Random.Range(0, baseColors.Length)];
				// Curve mode scales the ring radius by a cosine of the current height, giving
				// floorWaveCount full waves over the tower and up to floorWaveAmplitude of change
				// either way.
				if (floorWaveCount > 0f) {
					coord = (0.45f - r) * (1f + Mathf.Cos(height * floorWaveCount * Mathf.PI * 2f / (floorHeight * (nbOfFloors - 1))) * floorWaveAmplitude);
				}
				block.Place(floor, new Vector3(coord * Mathf.Cos(a), height, coord * Mathf.Sin(a)), r, floorHeight, color);
				block.transform.eulerAngles = new Vector3(0f, -a * Mathf.Rad2Deg, 0f);
				blocks[i] = block;
				if (colorsLeft.ContainsKey(color)) {
					colorsLeft[color]++;
				} else {
					colorsLeft.Add(color, 1);
				}
				if (floor >= nbOfFloors - floorsPlayable) {
					block.Activate();
				}
			}
			floors[floor] = blocks;
			floorCounts[floor] = nbOfBlocksPerFloor;
			maxFloor = nbOfFloors - 1;
			height += floorHeight;
			// Turns each floor by half a block so its blocks sit over the gaps below.
			offset += 0.5f * angle;
		}

		aliveCount = nbOfFloors * nbOfBlocksPerFloor;
		totalCount = aliveCount;
		height -= floorHeight * 0.5f;
	}
	/// <summary>
	/// Walks the block down to floor 0 one BlockFell at a time. The increments and decrements
	/// cancel between floors, so in the end only this floor's count drops and one block counts as
	/// cleared.
	/// </summary>
	public static void BlockExploded(int floor, int color) {
		for (; floor >= 0; floor--) {
			BlockFell(floor, color);
		}
	}
	/// <summary>
	/// A block on floor f drops to f − 1. On floor 0 it leaves the tower instead.
	/// </summary>
	public static void BlockFell(int floor, int color) {
		if (floor == 0) {
			aliveCount--;
			if (colorsLeft.ContainsKey(color)) {
				// For the last block of a color, removing the entry keeps SampleColor from
				// returning that color, and the shooter is told to change off it if needed.
				if (colorsLeft[color] == 1) {
					colorsLeft.Remove(color);
					Singleton<Shooter>.i.ChangeColorIfNeeded(color);
				} else {
					colorsLeft[color]--;
				}
			}
			// The level is won once the cleared share reaches the threshold; for example, 100
			// blocks at 0.8 win when the 80th leaves. aliveCount is then zeroed so that later
			// falls skip this check.
			if (aliveCount > 0 && (totalCount - aliveCount) / totalCount >= Parameters.CLEAN_PERCENT_TO_PASS_LEVEL) {
				aliveCount = 0;
				if (!Neuron.IsPlaying()) {
					Neuron.BallShot(Vector3.zero, null);
				}
				Controller.Wins();
			}
		} else {
			floorCounts[floor - 1]++;
		}
		floorCounts[floor]--;
		// Only an emptying top floor lowers the tower and unlocks floor f − floorsPlayable. With 3
		// playable floors, emptying floor 9 activates floor 6.
		if (floorCounts[floor] == 0 && floor == maxFloor) {
			maxFloor--;
			height -= floorHeight;
			int activation = floor - floorsPlayable;
			if (activation >= 0) {
				Singleton<Tower>.i.ActivateFloor(activation);
			}
		}
	}
	private void ActivateFloor(int floor) {
		foreach (Block b in floors[floor]) {
			b.Activate();
		}
		Device.Vibrate(Parameters.VIBRATION_ON_UNLOCK_BLOCKS, false);
	}
	public static float GetHeight() {
		return height;
	}
	public static float GetLimit() {
		// Bottom of the playable floors, never below 0.
		return Mathf.Max(0f, height - floorHeight * floorsPlayable);
	}
	public static int GetNBOfFloors() {
		return nbOfFloors;
	}
	public static float GetFloorHeight() {
		return floorHeight;
	}
	public static float GetProgression() {
		// Measures progress toward the win threshold, not toward an empty tower. For example, 40
		// of 100 cleared at 0.8 gives 0.5.
		return Mathf.Clamp01((totalCount - aliveCount) / (totalCount * Parameters.CLEAN_PERCENT_TO_PASS_LEVEL));
	}
	private void OnBlackenBlocks(float value) {
		if (!lockedBlocksHaveColor) {
			return;
		}
		// value runs from 0 to 1, so floors are locked bottom-up; with endBlacken 6 and value 0.5,
		// floors 0 to 3 are done. The while loop catches up on floors skipped between calls and
		// vibrates once per floor.
		int i = Mathf.FloorToInt(value * endBlacken);
		while (i > lastFloorBlackened) {
			lastFloorBlackened++;
			Device.Vibrate(Parameters.VIBRATION_ON_LOCK_BLOCKS, false);
			foreach (Block block in floors[lastFloorBlackened]) {
				if (block != null) {
					block.SetLockedColor(currentLockedColor);
				}
			}
		}
	}
	protected override void OnReadyToStart() {
		// A negative value means all floors are playable and nothing needs locking.
		if (endBlacken < 0) {
			return;
		}

		blackenAnim.PlayForward(false);
	}
	#region UA
	public void RebuildTower() {
		// When this is null, the level's colors are used below.
		uaColors = Singleton<UAPage>.i.GetCustomBlocksColors();

		InputField input = Singleton<UAPage>.i.nbOfFloors;
		int outInt;
		// Each field falls back to its Parameters default when its text does not parse.
		if (int.TryParse(input.text, out outInt)) {
			nbOfFloors = outInt;
		} else {
			nbOfFloors = Mathf.FloorToInt(Parameters.NB_OF_FLOORS);
		}

		input = Singleton<UAPage>.i.nbOfBlocksPerFloors;
		if (int.TryParse(input.text, out outInt)) {
			nbOfBlocksPerFloor = outInt;
		} else {
			nbOfBlocksPerFloor = Mathf.FloorToInt(Parameters.NB_OF_BLOCK_PER_FLOOR);
		}

		input = Singleton<UAPage>.i.floorHeight;
		float outFloat;
		if (float.TryParse(input.text, out outFloat)) {
			floorHeight = outFloat;
		} else {
			floorHeight = Parameters.FLOOR_HEIGHT;
		}

		input = Singleton<UAPage>.i.nbOfFloorsPlayable;
		if (int.TryParse(input.text, out outInt)) {
			floorsPlayable = outInt;
		} else {
			floorsPlayable = Mathf.FloorToInt(Parameters.TOWER_FLOORS_PLAYABLE);
		}

		if (uaColors == null) {
			baseColors = Neuron.GetCurrentLevel().colors;
		} else {
			// Custom colors are indexed 0 to n − 1, so GetColor reads them straight from uaColors.
			baseColors = new int[uaColors.Length];
			for (int i = 0; i < baseColors.Length; i++) {
				baseColors[i] = i;
			}
		}
		
		BuildTower();
		Singleton<Shooter>.i.ForceChangeColor();

		// Recolors the locked floors at once rather than through the blacken animation.
		LockBlocks();
	}
	public void UASetLockedBlocksColor(Color color) {
		currentLockedColor = color;
		LockBlocks();
	}
	public void UAResetLockedBlocksColor() {
		currentLockedColor = baseLockedColor;
		LockBlocks();
	}
	private void LockBlocks() {
		if (!lockedBlocksHaveColor) {
			return;
		}
		for (int floor = 0; floor <= endBlacken; floor++) {
			foreach (Block block in floors[floor]) {
				block.SetLockedColor(currentLockedColor);
			}
		}
	}
	public void UAToggleLockedBlocksHaveColor(bool isTrue) {
		lockedBlocksHaveColor = isTrue;
		LockBlocks();
	}
	/// <summary>
	/// Takes effect at the next tower build.
	/// </summary>
	public void UASetCurveCount(float count) {
		floorWaveCount = count;
	}
	#endregion
}
