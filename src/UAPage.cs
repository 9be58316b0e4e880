/*
 * A settings panel that tunes the tower and the environment while the game runs. OnInitialize
 * connects its controls to the Tower and EnvironmentHandler singletons. GetCustomBlocksColors
 * collects the block colours chosen so far.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public sealed class UAPage : Singleton<UAPage> {

	public InputField nbOfFloors;
	public InputField nbOfBlocksPerFloors;
	public InputField floorHeight;
	public InputField nbOfFloorsPlayable;
	[SerializeField] private InputField curveCount;
	[SerializeField] private Button rebuild;
	[SerializeField] private UAColorButton[] blockColors;
	[SerializeField] private UAColorButton lockedBlocksColor;
	[SerializeField] private Toggle lockedBlocksHaveColor;
	[SerializeField] private UAColorButton skyColor;
	[SerializeField] private UAColorButton towerBaseColor;
	[SerializeField] private Toggle skyAndWaterActive;

	/// <summary>
	/// Runs from Start, after every Awake, so both singletons are already set.
	/// </summary>
	protected override void OnInitialize() {
		Tower tower = Singleton<Tower>.i;
		EnvironmentHandler environment = Singleton<EnvironmentHandler>.i;
		rebuild.onClick.AddListener(tower.RebuildTower);
		curveCount.onEndEdit.AddListener(OnCurveCountEdited);
		// These callbacks are assigned, which replaces any previous one. The UnityEvents are added
		// to with AddListener instead.
		lockedBlocksColor.onColorChanged = tower.UASetLockedBlocksColor;
		lockedBlocksColor.onColorDisabled = tower.UAResetLockedBlocksColor;
		lockedBlocksHaveColor.onValueChanged.AddListener(tower.UAToggleLockedBlocksHaveColor);
		skyColor.onColorChanged = environment.UASetSkyColor;
		skyColor.onColorDisabled = environment.UAResetSkyColor;
		towerBaseColor.onColorChanged = environment.UASetTowerBaseColor;
		skyAndWaterActive.onValueChanged.AddListener(environment.UASetSkyAndWaterActive);
	}
	private void OnCurveCountEdited(string text) {
		float count;
		// A failed parse leaves count at 0, so an empty or non-numeric entry sets zero curves.
		// Parsing follows the current culture.
		float.TryParse(text, out count);
		Singleton<Tower>.i.UASetCurveCount(count);
	}
	/// <summary>
	/// The colours of the block buttons that are not none, or null when all are none.
	/// </summary>
	public Color[] GetCustomBlocksColors() {
		// Button order is kept and unset buttons are skipped. For example, only buttons 1 and 3
		// set gives a 2-colour array.
		List<Color> colors = blockColors.Where(b => !b.IsNone()).Select(b => b.GetColor()).ToList();
		return colors.Count == 0 ? null : colors.ToArray();
	}
}
