// Stand-in for the game engine: GameObject, Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal bool active = true, keep, isPrefabRoot;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; internal set; }

		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0) {
			foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}
		GameObject(string name, bool rect) {
			this.name = name;
			transform = rect ? new RectTransform() : new Transform();
			transform.gameObject = this;
			comps.Add(transform);
			World.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = transform; t is not null; t = t.parentT) if (!t.gameObject.active) return false;
				return true;
			}
		}
		/// <summary>Active, in the scene (not a prefab part) and not destroyed.</summary>
		internal bool Live {
			get {
				if (destroyed) return false;
				Transform t = transform;
				for (; ; t = t.parentT) {
					if (!t.gameObject.active) return false;
					if (t.parentT is null) return !t.gameObject.isPrefabRoot;
				}
			}
		}

		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			if (value) World.SweepAwake();
			else World.Deactivated();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			if (type == typeof(RectTransform) && !(transform is RectTransform)) {
				var rt = new RectTransform();
				rt.CopyFrom(transform);
				rt.gameObject = this;
				comps[comps.IndexOf(transform)] = rt;
				transform.destroyed = true;
				transform = rt;
				return rt;
			}
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			World.Added(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		internal T GetComponentInParent<T>() {
			for (Transform t = transform; t is not null; t = t.parentT) {
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>Calls the method of that name (any access level) on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName) {
			bool found = false;
			foreach (var c in comps.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				var m = World.FindMethod(c.GetType(), methodName, 0);
				if (m != null) { found = true; World.Call(m, c); }
			}
			if (!found)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public static GameObject Find(string name) { return World.Find(name); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return World.FindWithTag(tag).ToArray(); }
	}

	public class Transform : Component, IEnumerable {
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 lpos;
		Quaternion lrot = Quaternion.identity;
		Vector3 lscale = Vector3.one;

		internal void CopyFrom(Transform o) {
			lpos = o.lpos; lrot = o.lrot; lscale = o.lscale;
			parentT = o.parentT; children = o.children;
			foreach (var c in children) c.parentT = this;
			if (parentT is not null) parentT.children[parentT.children.IndexOf(o)] = this;
		}

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Vector3 position {
			// World position here is the parent's world position plus the local position; the
			// parent's rotation and scale are not applied, whereas in Unity the local position is
			// rotated and scaled by the parent before it is added. For example, a child at local
			// (1,0,0) under a parent at (5,0,0) that is turned 90 degrees about z sits at (6,0,0)
			// in this stub, but at (5,1,0) in Unity.
			get { return parentT is null ? lpos : parentT.position + lpos; }
			set { lpos = parentT is null ? value : value - parentT.position; }
		}
		public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
		public Quaternion rotation {
			get { return parentT is null ? lrot : parentT.rotation * lrot; }
			set { lrot = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }
		internal Vector3 lossyScale {
			get {
				Vector3 s = lscale;
				for (Transform t = parentT; t is not null; t = t.parentT) s = new Vector3(s.x * t.lscale.x, s.y * t.lscale.y, s.z * t.lscale.z);
				return s;
			}
		}

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent {
			get { return parentT; }
			set {
				Vector3 wp = position;
				Quaternion wr = rotation;
				if (parentT is not null) parentT.children.Remove(this);
				parentT = value;
				if (value is not null) value.children.Add(this);
				position = wp;
				rotation = wr;
				World.SweepAwake();
			}
		}
		public Transform root { get { Transform t = this; while (t.parentT is not null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }

		/// <summary>A direct child by name ("a/b" walks down), inactive ones too; null if none.</summary>
		public Transform FindChild(string name) {
			Transform t = this;
			foreach (var part in name.Split('/')) {
				Transform next = null;
				foreach (var c in t.children) if (!c.destroyed && c.gameObject.name == part) { next = c; break; }
				if (next is null) return null;
				t = next;
			}
			return t;
		}


		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public sealed class RectTransform : Transform { }
}
