/*
 * Checks the slot's prize bands, that each slot result reaches the cart unless it is dead, and the
 * tutorial's stop points. Slot draws are pinned by swapping UnityEngine.Random's private static
 * 'rng' field for a FixedDraw through reflection and restoring it afterwards; the tutorial test
 * stops the road and sets the distance directly.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using Z = Zoo.MewMewCatTrolley.Slot;

public class SlotAndTutorialTests : GameWorld {
	/// <summary>The engine's random source giving one fixed draw: n / 2^24 of the range.</summary>
	class FixedDraw : System.Random {
		readonly int n;
		public FixedDraw(int n) { this.n = n; }
		/// <summary>
		/// Ignores both bounds, so every ranged draw returns n.
		/// </summary>
		public override int Next(int min, int max) { return n; }
	}

	/// <summary>
	/// The engine's private static generator field, read and written through reflection.
	/// </summary>
	static readonly FieldInfo Rng = typeof(UnityEngine.Random).GetField("rng", BindingFlags.NonPublic | BindingFlags.Static);

	/// <summary>
	/// Runs f with FixedDraw(n) installed; the finally puts the earlier generator back even if f
	/// throws, so later code draws normally.
	/// </summary>
	static T WithDraw<T>(int n, System.Func<T> f) {
		object was = Rng.GetValue(null);
		Rng.SetValue(null, new FixedDraw(n));
		try {
			return f();
		} finally {
			Rng.SetValue(null, was);
		}
	}

	[Fact]
	public void SlotBandsAre30MutekiThen25Men25MenlotAnd20MissileAndNeverJet() {
		Boot(41);
		StartRun();
		Z.Slot slot = Find<Z.Slot>();
		// draws of 0, just under and at 30, 55 and 80, just under 100, and 100
		int[] draws = { 0, 5033164, 5033165, 9227468, 9227469, 13421772, 13421773, 16777215, 16777216 };
		Z.SlotItem[] got = System.Array.ConvertAll(draws, n => WithDraw(n, () => (Z.SlotItem)Call(slot, "chooseHit")));
		Assert.Equal(new[] { Z.SlotItem.Muteki, Z.SlotItem.Muteki, Z.SlotItem.Men, Z.SlotItem.Men, Z.SlotItem.Menlot,
			Z.SlotItem.Menlot, Z.SlotItem.Missile, Z.SlotItem.Missile, Z.SlotItem.Muteki }, got);
	}

	[Fact]
	public void EachSlotResultReachesTheCartUnlessTheCartIsDead() {
		Boot(42);
		StartRun();
		Cart cart = Find<Cart>();
		GameManager gm = Find<GameManager>();
		cart.transform.FindChild("Atari").GetComponent<BoxCollider2D>().enabled = false;	// nothing else reaches the cart
		Find<ScrollManager>().EndScroll();
		gm.InvokeSlotResult(Z.SlotItem.Men);
		gm.InvokeSlotResult(Z.SlotItem.Menlot);
		Do("frames 60");
		Assert.Equal(5, gm.GetRiderNum());
		gm.InvokeSlotResult(Z.SlotItem.Missile);
		// 27 frames let the missile result put three Missile-tagged objects in the scene.
		Do("frames 27");
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Missile").Length);
		gm.InvokeSlotResult(Z.SlotItem.Jet);
		Assert.True(cart.IsJet());
		gm.InvokeSlotResult(Z.SlotItem.Muteki);
		Assert.True(cart.IsMuteki());
		// Muteki is ended before death so the last assertion sees only the effect of the call on a
		// dead cart.
		cart.EndMuteki();
		cart.SetDeath();
		gm.InvokeSlotResult(Z.SlotItem.Muteki);
		Assert.False(cart.IsMuteki());
	}

	[Fact]
	public void TheTutorialStopsOnceTheRoundedDistancePassesEachStopAndItsEndLetsTheCartJump() {
		Boot(43);
		StartRun(tutorial: true);
		ScrollManager sm = Find<ScrollManager>();
		sm.EndScroll();	// the road stands; the test sets the distance
		Do("tap");
		Assert.False(Logged("seJump"));	// the cart leaves jumps to the tutorial
		// Each stop is tried at +0.4, which must not pause, and +0.6, which must: rounded, 15.4
		// stays 15 while 15.6 becomes 16 and passes the stop.
		float[] stops = { 15, 24, 35, 65, 175, 225, 325 };
		for (int phase = 0; phase < stops.Length; phase++) {
			Set(sm, "distance", stops[phase] + 0.4f);
			Do("frames 1");
			Assert.Equal(1f, Time.timeScale);
			Set(sm, "distance", stops[phase] + 0.6f);
			Do("frames 1");
			Assert.Equal(0f, Time.timeScale);
			Assert.Contains(": active", Do("show GamePlayGui/TutorialPanel/Panel0" + phase));
			// Phases 1 and 2 are left with a tap, every other phase with its NextButton.
			Do(phase == 1 || phase == 2 ? "tap" : "click GamePlayGui/TutorialPanel/Panel0" + phase + "/NextButton", "frames 1");
		}
		// 16 frames after the last panel let the tutorial finish and set Info_TutoEnded.
		Do("frames 16");
		Assert.True(Find<SaveManager>().Info_TutoEnded);
		sm.EndScroll();
		int landed = LogCount("seLanding");
		// Waits up to 150 frames for a landing so the cart is on the ground before the jump is
		// tried.
		for (int i = 0; i < 150 && LogCount("seLanding") == landed; i++) {
			Do("frames 1");
		}
		int jumps = LogCount("seJump");
		Do("tap");
		Assert.Equal(jumps + 1, LogCount("seJump"));
	}
}
