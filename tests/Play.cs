using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the host: loads the scene on a clean engine at a given level, runs frames, taps and drags.
/// </summary>
static class Play {
	const BindingFlags ANY = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	public static StringWriter log;

	public static void Load(int level, float wait = 0.5f) {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Store.paid = false;
		// The project's statics outlive a scene.
		Set(typeof(Controller), "currentLevel", level);
		Set(typeof(Neuron), "playing", false);
		Set(typeof(Tower), "uaColors", null);
		Set(typeof(Tower), "floorWaveCount", 0f);
		Set(typeof(ColorblindButton), "isLoaded", false);
		foreach (FieldInfo trigger in typeof(Controller).GetFields(ANY).Where(f => f.FieldType == typeof(WaitForTrigger))) {
			((WaitForTrigger)trigger.GetValue(null)).Clear();
		}
		Console.SetOut(log = new StringWriter());
		GameScene.Load();
		Wait(wait);
		if (level > 1) {
			Program.Run("tap 540 100");
			Wait(3.7f);
		}
	}
	public static object Get(object target, string field) {
		return (target as Type ?? target.GetType()).GetField(field, ANY).GetValue(target as Type == null ? target : null);
	}
	public static void Set(object target, string field, object value) {
		(target as Type ?? target.GetType()).GetField(field, ANY).SetValue(target as Type == null ? target : null, value);
	}
	public static T Find<T>(string name) {
		return GameObject.Find(name).GetComponent<T>();
	}
	public static void Wait(float seconds) {
		for (int i = 0; i < seconds * 60f; i++) {
			Engine.Frame(1f / 60f);
		}
	}
	public static Color ColorOf(Component component) {
		return component.GetComponent<MeshRenderer>().material.color;
	}
	/// <summary>
	/// The highest playable block that has, or has not, the ball's colour.
	/// </summary>
	public static Block Target(bool ballColor) {
		Color ball = ColorOf(Singleton<Shooter>.i);
		return UnityEngine.Object.FindObjectsOfType<Block>()
			.Where(b => (bool)Get(b, "playable") && ColorOf(b).Equals(ball) == ballColor)
			.OrderByDescending(b => b.transform.position.y).FirstOrDefault();
	}
	/// <summary>
	/// Turns the tower half a turn if the block faces away, then taps where the camera shows it.
	/// </summary>
	public static void Shoot(Block block) {
		Vector3 p = block.transform.position;
		float angle = Singleton<Pivot>.i.transform.eulerAngles.y * Mathf.Deg2Rad;
		if (p.x * Mathf.Sin(angle) + p.z * Mathf.Cos(angle) >= 0f) {
			Program.Run("drag 60 100 1020 100");
			angle = Singleton<Pivot>.i.transform.eulerAngles.y * Mathf.Deg2Rad;
		}
		float x = p.x * Mathf.Cos(angle) - p.z * Mathf.Sin(angle);
		float y = p.y - Camera.main.transform.position.y;
		Program.Run($"tap {(x / 1.125f + 0.5f) * Screen.width} {(y / 2f + 0.5f) * Screen.height}");
	}
	public static void Win() {
		while (!Controller.HasWon()) {
			Tower.BlockExploded(0, 0);
		}
		Wait(3f);
	}
	public static void Lose() {
		Set(Singleton<Shooter>.i, "balls", 1);
		Shoot(Target(false));
		Wait(3f);
	}
	public static int Count(string line) {
		return log.ToString().Split('\n').Count(l => l.TrimEnd() == line);
	}
}
