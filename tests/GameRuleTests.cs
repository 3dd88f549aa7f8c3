/*
 * Checks GameManager's rules one at a time on a running game scene: the rider count and its cap,
 * the slot's coin carry-over, the best record, the bat schedule in the tutorial, seat positions
 * and the background fades. Each test boots with its own seed and starts a run. It then calls the
 * manager directly or writes ScrollManager's private distance through reflection, and steps frames
 * with host commands so the scene can react.
 */
using UnityEngine;
using Xunit;

public class GameRuleTests : GameWorld {
	GameManager gm;

	/// <summary>
	/// Run must come before any use of gm, and gm has to be looked up again after every scene
	/// reload, as Retry does.
	/// </summary>
	void Run(int seed, bool tutorial = false) {
		Boot(seed);
		StartRun(tutorial);
		gm = Find<GameManager>();
	}

	static int Flying() {
		return GameObject.FindGameObjectsWithTag("Men").Length;
	}

	/// <summary>The rider cat on seat i (GameManager puts the i-th prefab there).</summary>
	static Animator Seat(int i) {
		// Seat names use two digits, so seat 5 is found as RiderCat05(Clone).
		return GameObject.Find("RiderCat" + i.ToString("00") + "(Clone)").GetComponent<Animator>();
	}

	[Fact]
	public void ReducingRidersKeepsOneUnlessOnlyOneIsLeft() {
		Run(4);
		for (int i = 0; i < 4; i++) {
			gm.AddRider();
		}
		Assert.Equal(5, gm.GetRiderNum());
		// Going from 5 riders down 2 leaves 3: the two top seats, 5 and 4, get the death trigger,
		// and those two riders are counted as flying Men.
		gm.ReduceRider(2);
		Assert.Equal(3, gm.GetRiderNum());
		Assert.True(Seat(5).IsTriggerSet("DeathTrigger") && Seat(4).IsTriggerSet("DeathTrigger"));
		Assert.False(Seat(3).IsTriggerSet("DeathTrigger"));
		Assert.Equal(2, Flying());
		// Asking for 6 with only 3 left stops at 1 rider; the next call, for exactly 1, is allowed
		// to take the last one.
		gm.ReduceRider(6);
		Assert.Equal(1, gm.GetRiderNum());
		gm.ReduceRider(1);
		Assert.Equal(0, gm.GetRiderNum());
		Assert.True(Seat(1).IsTriggerSet("DeathTrigger"));
		Assert.Equal(5, Flying());
		gm.AddRider();
		gm.AddRider();
		gm.AddRider();
		gm.ReduceRiderAll();
		Assert.Equal(1, gm.GetRiderNum());
		gm.ReduceRiderAll();
		Assert.Equal(0, gm.GetRiderNum());
		// The 5 riders already flying, plus 2 from the 3 → 1 step and 1 from the 1 → 0 step, give
		// 8.
		Assert.Equal(8, Flying());
	}

	[Fact]
	public void RidersStopAtTheTopAndAFullCartShowsTheNoEntryMarkInsteadOfACat() {
		Run(5);
		// Twelve adds starting from the single rider stop at the cap of 10.
		for (int i = 0; i < 12; i++) {
			gm.AddRider();
		}
		Assert.Equal(10, gm.GetRiderNum());
		Assert.True(gm.IsRiderFull());
		GameEventManager events = Find<GameEventManager>();
		// Two drops on a full cart show the no-entry mark, log the full sound once and let no cat
		// jump in.
		events.DropMen();
		Do("frames 1");
		events.DropMen();
		Do("frames 1");
		Assert.Contains(": active", Do("show GamePlayGui/KinshiMark"));
		Assert.Equal(1, LogCount("seMaxMen"));
		Assert.Null(GameObject.Find("JumpingCat(Clone)"));
		Do("frames 30");
		Assert.Contains("inactive", Do("show GamePlayGui/KinshiMark"));
		// Once a seat is free, a drop makes a JumpingCat, and within 30 frames the cart is back to
		// 10 riders.
		gm.ReduceRider(1);
		Assert.False(gm.IsRiderFull());
		events.DropMen();
		Do("frames 1");
		Assert.NotNull(GameObject.Find("JumpingCat(Clone)"));
		Do("frames 30");
		Assert.Equal(10, gm.GetRiderNum());
	}

