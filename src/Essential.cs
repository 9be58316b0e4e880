/// <summary>
/// A singleton that survives scene loads: after the base Awake registers it, DontDestroyOnLoad
/// keeps its object.
/// </summary>
public abstract class Essential<T> : Singleton<T> where T : Essential<T> {

	protected override void Awake() {
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}
}
