// A run from loading to the result screen, each job once end to end.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using Hit = Zoo.MewMewCatTrolley.Slot.SlotItem;

public class RunTests : GameWorld {
	/// <summary>
	/// Path prefix of the game-over panel; TrimEnd('/') turns it into the panel's own path.
	/// </summary>
	const string Over = "GamePlayGui/GameOverPanel/";

	static bool Active(string path) {
		// A path counts as active only if the printed line starts with the path followed by ':
		// active', so a line that reads 'inactive' does not match.
		return Do("show " + path).StartsWith(path + ": active");
	}

	/// <summary>
	/// These properties look the object up on every use, so they follow whichever scene is loaded
	/// now.
	/// </summary>
	static Cart Cart { get { return Find<Cart>(); } }
	static GameManager Manager { get { return Find<GameManager>(); } }
	static int Distance { get { return Find<ScrollManager>().GetDistance(); } }

	/// <summary>The road goes as it comes, as over a long hole: the cart falls below the line and the run
	/// ends; frames run until the result screen's buttons show.</summary>
	static void FallToResult() {
		// With every Road object destroyed each frame, nothing is left under the cart. The loop
		// stops when the cart dies or after 300 frames, and then waits up to 150 more frames for
		// the Retry button.
		for (int i = 0; i < 300 && Cart.IsAlive(); i++) {
			foreach (GameObject road in GameObject.FindGameObjectsWithTag("Road")) {
				Object.Destroy(road);
			}
			EngineHost.Frame();
		}
		FramesUntil(() => Active(Over + "BackPanel/RetryButton"), 150);
	}

	static void FramesUntil(System.Func<bool> done, int max = 1200) {
		// Steps at most max frames, stopping as soon as done holds; the assert afterwards fails
		// the test if it never did.
		for (int i = 0; i < max && !done(); i++) {
			EngineHost.Frame();
		}
		Assert.True(done());
	}

	/// <summary>Takes the road's coins away, so that only the test's own coins count.</summary>
	static void ClearRoadCoins() {
		// Both Coin and Dot objects are removed.
		foreach (GameObject c in GameObject.FindGameObjectsWithTag("Coin").Concat(GameObject.FindGameObjectsWithTag("Dot"))) {
			Object.Destroy(c);
		}
		// Unity removes destroyed objects only at the end of a frame, so one frame is stepped
		// before the coin count is read.
		EngineHost.Frame();
	}

	/// <summary>Places a copy of a prefab on the cart's hit box.</summary>
	static GameObject PlaceOnCart(GameObject prefab) {
		// The copy is placed at the cart's own position, so it hits on the next physics step.
		return (GameObject)Object.Instantiate(prefab, Cart.transform.position, Quaternion.identity);
	}

	/// <summary>One of the items that the road's item suppliers hand out.</summary>
	static GameObject RoadItem(string tag) {
		// Searches the direct children of each pattern for an ItemSupplyer and returns the first
		// item prefab with the given tag, or null if there is none.
		foreach (GameObject pattern in Find<ScrollManager>().patternPrefabs) {
			foreach (Transform t in pattern.transform) {
				ItemSupplyer s = t.GetComponent<ItemSupplyer>();
				GameObject item = s == null ? null : s.itemPrefabs.FirstOrDefault(i => i.tag == tag);
				if (item != null) {
					return item;
				}
			}
		}
		return null;
	}

	[Fact]
	public void StartGoesThroughLoadingToTheGame() {
		Boot(11);
		GlobalBox box = SingletonMonoBehaviour<GlobalBox>.Instance;
		Do("frames 2", "click TitleCanvas/TitleMenuPanel/StartButton");
		FramesUntil(() => EngineHost.SceneName == "LoadingScene", 60);
		Do("frames 1");
		Assert.StartsWith("LoadingPanel/LoadingText: active text=\"Loading", Do("show LoadingPanel/LoadingText"));
		FramesUntil(() => EngineHost.SceneName == "GameScene", 60);
		Do("frames 1");
		// The same GlobalBox instance lives on across the scene changes and records the scene now
		// loaded.
		Assert.Same(box, SingletonMonoBehaviour<GlobalBox>.Instance);
		Assert.Equal("GameScene", box.NowScene);
		Assert.True(Logged("Game Start."));
	}

