/*
 * Turns the camera pivot about the vertical axis. Drags add to the angle, and a demonstration
 * sways it back and forth. The start animation moves the pivot from the tower's height to a given
 * limit while spinning a whole number of turns. At other times the pivot follows Tower.GetLimit
 * every frame.
 */
using UnityEngine;

public sealed class Pivot : Singleton<Pivot> {

	private const float DEGREES_PER_UNIT = 180f;

	private Animatronic.Value startAnimation;
	private float startHeight;
	private float startLimit;
	private float startAngle;
	private int startTurns;
	private bool starting;
	private bool demonstrating;
	private float angle;
	private float lastX;

	protected override void Awake() {
		base.Awake();
		// At a speed of 0.7 / 2.5 = 0.28 per second, the start animation lasts about 3.6 seconds.
		startAnimation = new Animatronic.Value(0.7f / 2.5f, Animatronic.Value.LerpType.Linear, OnStartAnimation);
	}
	private void Update() {
		if (demonstrating) {
			// Adding 40·cos(2t) degrees per second sways the angle ±20° around its resting value,
			// with a period of π seconds.
			angle += Mathf.Cos(Time.time * 2f) * 40f * Time.deltaTime;
		}
		// While the start animation plays, it owns the position.
		if (!starting) {
			transform.position = new Vector3(0f, Tower.GetLimit(), 0f);
		}
		transform.eulerAngles = new Vector3(0f, angle, 0f);
	}
	public void PlayStartAnimation(float limit, int turns) {
		startHeight = Tower.GetHeight();
		startLimit = limit;
		startAngle = angle;
		startTurns = turns;
		starting = true;
		startAnimation.PlayForward(true);
	}
	private void OnStartAnimation(float value) {
		transform.position = new Vector3(0f, Mathf.Lerp(startHeight, startLimit, value), 0f);
		angle = startAngle + 360f * startTurns * value;
		// The last callback passes exactly 1, which hands the position back to Update.
		starting = value < 1f;
	}
	public void DemonstrateDrag() {
		demonstrating = true;
	}
	public void StopDemonstrateDrag() {
		demonstrating = false;
	}
	protected override void OnTap(Vector2 pointerPosition) {
		lastX = pointerPosition.x;
	}
	protected override void OnDrag(Vector2 pointerPosition) {
		// A pointer move of 0.5 along x turns the pivot by 90°.
		angle += (pointerPosition.x - lastX) * DEGREES_PER_UNIT;
		lastX = pointerPosition.x;
	}
}
