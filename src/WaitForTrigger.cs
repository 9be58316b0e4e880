using UnityEngine;

/// <summary>
/// A trigger is remembered until a wait consumes it, so a trigger that comes before the wait is not lost.
/// </summary>
public sealed class WaitForTrigger : CustomYieldInstruction {

	private bool triggered;

	public override bool keepWaiting {
		get {
			if (triggered) {
				triggered = false;
				return false;
			}
			return true;
		}
	}

	public void Trigger() {
		triggered = true;
	}
	public void Clear() {
		triggered = false;
	}
}
