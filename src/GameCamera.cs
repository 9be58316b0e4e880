/// <summary>
/// Runs a screen transition. The rate rises from 0 to 1 at speed 2, which takes half a second. When
/// the rate reaches exactly 1 the level is refreshed, and the rate then plays back down from 1
/// without a restart, uncovering the new level.
/// </summary>
public sealed class GameCamera : Singleton<GameCamera> {

	private const float TRANSITION_SPEED = 2f;

	private TransitionEffect effect;
	private Animatronic.Value transition;

	protected override void Awake() {
		base.Awake();
		effect = GetComponent<TransitionEffect>();
		transition = new Animatronic.Value(TRANSITION_SPEED, Animatronic.Value.LerpType.Linear, OnRate);
	}
	public static void InitiateTransition() {
		i.transition.PlayForward(true);
	}
	private void OnRate(float rate) {
		effect.SetRate(rate);
		if (rate == 1f) {
			Controller.RefreshReady();
			transition.PlayBackward(false);
		}
	}
}
