/*
 * Each test loads a level through Play.Load, drives the game's buttons with "click" commands
 * through Program.Run, and then checks scene objects, saved PlayerPrefs values or counts of
 * printed log lines. Test code reaches protected or non-public members in two ways: through a
 * nested OnlineButton subclass, and through reflection or Play.Get. Store.paid is set by hand so
 * that the Buy button can be tried both unpaid and paid.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ButtonTests {
	/// <summary>
	/// A concrete OnlineButton that makes SetEnabled callable from the test and counts each
	/// OnClick, so the test can tell whether a click got through.
	/// </summary>
	class Online : OnlineButton<Online> {
		public int clicks;
		protected override void OnClick() => clicks++;
		public void Enable() => SetEnabled();
	}

	[Fact]
	public void ColorblindToggleIsSavedSwapsIconsRecoloursAndHidesAtTheFirstShot() {
		Play.Load(1);
		Transform icons = GameObject.Find("Icons").transform;
		Assert.Equal(Vector3.one, icons.localScale);
		Program.Run("click Colorblind");
		// The first click stores 1 under the saved key, turns the On image on and the Off image
		// off, and gives both targets colours from the colorblind palette.
		Assert.Equal(1, PlayerPrefs.GetInt("99895409514569410984", 0));
		Assert.True(Play.Find<Image>("On").enabled);
		Assert.False(Play.Find<Image>("Off").enabled);
		Assert.Contains(Play.ColorOf(Play.Target(true)), Parameters.COLORBLIND_BLOCK_COLORS);
		Assert.Contains(Play.ColorOf(Play.Target(false)), Parameters.COLORBLIND_BLOCK_COLORS);
		// After the first shot and a one-second wait, the icons are scaled to zero and so are
		// hidden.
		Play.Shoot(Play.Target(true));
		Play.Wait(1f);
		Assert.Equal(Vector3.zero, icons.localScale);
		Program.Run("click Colorblind");
		// A second click switches back to the normal palette, which the test checks on the
		// shooter's colour.
		Assert.Contains(Play.ColorOf(Singleton<Shooter>.i), Parameters.NORMAL_BLOCK_COLORS);
	}

	[Fact]
	public void GameCenterButtonShowsTheLeaderboardAndAWinSendsTheLevel() {
		Play.Load(3);
		Program.Run("click GameCenter");
		Play.Win();
		// The leaderboard is shown once, and the log holds the level-3 score line twice.
		Assert.Equal(1, Play.Count("GameCenter: show leaderboard"));
		Assert.Equal(2, Play.Count("GameCenter: score 3 to YOUR_LEADERBOARD_ID"));
	}

	[Fact]
	public void DealShowsOnScheduleStaysUnpaidAndGoesOnlyWithPremium() {
		Play.Load(11);
		CanvasGroup popup = Play.Find<CanvasGroup>("DealPopup");
		// The deal popup is invisible at load and fully visible after a loss at level 11.
		Assert.Equal(0f, popup.alpha);
		Play.Lose();
		Assert.Equal(1f, popup.alpha);
		Assert.Equal("$3.99", Play.Find<Text>("OldPrice").text);
		Assert.Equal("Only $1.99!", Play.Find<Text>("NewPrice").text);
		// Store.paid is still false here, so Buy grants no premium and NoThanks hides the popup
		// again.
		Program.Run("click Buy");
		Assert.False(Premium.IsPremium());
		Program.Run("click NoThanks");
		Assert.Equal(0f, popup.alpha);

		// With the payment going through, premium arrives after a short wait and the popup object
		// is gone, and a fresh GameScene load after Engine.Reset does not create it again.
		Store.paid = true;
		Program.Run("click Buy");
		Play.Wait(0.1f);
		Assert.True(Premium.IsPremium());
		Assert.Null(GameObject.Find("DealPopup"));
		Engine.Reset();
		GameScene.Load();
		Assert.Null(GameObject.Find("DealPopup"));
	}

	[Fact]
	public void OnlineButtonSwitchesColourAndClicksOnlyWhileShown() {
		Play.Load(1);
		GameObject gameObject = new GameObject("Online", typeof(Button));
		Image image = new GameObject("Icon", typeof(Image)).GetComponent<Image>();
		image.transform.SetParent(gameObject.transform);
		Color on = new Color(0f, 1f, 0f);
		// onColor is a non-public field of OnlineButton<Online>, so reflection sets it on the
		// newly added component before Enable is called.
		typeof(OnlineButton<Online>).GetField("onColor", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(gameObject.AddComponent<Online>(), on);
		Online online = gameObject.GetComponent<Online>();
		// Until Enable runs, the button stays disabled and the icon keeps the all-zero default
		// colour.
		Assert.False(gameObject.GetComponent<Button>().enabled);
		Assert.Equal(new Color(), image.color);
		online.Enable();
		Assert.Equal(on, image.color);
		// A click counts only while the button is shown: not before the loss, and not again once
		// the shot hides it.
		Program.Run("click Online");
		Assert.Equal(0, online.clicks);
		Play.Lose();
		Program.Run("click Online");
		Assert.Equal(1, online.clicks);
		Play.Shoot(Play.Target(true));
		Program.Run("click Online");
		Assert.Equal(1, online.clicks);
	}
}
