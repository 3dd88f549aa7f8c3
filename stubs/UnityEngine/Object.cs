// Stand-in for the game engine: Object with the engine's "fake null", Component, Behaviour, MonoBehaviour, coroutine types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int nextId;
		internal static int NextId() { return ++nextId; }
		[NonSerialized] internal int id = NextId();
		[NonSerialized] internal bool destroyed;
		string objName;

		public virtual string name { get { return objName; } set { objName = value; } }
		internal virtual bool Alive { get { return !destroyed; } }
		static bool IsNull(Object o) { return o is null || !o.Alive; }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj is not null) World.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g is not null) g.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original) { return World.Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return World.Clone(original, true, position, rotation); }
		public static Object FindObjectOfType(Type type) { return World.FindOfType(type); }
		public static T FindObjectOfType<T>() where T : Object { return (T)World.FindOfType(typeof(T)); }
	}

	public class Component : Object {
		[NonSerialized] GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		internal override bool Alive { get { return !destroyed && owner is not null && !owner.destroyed; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Rigidbody2D rigidbody2D { get { return owner.rigidbody2D; } }
		public AudioSource audio { get { return owner.audio; } }
		public Camera camera { get { return owner.camera; } }
		public Renderer renderer { get { return owner.renderer; } }
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain property in this stub: turning it on or off calls no OnEnable or OnDisable,
		/// unlike Unity.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;

		public void Invoke(string methodName, float time) { World.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { World.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { World.CancelInvoke(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return World.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) {
			var m = World.FindMethod(GetType(), methodName, 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = World.Call(m, this) as IEnumerator;
			return e == null ? null : World.StartRoutine(this, e);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double waitUntil;
		internal int lastFrame = -1;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction {
		internal string scene;
		internal int frames;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
