/*
 * Checks the cart's rules over whole frames of a booted game. Each test seeds and starts a run,
 * finds the cart, the scroll manager and the game manager, then drives taps, timers and collisions
 * with Do commands and direct calls. It then checks animator flags, scroll speeds, rider counts,
 * sprite names and logged sounds. The later tests stop the road with EndScroll and drop copies of
 * obstacle, event and item prefabs onto the cart's Atari child. The timings in the comments match
 * 30 frames a second: 15 frames use half of a one-second oil and 80 frames leave a third of a
 * second of a three-second jet.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CartRuleTests : GameWorld {
	Cart cart;
	ScrollManager sm;
	GameManager gm;

	/// <summary>
	/// A fixed seed makes each run repeatable; every rider past the first takes one AddRider call,
	/// so Run(21, 10) calls it nine times.
	/// </summary>
	void Run(int seed, int riders = 1) {
		Boot(seed);
		StartRun();
		cart = Find<Cart>();
		sm = Find<ScrollManager>();
		gm = Find<GameManager>();
		for (int i = 1; i < riders; i++) {
			gm.AddRider();
		}
	}

	/// <summary>Nothing on the road reaches the cart (no pickups or crashes to change its timers).</summary>
	void HitBoxOff() {
		cart.transform.FindChild("Atari").GetComponent<BoxCollider2D>().enabled = false;
	}

	/// <summary>
	/// Reads activeSelf, so a child switched on under an inactive parent still counts as active.
	/// </summary>
	bool Active(string child) {
		return cart.transform.FindChild(child).gameObject.activeSelf;
	}

	[Fact]
	public void ATapOnThePauseButtonDoesNotJumpAndAHeldTapJumpsOnce() {
		Run(11);
		Vector3 pause = Find<PauseButton>().transform.position;	// the GUI camera: a unit a pixel, from the centre
		// Adding half the screen size turns the centre-based GUI position into the screen position
		// the mouse takes.
		EngineHost.SetMouse(true, new Vector3(Screen.width / 2f + pause.x, Screen.height / 2f + pause.y, 0f));
		Do("frames 2");
		EngineHost.SetMouse(false, Vector3.zero);
		Do("frames 1");
		Assert.False(Logged("seJump"));
		// A press in the centre held for 20 frames must log exactly one jump sound: holding does
		// not repeat it.
		EngineHost.SetMouse(true, new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
		Do("frames 20");
		EngineHost.SetMouse(false, Vector3.zero);
		Do("frames 1");
		Assert.Equal(1, LogCount("seJump"));
	}

	[Fact]
	public void OilBlocksJumpsForASecondIsExtendedAndMutekiRefusesAndEndsIt() {
		Run(12);
		Animator anim = cart.GetComponent<Animator>();
		cart.SetOiled();
		// At 30 frames a second, these 15 frames use half of the first second, so the second
		// SetOiled leaves 1.5 s, that is 45 frames.
		Do("frames 15");
		cart.SetOiled();	// 0.5 s left + 1 s
		// The tap falls while the cart is oiled, and 36 frames stop short of the 45, so IsOiled
		// still holds and no jump sound is logged; the next 10 frames pass the 45.
		Do("tap", "frames 36");
		Assert.True(anim.GetBool("IsOiled"));
		Assert.False(Logged("seJump1"));
		Do("frames 10");
		Assert.False(anim.GetBool("IsOiled"));
		Do("tap");
		Assert.True(Logged("seJump1"));
		// With muteki on, SetOiled does nothing; oil set before SetMuteki is cleared when muteki
		// starts.
		cart.SetMuteki();
		cart.SetOiled();
		Assert.False(anim.GetBool("IsOiled"));
		cart.EndMuteki();
		cart.SetOiled();
		cart.SetMuteki();
		Assert.False(anim.GetBool("IsOiled"));
	}

	[Fact]
	public void FallingToMinus3KillsTheCartOnceAndEndsTheRun() {
		Run(13);
		Set(cart, "groundY", -10f);	// no ground under the cart
		cart.transform.position = new Vector3(cart.transform.position.x, -2.9f, 0f);
		Do("frames 1");
		Assert.True(cart.IsAlive());
		// The cart survives at -2.9 and dies at -3, which pins the deadly height between them.
		cart.transform.position = new Vector3(cart.transform.position.x, -3f, 0f);
		Do("frames 1");
		Assert.False(cart.IsAlive());
		// Thirty more frames check that the death is handled once: one falling voice, one Game
		// Over and a stopped road.
		Do("frames 30");
		Assert.Equal(1, LogCount("play voiceFalling"));
		Assert.Equal(1, LogCount("Game Over."));
		Assert.Equal(0f, sm.GetScrollSpeed());
	}

	[Fact]
	public void GroundAtHeightZeroHoldsTheCart() {
		Run(19);
		HitBoxOff();
		LowerTheGroundToZero();
		Do("frames 30");
		Assert.True(cart.IsAlive());
		Assert.Equal(0.3f, cart.transform.position.y, 3);
	}

	[Fact]
	public void MutekiLastsFiveSecondsSlowsNearItsEndAndIsExtended() {
		Run(14);
		HitBoxOff();
		cart.SetMuteki();
		Assert.True(cart.IsMuteki());
		Assert.Equal(-40f, sm.GetScrollSpeed());
		// Five seconds are 150 frames and the last 30 % starts after frame 105, so 100 frames keep
		// the speed at -40 and 110 frames slow it to -28; by frame 152 muteki has ended and the
		// speed is back to -15.
		Do("frames 100");
		Assert.Equal(-40f, sm.GetScrollSpeed());
		Do("frames 10");	// under 30 % left
		Assert.Equal(-28f, sm.GetScrollSpeed(), 3);
		Assert.True(cart.GetComponent<Animator>().GetBool("IsMutekiEnding"));
		Do("frames 42");
		Assert.False(cart.IsMuteki());
		Assert.Equal(-15f, sm.GetScrollSpeed());
		cart.SetMuteki();
		Do("frames 30");
		cart.SetMuteki();	// 4 s left + 5 s
		// 4 s plus 5 s make 270 frames: muteki still holds after 240 frames and is gone by 280.
		Do("frames 240");
		Assert.True(cart.IsMuteki());
		Do("frames 40");
		Assert.False(cart.IsMuteki());
	}

	[Fact]
	public void JetAndMagnetRunOutAndAreExtended() {
		Run(15);
		HitBoxOff();
		cart.SetJet();
		Assert.Equal(-55f, sm.GetScrollSpeed());
		Assert.True(Active("JetEngine"));
		Do("frames 80");
		cart.SetJet();	// 1/3 s left + 3 s
		// That leaves 100 frames, so the jet still holds after 95 and ends by 105, switching the
		// JetEngine child off.
		Do("frames 95");
		Assert.True(cart.IsJet());
		Do("frames 10");
		Assert.False(cart.IsJet());
		Assert.False(Active("JetEngine"));
		cart.SetMagnet();
		Assert.True(Active("EffMagnet"));
		Do("frames 140");
		cart.SetMagnet();	// 1/3 s left + 5 s
		// 10 frames left plus 150 make 160, so the magnet holds after 155 and ends by 165.
		Do("frames 155");
		Assert.True(cart.IsMagnet());
		Do("frames 10");
		Assert.False(cart.IsMagnet());
		Assert.False(Active("EffMagnet"));
	}

	[Fact]
	public void JetEndsMutekiAndMagnetAndMutekiOrMagnetEndsJet() {
		Run(16);
		// Setting one state switches off the others as the asserts list, and the speed follows the
		// state left on: -55 with jet, -40 with muteki, -15 with neither.
		cart.SetMuteki();
		cart.SetMagnet();
		Assert.True(cart.IsMuteki() && cart.IsMagnet());
		cart.SetJet();
		Assert.True(cart.IsJet());
		Assert.False(cart.IsMuteki() || cart.IsMagnet());
		Assert.Equal(-55f, sm.GetScrollSpeed());
		cart.SetMuteki();
		Assert.False(cart.IsJet());
		Assert.Equal(-40f, sm.GetScrollSpeed());
		cart.SetJet();
		cart.SetMagnet();
		Assert.False(cart.IsJet());
		Assert.True(cart.IsMagnet());
		Assert.Equal(-15f, sm.GetScrollSpeed());
	}

	[Fact]
	public void DamageShowsTheWornCartAt10AndTheBrokenCartAt20() {
		Run(17);
		SpriteRenderer trokko = cart.transform.FindChild("Trokko").GetComponent<SpriteRenderer>();
		string[] seen = new string[4];
		int[] hits = { 9, 1, 9, 1 };
		// Damage adds up: 9 keeps trokko01, 10 shows trokko02, 19 keeps it, and 20 shows trokko03.
		for (int i = 0; i < 4; i++) {
			cart.CartDamage(hits[i]);
			seen[i] = trokko.sprite.name;
		}
		Assert.Equal(new[] { "trokko01", "trokko02", "trokko02", "trokko03" }, seen);
		cart.ResetCart(false);
		Assert.Equal("trokko01", trokko.sprite.name);
	}

	//---------------------------------------------------------------
	// what the cart's hit box does with each tag (CartAtari)
	//---------------------------------------------------------------
	ObstPrefabList obst;

	/// <summary>A run whose road stands still, so that only what a test places reaches the cart.</summary>
	void StillRun(int seed, int riders) {
		Run(seed, riders);
		sm.EndScroll();
		obst = Find<ObstPrefabList>();
	}

	GameObject Item(string name) {
		// Takes the item prefab of that name from the first ItemSupplyer found among the pattern
		// prefabs' children. First throws if that supplier has no such item, and null comes back
		// only when no pattern has a supplier.
		foreach (GameObject p in sm.patternPrefabs) {
			foreach (Transform seed in p.transform) {
				ItemSupplyer s = seed.GetComponent<ItemSupplyer>();
				if (s != null) {
					return s.itemPrefabs.First(i => i.name == name);
				}
			}
		}
		return null;
	}

	/// <summary>Places a copy of the prefab on the cart's hit box and runs a frame.</summary>
	GameObject Hit(GameObject prefab) {
		Vector3 at = cart.transform.FindChild("Atari").position;
		GameObject go = (GameObject)Object.Instantiate(prefab, at, Quaternion.identity);
		// The copy is returned even when the frame destroys it, and the tests compare it with null
		// to see that.
		Do("frames 1");
		return go;
	}

	string Trokko() {
		return cart.transform.FindChild("Trokko").GetComponent<SpriteRenderer>().sprite.name;
	}

	[Fact]
	public void CrashesTakeRidersAndAddTheirCountAsDamageAndAMissileTakesAllButOne() {
		StillRun(21, riders: 10);
		GameEventManager ev = Find<GameEventManager>();
		Assert.True(Hit(obst.woodBoxPrefab) == null);	// broken at once
		// The wood box, barricade and pole take one rider each (10 to 7), a bat takes two and a
		// small bat one. The damage, 6 in all, stays under the 10 that shows the worn sprite.
		GameObject barricade = Hit(obst.barricadeAPrefab);
		Assert.True(barricade.GetComponent<Animator>().IsTriggerSet("BrokenTrigger"));
		Hit(obst.polePrefab);
		Assert.Equal(7, gm.GetRiderNum());
		Assert.True(Hit(ev.batPrefab) == null);
		Assert.Equal(5, gm.GetRiderNum());
		Hit(ev.batSPrefab);
		Assert.Equal(4, gm.GetRiderNum());
		Assert.Equal("trokko01", Trokko());	// 1 + 1 + 1 + 2 + 1
		// The missile leaves one of the four riders; a concrete block then kills that last rider's
		// cart.
		Hit(ev.missilePrefab);
		Assert.Equal(1, gm.GetRiderNum());
		Assert.Equal("trokko02", Trokko());	// + 10
		Assert.True(cart.IsAlive());
		Hit(obst.concretePrefab);
		Assert.False(cart.IsAlive());
		Do("frames 2");
		Assert.True(Logged("play voiceCrushDeath"));
	}

	[Fact]
	public void MutekiShieldsFromCrashesAndRefusesJetBallsButTakesCoins() {
		StillRun(23, riders: 3);
		cart.SetMuteki();
		// EndScroll again, since SetMuteki sets the road to its muteki speed.
		sm.EndScroll();
		int coins = gm.GetCoinNum();
		Hit(obst.concretePrefab);
		Hit(Find<GameEventManager>().batPrefab);
		GameObject barrel = Hit(obst.barrelPrefab);
		Assert.Equal(3, gm.GetRiderNum());
		Assert.Equal("trokko01", Trokko());
		// The barrel's sprite is hidden at once, and the object itself goes 90 frames later.
		Assert.False(barrel.GetComponent<SpriteRenderer>().enabled);
		GameObject jet = Hit(Item("JetBall"));
		Assert.True(jet != null);
		Assert.False(cart.IsJet());
		// Coin prefab 1 adds two coins and leaves a MiniCoinS copy in the scene.
		Hit(Find<CoinPrefabList>().prefabList[1]);
		Assert.Equal(coins + 2, gm.GetCoinNum());	// a dot
		Assert.True(GameObject.Find("MiniCoinS(Clone)") != null);
		Do("frames 90");
		Assert.True(barrel == null);	// 3 s after the blast
	}

	[Fact]
	public void OilAndFloorButtonsActOnlyOnACartThatIsNotRisingAndNotInMuteki() {
		StillRun(24, riders: 3);
		Animator anim = cart.GetComponent<Animator>();
		int landed = LogCount("seLanding");
		// The tap starts a jump, so the oil and the button that follow meet a rising cart and must
		// do nothing.
		Do("tap");
		GameObject oil = Hit(obst.oilPrefab);
		GameObject btn = Hit(obst.floorBtnPrefab);
		Assert.False(anim.GetBool("IsOiled"));
		Assert.False(btn.GetComponent<FloorBtn>().IsPushed());
		// Removed so that the later copies are the only oil and button on the hit box.
		Object.Destroy(oil);
		Object.Destroy(btn);
		// Waits out the jump, up to 150 frames, until one more seLanding is logged than before the
		// tap.
		for (int i = 0; i < 150 && LogCount("seLanding") == landed; i++) {
			Do("frames 1");
		}
		cart.SetMuteki();
		sm.EndScroll();
		Hit(obst.oilPrefab);
		btn = Hit(obst.floorBtnPrefab);
		Assert.False(anim.GetBool("IsOiled"));
		Assert.False(btn.GetComponent<FloorBtn>().IsPushed());
		cart.EndMuteki();
		// EndMuteki brings the road back to speed, as the muteki test shows, so it is stopped once
		// more.
		sm.EndScroll();
		Hit(obst.oilPrefab);
		btn = Hit(obst.floorBtnPrefab);
		Assert.True(anim.GetBool("IsOiled"));
		Assert.True(btn.GetComponent<FloorBtn>().IsPushed());
		Do("frames 30");
		// Thirty frames after the push, exactly one Bat-tagged object exists, the one the button
		// released.
		Assert.Single(GameObject.FindGameObjectsWithTag("Bat"));	// the button's bat
	}
}
