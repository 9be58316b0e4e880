/*
 * The base of game components, and the broadcaster of game events. Each instance registers itself
 * in Awake and leaves the list in OnDestroy. Each static event sends its hook to every live
 * instance, ordered by GetPriority from lowest to highest. The current level and the playing flag
 * are updated before the hook is sent, so receivers already see the new state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class Neuron : MonoBehaviour {

	private static readonly List<Neuron> neurons = new List<Neuron>();
	private static Level currentLevel;
	private static bool playing;

	protected virtual void Awake() {
		neurons.Add(this);
	}
	protected virtual void OnDestroy() {
		neurons.Remove(this);
	}
	/// <summary>
	/// OnInitialize comes from Start, so it runs only after every Awake in the scene has registered
	/// its singleton.
	/// </summary>
	private void Start() {
		OnInitialize();
	}
	public virtual int GetPriority() {
		return 0;
	}

	protected virtual void OnInitialize() {
	}
	protected virtual void OnRefresh(Level level) {
	}
	protected virtual void OnReadyToStart() {
	}
	protected virtual void OnLevelStarted() {
	}
	protected virtual void OnLevelEnded(bool win) {
	}
	protected virtual void OnBallShot(Vector3 destination, Block target) {
	}
	protected virtual void OnTap(Vector2 pointerPosition) {
	}
	protected virtual void OnRelease(Vector2 pointerPosition) {
	}
	protected virtual void OnDrag(Vector2 pointerPosition) {
	}
	protected virtual void OnSwipe(Vector2 swipe) {
	}
	protected virtual void OnPurchased(string productID) {
	}

	private static void Send(Action<Neuron> hook) {
		// The snapshot lets hooks create or destroy neurons while a send is in progress, and the
		// check skips neurons destroyed meanwhile. OrderBy is stable, so equal priorities keep
		// their registration order.
		foreach (Neuron neuron in neurons.OrderBy(n => n.GetPriority()).ToArray()) {
			if (neuron) {
				hook(neuron);
			}
		}
	}

	public static Level GetCurrentLevel() {
		return currentLevel;
	}
	public static bool IsPlaying() {
		return playing;
	}
	public static void Refresh(Level level) {
		currentLevel = level;
		Send(n => n.OnRefresh(level));
	}
	public static void ReadyToStart() {
		Send(n => n.OnReadyToStart());
	}
	public static void LevelStarted() {
		playing = true;
		Send(n => n.OnLevelStarted());
	}
	public static void LevelEnded(bool win) {
		playing = false;
		// Refresh must come first; with no current level this throws NullReferenceException.
		currentLevel.success = win;
		Send(n => n.OnLevelEnded(win));
	}
	public static void BallShot(Vector3 destination, Block target) {
		Send(n => n.OnBallShot(destination, target));
	}
	public static void Purchased(string productID) {
		Send(n => n.OnPurchased(productID));
	}
	/// <summary>
	/// Input events are protected, so only subclasses can raise them.
	/// </summary>
	protected static void Tap(Vector2 pointerPosition) {
		Send(n => n.OnTap(pointerPosition));
	}
	protected static void Release(Vector2 pointerPosition) {
		Send(n => n.OnRelease(pointerPosition));
	}
	protected static void Drag(Vector2 pointerPosition) {
		Send(n => n.OnDrag(pointerPosition));
	}
	protected static void Swipe(Vector2 swipe) {
		Send(n => n.OnSwipe(swipe));
	}
}
