// Stand-in for the Unity engine: cameras, materials and effects that draw nothing, and the saved and remote settings.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public enum CameraClearFlags { Skybox, SolidColor }

	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public float depth;
		public Color backgroundColor;
		public CameraClearFlags clearFlags;

		/// <summary>
		/// Any enabled camera can be picked, unlike Unity, which uses the first enabled camera
		/// tagged MainCamera.
		/// </summary>
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
	}

	public static class RenderSettings {
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f);
		public static Material skybox = new Material(Shader.Find("Skybox"));
	}

	public sealed class Shader : Object {
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name) {
			if (!shaders.TryGetValue(name, out Shader shader)) {
				shaders[name] = shader = new Shader { name = name };
			}
			return shader;
		}
	}

	public class Material : Object {
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Shader shader;
		public Color color = Color.white;

		public Material(Shader shader) {
			this.shader = shader;
		}

		public void SetInt(string name, int value) => properties[name] = value;
		public void SetFloat(string name, float value) => properties[name] = value;
		public void SetColor(string name, Color value) => properties[name] = value;
		public int GetInt(string name) => Get<int>(name);
		public float GetFloat(string name) => Get<float>(name);
		public Color GetColor(string name) => Get<Color>(name);
		T Get<T>(string name) => properties.TryGetValue(name, out object value) ? (T)value : default;
	}

	public class MeshRenderer : Component {
		Material own;

		public Material material => own ??= new Material(Shader.Find("Standard"));
	}

	public class ParticleSystem : Component {
		public void Play() => Debug.Log(name + " plays");
	}

	public class Animation : Behaviour {
		/// <summary>
		/// Play only prints a line, and Stop has an empty body, unlike Unity, which runs and stops
		/// the animation clips.
		/// </summary>
		public void Play() => Debug.Log(name + " plays");
		public void Play(string clip) => Debug.Log(name + " plays " + clip);

		public void Stop() {
		}
	}

	public class CanvasGroup : Component {
		public float alpha = 1f;
		public bool blocksRaycasts = true;
		public bool interactable = true;
	}

	public class RenderTexture : Object {
	}

	public static class Graphics {
		/// <summary>
		/// Empty, so nothing is copied into destination, unlike Unity, which renders source into
		/// destination through the material.
		/// </summary>
		public static void Blit(RenderTexture source, RenderTexture destination, Material material = null) {
		}
	}

	// Kept in PlayerPrefs.txt in the working directory, so that a saved level survives a restart.
	public static class PlayerPrefs {
		const string FILE = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values => values ??= File.Exists(FILE)
			? File.ReadAllLines(FILE).Select(line => line.Split(' ')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void Save() => File.WriteAllLines(FILE, Values.Select(pair => pair.Key + " " + pair.Value));

		public static void DeleteAll() {
			Values.Clear();
			Save();
		}
	}

	// No remote settings reach this machine, so every key keeps its default.
	public static class RemoteSettings {
		public static int GetInt(string key, int defaultValue) => defaultValue;
	}
}
