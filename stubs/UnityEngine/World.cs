// Stand-in for the game engine: the world's bookkeeping (objects, lifecycle by reflection, Invoke, coroutines,
// Destroy, Instantiate's deep clone, Find) used by the frame loop in EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	internal static class World {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> unawoken = new List<MonoBehaviour>();
		internal static List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		internal static List<Collider2D> colliders = new List<Collider2D>();
		internal static List<Animator> animators = new List<Animator>();
		internal static int hold;

		class Invocation { public MonoBehaviour target; public string method; public double due; public float rate; public bool dead; }
		class Timed { public Object obj; public double due; }
		internal class AnimEvent { public Animator animator; public string method; public double due; }
		static List<Invocation> invokes = new List<Invocation>();
		static List<Coroutine> routines = new List<Coroutine>();
		static List<Timed> destroys = new List<Timed>();
		internal static List<AnimEvent> animEvents = new List<AnimEvent>();

		internal static void Clear() {
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); unawoken.Clear(); bodies.Clear(); colliders.Clear(); animators.Clear();
			invokes.Clear(); routines.Clear(); destroys.Clear(); animEvents.Clear();
			hold = 0;
		}

		// ---- reflection ----
		static Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>An instance method of that name and parameter count, at any access level, on the type or its bases.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int argc) {
			if (methodCache.TryGetValue((type, name, argc), out var hit)) return hit;
			MethodInfo found = null;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(All)) {
					if (m.Name != name) continue;
					if (m.GetParameters().Length == argc) { found = m; break; }
				}
			methodCache[(type, name, argc)] = found;
			return found;
		}

		/// <summary>Calls a script method; an exception is logged with its stack and swallowed, as the engine does.</summary>
		internal static object Call(MethodInfo m, object target, params object[] args) {
			try { return m.Invoke(target, args != null && args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}
		static void Hook(MonoBehaviour b, string name) {
			var m = FindMethod(b.GetType(), name, 0);
			if (m != null) Call(m, b);
		}
		internal static void Hook(MonoBehaviour b, string name, object arg) {
			var m = FindMethod(b.GetType(), name, 1);
			if (m != null) Call(m, b, arg);
		}

		// ---- creation and Awake ----
		internal static void Added(Component c) {
			if (c is MonoBehaviour mb) { behaviours.Add(mb); unawoken.Add(mb); SweepAwake(); }
			else if (c is Rigidbody2D rb) bodies.Add(rb);
			else if (c is Collider2D col) colliders.Add(col);
			else if (c is Animator an) animators.Add(an);
		}

		/// <summary>Runs Awake for every script not yet awoken whose object is active in the scene (unless held).</summary>
		internal static void SweepAwake() {
			if (hold > 0 || unawoken.Count == 0) return;
			foreach (var b in unawoken.ToArray()) {
				if (b.awoken || !b.Alive || !b.gameObject.Live) continue;
				b.awoken = true;
				Hook(b, "Awake");
			}
			unawoken.RemoveAll(b => b.awoken || b.destroyed || b.gameObject.destroyed);
		}

		internal static void Deactivated() {
			foreach (var c in routines) if (!c.done && !c.owner.gameObject.activeInHierarchy) c.done = true;
		}

		// ---- the frame's phases ----
		internal static void RunStarts() {
			foreach (var b in behaviours.ToArray()) {
				if (!b.awoken || b.started || !b.enabled || !b.Alive || !b.gameObject.Live) continue;
				b.started = true;
				var m = FindMethod(b.GetType(), "Start", 0);
				if (m != null && Call(m, b) is IEnumerator e) StartRoutine(b, e);
			}
		}
		internal static void RunAll(string hook) {
			foreach (var b in behaviours.ToArray())
				if (b.started && b.enabled && b.Alive && b.gameObject.Live) Hook(b, hook);
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate) {
			invokes.Add(new Invocation { target = b, method = method, due = EngineHost.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour b, string method) {
			foreach (var i in invokes) if (i.target == (object)b && i.method == method) i.dead = true;
		}
		internal static void RunInvokes() {
			double now = EngineHost.time + 1e-6;
			foreach (var i in invokes.ToArray()) {
				if (i.dead) continue;
				if (!i.target.Alive) { i.dead = true; continue; }
				if (i.due > now) continue;
				if (i.rate > 0) { while (i.due <= now) i.due += i.rate; } else i.dead = true;
				var m = FindMethod(i.target.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(m, i.target);
			}
			invokes.RemoveAll(i => i.dead);
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator e) {
			if (!b.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = b };
			c.stack.Push(e);
			routines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c) {
			c.lastFrame = EngineHost.frameCount;
			while (true) {
				if (c.stack.Count == 0) { c.done = true; return; }
				var e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
				if (!more) { c.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
				c.wait = y;
				if (y is WaitForSeconds w) c.waitUntil = EngineHost.time + w.seconds;
				return;
			}
		}
		internal static void RunRoutines() {
			foreach (var c in routines.ToArray()) {
				if (c.done || c.lastFrame == EngineHost.frameCount) continue;
				if (!c.owner.Alive || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				bool ready = c.wait switch {
					WaitForSeconds _ => EngineHost.time + 1e-6 >= c.waitUntil,
					AsyncOperation a => a.isDone,
					Coroutine o => o.done,
					_ => true
				};
				if (ready) Step(c);
			}
			routines.RemoveAll(c => c.done);
		}

		// ---- animator events ----
		internal static void RunAnimatorEvents() {
			foreach (var a in animators)
				if (!a.entered && a.Alive && a.enabled && a.gameObject.Live) { a.entered = true; a.Fire(null); }
			double now = EngineHost.time + 1e-6;
			foreach (var ev in animEvents.ToArray()) {
				if (ev.due > now) continue;
				animEvents.Remove(ev);
				var a = ev.animator;
				if (a.Alive && a.enabled && a.gameObject.Live) a.gameObject.SendMessage(ev.method);
			}
		}

		// ---- Destroy ----
		internal static void ScheduleDestroy(Object o, float t) { destroys.Add(new Timed { obj = o, due = EngineHost.time + t }); }
		internal static void RunDestroys() {
			double now = EngineHost.time + 1e-6;
			var due = destroys.FindAll(d => d.due <= now);
			if (due.Count == 0) return;
			destroys.RemoveAll(d => d.due <= now);
			foreach (var d in due) DestroyNow(d.obj);
			Compact();
		}
		/// <summary>
		/// Only marks objects dead and unlinks them from their parent or owner: no OnDisable or
		/// OnDestroy runs here, while Unity calls them on the scripts it destroys.
		/// </summary>
		internal static void DestroyNow(Object o) {
			if (o.destroyed) return;
			if (o is GameObject g) {
				foreach (var ch in g.transform.children.ToArray()) DestroyNow(ch.gameObject);
				foreach (var c in g.comps) c.destroyed = true;
				g.destroyed = true;
				var p = g.transform.parentT;
				if (p is not null) p.children.Remove(g.transform);
			} else if (o is Transform) {
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			} else if (o is Component c) {
				c.destroyed = true;
				c.gameObject.comps.Remove(c);
			} else o.destroyed = true;
		}
		internal static void Compact() {
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => !b.Alive);
			bodies.RemoveAll(b => !b.Alive);
			colliders.RemoveAll(b => !b.Alive);
			animators.RemoveAll(b => !b.Alive);
			animEvents.RemoveAll(e => !e.animator.Alive);
		}

		/// <summary>Scene change: every object not kept by DontDestroyOnLoad (prefabs stay) goes at once.</summary>
		internal static void UnloadScene() {
			foreach (var g in objects.ToArray())
				if (!g.destroyed && g.transform.parentT is null && !g.keep && !g.isPrefabRoot) DestroyNow(g);
			Compact();
		}

		// ---- Find ----
		internal static GameObject Find(string path) {
			var parts = path.TrimStart('/').Split('/');
			string last = parts[parts.Length - 1];
			foreach (var g in objects) {
				if (g.name != last || !g.Live) continue;
				Transform t = g.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--) {
					t = t.parentT;
					ok = t is not null && t.gameObject.name == parts[i];
				}
				if (ok && (!path.StartsWith("/") || t.parentT is null)) return g;
			}
			return null;
		}
		internal static List<GameObject> FindWithTag(string tag) {
			var r = new List<GameObject>();
			foreach (var g in objects) if (g.tag == tag && g.Live) r.Add(g);
			return r;
		}
		internal static Object FindOfType(Type type) {
			foreach (var g in objects)
				if (g.Live) foreach (var c in g.comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		// ---- Instantiate ----
		static readonly Assembly engine = typeof(World).Assembly;
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot) {
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src is null) {
				if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
				// An Object that is neither a GameObject nor a component is copied shallowly with
				// MemberwiseClone, so its reference fields stay shared with the original; Unity
				// copies its serialized data instead.
				var copy = (Object)memberwise.Invoke(original, null);
				copy.id = Object.NextId();
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			hold++;
			GameObject clone;
			try {
				clone = CloneTree(src, map);
				foreach (var kv in map)
					if (kv.Key is Component oc && !(kv.Key is Transform)) CopyFields(oc, (Component)kv.Value, map);
				clone.name = src.name + "(Clone)";
				clone.transform.position = place ? pos : src.transform.position;
				clone.transform.rotation = place ? rot : src.transform.rotation;
			} finally { hold--; }
			SweepAwake();
			return original is GameObject ? clone : map[original];
		}
		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map) {
			var g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			g.tag = src.tag; g.layer = src.layer; g.active = src.active;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (var c in src.comps) {
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = g;
				g.comps.Add(nc);
				map[c] = nc;
			}
			foreach (var c in g.comps) if (!(c is Transform)) Added(c);
			foreach (var ch in src.transform.children) {
				if (ch.destroyed) continue;
				var cg = CloneTree(ch.gameObject, map);
				cg.transform.parentT = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		/// <summary>Copies the fields the engine serializes: all of the engine's own component state; of scripts,
		/// the public and [SerializeField] instance fields, inherited ones included.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(All))
					if (Serialized(f)) f.SetValue(to, Copy(f.GetValue(from), map));
		}
		static bool Serialized(FieldInfo f) {
			if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) return false;
			if (f.DeclaringType.Assembly == engine) return true;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);
		}
		static bool SerializableType(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Nested containers such as int[][] or List<List<int>> pass this check and get copied;
			// Unity does not serialize them, so a Unity clone keeps what its own field
			// initializers give.
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
			return t.Assembly == engine || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType;
		}
		static object Copy(object v, Dictionary<Object, Object> map) {
			switch (v) {
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Delegate _: return v;
				case Array a: {
					var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
					return r;
				}
				case IList l when v.GetType().IsGenericType: {
					var r = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) r.Add(Copy(x, map));
					return r;
				}
			}
			Type t = v.GetType();
			// Engine types such as UnityEvent are deep-copied field by field here, down to their
			// listener list, so listeners added with AddListener carry over to the clone; Unity
			// serializes only persistent listeners, so its clones start without the runtime ones.
			bool own = t.Assembly == engine || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && t.Assembly != typeof(object).Assembly;
			if (t.IsValueType || !own) return v;
			var c = memberwise.Invoke(v, null);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (var f in bt.GetFields(All))
					if (!f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(c, Copy(f.GetValue(v), map));
			return c;
		}
	}
}
