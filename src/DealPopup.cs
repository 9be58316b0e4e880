/*
 * Offers a discounted premium deal in a popup every few levels to players who are not premium.
 * Awake destroys the popup at once for premium players; otherwise it hides it and wires the buy
 * and dismiss buttons. OnRefresh skips the first refresh, fills in the prices, and shows the popup
 * when the level's offset from first_deal is a multiple of deal_frequency. Show and Hide switch
 * the canvas on or off and play the background and panel animations forward or backward. A
 * purchase that makes the player premium removes the popup.
 */
using Animatronic;
using UnityEngine;
using UnityEngine.UI;

public sealed class DealPopup : Singleton <DealPopup>
{
	/// <summary>
	/// Keyed by name with 11 and 10 passed in, and converted to ints in the level arithmetic below.
	/// </summary>
	readonly Nectar.Value firstDeal = new Nectar.Value ("first_deal", 11);
	readonly Nectar.Value dealFrequency = new Nectar.Value ("deal_frequency", 10);
	
	CanvasGroup canvasGroup;
	Value backgroundAnimation;
	
	[SerializeField]
	CanvasGroup background;
	
	Value panelAnimation;

	[SerializeField]
	Transform panel;

	[SerializeField]
	Button buyButton;
	Animation buyButtonAnimation;
	
	[SerializeField]
	Button noThanksButton;
	
	[SerializeField]
	Text oldPrice;
	
	[SerializeField]
	Text newPrice;
	
	bool firstRefresh;
	
	protected override void Awake () {
		if (Premium.IsPremium () == true) {
			// Returns before base.Awake, so for premium players none of the setup below runs.
			DestroyImmediate (gameObject);
			return;
		}
		
		base.Awake ();
		
		firstRefresh = true;
		
		
		canvasGroup = GetComponent <CanvasGroup> ();
		canvasGroup.alpha = 0.0f;
		canvasGroup.blocksRaycasts = false;
		canvasGroup.interactable = false;
		
		backgroundAnimation = new Value (5.0f, Value.LerpType.Spring, OnBackgroundAlpha);
		background.alpha = 0.0f;
		background.interactable = false;
		background.blocksRaycasts = false;
		
		panelAnimation = new Value (2.0f, Value.LerpType.MagicalSinus, OnPanelSize);
		panel.transform.localScale = Vector3.zero;
		
		buyButton.onClick.AddListener (Premium.BuyDeal);
		
		buyButtonAnimation = buyButton.GetComponent <Animation> ();
		
		
		noThanksButton.onClick.AddListener (Hide);
	}
	
	protected override void OnRefresh (Level level) {
		// The first refresh after Awake shows nothing and leaves the prices unset.
		if (firstRefresh == true) {
			firstRefresh = false;
			
			return;
		}
		
		oldPrice.text = Premium.GetPrice ();
		// The text already in newPrice serves as both the translation key and the format template.
		newPrice.text = string.Format (Translator.Translate (newPrice.text), Premium.GetPriceDeal ());

		// With 11 and 10, levels 11, 21, 31 give offsets 0, 10, 20 and show the popup; level 15
		// gives 4 and does not; levels below 11 return early.
		int normalizedLevel = level - firstDeal;
		
		if (normalizedLevel < 0) {
			return;
		}
		
		if (normalizedLevel % dealFrequency == 0) {
			Show ();
		}
	}
	
	void Show () {
		canvasGroup.alpha = 1.0f;
		canvasGroup.blocksRaycasts = true;
		canvasGroup.interactable = true;
		
		backgroundAnimation.PlayForward (false);
		
		background.alpha = 1.0f;
		background.interactable = true;
		background.blocksRaycasts = true;
		
		panelAnimation.PlayForward (false);
		
		buyButtonAnimation.Play ();
	}
	
	void Hide () {
		canvasGroup.alpha = 0.0f;
		canvasGroup.blocksRaycasts = false;
		canvasGroup.interactable = false;
		
		backgroundAnimation.PlayBackward (false);
		
		background.alpha = 0.0f;
		background.interactable = false;
		background.blocksRaycasts = false;
		
		panelAnimation.PlayBackward (false);
		
		buyButtonAnimation.Stop ();
	}
	
	void OnBackgroundAlpha (float rate) {
		// Comparing the Unity object to false skips the update once the background has been
		// destroyed.
		if (background == false) {
			return;
		}
		
		background.alpha = rate;
	}
	
	void OnPanelSize (float rate) {
		if (panel == false) {
			return;
		}
		
		panel.transform.localScale = new Vector3 (rate, rate, rate);
	}	
	
	protected override void OnPurchased (string productID) {
		// Only a purchase that leaves the player premium removes the popup; otherwise it stays.
		if (Premium.IsPremium () == true) {
			Destroy (gameObject);
		}
	}
}
