// Starts the game as the host does, each test with its own player prefs file and random seed, and
// drives it with the host's own commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameWorld : IDisposable {
	protected readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	/// <summary>A clean world on this test's prefs file, at the title scene (as a restart of the host).</summary>
	protected void Boot(int seed = 1) {
		EngineHost.Reset(seed, PrefsPath);
		Soomla.Billing.Pays = false;
		Scenes.RegisterAll();
		EngineHost.LoadScene("TitleScene");
		EngineHost.Frame();
	}

	/// <summary>Runs host commands and returns what they printed.</summary>
	protected static string Do(params string[] lines) {
		return string.Join("\n", lines.Select(Commands.Execute).Where(s => s.Length > 0));
	}

	/// <summary>From the title's start button through loading to a running game; the tutorial is marked
	/// done first unless asked for.</summary>
	protected void StartRun(bool tutorial = false) {
		SingletonMonoBehaviour<SaveManager>.Instance.Info_TutoEnded = !tutorial;
		Do("click TitleCanvas/TitleMenuPanel/StartButton");
		for (int i = 0; i < 600 && EngineHost.SceneName != "GameScene"; i++) {
			EngineHost.Frame();
		}
		EngineHost.Frame();
		Assert.Equal("GameScene", EngineHost.SceneName);
	}

	/// <summary>Moves every piece of road down so that the ground's top is at y 0 (from 1.7).</summary>
	protected static void LowerTheGroundToZero() {
		foreach (GameObject road in GameObject.FindGameObjectsWithTag("Road")) {
			road.transform.position += new Vector3(0f, -1.7f, 0f);
		}
	}

	protected static T Find<T>() where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	protected static int LogCount(string text) {
		return EngineHost.Log.Count(l => l.Contains(text));
	}

	protected static bool Logged(string text) {
		return LogCount(text) > 0;
	}

	/// <summary>A private field or method of a script, for the rules that no public member shows.</summary>
	protected static object Get(object target, string field) {
		return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	protected static void Set(object target, string field, object value) {
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	protected static object Call(object target, string method, params object[] args) {
		MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
			.First(x => x.Name == method && x.GetParameters().Length == args.Length);
		return m.Invoke(target, args);
	}

	public void Dispose() {
		File.Delete(PrefsPath);
	}
}
