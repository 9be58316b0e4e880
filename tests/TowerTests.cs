/*
 * Plays level 1 through Play and checks the tower's block bookkeeping: which shots explode blocks,
 * the per-floor and alive counts, when a lower floor becomes playable, when the level is won, and
 * how colours are sampled. Static fields are read by reflection, and vibrations are counted from
 * the console lines captured since loading.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TowerTests {
	static int[] FloorCounts() => (int[])Play.Get(typeof(Tower), "floorCounts");

	[Fact]
	public void AShotExplodesOnlyAPlayableBlockOfTheBallsColour() {
		Play.Load(1);
		Block wrong = Play.Target(false);
		Play.Shoot(wrong);
		Assert.True(wrong.gameObject.activeSelf);
		Assert.Equal(0f, Tower.GetProgression());
		Block right = Play.Target(true);
		Play.Shoot(right);
		Assert.False(right.gameObject.activeSelf);
		Assert.Equal(1f / 32f, Tower.GetProgression());
		Assert.Equal(38, (int)Play.Get(Singleton<Shooter>.i, "balls"));
		Program.Run("drag 100 100 500 100");
		Assert.Equal(38, (int)Play.Get(Singleton<Shooter>.i, "balls"));

		Engine.KeyDown(KeyCode.Escape);
		Engine.Frame(1f / 60f);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void ExplosionsCountDownLowerTheTowerAndWinOnceAtTheThreshold() {
		Play.Load(1);
		// Level 1 starts with five floors of eight blocks, 40 in all, so one explosion on floor 2
		// leaves 39 alive.
		Assert.Equal(new[] { 8, 8, 8, 8, 8 }, FloorCounts());
		Assert.Equal(1, Play.Count("Device: vibrate 20 ms"));
		Tower.BlockExploded(2, 0);
		Assert.Equal(new[] { 8, 8, 7, 8, 8 }, FloorCounts());
		Assert.Equal(39, (int)Play.Get(typeof(Tower), "aliveCount"));

		// Floor 0 starts unplayable. Clearing all eight blocks of top floor 4 lowers the tower to
		// height 0.8, drops maxFloor to 3 and makes floor 0 playable.
		Block[] floor0 = ((Block[][])Play.Get(typeof(Tower), "floors"))[0];
		Assert.DoesNotContain(floor0, b => (bool)Play.Get(b, "playable"));
		for (int i = 0; i < 8; i++) {
			Tower.BlockExploded(4, 0);
		}
		Assert.Equal(0.8f, Tower.GetHeight(), 4);
		Assert.Equal(3, (int)Play.Get(typeof(Tower), "maxFloor"));
		Assert.All(floor0, b => Assert.True((bool)Play.Get(b, "playable")));
		Assert.Equal(1, Play.Count("Device: vibrate 40 ms"));

		// This brings the total to 31 explosions, which is still not a win. The two that follow
		// reach it, and the strong vibration is logged only once.
		for (int i = 0; i < 22; i++) {
			Tower.BlockExploded(3, 0);
		}
		Assert.False(Controller.HasWon());
		Tower.BlockExploded(3, 0);
		Tower.BlockExploded(3, 0);
		Assert.True(Controller.HasWon());
		Assert.Equal(1, Play.Count("Device: vibrate 400 ms, strong"));
	}

	[Fact]
	public void SampleColorKeepsAForcedColourPicksTheEasiestAndGivesZeroWhenNoneIsLeft() {
		Play.Load(1);
		int[] colors = Neuron.GetCurrentLevel().colors;
		Assert.Equal(colors[1], Tower.SampleColor(1));
		Assert.Contains(Tower.SampleColor(), colors);
		int easiest = Tower.SampleColor(-1, true);
		// The dictionary is the tower's own object, so clearing it leaves no colour to sample, and
		// even forced index 1 then gives 0.
		var left = (System.Collections.Generic.Dictionary<int, int>)Play.Get(typeof(Tower), "colorsLeft");
		Assert.Equal(left.Values.Max(), left[easiest]);
		left.Clear();
		Assert.Equal(0, Tower.SampleColor(1));
	}

	[Fact]
	public void LockedColourGoesOnlyToLockedFloors() {
		Play.Load(1);
		Color red = new Color(1f, 0f, 0f);
		Singleton<Tower>.i.UASetLockedBlocksColor(red);
		Block[][] floors = (Block[][])Play.Get(typeof(Tower), "floors");
		Assert.All(floors[0], b => Assert.Equal(red, Play.ColorOf(b)));
		Assert.All(floors.Skip(1).SelectMany(f => f), b => Assert.NotEqual(red, Play.ColorOf(b)));
	}
}
