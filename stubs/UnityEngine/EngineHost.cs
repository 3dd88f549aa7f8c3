// Stand-in for the game engine: the engine's own player loop, driven by the host program and the tests
// (scene registry and loading, prefabs kept out of the scene, frames, input, the log, a clean world).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class EngineHost {
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string sceneName;
		static bool quit;
		static List<string> log = new List<string>();
		internal static double time, fixedTime;
		internal static float deltaTime;
		internal static int frameCount;
		internal static bool inFixed;
		internal static int screenW = 640, screenH = 1136;
		internal static Dictionary<KeyCode, bool> keysSet = new Dictionary<KeyCode, bool>();
		internal static HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		internal static Vector3 mouseSet, mouseNow;
		internal static string pendingLoad;
		internal static List<AsyncOperation> asyncLoads = new List<AsyncOperation>();

		/// <summary>Starts a clean world: no objects, no scenes, time 0, timeScale 1, input clear, empty log,
		/// Random seeded with seed. PlayerPrefs are read again from prefsPath (null keeps the current path;
		/// the default is "playerprefs.txt" in the working folder).</summary>
		public static void Reset(int seed = 0, string prefsPath = null) {
			World.Clear();
			scenes.Clear();
			sceneName = null;
			quit = false;
			log.Clear();
			time = fixedTime = 0;
			deltaTime = 0; frameCount = 0; inFixed = false;
			Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
			Application.targetFrameRate = 0;
			screenW = 640; screenH = 1136;
			keysSet.Clear(); keysNow.Clear(); keysBefore.Clear();
			mouseSet = mouseNow = Vector3.zero;
			pendingLoad = null; asyncLoads.Clear();
			Random.rng = new System.Random(seed);
			Physics2D.Reset();
			PlayerPrefs.Load(prefsPath);
		}

		/// <summary>Registers the builder that Application.LoadLevel(name) runs.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Loads a scene at once, as the engine does at launch: objects not kept by DontDestroyOnLoad go,
		/// the builder runs, then Awake runs for the new active objects (Awake is held back while a builder runs).</summary>
		public static void LoadScene(string name) {
			if (!scenes.TryGetValue(name, out var build)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			World.UnloadScene();
			sceneName = name;
			World.hold++;
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { World.hold--; }
			World.SweepAwake();
			World.RunDestroys();
		}

		/// <summary>The name of the scene last loaded.</summary>
		public static string SceneName { get { return sceneName; } }

		/// <summary>Runs one frame (see the frame order in the stand-in's README lines).</summary>
		public static void Frame() {
			float dt = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;
			frameCount++;
			deltaTime = dt * Time.timeScale;
			time += deltaTime;
			keysBefore = keysNow;
			keysNow = new HashSet<KeyCode>();
			foreach (var kv in keysSet) if (kv.Value) keysNow.Add(kv.Key);
			mouseNow = mouseSet;

			World.RunStarts();
			float fdt = Time.fixedDeltaTime;
			while (fdt > 0 && fixedTime + fdt <= time + 1e-6) {
				fixedTime += fdt;
				inFixed = true;
				try { World.RunAll("FixedUpdate"); Physics2D.Step(fdt); }
				finally { inFixed = false; }
			}
			World.RunAll("Update");
			World.RunInvokes();
			World.RunRoutines();
			World.RunAnimatorEvents();
			World.RunDestroys();

			foreach (var op in asyncLoads.ToArray()) {
				op.frames++;
				op.progress = Math.Min(0.9f, 0.3f * op.frames);
				if (op.frames >= 4) { op.progress = 1f; op.isDone = true; asyncLoads.Remove(op); pendingLoad = op.scene; }
			}
			if (pendingLoad != null) {
				string n = pendingLoad;
				pendingLoad = null;
				LoadScene(n);
			}
		}

		/// <summary>Runs the Starts that are due, as a frame begins: the host's presses come after them, as the engine's do.</summary>
		public static void RunStarts() { World.RunStarts(); }

		/// <summary>Runs n frames, or fewer once Application.Quit was called.</summary>
		public static void Frames(int n) { for (int i = 0; i < n && !quit; i++) Frame(); }

		/// <summary>True once Application.Quit was called.</summary>
		public static bool QuitRequested { get { return quit; } }
		internal static void Quit() { quit = true; }

		/// <summary>A new GameObject kept out of the scene (never awoken, updated or found); objects parented
		/// under it are prefab parts too. Only Instantiate brings it into the scene.</summary>
		public static GameObject Prefab(string name) {
			var g = new GameObject(name);
			g.isPrefabRoot = true;
			return g;
		}

		/// <summary>Mouse0's state and the pointer's position in screen pixels, held until changed; read by Input
		/// from the next frame on.</summary>
		public static void SetMouse(bool down, Vector3 position) { keysSet[KeyCode.Mouse0] = down; mouseSet = position; }

		/// <summary>A key's state, held until changed; read by Input from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool down) { keysSet[key] = down; }

		/// <summary>The screen's size in pixels (640 x 1136 after Reset).</summary>
		public static void SetScreen(int width, int height) { screenW = width; screenH = height; }

		/// <summary>The scene object at a path of names, "Canvas/Panel/Button", inactive ones included; null if none.</summary>
		public static GameObject FindPath(string path) {
			var parts = path.Split('/');
			foreach (var g in World.objects) {
				if (g.destroyed || g.name != parts[0] || g.transform.parentT is not null || g.isPrefabRoot) continue;
				Transform t = parts.Length == 1 ? g.transform : g.transform.FindChild(string.Join("/", parts, 1, parts.Length - 1));
				if (t is not null) return t.gameObject;
			}
			return null;
		}

		/// <summary>Sends OnApplicationPause(paused) to every awoken script in the scene, as the engine does when
		/// the app goes to the background and back.</summary>
		public static void ApplicationPause(bool paused) {
			foreach (var b in World.behaviours.ToArray())
				if (b.awoken && b.Alive && b.gameObject.Live) World.Hook(b, "OnApplicationPause", paused);
		}

		/// <summary>Every line that Debug.Log / Debug.LogError wrote since Reset.</summary>
		public static List<string> Log { get { return log; } }
	}
}
