// Placeholder prefabs: blank art, with the tags, layers, colliders and bodies that the scripts expect of them;
// and the road patterns, whose seeds the prefab lists turn into roads, coins, items and obstacles.
using System;
using UnityEngine;
using static Scenes;

internal static class Prefabs {
	public static GameObject[] RiderCats, FlyCats, Coins, Roads, Bridges, Holes, Stars, NormalPatterns, BonusPatterns, TutorialPatterns;
	public static GameObject DemoRoad, Barrel, BarricadeA, BarricadeB, WoodBox, Oil, FloorBtn, Concrete, Pole, MenSign,
		EnergyBall, JetBall, HumanBall, Magnet, JumpingCat, BatS, Bat, Missile, Explosion, BatExplosion, BatSExplosion,
		EffJump1, EffJump2, MiniCoinM, MiniCoinS, BgSet;

	/// <summary>The road's top in a pattern: patterns start at y -2, so the road's top is at y 1.7 and the
	/// cart runs at y 2 (its pivot sits 0.3 above the ground).</summary>
	const float T = 3.7f;

	//---------------------------------------------------------------
	// helpers
	//---------------------------------------------------------------
	static GameObject Pre(string name, params Type[] comps) {
		GameObject go = EngineHost.Prefab(name);
		foreach (Type t in comps) {
			go.AddComponent(t);
		}
		return go;
	}

	/// <summary>A prefab (parent null) or a prefab's part: a blank sprite, a body that moves only as told
	/// (kinematic) and a box whose bottom edge is at the pivot (centred on it when centre).</summary>
	static GameObject Thing(Transform parent, string name, string tag, string layer, float w, float h, bool trigger, bool centre, params Type[] comps) {
		GameObject go = parent == null ? EngineHost.Prefab(name) : Obj(name, parent);
		go.AddComponent<SpriteRenderer>().sprite = Spr(name);
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.offset = new Vector2(0f, centre ? 0f : h / 2f);
		box.isTrigger = trigger;
		go.tag = tag ?? "Untagged";
		go.layer = layer == null ? 0 : LayerMask.NameToLayer(layer);
		foreach (Type t in comps) {
			go.AddComponent(t);
		}
		return go;
	}

	/// <summary>A piece of ground w long, its pivot at the left end of its top.</summary>
	static GameObject Piece(Transform parent, string name, string tag, string layer, float w) {
		GameObject go = Thing(parent, name, tag, layer, w, 1f, false, false);
		go.Get<BoxCollider2D>().offset = new Vector2(w / 2f, -0.5f);
		return go;
	}

	static GameObject Obstacle(string name, string tag, float w, float h, params Type[] comps) {
		return Thing(null, name, tag, "Obstruction", w, h, true, false, comps);
	}

	static GameObject ItemThing(string name, params Type[] comps) {
		return Thing(null, name, name, "Item", 0.8f, 0.8f, true, true, comps);
	}

	static GameObject Effect(string name) {
		return Pre(name, typeof(SpriteRenderer), typeof(Animator));
	}

	//---------------------------------------------------------------
	// road patterns: 40 long, from StartMarker (0, 0) to EndMarker (40, 0)
	//---------------------------------------------------------------
	static GameObject Pattern(string name, Action<Transform> fill) {
		GameObject p = EngineHost.Prefab(name);
		foreach (string m in new string[] { "StartMarker", "EndMarker" }) {
			GameObject marker = Obj(m, p.transform, typeof(Rigidbody2D)).At(m == "StartMarker" ? 0f : 40f, 0f);
			marker.tag = "Marker";
			marker.Get<Rigidbody2D>().isKinematic = true;
		}
		fill(p.transform);
		p.AddComponent<RoadPattern>();
		return p;
	}

	static void Ground(Transform p, float x0, float x1) {
		Piece(p, "Road", "Road", "Ground", x1 - x0).At(x0, T);
	}

	static T Seed<T>(Transform p, float x, float y) where T : Component {
		GameObject go = Obj(typeof(T).Name, p, typeof(SpriteRenderer), typeof(Rigidbody2D)).At(x, y);
		go.Get<Rigidbody2D>().isKinematic = true;
		return go.AddComponent<T>();
	}

	static void CoinRow(Transform p, int coinId, float x0, float x1, float y) {
		for (float x = x0; x <= x1; x += 2f) {
			Seed<CoinSeed>(p, x, y).coinId = coinId;
		}
	}

	static void Obst(Transform p, int obstId, float x, float percent = 100f) {
		ObstSeed s = Seed<ObstSeed>(p, x, T);
		s.obstId = obstId;
		s.percent = percent;
	}

	static void Items(Transform p, float x, bool always, params GameObject[] items) {
		ItemSupplyer s = Seed<ItemSupplyer>(p, x, T + 1f);
		s.itemPrefabs = items;
		s.percent = 100f;
		s.ignoreItemDistance = always;
	}

