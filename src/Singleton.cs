/// <summary>
/// A Neuron that stores its most recently awakened instance in i, so a second instance replaces the
/// first.
/// </summary>
public abstract class Singleton<T> : Neuron where T : Singleton<T> {

	public static T i;

	protected override void Awake() {
		base.Awake();
		i = (T)this;
	}
}