	[Fact]
	public void RunStartsWithOneRiderTheDrivingBgmAndThePauseButton() {
		Boot(12);
		StartRun();
		Do("frames 10");
		// A run started with the normal start button is not recording.
		Assert.True(Logged("PlayMode isRecording:False(0)"));
		Assert.True(Logged("play bgmDriving"));
		Assert.True(Logged("play voiceStart"));
		Assert.True(Logged("play seTrokko"));
		Assert.Contains("text=\"1\"", Do("show GamePlayGui/RiderText"));
		Assert.Contains("interactable=True", Do("show GamePlayGui/PauseButton"));
		Assert.False(Active("GamePlayGui/TutorialPanel"));
		Assert.False(Active(Over.TrimEnd('/')));
		Assert.Equal(2f, Cart.transform.position.y, 2);
		Assert.True(Cart.IsAlive());
	}

	[Fact]
	public void TutorialStopsAtEachPhaseAndGoesOnWithTapOrNext() {
		Boot(13);
		StartRun(tutorial: true);
		Assert.True(Active("GamePlayGui/TutorialPanel"));
		Assert.Contains("interactable=False", Do("show GamePlayGui/PauseButton"));
		// phases 1 and 2 go on with a tap (and jump), the others with Next
		for (int phase = 0; phase < 7; phase++) {
			string panel = "GamePlayGui/TutorialPanel/Panel0" + phase;
			if (phase != 1 && phase != 2) {
				Assert.Contains("refused", Do("click " + panel + "/NextButton"));	// no panel waits yet
			}
			// Each phase freezes time at timeScale 0 and shows its own Panel0<phase>.
			FramesUntil(() => Time.timeScale == 0f);
			Assert.True(Active(panel));
			// In phases 1 and 2 a tap both jumps and resumes play. In the other phases a tap
			// leaves time frozen, and only Next resumes.
			if (phase == 1 || phase == 2) {
				int jumps = LogCount("play one shot seJump");
				Do("tap");
				Assert.Equal(jumps + 1, LogCount("play one shot seJump"));
			} else {
				Do("tap");
				Assert.Equal(0f, Time.timeScale);
				Do("click " + panel + "/NextButton", "frames 1");
			}
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Active(panel));
			Assert.True(Cart.IsAlive());
		}
		Do("frames 30");
		Assert.False(Active("GamePlayGui/TutorialPanel"));
		Assert.True(SingletonMonoBehaviour<SaveManager>.Instance.Info_TutoEnded);
		Assert.Contains("interactable=True", Do("show GamePlayGui/PauseButton"));
		// The seven phases together take the run past 325 m.
		Assert.True(Distance > 325);
	}

	[Fact]
	public void DrivingGrowsTheDistanceAndLevelsUpEvery300m() {
		Boot(14);
		StartRun();
		Do("frames 60");
		// The test expects 60 frames at speed 15 to land between 25 and 35 m, and the distance
		// text to show the same number.
		Assert.InRange(Distance, 25, 35);
		Assert.Contains("text=\"" + Distance + " m\"", Do("show GamePlayGui/DistanceText"));
		Assert.Contains("text=\"Speed:15\"", Do("show GamePlayGui/SpeedText"));

		// Starting just below 300 m, a few frames cross it, giving level 2 and speed 16.
		Set(Find<ScrollManager>(), "distance", 299f);
		Do("frames 5");
		Assert.True(Logged("LevelUp Lv:2"));
		Assert.True(Logged("play voiceLvUp"));
		Assert.Contains("text=\"MapLv:2\"", Do("show GamePlayGui/MapLvText"));
		Assert.Contains("text=\"Speed:16\"", Do("show GamePlayGui/SpeedText"));
	}

	[Fact]
	public void JumpThenDoubleJumpButNoThirdAndAFallEndsTheRun() {
		Boot(15);
		StartRun();
		// The first tap is jump 1 and the second, in the air, is jump 2; a third tap in the air
		// adds neither sound.
		Do("frames 5", "tap");
		Assert.True(Cart.rigidbody2D.velocity.y > 10f);
		Assert.True(Logged("play one shot seJump1"));
		Assert.NotNull(GameObject.Find("EffJump1(Clone)"));
		Do("frames 10", "tap");
		Assert.True(Logged("play one shot seJump2"));
		Assert.NotNull(GameObject.Find("EffJump2(Clone)"));
		Do("frames 10", "tap");
		Assert.Equal(1, LogCount("play one shot seJump2"));
		Assert.Equal(1, LogCount("play one shot seJump1"));
		int landings = LogCount("play one shot seLanding");
		// The next tap waits for the landing sound, and only then does jump 1 play again.
		FramesUntil(() => LogCount("play one shot seLanding") > landings, 300);
		Do("frames 2", "tap");
		Assert.Equal(2, LogCount("play one shot seJump1"));

		FallToResult();
		Assert.False(Cart.IsAlive());
		Assert.True(Cart.transform.position.y <= -3f);
		Assert.True(Logged("play voiceFalling"));
		Assert.True(Logged("Game Over."));
	}

	[Fact]
	public void ObstaclesCostRidersAndDamageTheCartAndALoneRiderCrashEndsTheRun() {
		Boot(16);
		StartRun();
		Do("frames 5");
		for (int i = 0; i < 3; i++) {
			Manager.AddRider();
		}
		Do("frames 1");
		Assert.Contains("text=\"4\"", Do("show GamePlayGui/RiderText"));

		// With 4 riders, a barrel leaves 1: three riders fly off, the cart takes 10 damage and
		// changes its sprite, but it stays alive.
		PlaceOnCart(Find<ObstPrefabList>().barrelPrefab);
		Do("frames 3");
		Assert.Equal(1, Manager.GetRiderNum());
		Assert.True(Logged("play one shot seExplosion"));
		Assert.True(Logged("Cart Damage:10"));
		Assert.Equal("trokko02", Cart.transform.FindChild("Trokko").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Men").Length);	// the three lost riders fly off
		Assert.True(Cart.IsAlive());

		// With a single rider left, a box crash takes that rider and ends the run.
		GameObject box = PlaceOnCart(Find<ObstPrefabList>().woodBoxPrefab);
		Do("frames 3");
		Assert.True(box == null);
		Assert.True(Logged("play one shot seBoxClush"));
		Assert.Equal(0, Manager.GetRiderNum());
		Assert.False(Cart.IsAlive());
		Assert.True(Logged("Game Over."));
	}

	[Fact]
	public void ItemsGiveCoinsMagnetANewRiderJetAndMuteki() {
		Boot(17);
		StartRun();
		ClearRoadCoins();
		int coins = Manager.GetCoinNum();
		// One coin prefab adds 5 coins; the magnet is taken in the same frames.
		PlaceOnCart(Find<CoinPrefabList>().prefabList[0]);
		PlaceOnCart(RoadItem("Magnet"));
		Do("frames 3");
		Assert.Equal(coins + 5, Manager.GetCoinNum());
		Assert.True(Logged("play one shot seCoin2"));
		Assert.NotNull(GameObject.Find("MiniCoinM(Clone)"));
		Assert.True(Cart.IsMagnet());

		// A HumanBall adds a second rider within 90 frames.
		PlaceOnCart(RoadItem("HumanBall"));
		Do("frames 3");
		Assert.True(Logged("play one shot seHumanBall"));
		FramesUntil(() => Manager.GetRiderNum() == 2, 90);
		Assert.True(Logged("play voiceRiding"));

		// A jet sets the scroll speed to -55; an energy ball then replaces the jet with muteki at
		// -40 and turns the ForceField on.
		PlaceOnCart(RoadItem("JetBall"));
		Do("frames 3");
		Assert.True(Cart.IsJet());
		Assert.Equal(-55f, Find<ScrollManager>().GetScrollSpeed());
		PlaceOnCart(RoadItem("EnergyBall"));
		Do("frames 3");
		Assert.True(Cart.IsMuteki());
		Assert.False(Cart.IsJet());
		Assert.Equal(-40f, Find<ScrollManager>().GetScrollSpeed());
		Assert.True(Cart.transform.FindChild("ForceField").gameObject.activeSelf);
	}

	[Fact]
	public void HundredCoinsFillTheGaugeAndTheSlotsResultReachesTheCart() {
		Boot(18);
		StartRun();
		ClearRoadCoins();
		int coins = Manager.GetCoinNum();	// the road's first coin may be taken at once
		GameObject coin = Find<CoinPrefabList>().prefabList[0];
		// Ten coins at 5 each add 50, and the gauge's x scale is coins / 100: with 5 coins at the
		// start, 55 / 100 shows as scale=(0.55, 1).
		for (int i = 0; i < 10; i++) {
			PlaceOnCart(coin);
		}
		Do("frames 3");
		Assert.Contains(string.Format(CultureInfo.InvariantCulture, "scale=({0:0.##}, 1)", (coins + 50) / 100f), Do("show GamePlayGui/Gauge"));
		// Adding 10 - coins/5 more coins brings the total to exactly 100. With coins at 5, 9 more
		// add 45, and 5 + 50 + 45 = 100, so the count drops to 0 as the slot starts.
		for (int i = 0; i < 10 - coins / 5; i++) {
			PlaceOnCart(coin);
		}
		Do("frames 3");
		Assert.Equal(0, Manager.GetCoinNum());
		Assert.True(Find<Zoo.MewMewCatTrolley.Slot.Slot>().GetComponent<Animator>().IsTriggerSet("SlotStartTrigger"));
		// The private hitId is read while the reels are still spinning, so the later asserts know
		// which item to expect.
		Hit hit = (Hit)Get(Find<Zoo.MewMewCatTrolley.Slot.Slot>(), "hitId");

		Do("frames 95");
		// Within 95 frames the reel sound is logged 12 times and the item sprite is named after
		// the hit in lower case.
		Assert.Equal(12, LogCount("play one shot seSlotReel"));
		Assert.Contains("sprite=slot_" + hit.ToString().ToLower(), Do("show GamePlayGui/SlotItem"));
		Assert.True(Logged("play one shot seSlotHitMarkEff"));
		// what the slot hit reaches the cart: muteki, missiles at it, or riders dropping in
		FramesUntil(hit == Hit.Muteki ? () => Cart.IsMuteki() : hit == Hit.Missile ? () => Logged("Missile Collided.") : () => Manager.GetRiderNum() > 1, 60);
	}

	[Fact]
	public void PauseStopsTheRunResumeGoesOnAndReturnGoesToTheTitle() {
		Boot(19);
		StartRun();
		Do("frames 10", "click GamePlayGui/PauseButton");
		Assert.True(Active("GamePlayGui/PausePanel"));
		Assert.True(Logged("play one shot sePause"));
		int d = Distance;
		// While paused, a tap neither moves the distance nor makes a jump.
		Do("frames 30", "tap");
		Assert.Equal(d, Distance);
		Assert.False(Logged("seJump1"));

		Do("click GamePlayGui/PausePanel/ResumeButton", "frames 30");
		Assert.False(Active("GamePlayGui/PausePanel"));
		Assert.True(Distance > d);

		// Return shows the black screen and goes to the title with timeScale back at 1. The title
		// has now started twice, while the boot count is logged only once.
		Do("click GamePlayGui/PauseButton", "frames 1", "click GamePlayGui/PausePanel/ReturnButton");
		Assert.True(Active("GamePlayGui/BlackScreen"));
		FramesUntil(() => EngineHost.SceneName == "TitleScene", 60);
		Do("frames 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(2, LogCount("TitleManager Start"));
		Assert.Equal(1, LogCount("Boot Count:"));
	}

	[Fact]
	public void GameOverShowsTheDistanceKeepsTheBestRecordAcrossRestartsAndPostsIt() {
		Boot(20);
		StartRun();
		Do("frames 60");
		FallToResult();
		// After 60 frames the first run's record is over 30 m, and both the result and the best
		// show it.
		int first = Manager.GetNowRecord();
		Assert.True(first > 30);
		Assert.Contains("text=\"" + first + " m\"", Do("show " + Over + "ResultText"));
		Assert.Contains("text=\"" + first + " m\"", Do("show " + Over + "BestText"));
		Assert.True(Logged("play bgmResult"));
		Assert.True(Logged("play one shot seNewRecord"));
		Assert.True(Logged("would show a full-screen ad"));
		Assert.True(Logged("icons moved to 'bottom-right'"));
		Assert.True(Logged("Lobi: score " + first + " sent to ranking distance"));

		// Booting again with the same seed keeps this test's prefs file, so the best record
		// survives the restart.
		Boot(20);
		StartRun();
		FallToResult();
		int second = Manager.GetNowRecord();
		// The second run, with no 60-frame wait, is shorter: the best still shows the first run
		// and no new-record sound plays.
		Assert.True(second < first);
		Assert.Contains("text=\"" + second + " m\"", Do("show " + Over + "ResultText"));
		Assert.Contains("text=\"" + first + " m\"", Do("show " + Over + "BestText"));
		Assert.False(Logged("seNewRecord"));
		Assert.True(Logged("Lobi: score " + second + " sent to ranking distance"));
		Do("click " + Over + "BackPanel/LobiRankingButton");
		string ranking = EngineHost.Log.Last(l => l.StartsWith("Lobi: ranking screen opens"));
		// In the ranking line, the first score's entry must come before the second's.
		Assert.InRange(ranking.IndexOf(". " + first + " ("), 0, ranking.IndexOf(". " + second + " (") - 1);
	}

	[Fact]
	public void ResultRetryRestartsTheRunAndReturnGoesToTheTitle() {
		Boot(21);
		StartRun();
		FallToResult();
		Assert.Contains("interactable=False", Do("show " + Over + "ShareMovieButton"));
		Do("click " + Over + "BackPanel/LobiRankingButton", "click " + Over + "RecommendButton");
		Assert.True(Logged("Lobi: ranking screen opens"));
		Assert.True(Logged("would show the offer wall"));

		// Retry starts a second game without leaving the scene.
		Do("click " + Over + "BackPanel/RetryButton", "frames 20");
		Assert.Equal(2, LogCount("Game Start."));
		Assert.True(Cart.IsAlive());
		Assert.False(Active(Over.TrimEnd('/')));

		FallToResult();
		Do("click " + Over + "BackPanel/ReturnButton");
		// Return goes through the loading scene to the title.
		FramesUntil(() => EngineHost.SceneName == "LoadingScene", 60);
		FramesUntil(() => EngineHost.SceneName == "TitleScene", 60);
	}

	[Fact]
	public void RecordedRunPostsItsMovieAndStopsRecordingOnAppPause() {
		Boot(22);
		SingletonMonoBehaviour<SaveManager>.Instance.Info_TutoEnded = true;
		// The record button starts a recording run, as the later log line shows.
		Do("frames 30", "click TitleCanvas/TitleMenuPanel/RecPlayButton");
		FramesUntil(() => EngineHost.SceneName == "GameScene", 60);
		Do("frames 2");
		Assert.True(Logged("PlayMode isRecording:True(1)"));
		Assert.True(Logged("Lobi: capture started"));
		// An app pause stops the capture, and resuming does not start it again.
		Do("app-pause true", "app-pause false");
		Assert.True(Logged("Lobi: capture stopped"));
		Assert.Equal(1, LogCount("Lobi: capture started"));

		FallToResult();
		int score = Manager.GetNowRecord();
		// The click prints nothing and opens the video posting screen with this run's score.
		Assert.Equal("", Do("click " + Over + "ShareMovieButton"));
		Assert.True(Logged("Lobi: post video screen opens (score " + score));
	}

	[Fact]
	public void ContinueRefusedByBillingUnlocksTheBuyButton() {
		Boot(23);
		StartRun();
		FallToResult();
		Do("click " + Over + "BackPanel/ContinueButton", "frames 1");
		Assert.True(Active("GamePlayGui/ContinuePanel"));
		Assert.Contains("text=\"Continue?\"", Do("show GamePlayGui/ContinuePanel/BackPanel/ItemNameText"));

		// Boot turns payments off, so the purchase is cancelled: the Buy button becomes usable
		// again, no prepare panel opens and the cart stays dead.
		Assert.Equal("", Do("click GamePlayGui/ContinuePanel/BackPanel/BuyButton"));
		Assert.True(Logged("market purchase of cat_trolley_continue cancelled (unpaid)"));
		Assert.Contains("interactable=True", Do("show GamePlayGui/ContinuePanel/BackPanel/BuyButton"));
		Assert.False(Active("GamePlayGui/ContinuePreparePanel"));
		Assert.False(Cart.IsAlive());

		// Cancel closes the continue panel and brings back the game-over panel.
		Do("frames 1", "click GamePlayGui/ContinuePanel/CancelButton");
		Assert.False(Active("GamePlayGui/ContinuePanel"));
		Assert.True(Active(Over.TrimEnd('/')));
	}
}