	static void RoadAt(Transform p, int roadId, float x) {
		Seed<RoadSeed>(p, x, T).roadId = roadId;
	}

	static void Bridge(Transform p, float x) {
		Seed<BridgeSeed>(p, x, T).bridgeId = 0;
	}

	static void Hole(Transform p, int holeId, float x) {
		Seed<HoleSeed>(p, x, T).holeId = holeId;
	}

	//---------------------------------------------------------------
	public static void Build() {
		// riders: the ten cats of the seats, as the animation clips call them
		RiderCats = new GameObject[10];
		FlyCats = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			string n = (i + 1).ToString("00");
			GameObject rc = RiderCats[i] = Pre("RiderCat" + n, typeof(SpriteRenderer), typeof(Animator), typeof(RiderCat));
			rc.tag = "RiderCat";
			RiderCat r = rc.Get<RiderCat>();
			r.normalImages = Sprs("ridercat" + n + "_", 2);
			r.mutekiImage = Spr("ridercat" + n + "_muteki");
			r.aseriImage = Spr("ridercat" + n + "_aseri");
			Animator a = rc.Get<Animator>();
			a.AddEvent("RideOnTrigger", 0.1f, "StartRide");
			a.AddEvent("IsMuteki", 0f, "SetMutekiSprite");
			a.AddEvent("IsAseri", 0f, "SetAseriSprite");
			FlyCats[i] = Thing(null, "FlyCat" + n, "Men", "Men", 0.8f, 0.8f, false, true, typeof(Man));
			FlyCats[i].Get<Rigidbody2D>().isKinematic = false;
		}
		JumpingCat = Pre("JumpingCat", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(global::JumpingCat));
		JumpingCat.Get<global::JumpingCat>().catImages = Sprs("jumpcat", 10);

		// items and coins (Item layer, picked up by CartAtari)
		Coins = new GameObject[] { ItemThing("Coin", typeof(Coin)), ItemThing("Dot", typeof(Coin)) };
		EnergyBall = ItemThing("EnergyBall", typeof(Item));
		JetBall = ItemThing("JetBall", typeof(Item));
		HumanBall = ItemThing("HumanBall", typeof(Grab));
		Obj("sprite", HumanBall.transform, typeof(SpriteRenderer));
		Magnet = ItemThing("Magnet", typeof(Item));

		// obstacles, their pivot at their foot
		Barrel = Obstacle("Barrel", "Barrel", 1f, 1f, typeof(Obstruction));
		BarricadeA = Obstacle("BarricadeA", "Barricade", 0.6f, 1.2f, typeof(Animator), typeof(Obstruction));
		BarricadeB = Obstacle("BarricadeB", "Barricade", 0.6f, 1.6f, typeof(Animator), typeof(Obstruction));
		WoodBox = Obstacle("WoodBox", "WoodBox", 1f, 1f, typeof(Animator), typeof(Obstruction));
		Oil = Obstacle("Oil", "Oil", 1.5f, 0.6f, typeof(Obstruction));
		Concrete = Obstacle("Concrete", "Concrete", 1.5f, 1.2f, typeof(Obstruction));
		Pole = Obstacle("Pole", "Pole", 0.4f, 2f, typeof(Obstruction));
		FloorBtn = Thing(null, "FloorBtn", "FloorBtn", "FloorBtn", 1.5f, 0.6f, true, false, typeof(Animator), typeof(global::FloorBtn));
		MenSign = Thing(null, "MenSign", "MenSign", null, 0.5f, 2f, true, false, typeof(Obstruction));

		// what GameEventManager shoots (it sets their tag, layer and flight)
		BatS = Thing(null, "BatS", "BatS", "Missile", 0.8f, 0.6f, true, true);
		Bat = Thing(null, "Bat", "Bat", "Missile", 1.4f, 1f, true, true);
		Missile = Thing(null, "Missile", "Missile", "Missile", 1.2f, 0.4f, true, true, typeof(global::Missile));

		// effects
		Explosion = Effect("Explosion");
		BatExplosion = Effect("BatExplosion");
		BatSExplosion = Effect("BatSExplosion");
		EffJump1 = Effect("EffJump1");
		EffJump2 = Effect("EffJump2");
		MiniCoinM = Thing(null, "MiniCoinM", "MiniCoin", null, 0.3f, 0.3f, true, true, typeof(MiniCoin));
		MiniCoinS = Thing(null, "MiniCoinS", "MiniCoin", null, 0.3f, 0.3f, true, true, typeof(MiniCoin));

		// the pieces that the road seeds become
		Roads = new GameObject[] { Piece(null, "Road10", "Road", "Ground", 10f), Piece(null, "Road20", "Road", "Ground", 20f) };
		Bridges = new GameObject[] { Piece(null, "Bridge10", "Road", "Ground", 10f) };
		// a hole: no ground, only the helper ground that a cart in muteki drives on
		Holes = new GameObject[] { Piece(null, "Hole16", "GroundHelper", "GroundHelper", 16f), Piece(null, "Hole20", "GroundHelper", "GroundHelper", 20f) };

