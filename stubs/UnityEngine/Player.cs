// Stand-in for the Unity engine (UnityEngine): time, input, camera, rendering and sound holders, assets,
// Resources, PlayerPrefs, Application and Debug, as the game calls them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Engine.time; } }
		public static float deltaTime { get { return Engine.FrameTime; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];
		static Vector3 mouse;
		internal static void BeginFrame(Vector2? tap)
		{
			if (tap == null) return;
			current = new[] { new Touch { fingerId = 0, phase = TouchPhase.Began, position = tap.Value } };
			mouse = tap.Value;
		}
		internal static void EndFrame() { current = new Touch[0]; }
		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return current.ToArray(); } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only "Fire1" reports a press, and only on a frame when a tap was passed to BeginFrame;
		/// Unity reads the input axes set up in the project.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && current.Length > 0; }
		/// <summary>
		/// Always false: no key ever reports a press here, Escape included, while Unity reads the
		/// keyboard.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	/// <summary>Orthographic, showing ScreenWidth x ScreenHeight pixels at 100 pixels a unit.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = Engine.ScreenHeight / 200f;
		public static Camera main
		{
			// This gives the first enabled Camera on an active scene object, while Unity's
			// Camera.main looks for an enabled camera tagged MainCamera.
			get { return Engine.SceneObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
		float HalfWidth { get { return orthographicSize * Engine.ScreenWidth / Engine.ScreenHeight; } }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Engine.ScreenWidth, p.y / Engine.ScreenHeight, p.z); }
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2f * HalfWidth, c.y + (v.y - 0.5f) * 2f * orthographicSize, c.z + v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / (2f * HalfWidth) + 0.5f, (w.y - c.y) / (2f * orthographicSize) + 0.5f, w.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		/// <summary>Stand-in: the pixel where a world point shows (the host's `screen`).</summary>
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(v.x * Engine.ScreenWidth, v.y * Engine.ScreenHeight, v.z);
		}
	}

	public class Canvas : Behaviour { public Camera worldCamera; }

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class ParticleSystem : Component { }

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>Reads the size of a PNG; the pixels are not kept (nothing is drawn).</summary>
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is accepted, and only its header size is read; Unity's LoadImage also
			// accepts JPG and decodes the pixels.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}
	/// <summary>Art is not shipped: a sprite is a blank placeholder of its size.</summary>
	public class Sprite : Object
	{
		public Rect rect;
		public float pixelsPerUnit = 100f;
		public Texture2D texture;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The pivot argument is not stored, unlike Unity, where it sets the sprite's pivot.
			return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
		}
	}
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying becomes true when a clip is set and never returns to false here, while Unity
		/// clears it when a clip that does not loop finishes.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		/// <summary>
		/// PlayOneShot does nothing and leaves isPlaying unchanged, where Unity plays the clip at
		/// the given volume.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	/// <summary>
	/// Keeps the parameters the game sets. Art clips are not shipped: the host adds placeholder clips that play for
	/// a length and then call their animation events, or sample a curve while an int parameter holds a value.
	/// </summary>
	public class Animator : Behaviour
	{
		class Clip { public string parameter; public int value; public float length; public bool entry; public string[] events; public Action<GameObject, float> sample; }
		List<Clip> clips = new List<Clip>();
		[NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] Dictionary<Clip, float> playing = new Dictionary<Clip, float>();
		[NonSerialized] int lastFrame = -1;
		public float speed = 1f;

		/// <summary>Stand-in: a clip started by the trigger, the bool set true or the int set; it calls its events at its end.</summary>
		public void AddClip(string parameter, float length, params string[] events)
		{
			clips.Add(new Clip { parameter = parameter, value = int.MinValue, length = length, events = events });
		}
		/// <summary>Stand-in: the same, also played from its start each time the animator is shown (its entry state).</summary>
		public void AddEntryClip(string parameter, float length, params string[] events)
		{
			clips.Add(new Clip { parameter = parameter, value = int.MinValue, length = length, entry = true, events = events });
		}
		/// <summary>Stand-in: a looping clip that samples its curve while the int parameter has this value.</summary>
		public void AddCurve(string parameter, int value, float length, Action<GameObject, float> sample)
		{
			clips.Add(new Clip { parameter = parameter, value = value, length = length, sample = sample });
		}
		void Start(string parameter)
		{
			foreach (Clip c in clips.Where(c => c.parameter == parameter && c.sample == null)) playing[c] = 0f;
		}
		public void SetTrigger(string name) { parameters[name] = true; Start(name); }
		public void SetBool(string name, bool value)
		{
			object old;
			bool was = parameters.TryGetValue(name, out old) && (bool)old;
			parameters[name] = value;
			if (value && !was) Start(name);
		}
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		public void SetInteger(string name, int value)
		{
			parameters[name] = value;
			foreach (Clip c in clips.Where(c => c.parameter == name))
				if (c.sample == null) playing[c] = 0f;
				else if (c.value == value) { if (!playing.ContainsKey(c)) playing[c] = 0f; }
				else playing.Remove(c);
		}
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
		internal void Tick(float dt)
		{
			if (lastFrame != Engine.frame - 1)
				foreach (Clip c in clips.Where(c => c.entry)) playing[c] = 0f;
			lastFrame = Engine.frame;
			foreach (Clip c in playing.Keys.ToList())
			{
				float t = playing[c] + dt * speed;
				if (c.sample != null)
				{
					playing[c] = c.length > 0f ? t % c.length : 0f;
					c.sample(gameObject, c.length > 0f ? playing[c] / c.length : 0f);
				}
				else if (t >= c.length)
				{
					playing.Remove(c);
					foreach (string e in c.events)
						if (!Engine.Send(gameObject, e)) Debug.LogError("AnimationEvent '" + e + "' has no receiver on " + name);
				}
				else playing[c] = t;
			}
		}
	}

	public enum SystemLanguage { English, French, Spanish, German, Italian, Portuguese, Unknown }

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.loadedLevel; } }
		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		/// <summary>English unless the environment's language (LANG) names another.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = (Environment.GetEnvironmentVariable("LANG") ?? "en").ToLowerInvariant();
				string[] codes = { "en", "fr", "es", "de", "it", "pt" };
				int i = Array.FindIndex(codes, c => lang.StartsWith(c));
				return lang.StartsWith("c") || lang.StartsWith("posix") ? SystemLanguage.English : i < 0 ? SystemLanguage.Unknown : (SystemLanguage)i;
			}
		}
		/// <summary>
		/// The URL is only logged, not opened as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		/// <summary>
		/// Quitting only logs and sets Engine.QuitRequested, so the process ends when the host acts
		/// on the flag.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		/// <summary>
		/// Always false, while Unity gives true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Engine.Output.WriteLine("log: " + message); }
		public static void LogError(object message)
		{
			Engine.Errors.Add(message + "");
			Engine.Output.WriteLine("error: " + message);
		}
	}

	/// <summary>Kept in a file in Engine.SaveFolder, written on Save and at exit.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string FilePath { get { return Path.Combine(Engine.SaveFolder, "playerprefs.json"); } }
		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
					Reload();
				}
				return values;
			}
		}
		internal static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
				values[p.Key] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
					: p.Value.TryGetInt32(out int i) && !p.Value.GetRawText().Contains('.') ? (object)i : (float)p.Value.GetDouble();
		}
		static T Get<T>(string key, T defaultValue) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void Save()
		{
			if (values == null) return;
			Directory.CreateDirectory(Engine.SaveFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values.ToDictionary(p => p.Key, p => p.Value is float ? JsonDocument.Parse(FloatText((float)p.Value)).RootElement : p.Value)));
		}
		/// <summary>A float keeps a decimal point, so that Reload tells it from an int.</summary>
		static string FloatText(float value)
		{
			string text = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
			return text.Contains('.') || text.Contains('E') ? text : text + ".0";
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> made = new Dictionary<string, Object>();
		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		static Object Load(string path, Type type)
		{
			Object prefab;
			if (Engine.TryPrefab(path, out prefab))
				return prefab is GameObject && type != typeof(GameObject) && type != typeof(Object) ? ((GameObject)prefab).GetComponent(type) : prefab;
			if (type == typeof(TextAsset))
			{
				string file = new[] { ".xml", ".json", ".txt" }.Select(e => Path.Combine(Engine.ResourcesFolder, path + e)).FirstOrDefault(File.Exists);
				return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			}
			if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(100, 100) { name = path }, new Rect(0, 0, 100, 100), Vector2.zero);
			if (type == typeof(Texture2D)) return new Texture2D(100, 100) { name = path };
			// A path with no prefab still yields a new empty object, cached by type and path, so
			// later loads return the same instance; Unity's Resources.Load returns null for a
			// missing asset, and here a Sprite or Texture2D is likewise made for any path.
			string key = type.FullName + ":" + path;
			if (!made.ContainsKey(key))
			{
				GameObject go = Engine.NewPrefab(path);
				made[key] = type == typeof(GameObject) ? (Object)go : go.AddComponent(type);
			}
			return made[key];
		}
	}
}
