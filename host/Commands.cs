// The host's input: one command a line, as a player's touches, keys and the device would give them.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Commands {
	/// <summary>Does one command and returns what it prints ("" for nothing).</summary>
	public static string Execute(string line) {
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) {
			return "";
		}
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp);
		string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		try {
			switch (cmd) {
			case "frames":
				EngineHost.Frames(int.Parse(arg));
				return "";
			case "tap":
				// the middle of the screen, away from the pause button
				Vector3 p = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
				EngineHost.SetMouse(true, p);
				EngineHost.Frame();
				EngineHost.SetMouse(false, p);
				EngineHost.Frame();
				return "";
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg);
				EngineHost.SetKey(key, true);
				EngineHost.Frame();
				EngineHost.SetKey(key, false);
				EngineHost.Frame();
				return "";
			case "click":
				return Click(arg);
			case "slide":
				int last = arg.LastIndexOf(' ');
				if (last < 0) {
					return "usage: slide PATH VALUE";
				}
				return Slide(arg.Substring(0, last), float.Parse(arg.Substring(last + 1), CultureInfo.InvariantCulture));
			case "show":
				return Show(arg);
			case "app-pause":
				EngineHost.ApplicationPause(bool.Parse(arg));	// the device sends it to every script
				return "";
			}
		} catch (FormatException) {
		} catch (ArgumentException) {
		}
		return "unknown command: " + line;
	}

	// The object and all its parents are active (the engine's activeInHierarchy).
	static string Inactive(GameObject go) {
		for (Transform t = go.transform; t != null; t = t.parent) {
			if (!t.gameObject.activeSelf) {
				return t.gameObject == go ? "it is inactive" : "its parent " + t.gameObject.name + " is inactive";
			}
		}
		return null;
	}

	static string Click(string path) {
		string why;
		Button btn = Usable<Button>("click", path, out why);
		if (btn != null) {
			btn.onClick.Invoke();
		}
		return why;
	}

	static string Slide(string path, float value) {
		string why;
		Slider slider = Usable<Slider>("slide", path, out why);
		if (slider != null) {
			slider.value = value;
		}
		return why;
	}

	// The control at path, or null and why a player couldn't use it. A press comes after the Starts that are due.
	static T Usable<T>(string cmd, string path, out string why) where T : Selectable {
		EngineHost.RunStarts();
		GameObject go = EngineHost.FindPath(path);
		T control = go == null ? null : go.GetComponent<T>();
		why = control == null ? "no " + typeof(T).Name.ToLower() + " there" : Inactive(go) ?? (control.interactable ? null : "it is not interactable");
		if (why == null) {
			why = "";
			return control;
		}
		why = cmd + " " + path + ": " + (control == null ? why : "refused, " + why);
		return null;
	}

	static string Show(string path) {
		GameObject go = EngineHost.FindPath(path);
		if (go == null) {
			return path + ": not found";
		}
		string why = Inactive(go);
		string s = path + ": " + (why == null ? "active" : "inactive (" + why + ")");
		Text text = go.GetComponent<Text>();
		if (text != null) {
			s += " text=\"" + (text.text ?? "").Replace("\n", "\\n") + "\"";
		}
		Button btn = go.GetComponent<Button>();
		if (btn != null) {
			s += " interactable=" + btn.interactable;
		}
		Slider slider = go.GetComponent<Slider>();
		if (slider != null) {
			s += " value=" + slider.value.ToString(CultureInfo.InvariantCulture);
		}
		Image image = go.GetComponent<Image>();
		if (image != null && (btn == null || image.sprite != null)) {
			s += " sprite=" + (image.sprite != null ? image.sprite.name : "none");
		}
		if (go.transform.localScale != Vector3.one) {
			Vector3 sc = go.transform.localScale;
			s += string.Format(CultureInfo.InvariantCulture, " scale=({0:0.##}, {1:0.##})", sc.x, sc.y);
		}
		if (text == null && btn == null && slider == null && image == null) {
			Vector3 pos = go.transform.position;
			s += string.Format(CultureInfo.InvariantCulture, " position=({0:0.##}, {1:0.##})", pos.x, pos.y);
		}
		return s;
	}
}
