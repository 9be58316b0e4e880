/*
 * Each test starts by loading level 1, changes the environment through typed values, colour
 * pickers, toggles and Rebuild, and then checks the tower, block colours, sky, water and camera.
 * Pick opens a colour button and sends one picker command to it, so a colour change always runs in
 * the order open, type or click, then Select, Cancel or Delete. Play.ColorOf, Play.Get and
 * Play.Find read back the results.
 */
using System.Linq;
using LPWAsset;
using UnityEngine;
using Xunit;

public class EnvironmentTests {
	/// <summary>
	/// Clicks the named colour button, then runs the command aimed at the picker it opened, such as
	/// typing a hex value or clicking Select.
	/// </summary>
	static void Pick(string button, string command) {
		Program.Run("click " + button);
		Program.Run(command);
	}

	[Fact]
	public void RebuildUsesTheTypedNumbersAndTheColoursThatAreSet() {
		Play.Load(1);
		Program.Run("type Floors 3");
		Program.Run("type BlocksPerFloor 6");
		Program.Run("type FloorHeight 0.5");
		// A non-numeric value; the rebuild below still succeeds with the other typed numbers.
		Program.Run("type FloorsPlayable x");
		Program.Run("type Curve 0.3");
		Pick("BlockColor2", "type Hex FF0000");
		Program.Run("click Select");
		Program.Run("click Rebuild");
		Block[] blocks = Object.FindObjectsOfType<Block>();
		// 3 floors of 6 blocks give 18 blocks, and a floor height of 0.5 gives a tower height of 3
		// × 0.5 = 1.5, checked to 4 decimals.
		Assert.Equal(18, blocks.Length);
		Assert.Equal(3, Tower.GetNBOfFloors());
		Assert.Equal(1.5f, Tower.GetHeight(), 4);
		Assert.All(blocks, b => Assert.Equal(new Color(1f, 0f, 0f), Play.ColorOf(b)));
		Assert.Equal(new Color(1f, 0f, 0f), Play.ColorOf(Singleton<Shooter>.i));
		// The blocks lie at exactly three distinct squared horizontal distances from the vertical
		// axis; scaling by 1e4 before rounding keeps distances that differ in the fourth decimal
		// apart.
		Assert.Equal(3, blocks.Select(b => Mathf.RoundToInt(b.transform.position.x * b.transform.position.x * 1e4f + b.transform.position.z * b.transform.position.z * 1e4f)).Distinct().Count());
	}

	[Fact]
	public void ColourButtonPreviewsSelectsCancelsAndDeletes() {
		Play.Load(1);
		// Play.Get reads Tower's non-public floors field; element [0][0] is the first block of the
		// first floor, which is the locked block.
		Block locked = ((Block[][])Play.Get(typeof(Tower), "floors"))[0][0];
		Color baseLocked = Play.ColorOf(locked);
		// Typing a hex value previews it on the block at once; Select then commits it and writes
		// it to the label.
		Pick("LockedColor", "type Hex 00FF00");
		Assert.Equal(new Color(0f, 1f, 0f), Play.ColorOf(locked));
		Program.Run("click Select");
		Assert.Equal("00FF00", Play.Find<UnityEngine.UI.Text>("LockedColorLabel").text);
		Pick("LockedColor", "type Hex 0000FF");
		// Cancel drops the blue preview and returns to the last selected green.
		Program.Run("click Cancel");
		Assert.Equal(new Color(0f, 1f, 0f), Play.ColorOf(locked));
		// Selecting in another colour's picker leaves the LockedColor label unchanged.
		Pick("BaseColor", "click Select");
		Assert.Equal("00FF00", Play.Find<UnityEngine.UI.Text>("LockedColorLabel").text);
		// Delete restores the block's original colour and sets the label to NONE.
		Pick("LockedColor", "click Delete");
		Assert.Equal(baseLocked, Play.ColorOf(locked));
		Assert.Equal("NONE", Play.Find<UnityEngine.UI.Text>("LockedColorLabel").text);

		// With LockedHaveColor toggled, a rebuild gives the new locked block a colour other than
		// its original one.
		Program.Run("toggle LockedHaveColor");
		Program.Run("click Rebuild");
		Assert.NotEqual(baseLocked, Play.ColorOf(((Block[][])Play.Get(typeof(Tower), "floors"))[0][0]));
	}

	[Fact]
	public void SkyColourIsSetAndResetAndTheSkyAndWaterHide() {
		Play.Load(1);
		Material water = Play.Find<LowPolyWaterScript>("Water").material;
		Color fog = RenderSettings.fogColor, sea = water.color, sky = Camera.main.backgroundColor;
		Color blue = new Color(0f, 0f, 1f);
		Pick("SkyColor", "type Hex 0000FF");
		Program.Run("click Select");
		// A selected sky colour goes to the fog, the water, the camera background and the skybox
		// tint, and switches the tint flag on.
		Assert.Equal(new[] { blue, blue, blue, blue }, new[] { RenderSettings.fogColor, water.color, Camera.main.backgroundColor, RenderSettings.skybox.GetColor("_Colorize") });
		Assert.Equal(1, RenderSettings.skybox.GetInt("_ColorizeActivated"));
		Pick("SkyColor", "click Delete");
		// Delete restores the three colours saved before the change and switches the tint flag
		// off.
		Assert.Equal(new[] { fog, sea, sky }, new[] { RenderSettings.fogColor, water.color, Camera.main.backgroundColor });
		Assert.Equal(0, RenderSettings.skybox.GetInt("_ColorizeActivated"));
		// The base colour reaches the EnvironmentHandler as soon as it is typed, with no Select.
		Pick("BaseColor", "type Hex 0000FF");
		Assert.Equal(blue, Play.ColorOf(Singleton<EnvironmentHandler>.i));

		// The toggle removes the water and switches the camera to a solid colour; toggling again
		// restores both.
		Program.Run("toggle SkyAndWater");
		Assert.Null(GameObject.Find("Water"));
		Assert.Equal(CameraClearFlags.SolidColor, Camera.main.clearFlags);
		Program.Run("toggle SkyAndWater");
		Assert.NotNull(GameObject.Find("Water"));
		Assert.Equal(CameraClearFlags.Skybox, Camera.main.clearFlags);
	}

	[Fact]
	public void AWinPlaysTheConfetti() {
		Play.Load(1);
		Play.Win();
		// The stub ParticleSystem prints its name followed by " plays", so the log count shows the
		// confetti played exactly once.
		Assert.Equal(1, Play.Count("Confetti plays"));
	}
}
