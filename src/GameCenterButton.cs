/*
 * Opens Game Center and sends GetCurrentLevel to the leaderboard named by LEADERBOARD_ID on each
 * click, and sends it again when a level ends in a win; the click listener is attached in Awake.
 */
using UnityEngine.UI;

public sealed class GameCenterButton : Singleton<GameCenterButton>
{
	public const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
	
	//Members:
	private Button button;
	
	//Methods:
	protected override void Awake()
	{
		base.Awake();
		
		button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);
	}
	
	private void OnClick()
	{
		GameCenter.Show();
		GameCenter.SendScore(LEADERBOARD_ID, GetCurrentLevel());
	}
	
	protected override void OnLevelEnded(bool win)
	{
		if(win)
			GameCenter.SendScore(LEADERBOARD_ID, GetCurrentLevel());
	}
}
