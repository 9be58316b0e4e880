/*
 * The player's shooter. It keeps the current ball colour and the number of balls left. On a tap it
 * starts the level if the level is waiting. On a release it fires at the block under the pointer,
 * unless the touch was a swipe. Each shot uses one ball and picks a new colour. When the balls run
 * out without a win, the level is lost.
 */
using UnityEngine;

public sealed class Shooter : Singleton<Shooter> {

	private Material material;
	private int color;
	private int balls;
	private bool waitingForStart;
	private bool shooting;
	private bool swiped;

	protected override void Awake() {
		base.Awake();
		material = GetComponent<MeshRenderer>().material;
	}
	public void ForceChangeColor() {
		color = Tower.SampleColor();
		material.color = Tower.GetColor(color);
	}
	public void ChangeColorIfNeeded(int color) {
		if (color == this.color) {
			ForceChangeColor();
		}
	}
	/// <summary>
	/// The ball count is set to one ball per block, as given by Parameters.
	/// </summary>
	protected override void OnRefresh(Level level) {
		balls = Mathf.FloorToInt(Parameters.NB_OF_BALLS);
		ForceChangeColor();
		waitingForStart = true;
	}
	protected override void OnReadyToStart() {
		waitingForStart = false;
		shooting = true;
	}
	protected override void OnLevelEnded(bool win) {
		shooting = false;
	}
	protected override void OnTap(Vector2 pointerPosition) {
		swiped = false;
		if (waitingForStart) {
			waitingForStart = false;
			Controller.TapToStart();
		}
	}
	protected override void OnSwipe(Vector2 swipe) {
		swiped = true;
	}
	protected override void OnRelease(Vector2 pointerPosition) {
		// A swipe since the last tap cancels the shot. Releases are also ignored before
		// ReadyToStart and after the level ends.
		if (!shooting || swiped) {
			return;
		}
		Block target = FindTarget(pointerPosition);
		if (target == null) {
			return;
		}
		BallShot(target.transform.position, target);
		target.Hit(color);
		balls--;
		// If the last ball's hit wins the level, HasWon is already true, so the level is not lost.
		if (balls <= 0 && !Controller.HasWon()) {
			Controller.Loses();
		} else {
			ForceChangeColor();
		}
	}
	/// <summary>
	/// Turned by the pivot's angle θ, a block at (x, y, z) shows at x·cosθ − z·sinθ and faces the
	/// camera when x·sinθ + z·cosθ is negative. Only a block within its own width of the pointer counts.
	/// </summary>
	private Block FindTarget(Vector2 pointerPosition) {
		float angle = Singleton<Pivot>.i.transform.eulerAngles.y * Mathf.Deg2Rad;
		float sin = Mathf.Sin(angle);
		float cos = Mathf.Cos(angle);
		// The pointer's y is taken as an offset from the camera's height, compared against the
		// block's world y.
		Vector2 aim = new Vector2(pointerPosition.x, Camera.main.transform.position.y + pointerPosition.y);
		Block nearest = null;
		float nearestDistance = float.MaxValue;
		// Inactive, recycled blocks are not found.
		foreach (Block block in FindObjectsOfType<Block>()) {
			Vector3 p = block.transform.position;
			float distance = (new Vector2(p.x * cos - p.z * sin, p.y) - aim).magnitude;
			// The reach is localScale.x, which is twice the radius: a block of radius 0.3 accepts
			// hits up to 0.6 away. Among the blocks facing the camera, the nearest one wins.
			if (p.x * sin + p.z * cos < 0f && distance < block.transform.localScale.x && distance < nearestDistance) {
				nearest = block;
				nearestDistance = distance;
			}
		}
		return nearest;
	}
}
