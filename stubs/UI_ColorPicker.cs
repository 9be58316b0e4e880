// Stand-in for the colour-picker asset: a hex field and Select, Cancel and Delete buttons, shown on demand.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SixThreeZero.UI {
	public class UI_ColorPicker : MonoBehaviour {
		public static UI_ColorPicker Instance;

		public readonly UnityEvent<Color32> OnColorChanged = new UnityEvent<Color32>();
		public readonly UnityEvent<Color32> selectedColorCallback = new UnityEvent<Color32>();
		public readonly UnityEvent cancelSelectionCallback = new UnityEvent();
		public readonly UnityEvent deleteSelectionCallback = new UnityEvent();
		public InputField hexInput;
		Color32 color;

		void Awake() {
			Instance = this;
			hexInput = AddChild("Hex", typeof(InputField)).GetComponent<InputField>();
			hexInput.onEndEdit.AddListener(OnHexEdited);
			AddButton("Select", () => selectedColorCallback.Invoke(color));
			AddButton("Cancel", cancelSelectionCallback.Invoke);
			AddButton("Delete", deleteSelectionCallback.Invoke);
			gameObject.SetActive(false);
		}

		GameObject AddChild(string name, Type type) {
			GameObject child = new GameObject(name, type);
			child.transform.SetParent(transform);
			return child;
		}

		// Each button closes the picker.
		void AddButton(string name, UnityAction raise) {
			AddChild(name, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => {
				raise();
				gameObject.SetActive(false);
			});
		}

		public void Display() {
			gameObject.SetActive(true);
		}

		public void SetSelectedColor(Color32 selected) {
			color = selected;
			hexInput.text = $"{selected.r:X2}{selected.g:X2}{selected.b:X2}";
		}

		void OnHexEdited(string hex) {
			if (hex.Length == 6 && int.TryParse(hex, NumberStyles.HexNumber, null, out int rgb)) {
				color = new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
				OnColorChanged.Invoke(color);
			}
		}
	}
}
