/*
 * Runs the level loop as a coroutine that starts on initialize and restarts itself after each
 * level. It builds the level from the saved level number, then waits on static triggers that other
 * code fires: tap to start, the first shot, the end animation and the camera transition. Between
 * the first shot and the end it polls the won and lost flags that Wins and Loses set. Start,
 * complete and fail analytics go out from the level callbacks, and the level number is saved after
 * a win.
 */
using System.Collections;
using UnityEngine;

public sealed class Controller : Singleton <Controller>
{
	const string LEVEL_SAVE_ID = "12dxf45rt1zb41juko5m";
	
	public static int GetLevelInt ()
	{
		// Zero means not loaded yet, and storage falls back to 1, so the first call reads storage
		// and later calls return the cache.
		if (currentLevel == 0) {
			currentLevel = Data.LoadInt (LEVEL_SAVE_ID, 1);
		}
		
		return currentLevel;
	}
	
	public static float GetLevelFloat ()
	{
		return GetLevelInt ();
	}
	
	static int currentLevel;
	
	const string LEVEL_FORMATTER = "Level {0}";
	
	bool levelStarted;

	public override int GetPriority ()
	{
		return 1000;
	}

	protected override void OnInitialize ()
	{
		StartCoroutine (PlayLevel ());
	}
	
	protected override void OnLevelStarted ()
	{
		levelStarted = true;
		
		Analytics.SendProgressionEvent ("Start", string.Format (LEVEL_FORMATTER, currentLevel));
	}

	protected override void OnLevelEnded (bool win)
	{
		// A level end without a matching start sends nothing, so each started level reports
		// complete or fail only once.
		if (levelStarted == false) {
			return;
		}
		
		levelStarted = false;

		if (win) {
			Analytics.SendProgressionEvent ("Complete", string.Format (LEVEL_FORMATTER, currentLevel));
		}
		else {
			Analytics.SendProgressionEvent ("Fail", string.Format (LEVEL_FORMATTER, currentLevel));
		}
	}
	
	protected override void OnBallShot (Vector3 destination, Block target)
	{
		// Fires the trigger PlayLevel waits on before it declares the level started.
		shotTrigger.Trigger ();
	}
	
	
	static bool lost;
	static bool won;
	
	public static void Loses ()
	{
		lost = true;
		
		Device.Vibrate (Parameters.VIBRATION_ON_LOSE, false);
	}
	
	public static void Wins ()
	{
		won = true;
		
		Device.Vibrate (Parameters.VIBRATION_ON_WIN, true);
	}
	
	public static bool HasWon ()
	{
		return won;
	}

	readonly static WaitForTrigger tapToStartTrigger = new WaitForTrigger ();
	readonly static WaitForTrigger shotTrigger = new WaitForTrigger ();
	readonly static WaitForTrigger transitionTrigger = new WaitForTrigger ();
	readonly static WaitForTrigger animationTrigger = new WaitForTrigger ();
	
	IEnumerator PlayLevel ()
	{
		lost = false;
		won = false;
		
		// Clears shot state left over from the previous round, so the new round waits for a fresh
		// shot.
		shotTrigger.Clear ();
		
		
		Level level = Neuron.GetCurrentLevel ();
		
		// The previous score carries over only when the current level exists and succeeded;
		// otherwise it restarts at 0.
		if (level == null || level.success == false) {
			level = new Level (GetLevelInt (), 0);
		}
		else {
			level = new Level (GetLevelInt (), level.score);
		}
		
		Neuron.Refresh (level);
		
		
		// Level is compared as a number here, so level 1 skips the tap-to-start wait and the start
		// animation.
		if (level > 1) {
			yield return tapToStartTrigger;
			
			// The second argument uses integer division: 45 floors gives 45 / 20 + 1 = 3.
			Singleton <Pivot>.i.PlayStartAnimation (Tower.GetLimit (), Tower.GetNBOfFloors () / 20 + 1);
			
			// About 3.57 seconds.
			yield return new WaitForSeconds (2.5f / 0.7f);
		}
		
		Neuron.ReadyToStart ();
		
		yield return shotTrigger;
		
		Neuron.LevelStarted ();
		
		// Polls every frame until Wins or Loses sets a flag.
		while (lost == false && won == false) {
			yield return null;
		}
		
		Neuron.LevelEnded (won);
		
		if (won) {
			// The increment comes before the save, so the next PlayLevel builds the next level
			// number.
			currentLevel++;
			
			Data.SaveInt (LEVEL_SAVE_ID, currentLevel);
			
			Level.CreateNewColorTemplate ();
			
			Singleton <CenterText>.i.Play (2, "positive1", null, AnimationStopped);
		}
		else {
			Singleton <CenterText>.i.Play (1, "negative", null, AnimationStopped);
		}
		
		yield return new WaitForSeconds (1.4f / 0.7f);
		
		yield return animationTrigger;
		
		GameCamera.InitiateTransition ();
		
		yield return transitionTrigger;
		
		// Starts a fresh coroutine instead of looping, and this one ends right after.
		StartCoroutine (PlayLevel ());
	}

	public static void TapToStart ()
	{
		tapToStartTrigger.Trigger ();
	}

	public static void AnimationStopped ()
	{
		animationTrigger.Trigger ();
	}
	
	public static void RefreshReady ()
	{
		transitionTrigger.Trigger ();
	}
}
