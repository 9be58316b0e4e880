/*
 * Two-step hint for the first level. After the GDPR prompt closes, the first hint and a drag demo
 * appear. The first drag swaps them for the second hint, and the first shot hides everything.
 */
using UnityEngine;

public sealed class Tutorial : Singleton<Tutorial> {

	[SerializeField] private Animation anim1;
	[SerializeField] private CanvasGroup canvasGroup1;
	[SerializeField] private Animation anim2;
	[SerializeField] private CanvasGroup canvasGroup2;

	private bool ready;
	private bool showing;

	public override int GetPriority() {
		return 1;
	}

	protected override void Awake() {
		// Past level 1 the object is removed. OnReadyToStart checks again and removes it at once.
		if (Controller.GetLevelInt() > 1) {
			Destroy(gameObject);
		} else {
			base.Awake();
		}
	}
	protected override void OnReadyToStart() {
		if (Controller.GetLevelInt() > 1) {
			DestroyImmediate(gameObject);
			return;
		}

		ready = true;
	}
	void OnGDPRClosed(bool consent) {
		if (!ready) {
			return;
		}
		// Cleared so that the hint opens only once.
		ready = false;

		showing = true;
		anim1.Play();
		canvasGroup1.alpha = 1f;
		Singleton<Pivot>.i.DemonstrateDrag();
	}
	protected override void OnDrag(Vector2 pointerPosition) {
		if (!showing) {
			return;
		}
		anim1.Stop();
		canvasGroup1.alpha = 0f;
		Singleton<Pivot>.i.StopDemonstrateDrag();

		anim2.Play();
		canvasGroup2.alpha = 1f;
	}
	protected override void OnBallShot(Vector3 dest, Block target) {
		if (!showing) {
			return;
		}

		// Ends the tutorial, so later drags and shots are ignored.
		showing = false;
		anim1.Stop();
		canvasGroup1.alpha = 0f;
		Singleton<Pivot>.i.StopDemonstrateDrag();
		anim2.Stop();
		canvasGroup2.alpha = 0f;
	}
}
