/*
 * Builds the game scene in code and fills in the references that the components would otherwise
 * get from serialized scene data. Load hands Build to Engine.LoadScene. Add, Field and ColorButton
 * create objects and parent them. Set writes named fields, including private ones, through
 * reflection. Set always targets the last component on an object, so the component that receives
 * the fields must be the last type passed to Add. Here those components are EnvironmentHandler,
 * TransitionEffect, Tutorial, DealPopup and UAPage.
 */
using System;
using System.Reflection;
using LPWAsset;
using SixThreeZero.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects that the game's scene holds, with their serialized fields, as the engine would load them.
/// </summary>
public static class GameScene {

	/// <summary>
	/// Build runs inside LoadScene, so no Awake here sees a half-wired object.
	/// </summary>
	public static void Load() {
		Engine.LoadScene("Game", Build);
	}
	private static void Build() {
		new GameObject("Controller", typeof(Controller));
		new GameObject("Tower", typeof(Tower));
		GameObject water = new GameObject("Water", typeof(LowPolyWaterScript));
		GameObject confetti = new GameObject("Confetti", typeof(ParticleSystem));
		// Tower Base holds Transform, MeshRenderer and EnvironmentHandler, so water and confetti
		// land on EnvironmentHandler.
		Set(Add("Tower Base", null, typeof(MeshRenderer), typeof(EnvironmentHandler)), "water", water.GetComponent<LowPolyWaterScript>(), "confetti", confetti.GetComponent<ParticleSystem>());
		GameObject pivot = new GameObject("Pivot", typeof(Pivot));
		// As a child of Pivot, the camera orbits the tower when Pivot turns its y angle. It sits 3
		// units back and 0.4 above the pivot's height.
		GameObject mainCamera = Add("Main Camera", pivot, typeof(Camera), typeof(GameCamera), typeof(TransitionEffect));
		mainCamera.transform.localPosition = new Vector3(0f, 0.4f, -3f);
		mainCamera.GetComponent<Camera>().orthographicSize = 1f;
		// The camera's last component is TransitionEffect, so the shader is set there and not on
		// GameCamera.
		Set(mainCamera, "shader", Shader.Find("Hidden/Transition"));
		new GameObject("Shooter", typeof(MeshRenderer), typeof(Shooter));
		new GameObject("Finger", typeof(Finger));
		new GameObject("GDPR", typeof(Button), typeof(GDPR));
		new GameObject("ColorPicker", typeof(UI_ColorPicker));

		GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
		GameObject icons = Add("Icons", Add("Colorblind", canvas, typeof(Button), typeof(ColorblindButton)));
		Add("On", icons, typeof(Image));
		Add("Off", icons, typeof(Image));
		Add("GameCenter", canvas, typeof(Button), typeof(GameCenterButton));
		GameObject tutorial = Add("Tutorial", canvas, typeof(Tutorial));
		GameObject hint1 = Add("Hint1", tutorial, typeof(Animation), typeof(CanvasGroup));
		GameObject hint2 = Add("Hint2", tutorial, typeof(Animation), typeof(CanvasGroup));
		// Both hints start fully transparent.
		hint1.GetComponent<CanvasGroup>().alpha = hint2.GetComponent<CanvasGroup>().alpha = 0f;
		Set(tutorial, "anim1", hint1.GetComponent<Animation>(), "canvasGroup1", hint1.GetComponent<CanvasGroup>(),
			"anim2", hint2.GetComponent<Animation>(), "canvasGroup2", hint2.GetComponent<CanvasGroup>());
		Add("CenterText", canvas, typeof(Text), typeof(Animation), typeof(CenterText));

		GameObject deal = Add("DealPopup", canvas, typeof(CanvasGroup), typeof(DealPopup));
		GameObject background = Add("Background", deal, typeof(CanvasGroup));
		GameObject panel = Add("Panel", deal);
		GameObject newPrice = Add("NewPrice", panel, typeof(Text));
		// The text is a pattern with a {0} slot, not a finished label.
		newPrice.GetComponent<Text>().text = "Only {0}!";
		Set(deal, "background", background.GetComponent<CanvasGroup>(), "panel", panel.transform,
			"buyButton", Add("Buy", panel, typeof(Button), typeof(Animation)).GetComponent<Button>(),
			"noThanksButton", Add("NoThanks", panel, typeof(Button)).GetComponent<Button>(),
			"oldPrice", Add("OldPrice", panel, typeof(Text)).GetComponent<Text>(), "newPrice", newPrice.GetComponent<Text>());

		GameObject ua = Add("UAPage", canvas, typeof(UAPage));
		UAPage page = ua.GetComponent<UAPage>();
		// These UAPage fields are public, so they are assigned directly; the private ones go
		// through Set below.
		page.nbOfFloors = Field(ua, "Floors");
		page.nbOfBlocksPerFloors = Field(ua, "BlocksPerFloor");
		page.floorHeight = Field(ua, "FloorHeight");
		page.nbOfFloorsPlayable = Field(ua, "FloorsPlayable");
		// There is one button per normal block colour, named BlockColor1 to BlockColor6 for the
		// six colours.
		UAColorButton[] blockColors = new UAColorButton[Parameters.NORMAL_BLOCK_COLORS.Length];
		for (int i = 0; i < blockColors.Length; i++) {
			blockColors[i] = ColorButton(ua, "BlockColor" + (i + 1));
		}
		Set(ua, "curveCount", Field(ua, "Curve"), "rebuild", Add("Rebuild", ua, typeof(Button)).GetComponent<Button>(),
			"blockColors", blockColors, "lockedBlocksColor", ColorButton(ua, "LockedColor"),
			"lockedBlocksHaveColor", Add("LockedHaveColor", ua, typeof(Toggle)).GetComponent<Toggle>(),
			"skyColor", ColorButton(ua, "SkyColor"), "towerBaseColor", ColorButton(ua, "BaseColor"),
			"skyAndWaterActive", Add("SkyAndWater", ua, typeof(Toggle)).GetComponent<Toggle>());
	}
	/// <summary>
	/// A null parent leaves the object at the root. Components are added in the order given, and
	/// that order decides which component Set writes to.
	/// </summary>
	private static GameObject Add(string name, GameObject parent, params Type[] components) {
		GameObject gameObject = new GameObject(name, components);
		gameObject.transform.SetParent(parent == null ? null : parent.transform);
		return gameObject;
	}
	private static InputField Field(GameObject parent, string name) {
		return Add(name, parent, typeof(InputField)).GetComponent<InputField>();
	}
	/// <summary>
	/// Each colour button also gets a Text child named after it plus "Label".
	/// </summary>
	private static UAColorButton ColorButton(GameObject parent, string name) {
		GameObject button = Add(name, parent, typeof(Image), typeof(Button), typeof(UAColorButton));
		Add(name + "Label", button, typeof(Text));
		return button.GetComponent<UAColorButton>();
	}
	/// <summary>
	/// Sets serialized fields, given as name and value pairs, on the object's last component.
	/// </summary>
	private static GameObject Set(GameObject gameObject, params object[] fields) {
		// GetComponents includes the Transform, which comes first, so the last element is the last
		// type added.
		Component[] components = gameObject.GetComponents<Component>();
		Component component = components[components.Length - 1];
		// An odd number of arguments throws IndexOutOfRangeException on the missing value. A field
		// name that does not exist makes GetField return null, and the call then throws
		// NullReferenceException.
		for (int i = 0; i < fields.Length; i += 2) {
			component.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
		}
		return gameObject;
	}
}
