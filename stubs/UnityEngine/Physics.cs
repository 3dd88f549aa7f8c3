// Stand-in for the game engine: plain 2D physics (gravity, velocity, begin-overlap events, raycasts) and layers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component {
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
			velocity += force / (mass > 0 ? mass : 1f) * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}
		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) {
			angularVelocity += torque / (mass > 0 ? mass : 1f) * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) * Mathf.Rad2Deg;
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		internal Rigidbody2D Body { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }
		internal Vector2 Center { get { var s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); } }
		/// <summary>Half extents of the axis-aligned box this collider covers.</summary>
		internal virtual Vector2 Half { get { return Vector2.zero; } }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size { get; set; } = new Vector2(1, 1);
		/// <summary>
		/// The box stays aligned to the world axes and ignores the object's rotation, whereas Unity
		/// turns the box with its transform. The base Half is zero, so any other collider is a
		/// single point here.
		/// </summary>
		internal override Vector2 Half { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) * 0.5f; } }
	}

	public class Collision2D {
		public GameObject gameObject { get; internal set; }
		public Collider2D collider { get; internal set; }
	}

	public struct RaycastHit2D {
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider2D collider { get; internal set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider is not null; }
	}

	public static class Physics2D {
		public static Vector2 gravity { get; } = new Vector2(0f, -9.81f);
		static bool[,] ignored = new bool[32, 32];
		internal static HashSet<long> overlaps = new HashSet<long>();

		internal static void Reset() {
			ignored = new bool[32, 32];
			overlaps.Clear();
		}
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			ignored[layer1 & 31, layer2 & 31] = ignored[layer2 & 31, layer1 & 31] = ignore;
		}

		/// <summary>One fixed step: gravity, move by velocity, then begin-overlap events.</summary>
		internal static void Step(float dt) {
			foreach (var rb in World.bodies.ToArray()) {
				if (!rb.Alive || !rb.gameObject.Live) continue;
				if (!rb.isKinematic) rb.velocity += gravity * rb.gravityScale * dt;
				rb.transform.position += (Vector3)(rb.velocity * dt);
				if (rb.angularVelocity != 0) rb.transform.rotation = rb.transform.rotation * Quaternion.Euler(0, 0, rb.angularVelocity * dt);
			}
			var cols = new List<Collider2D>();
			var bodyOf = new List<Rigidbody2D>();
			foreach (var c in World.colliders)
				if (c.Alive && c.enabled && c.gameObject.Live) { cols.Add(c); bodyOf.Add(c.Body); }
			var centers = new Vector2[cols.Count];
			var halves = new Vector2[cols.Count];
			for (int i = 0; i < cols.Count; i++) { centers[i] = cols[i].Center; halves[i] = cols[i].Half; }
			var now = new HashSet<long>();
			var begins = new List<(int, int)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					var bi = bodyOf[i]; var bj = bodyOf[j];
					if (bi is null && bj is null || ReferenceEquals(bi, bj)) continue;
					if (ignored[cols[i].gameObject.layer & 31, cols[j].gameObject.layer & 31]) continue;
					if (Math.Abs(centers[i].x - centers[j].x) > halves[i].x + halves[j].x || Math.Abs(centers[i].y - centers[j].y) > halves[i].y + halves[j].y) continue;
					int a = cols[i].id, b = cols[j].id;
					long key = ((long)Math.Min(a, b) << 32) | (uint)Math.Max(a, b);
					now.Add(key);
					if (!overlaps.Contains(key)) begins.Add((i, j));
				}
			overlaps = now;
			foreach (var (i, j) in begins) {
				bool trigger = cols[i].isTrigger || cols[j].isTrigger;
				Send(cols[i], bodyOf[i], cols[j], trigger);
				Send(cols[j], bodyOf[j], cols[i], trigger);
			}
		}
		static void Send(Collider2D self, Rigidbody2D body, Collider2D other, bool trigger) {
			object arg = trigger ? (object)other : new Collision2D { gameObject = other.gameObject, collider = other };
			string hook = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
			var targets = new List<GameObject> { self.gameObject };
			if (body is not null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
			foreach (var g in targets)
				foreach (var c in g.comps.ToArray())
					if (c is MonoBehaviour mb && mb.Alive && g.Live) World.Hook(mb, hook, arg);
		}

		/// <summary>The nearest collider on the masked layers along the ray; a miss gives default (point 0,0, collider null).</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			var best = default(RaycastHit2D);
			float bestT = float.PositiveInfinity;
			Vector2 d = direction.normalized;
			foreach (var c in World.colliders) {
				if (!c.Alive || !c.enabled || !c.gameObject.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = Enter(c, origin, d);
				if (t < 0 || t > distance || t >= bestT) continue;
				bestT = t;
				best = new RaycastHit2D { point = origin + d * t, distance = t, collider = c };
			}
			return best;
		}
		static float Enter(Collider2D c, Vector2 o, Vector2 d) {
			Vector2 ctr = c.Center;
			Vector2 h = c.Half;
			float tmin = 0, tmax = float.PositiveInfinity;
			for (int k = 0; k < 2; k++) {
				float oo = k == 0 ? o.x : o.y, dd = k == 0 ? d.x : d.y, lo = (k == 0 ? ctr.x - h.x : ctr.y - h.y), hi = (k == 0 ? ctr.x + h.x : ctr.y + h.y);
				if (Math.Abs(dd) < 1e-9f) { if (oo < lo || oo > hi) return -1; continue; }
				float t1 = (lo - oo) / dd, t2 = (hi - oo) / dd;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return -1;
			}
			return tmin;
		}
	}

	public static class LayerMask {

		static Dictionary<int, string> names;
		static Dictionary<int, string> Names {
			get {
				if (names != null) return names;
				names = new Dictionary<int, string> { { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" } };
				// Besides the built-in layers, names are read from a Layers.txt file next to the
				// program, one "number name" per line, whereas Unity takes layer names from the
				// project's settings.
				string file = Path.Combine(AppContext.BaseDirectory, "Layers.txt");
				if (File.Exists(file))
					foreach (var line in File.ReadAllLines(file)) {
						var l = line.Trim();
						int sp = l.IndexOf(' ');
						if (sp > 0 && int.TryParse(l.Substring(0, sp), out int n)) names[n] = l.Substring(sp + 1).Trim();
					}
				return names;
			}
		}
		public static int NameToLayer(string layerName) {
			foreach (var kv in Names) if (kv.Value == layerName) return kv.Key;
			return -1;
		}
		public static string LayerToName(int layer) { return Names.TryGetValue(layer, out var n) ? n : ""; }
	}
}