	[Fact]
	public void CoinsCarryOverIntoTheSlot() {
		Run(6);
		Animator slot = GameObject.Find("Slot").GetComponent<Animator>();
		gm.AddCoinNum(95 - gm.GetCoinNum());	// a few coins are picked up on the way in
		Assert.Equal(95, gm.GetCoinNum());
		Assert.False(slot.IsTriggerSet("SlotStartTrigger"));
		// 95 + 30 = 125 passes 100, so 25 are carried over and the slot's start trigger is set.
		gm.AddCoinNum(30);
		Assert.Equal(25, gm.GetCoinNum());
		Assert.True(slot.IsTriggerSet("SlotStartTrigger"));
	}

	/// <summary>
	/// Stops the scroll, writes the chosen distance into the private field and kills the cart, so
	/// the run ends with that distance as its record.
	/// </summary>
	void Finish(int distance) {
		ScrollManager sm = Find<ScrollManager>();
		sm.EndScroll();
		Set(sm, "distance", (float)distance);
		Find<Cart>().SetDeath();
		Do("frames 1");
	}

	/// <summary>
	/// The SaveManager found before a reload is still used afterwards, so the tests rely on it
	/// outliving the scene load.
	/// </summary>
	void Retry() {
		EngineHost.LoadScene("GameScene");
		Do("frames 1");
		gm = Find<GameManager>();
	}

	[Fact]
	public void BestRecordNeedsMoreThanTheBestAndANegativeBestIsNone() {
		Run(7);
		SaveManager save = Find<SaveManager>();
		Finish(120);
		Assert.True(gm.IsNewRecord());
		Assert.Equal(120, save.Rec_Best);
		Assert.True(Logged("PostRanking score:120 "));
		Retry();
		// A distance equal to the best is not a new record; 121 is, because it is more than 120.
		Finish(120);
		Assert.False(gm.IsNewRecord());
		Retry();
		Finish(121);
		Assert.True(gm.IsNewRecord());
		Assert.Equal(121, save.Rec_Best);
		// A negative best counts as no best: 0 beats it and is saved, but no ranking post is
		// logged for a score of 0.
		save.Rec_Best = -5;
		Retry();
		Finish(0);
		Assert.True(gm.IsNewRecord());
		Assert.Equal(0, save.Rec_Best);
		Assert.False(Logged("PostRanking score:0 "));
	}

	[Fact]
	public void TheTutorialFiresNoBatButItsScheduleAdvances() {
		Run(8, tutorial: true);
		Set(Find<ScrollManager>(), "distance", 250f);
		Do("frames 1");
		Assert.InRange((int)Get(gm, "nextBatDistance"), 390, 495);	// 200 + 190..295 at level 1
		// In the tutorial the bat schedule moves on but no BatS appears; once the tutorial is
		// marked done, the same distance makes exactly one.
		Assert.Empty(GameObject.FindGameObjectsWithTag("BatS"));
		Find<SaveManager>().Info_TutoEnded = true;
		Retry();
		Set(Find<ScrollManager>(), "distance", 250f);
		Do("frames 1");
		Assert.InRange((int)Get(gm, "nextBatDistance"), 390, 495);
		Assert.Single(GameObject.FindGameObjectsWithTag("BatS"));
	}

	[Fact]
	public void CatBrosPosGivesTheOriginForSeatOneAndIdsOutOfRange() {
		Run(9);
		// Ids below 2, as well as 11, all give the zero vector.
		foreach (int id in new[] { -1, 0, 1, 11 }) {
			Assert.Equal(Vector3.zero, gm.GetCatBrosPos(id));
		}
		Assert.Equal(Seat(2).transform.position, gm.GetCatBrosPos(2));
		Assert.Equal(Seat(10).transform.position, gm.GetCatBrosPos(10));
		Assert.NotEqual(Vector3.zero, gm.GetCatBrosPos(10));
	}

	[Fact]
	public void TheBackgroundFadesOnceAt1000mAndOnceAt2000m() {
		Run(10);
		ScrollManager sm = Find<ScrollManager>();
		Animator fader = GameObject.Find("BgFader").GetComponent<Animator>();
		// Distances 999, 1999, 2999 and 3999 each get three frames, and the trigger is reset after
		// each read so every entry records only its own step; the test expects only the first two
		// to fade.
		int[] fades = new int[4];
		for (int i = 0; i < 4; i++) {
			Set(sm, "distance", 999f + 1000f * i);
			Do("frames 3");
			fades[i] = fader.IsTriggerSet("FadeTrigger") ? 1 : 0;
			fader.ResetTrigger("FadeTrigger");
		}
		Assert.Equal(new[] { 1, 1, 0, 0 }, fades);
	}
}
