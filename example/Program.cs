/*
 * Runs the game from a console, where each input line is one command. Main loads the scene and
 * runs one frame so that every Start runs before input. It then reads lines until input ends or
 * the game asks to quit. After each line, whether it worked or not, it prints the level and the
 * share of the tower that has been cleared.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	private const float FRAME = 1f / 60f;

	public static void Main() {
		GameScene.Load();
		Frames(1);
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
			try {
				Run(line);
			} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
				Console.WriteLine("? tap X Y | drag X1 Y1 X2 Y2 | click NAME | type NAME TEXT | toggle NAME | key Escape | wait SECONDS");
			}
			Console.WriteLine($"level {Controller.GetLevelInt()}, {Tower.GetProgression() * 100f:0}% cleared");
		}
	}
	public static void Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0]) {
			case "tap":
				Engine.PointerDown(Point(words, 1));
				Frames(1);
				Engine.PointerUp(Point(words, 1));
				break;
			case "drag":
				Engine.PointerDown(Point(words, 1));
				Frames(1);
				Engine.Drag(Point(words, 3));
				Frames(1);
				Engine.PointerUp(Point(words, 3));
				break;
			case "click":
				// Click calls the button directly with no event data, whatever the pointer
				// position.
				Find<Button>(words[1]).OnPointerClick(null);
				break;
			case "type":
				InputField field = Find<InputField>(words[1]);
				// Words are split on spaces, so only the first word after the name is typed. With
				// no text the field is emptied.
				field.text = words.Length > 2 ? words[2] : "";
				field.onEndEdit.Invoke(field.text);
				break;
			case "toggle":
				Toggle toggle = Find<Toggle>(words[1]);
				toggle.isOn = !toggle.isOn;
				break;
			case "key":
				Engine.KeyDown(Enum.Parse<KeyCode>(words[1]));
				break;
			case "wait":
				// Run always adds one frame at the end, so one frame is taken off here. For
				// example, "wait 1" gives 60 − 1 = 59 frames plus 1, which is 60 frames. "wait 0"
				// still runs that one frame.
				Frames(Mathf.RoundToInt(float.Parse(words[1]) / FRAME) - 1);
				break;
			default:
				throw new FormatException();
		}
		Frames(1);
	}
	private static T Find<T>(string name) where T : Component {
		// A missing object or component becomes an ArgumentException, which prints the usage line.
		return GameObject.Find(name)?.GetComponent<T>() ?? throw new ArgumentException(name);
	}
	private static Vector2 Point(string[] words, int index) {
		return new Vector2(float.Parse(words[index]), float.Parse(words[index + 1]));
	}
	private static void Frames(int count) {
		for (int i = 0; i < count; i++) {
			Engine.Frame(FRAME);
		}
	}
}
