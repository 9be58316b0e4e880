/*
 * Toggles a saved colorblind mode and shows a button for it that scales in between levels. isOn
 * reads the stored flag once and then caches it, and every set writes the value straight back to
 * storage. A click flips the flag, swaps the on and off icons, then asks Block and the Shooter to
 * recolor. Each refresh grows the button, and the first level start after that shrinks it.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class ColorblindButton : Singleton <ColorblindButton>
{
	const string SAVE_KEY = "99895409514569410984";
	
	static bool isLoaded;
	static bool m_isOn;
	
	public static bool isOn {
		get {
			if (isLoaded == false) {
				m_isOn = Data.LoadBool (SAVE_KEY, false);
				isLoaded = true;
			}
			
			return m_isOn;
		}
		
		set {
			m_isOn = value;
			
			Data.SaveBool (SAVE_KEY, value);
		}
	}
	
	Button button;
	Image onIcon;
	Image offIcon;
	Animatronic.Value timer;
	Transform child;
	
	bool visible;
	
	protected override void Awake () {
		base.Awake ();
		
		onIcon = transform.GetChild (0).GetChild (0).GetComponent <Image> ();
		offIcon = transform.GetChild (0).GetChild (1).GetComponent <Image> ();
		button = GetComponent <Button> ();
		button.onClick.AddListener (OnClick);
		
		// The timer's output is applied as a uniform scale to the first child through
		// OnScaleChanged.
		timer = new Animatronic.Value (2.0f, Animatronic.Value.LerpType.MagicalSinus, OnScaleChanged);
		child = transform.GetChild (0);
		
		SyncUI ();
		
		timer.PlayForward (false);
	}
	
	void OnClick () {
		isOn = !isOn;
		
		SyncUI ();
		
		// Icons update first; the blocks and the shooter then pick up the new isOn value.
		Block.SyncColorblind ();
		Singleton <Shooter>.i.ForceChangeColor ();
	}
	
	void SyncUI () {
		if (isOn == true) {
			onIcon.enabled = true;
			offIcon.enabled = false;
		}
		else {
			onIcon.enabled = false;
			offIcon.enabled = true;
		}
	}
	
	protected override void OnRefresh (Level level) {
		timer.PlayForward (false);
		
		visible = true;
	}
	
	protected override void OnLevelStarted () {
		// The flag lets only the first level start after a refresh shrink the button, so repeated
		// start callbacks do not replay the animation.
		if (visible == false) {
			return;
		}
		
		visible = false;
		
		timer.PlayBackward (false);
	}
	
	void OnScaleChanged (float s) {
		child.localScale = new Vector3 (s, s, s);
	}
}
