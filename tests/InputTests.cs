/*
 * Checks that pointer events on a 1080×1920 screen reach Neuron subclasses as normalised
 * positions, rotate the pivot and end the press, and that the tutorial hints follow consent, a
 * drag and the first shot. Engine.PointerDown, Drag and PointerUp feed raw screen positions; a
 * Probe neuron records what arrives, and the test compares that record with the expected list. The
 * last part of each test reloads a scene to check what is, or is not, created there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InputTests {
	/// <summary>
	/// Records each neuron callback as text with up to two decimals, so the exact order and values
	/// can be compared in one assertion.
	/// </summary>
	class Probe : Neuron {
		public readonly List<string> heard = new List<string>();
		protected override void OnTap(Vector2 p) => heard.Add($"tap {p.x:0.##} {p.y:0.##}");
		protected override void OnDrag(Vector2 p) => heard.Add($"drag {p.x:0.##} {p.y:0.##}");
		protected override void OnRelease(Vector2 p) => heard.Add($"release {p.x:0.##} {p.y:0.##}");
		protected override void OnSwipe(Vector2 s) => heard.Add($"swipe {s.x:0.##} {s.y:0.##}");
	}

	[Fact]
	public void PointerEventsReachNeuronsAtWorldPositionsWithOneSwipeAPress() {
		Play.Load(1);
		// The first child of the canvas is FingerPage, stretched to anchor (1, 1) and fully
		// transparent.
		Transform page = GameObject.Find("Canvas").transform.GetChild(0);
		Assert.Equal("FingerPage", page.name);
		Assert.Equal(Vector2.one, ((RectTransform)page).anchorMax);
		Assert.Equal(0f, page.GetComponent<Image>().color.a);
		Probe probe = new GameObject("Probe", typeof(Probe)).GetComponent<Probe>();
		float angle = Singleton<Pivot>.i.transform.eulerAngles.y;

		// Positions are measured from the screen centre and divided by 960: the press at (540,
		// 960) gives tap 0 0, and the drag to (1080, 1920) gives (540/960, 960/960) = (0.5625, 1),
		// printed as 0.56 1, which turns the pivot by 0.5625 × 180 = 101.25 degrees.
		Engine.PointerDown(new Vector2(540f, 960f));
		Assert.True(Finger.IsPressing());
		Engine.Drag(new Vector2(1080f, 1920f));
		Play.Wait(0.1f);
		Assert.Equal(angle + 0.5625f * 180f, Singleton<Pivot>.i.transform.eulerAngles.y, 3);
		Engine.Drag(new Vector2(540f, 1920f));
		Play.Wait(0.1f);
		Engine.PointerUp(new Vector2(540f, 1920f));
		Assert.False(Finger.IsPressing());
		// Only one swipe appears across the two drags, and the drag to (540, 1920) gives (0, 1).
		Assert.Equal(new[] { "tap 0 0", "drag 0.56 1", "swipe 0.5 0.5", "drag 0 1", "release 0 1" }, probe.heard);

		Engine.Reset();
		// A scene holding only a Finger has no FingerPage, so the page does not come from Finger
		// alone.
		Engine.LoadScene("Bare", () => new GameObject("Finger", typeof(Finger)));
		Assert.Null(GameObject.Find("FingerPage"));
	}

	[Fact]
	public void TutorialShowsTheDragHintAfterConsentThenTheShotHintAndHidesBothAtTheFirstShot() {
		// With this second argument at 0, the drag hint stays hidden after consent.
		Play.Load(1, 0f);
		Program.Run("click GDPR");
		Assert.Equal(0f, Play.Find<CanvasGroup>("Hint1").alpha);

		Play.Load(1);
		Program.Run("click GDPR");
		CanvasGroup hint1 = Play.Find<CanvasGroup>("Hint1");
		CanvasGroup hint2 = Play.Find<CanvasGroup>("Hint2");
		// After consent, Hint1 plays once and the pivot is demonstrating; a drag stops the
		// demonstration and switches from Hint1 to Hint2, and the first shot hides Hint2.
		Assert.Equal(1, Play.Count("Hint1 plays"));
		Assert.Equal(1f, hint1.alpha);
		Assert.True((bool)Play.Get(Singleton<Pivot>.i, "demonstrating"));
		Program.Run("drag 100 100 400 100");
		Assert.False((bool)Play.Get(Singleton<Pivot>.i, "demonstrating"));
		Assert.Equal(0f, hint1.alpha);
		Assert.Equal(1f, hint2.alpha);
		Play.Shoot(Play.Target(true));
		Assert.Equal(0f, hint2.alpha);

		Play.Load(2);
		// Level 2 has no Tutorial object at all.
		Assert.Null(GameObject.Find("Tutorial"));
	}
}
