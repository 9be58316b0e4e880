// Stand-in for the Unity engine: vectors, colours, maths, time, input, screen and the application.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public static readonly Vector2 zero = new Vector2(0f, 0f);
		public static readonly Vector2 one = new Vector2(1f, 1f);

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public float sqrMagnitude => x * x + y * y;
		public float magnitude => (float)Math.Sqrt(sqrMagnitude);

		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);
		public static readonly Vector3 one = new Vector3(1f, 1f, 1f);

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	}

	public struct Quaternion {
		/// <summary>
		/// This is the default struct with no components, unlike Unity, whose identity has w = 1.
		/// </summary>
		public static readonly Quaternion identity = new Quaternion();
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public static readonly Color white = new Color(1f, 1f, 1f);

		public Color(float r, float g, float b, float a = 1f) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		static byte Byte(float channel) => (byte)Math.Round(Mathf.Clamp01(channel) * 255f);
	}

	public struct Color32 {
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Exp(float f) => (float)Math.Exp(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	}

	public static class Random {
		/// <summary>
		/// The fixed seed makes every run draw the same sequence, and Reseed restarts it; Unity
		/// seeds differently on each run.
		/// </summary>
		const int SEED = 1;
		static System.Random random = new System.Random(SEED);

		public static int Range(int min, int max) => random.Next(min, max);
		internal static void Reseed() => random = new System.Random(SEED);
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public enum RuntimePlatform { Android }

	public static class Application {
		public static bool quitRequested { get; internal set; }
		public static bool isPlaying => true;
		public static RuntimePlatform platform => RuntimePlatform.Android;

		public static void Quit() {
			quitRequested = true;
		}
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static KeyCode? keyDown;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyDown(KeyCode key) => keyDown == key;
	}

	public static class Screen {
		/// <summary>
		/// The screen size is fixed at 1080×1920 portrait, unlike Unity, which reports the real
		/// screen size.
		/// </summary>
		public const int width = 1080;
		public const int height = 1920;
	}
}
