/*
 * Button that edits one custom color through the shared color picker. It forwards live picks to
 * onColorChanged and a deletion to onColorDisabled. It starts in a NONE state and keeps the last
 * chosen color and hex even while NONE, so the picker reopens on that color.
 */
using UnityEngine;
using UnityEngine.UI;
using SixThreeZero.UI;
using System;

public class UAColorButton : MonoBehaviour {

	private static readonly Color NONE_COLOR = new Color(0.5f, 0.5f, 0.5f);
	private const string NONE_TEXT = "NONE";

	private Image image;
	private Button button;
	private Text text;
	private bool isNone = true;

	private Color currentColor;
	private string currentHex;
	public Action<Color> onColorChanged;
	public Action onColorDisabled;

	private void Awake() {
		image = GetComponent<Image>();
		button = GetComponent<Button>();
		text = transform.GetChild(0).GetComponent<Text>();
		button.onClick.AddListener(PickColor);
		currentColor = Color.white;
		currentHex = "FFFFFF";

		Set(currentColor, currentHex, true);
	}
	/// <summary>
	/// The NONE branch leaves currentColor and currentHex unchanged, which is what lets a later
	/// pick start from the last real color.
	/// </summary>
	private void Set(Color color, string hex, bool isNone) {
		if (isNone) {
			image.color = NONE_COLOR;
			text.text = NONE_TEXT;
			this.isNone = true;
		} else {
			image.color = color;
			text.text = hex;
			this.isNone = false;

			currentColor = color;
			currentHex = hex;
		}
	}
	public bool IsNone() {
		return isNone;
	}
	public Color GetColor() {
		return currentColor;
	}

	private void PickColor() {
		UI_ColorPicker.Instance.Display();
		// Each channel is scaled to 0–255 and rounded, so 0.2 becomes 51.
		UI_ColorPicker.Instance.SetSelectedColor(new Color32((byte)Mathf.RoundToInt(currentColor.r * 255f), (byte)Mathf.RoundToInt(currentColor.g * 255f), (byte)Mathf.RoundToInt(currentColor.b * 255f), (byte)Mathf.RoundToInt(currentColor.a * 255f)));
		// The picker is shared between buttons, so listeners left by any previously opened button
		// are removed before this button's are added. Otherwise that button would receive these
		// picks too.
		UI_ColorPicker.Instance.OnColorChanged.RemoveAllListeners();
		UI_ColorPicker.Instance.selectedColorCallback.RemoveAllListeners();
		UI_ColorPicker.Instance.cancelSelectionCallback.RemoveAllListeners();
		UI_ColorPicker.Instance.deleteSelectionCallback.RemoveAllListeners();
		UI_ColorPicker.Instance.OnColorChanged.AddListener(ColorChanged);
		UI_ColorPicker.Instance.selectedColorCallback.AddListener(ColorPickerSelected);
		UI_ColorPicker.Instance.cancelSelectionCallback.AddListener(ColorPickerCanceled);
		UI_ColorPicker.Instance.deleteSelectionCallback.AddListener(ColorPickerDeleted);
	}
	private void ColorChanged(Color32 color) {
		if (onColorChanged == null) {
			return;
		}
		onColorChanged(color);
	}
	private void ColorPickerSelected(Color32 color) {
		ColorChanged(color);
		// The label shows the picker's hex text in upper case, and this color becomes the stored
		// one.
		Set(color, UI_ColorPicker.Instance.hexInput.text.ToUpper(), false);
	}
	private void ColorPickerCanceled() {
		// After live previews, listeners are reverted to the stored color. In the NONE state
		// nothing is sent.
		if (!isNone) {
			ColorChanged(currentColor);
		}
	}
	private void ColorPickerDeleted() {
		if (onColorDisabled != null) {
			onColorDisabled();
		}
		// Returns the button to NONE while keeping the stored color for the next pick.
		Set(currentColor, currentHex, true);
	}
}
