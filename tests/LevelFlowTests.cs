/*
 * Plays whole rounds through Play: winning level 1 by shooting at targets, losing it by running
 * out of balls, and checking what is saved and shown afterwards. The win test follows the timing
 * of the change of level: the saved level is updated first, and the next level loads only after a
 * wait and plays only after a tap. The last test steps a WaitForTrigger directly.
 */
using UnityEngine;
using Xunit;

public class LevelFlowTests {
	[Fact]
	public void WinningLevelOneSavesLevelTwoWhichWaitsForATap() {
		Play.Load(1);
		// Shoots at most 40 times, preferring a Play.Target(true) target and falling back to
		// Play.Target(false), until the level is won.
		for (int shots = 0; shots < 40 && !Controller.HasWon(); shots++) {
			Play.Shoot(Play.Target(true) ?? Play.Target(false));
		}
		Assert.True(Controller.HasWon());
		Play.Wait(1f);
		Assert.Equal(new[] { 1, 1 }, new[] { Play.Count("Analytics: Start Level 1"), Play.Count("Analytics: Complete Level 1") });
		Assert.Equal(1, Play.Count("CenterText plays positive1"));
		Assert.Equal(1, (int)Neuron.GetCurrentLevel());
		// The next level is saved as soon as the win happens, while the current level stays 1
		// until the extra two-second wait.
		Assert.Equal(2, PlayerPrefs.GetInt("12dxf45rt1zb41juko5m", 0));
		Play.Wait(2f);
		Assert.Equal(2, (int)Neuron.GetCurrentLevel());
		// Level 2 builds 48 blocks and starts with the transition effect enabled.
		Assert.Equal(48, Object.FindObjectsOfType<Block>().Length);
		Assert.True(Play.Find<TransitionEffect>("Main Camera").enabled);

		// Before a tap, a shot makes no progress; after a tap and 3.7 seconds, the transition rate
		// is 0 and shots count.
		Play.Shoot(Play.Target(true));
		Assert.Equal(0f, Tower.GetProgression());
		Program.Run("tap 540 100");
		Play.Wait(3.7f);
		Assert.Equal(0f, Play.Get(Play.Find<TransitionEffect>("Main Camera"), "rate"));
		Play.Shoot(Play.Target(true));
		Assert.True(Tower.GetProgression() > 0f);
	}

	[Fact]
	public void RunningOutOfBallsLosesAndReplaysTheLevel() {
		Play.Load(1);
		Play.Lose();
		Assert.Equal(1, Play.Count("Device: vibrate 600 ms"));
		Assert.Equal(1, Play.Count("CenterText plays negative"));
		Assert.Equal(1, (int)Neuron.GetCurrentLevel());
		Assert.False(Neuron.GetCurrentLevel().success);
		// Losing saves nothing, so the key still gives its default of 0, and the shooter is
		// refilled to 40 balls.
		Assert.Equal(0, PlayerPrefs.GetInt("12dxf45rt1zb41juko5m", 0));
		Assert.Equal(40, (int)Play.Get(Singleton<Shooter>.i, "balls"));
	}

	[Fact]
	public void ATriggerIsKeptUntilAWaitConsumesIt() {
		// A trigger ends exactly one wait: the first keepWaiting read after Trigger gives false
		// and uses it up, and Clear throws away a trigger that no read has used yet.
		WaitForTrigger trigger = new WaitForTrigger();
		Assert.True(trigger.keepWaiting);
		trigger.Trigger();
		Assert.False(trigger.keepWaiting);
		Assert.True(trigger.keepWaiting);
		trigger.Trigger();
		trigger.Clear();
		Assert.True(trigger.keepWaiting);
	}
}
