// Stand-in for the game engine: Time, Application, Input, Screen, Camera, PlayerPrefs, Debug, sound, Animator,
// renderers and the small asset placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class Time {
		public static float time { get { return (float)(EngineHost.inFixed ? EngineHost.fixedTime : EngineHost.time); } }
		public static float deltaTime { get { return EngineHost.inFixed ? fixedDeltaTime : EngineHost.deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get { return EngineHost.frameCount; } }
	}

	public enum SystemLanguage { English = 10, Japanese = 22 }

	public static class Application {
		public static int targetFrameRate { get; set; }
		public static SystemLanguage systemLanguage {
			// The language comes only from the LANG environment variable and can only be Japanese
			// or English in this stub, whereas Unity asks the operating system and can report any
			// SystemLanguage.
			get { var l = Environment.GetEnvironmentVariable("LANG"); return l != null && l.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English; }
		}
		public static void LoadLevel(string name) { EngineHost.pendingLoad = name; }
		public static AsyncOperation LoadLevelAsync(string name) {
			var op = new AsyncOperation { scene = name };
			EngineHost.asyncLoads.Add(op);
			return op;
		}
		public static void Quit() { EngineHost.Quit(); }
	}

	public enum KeyCode { None = 0, Escape = 27, Mouse0 = 323 }

	public static class Input {
		public static bool GetKey(KeyCode key) { return EngineHost.keysNow.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keysNow.Contains(key) && !EngineHost.keysBefore.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !EngineHost.keysNow.Contains(key) && EngineHost.keysBefore.Contains(key); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return EngineHost.mouseNow; } }
	}

	public static class Screen {
		public static int width { get { return EngineHost.screenW; } }
		public static int height { get { return EngineHost.screenH; } }
	}

	public class Camera : Behaviour {
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float orthographicSize { get; set; } = 5f;

		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (var g in World.FindWithTag("MainCamera")) { var c = g.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
				return null;
			}
		}
		public float pixelWidth { get { return rect.width * Screen.width; } }
		public float pixelHeight { get { return rect.height * Screen.height; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }

		/// <summary>Orthographic: screen pixels (inside the camera's rect) to world units around the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			// Only an orthographic camera that is not rotated is handled: the camera's rotation
			// and any perspective setting are ignored, while Unity applies both.
			float vx = (p.x - rect.x * Screen.width) / pixelWidth, vy = (p.y - rect.y * Screen.height) / pixelHeight;
			Vector3 c = transform.position;
			return new Vector3(c.x + (vx - 0.5f) * 2f * orthographicSize * aspect, c.y + (vy - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}
	}

	/// <summary>Settings kept in a plain text file, written through on each change.</summary>
	public static class PlayerPrefs {
		static string path = "playerprefs.txt";
		static Dictionary<string, (char kind, string value)> values = new Dictionary<string, (char, string)>();
		static bool loaded;

		internal static void Load(string newPath) {
			if (newPath != null) path = newPath;
			values.Clear();
			loaded = true;
			if (!File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path, Encoding.UTF8)) {
				var p = line.Split('\t');
				if (p.Length == 3 && p[0].Length == 1) values[Unescape(p[1])] = (p[0][0], Unescape(p[2]));
			}
		}
		static void Ensure() { if (!loaded) Load(null); }
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
		public static void Save() {
			Ensure();
			var lines = new List<string>();
			foreach (var kv in values) lines.Add(kv.Value.kind + "\t" + Escape(kv.Key) + "\t" + Escape(kv.Value.value));
			var dir = Path.GetDirectoryName(Path.GetFullPath(path));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllLines(path, lines, Encoding.UTF8);
		}
		/// <summary>
		/// Each setter writes the file at once in this stub, whereas Unity holds changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		static void Set(string key, char kind, string value) { Ensure(); values[key] = (kind, value); Save(); }
		static string Get(string key, char kind) { Ensure(); return values.TryGetValue(key, out var v) && v.kind == kind ? v.value : null; }

		public static bool HasKey(string key) { Ensure(); return values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static int GetInt(string key, int defaultValue = 0) { var v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0f) { var v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
	}

	public static class Debug {
		static void Write(string line, bool error) {
			EngineHost.Log.Add(line);
			if (error) Console.Error.WriteLine(line); else Console.WriteLine(line);
		}
		static string Text(object m) { return m == null ? "Null" : m.ToString(); }
		public static void Log(object message) { Write(Text(message), false); }
		/// <summary>
		/// Errors gain an "Error: " prefix in this stub's log, while Unity logs the message text
		/// unchanged at error level.
		/// </summary>
		public static void LogError(object message) { Write("Error: " + Text(message), true); }
		public static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
		/// <summary>
		/// The body is empty, so nothing is drawn, whereas Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	/// <summary>A named blank placeholder for a sound asset.</summary>
	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>A named blank placeholder for an image asset.</summary>
	public class Sprite : Object {
		public Sprite(string name) { this.name = name; }
	}

	/// <summary>A stand-in for the sound device: logs each clip that starts, with its name and volume.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; }
		public bool isPlaying { get; private set; }
		static string Name(AudioClip c) { return c is null ? "null" : c.name; }
		public void Play() {
			// isPlaying stays true until Pause or Stop is called in this stub, whereas in Unity it
			// turns false by itself once a clip that does not loop ends.
			isPlaying = clip is not null;
			Debug.Log("Audio: play " + Name(clip) + " volume " + volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + (loop ? " loop" : ""));
		}
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) {
			Debug.Log("Audio: play one shot " + Name(clip) + " volume " + (volume * volumeScale).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	/// <summary>Parameters only, plus plain timed events (see AddEvent) standing for animation clips' events.</summary>
	public class Animator : Behaviour {
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] HashSet<string> triggers = new HashSet<string>();
		[NonSerialized] internal bool entered;
		List<(string parameter, float delay, string method)> events = new List<(string, float, string)>();

		/// <summary>Host only: when trigger `parameter` is set or bool `parameter` turns true (null: when the object
		/// first runs), `method` is sent with SendMessage to this object after `delay` seconds of scaled time.</summary>
		public void AddEvent(string parameter, float delay, string method) { events.Add((parameter, delay, method)); }
		internal void Fire(string parameter) {
			foreach (var e in events)
				if (e.parameter == parameter) World.animEvents.Add(new World.AnimEvent { animator = this, method = e.method, due = EngineHost.time + e.delay });
		}

		public void SetTrigger(string name) { triggers.Add(name); Fire(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		/// <summary>Host and tests: whether the trigger was set and not reset since.</summary>
		public bool IsTriggerSet(string name) { return triggers.Contains(name); }
		public void SetBool(string name, bool value) {
			bool was = GetBool(name);
			bools[name] = value;
			if (value && !was) Fire(name);
		}
		public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
	}

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
	}

	public class ParticleSystem : Component {
		public float emissionRate { get; set; } = 10f;
	}

	public class GUIText : Behaviour {
		public string text { get; set; } = "";
	}
}
