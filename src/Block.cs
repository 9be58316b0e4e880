/*
 * A pooled tower block. Place puts it at a floor position in its colour and leaves it locked.
 * Activate makes it playable. Hit lets a matching ball explode it, after which it returns to the
 * Recyclable pool.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public sealed class Block : Recyclable<Block> {

	private Material material;
	private int floor;
	private int color;
	private bool playable;

	private void Awake() {
		// Renderer.material gives this renderer its own copy, so recolouring one block leaves the
		// others alone.
		material = GetComponent<MeshRenderer>().material;
	}
	public void Place(int floor, Vector3 position, float radius, float height, int color) {
		this.floor = floor;
		this.color = color;
		playable = false;
		transform.position = position;
		transform.localScale = new Vector3(radius * 2f, height, radius * 2f);
		material.color = Tower.GetColor(color);
	}
	public void Activate() {
		playable = true;
		material.color = Tower.GetColor(color);
	}
	public void SetLockedColor(Color lockedColor) {
		if (!playable) {
			material.color = lockedColor;
		}
	}
	/// <summary>
	/// Only playable blocks are recoloured, so locked blocks keep their locked colour.
	/// FindObjectsOfType skips recycled blocks, because they are inactive.
	/// </summary>
	public static void SyncColorblind() {
		foreach (Block block in FindObjectsOfType<Block>()) {
			if (block.playable) {
				block.Activate();
			}
		}
	}
	/// <summary>
	/// Only a playable block of the ball's colour explodes; any other block just takes the ball.
	/// </summary>
	public void Hit(int ballColor) {
		if (playable && color == ballColor) {
			// The tower is told before Recycle deactivates the block.
			Tower.BlockExploded(floor, color);
			Recycle();
		}
	}
}
