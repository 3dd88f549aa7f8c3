// Stand-in for the game engine: the UI components (UnityEngine.UI) and events (UnityEngine.Events), no drawing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent {
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		/// <summary>Calls every listener; an exception is logged and the next listener still runs.</summary>
		public void Invoke() {
			foreach (var c in calls.ToArray()) {
				try { c(); } catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	public class UnityEvent<T0> {
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0) {
			foreach (var c in calls.ToArray()) {
				try { c(arg0); } catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic {
		public string text { get; set; } = "";
	}

	public class Image : Graphic {
		public Sprite sprite { get; set; }
	}

	public class Selectable : MonoBehaviour {
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Slider : Selectable {
		public class SliderEvent : UnityEvent<float> { }
		float current;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		/// <summary>Clamped to [0, 1]; a change calls onValueChanged.</summary>
		public float value {
			get { return current; }
			set {
				// Always clamps to [0, 1]; Unity's Slider clamps to its minValue and maxValue,
				// which default to 0 and 1, and can round to whole numbers.
				float v = Mathf.Clamp01(value);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