		DemoRoad = Pattern("DemoRoad", p => Ground(p, 0f, 40f));

		// the tutorial: 400 long, past its last stop at 325 m (the cart starts 10 into the first pattern).
		// Jumps are the tutorial's own (at 24 m and 35 m); the hole from 50 m to 90 m needs both.
		TutorialPatterns = new GameObject[] {
			Pattern("Tuto00", p => Ground(p, 0f, 40f)),
			Pattern("Tuto01", p => { Ground(p, 0f, 20f); Hole(p, 1, 20f); }),
			Pattern("Tuto02", p => { Hole(p, 1, 0f); Ground(p, 20f, 40f); CoinRow(p, 0, 32f, 38f, T + 1f); }),
			Pattern("Tuto03", p => { Ground(p, 0f, 40f); CoinRow(p, 0, 2f, 10f, T + 1f); CoinRow(p, 1, 14f, 30f, T + 1f); }),
			Pattern("Tuto04", p => { Ground(p, 0f, 40f); Items(p, 35f, true, HumanBall); }),
			Pattern("Tuto05", p => Ground(p, 0f, 40f)),
			Pattern("Tuto06", p => { Ground(p, 0f, 15f); Bridge(p, 15f); Ground(p, 25f, 40f); }),
			Pattern("Tuto07", p => { Ground(p, 0f, 40f); Obst(p, 8, 30f); }),
			Pattern("Tuto08", p => Ground(p, 0f, 40f)),
			Pattern("Tuto09", p => Ground(p, 0f, 40f)),
		};
		BonusPatterns = new GameObject[] {
			Pattern("Start", p => { Ground(p, 0f, 40f); CoinRow(p, 0, 10f, 30f, T + 1f); }),
			Pattern("Bonus", p => { for (int i = 0; i < 4; i++) RoadAt(p, 0, i * 10f); CoinRow(p, 0, 4f, 36f, T + 1f); }),
		};
		// ScrollManager never picks the last one
		NormalPatterns = new GameObject[] {
			Pattern("Coins", p => { RoadAt(p, 1, 0f); RoadAt(p, 1, 20f); CoinRow(p, 0, 10f, 20f, T + 1f); CoinRow(p, 1, 26f, 34f, T + 1f); }),
			Pattern("Hole", p => { Ground(p, 0f, 12f); Hole(p, 0, 12f); Ground(p, 28f, 40f); CoinRow(p, 1, 14f, 26f, T + 6f); }),
			Pattern("Boxes", p => { Ground(p, 0f, 40f); Obst(p, 3, 14f); Seed<BarrelSeed>(p, 30f, T).percent = 60f; CoinRow(p, 0, 12f, 16f, T + 5f); }),
			Pattern("Barricades", p => {
				Ground(p, 0f, 40f);
				ObstSeedNeko s = Seed<ObstSeedNeko>(p, 12f, T);
				s.obstId = 1;
				Obj("Sprite", s.transform, typeof(SpriteRenderer));
				Obst(p, 2, 26f);
				Obst(p, 8, 36f);
				CoinRow(p, 0, 2f, 8f, T + 1f);
			}),
			Pattern("Items", p => { Ground(p, 0f, 40f); Obst(p, 4, 8f); Items(p, 22f, false, EnergyBall, JetBall, HumanBall, Magnet); Obst(p, 5, 34f); }),
			Pattern("Bridge", p => { Ground(p, 0f, 15f); Bridge(p, 15f); Ground(p, 25f, 40f); Obst(p, 6, 8f); Obst(p, 7, 32f); CoinRow(p, 0, 16f, 24f, T + 1f); }),
			Pattern("Plain", p => { Ground(p, 0f, 40f); CoinRow(p, 1, 4f, 36f, T + 1f); }),
		};

		// backgrounds: a set of three BgScroll rows of panels with a sprite for each background level
		Stars = new GameObject[] { Pre("Star01", typeof(SpriteRenderer)), Pre("Star02", typeof(SpriteRenderer)) };
		BgSet = Pre("BgSet01");
		string[] rows = { "BgFar", "BgMid", "BgNear" };
		for (int i = 0; i < rows.Length; i++) {
			GameObject panel = Pre(rows[i] + "Panel", typeof(SpriteRenderer), typeof(BgPanel), typeof(SortingLayerSetter));
			panel.Get<BgPanel>().bgLvPanels = Sprs(rows[i].ToLower() + "_lv", 3);
			panel.Get<SpriteRenderer>().sprite = panel.Get<BgPanel>().bgLvPanels[0];
			BgScroll row = Obj(rows[i], BgSet.transform, typeof(BgScroll)).Get<BgScroll>();
			row.BgPrefab = new GameObject[] { panel, panel };
			row.ScrollRatio = 0.1f + 0.3f * i;
			row.OffsetY = 2f - i;
			row.OffsetZ = 20f * (2 - i);
		}
	}
}
