/*
 * Drives the whole game through the GameWorld harness to check the rules of the services around
 * play: saved values across a Boot, background-music switching, icon and full-screen ad placement
 * and suppression, the store's buy and restore buttons, a paid continue, the loading scene's
 * fallback and the GlobalBox singleton. Each test boots, acts through Find, Set or Do commands,
 * and asserts on the engine log, on 'show' output or on component state. A second Boot within a
 * test stands for a restart, so anything asserted after it must have been kept by SaveManager.
 */
using UnityEngine;
using Xunit;
using V = AdManager.AdAlignVertical;
using H = AdManager.AdAlignHorizontal;

public class ServiceRuleTests : GameWorld {
	/// <summary>
	/// Path prefix of the title menu objects, joined with child names in 'show' and 'click'
	/// commands.
	/// </summary>
	const string Menu = "TitleCanvas/TitleMenuPanel/";

	[Fact]
	public void SaveManagersValuesOutliveARestartAndTheDebugPanelReadsItsPurchasedRemoveAdKey() {
		Boot(51);
		SaveManager save = Find<SaveManager>();
		// The debug panel is opened by calling its handler directly, because clicking its button
		// is refused (see TitleTests).
		Find<TitlePanel>().OnDebugBtn();
		Assert.Contains("text=\"未購入\"", Do("show " + Menu + "DebugPanel/BackPanel/PurchaseStatusText"));
		save.Purchase_IsRemoveAd = true;
		save.Config_BgmVol = 0.25f;
		save.Config_SeVol = 0.5f;
		save.Rec_Best = 345;
		// Everything set above must come back after this Boot, and a boot count of 2 shows the
		// count was carried over and raised once.
		Boot(52);	// a restart
		Find<TitlePanel>().OnDebugBtn();
		Assert.Contains("text=\"購入済み\"", Do("show " + Menu + "DebugPanel/BackPanel/PurchaseStatusText"));
		// The saved BGM volume is applied as soon as the title music starts, before any options
		// panel opens.
		Assert.True(Logged("play bgmTitle volume 0.25"));
		save = Find<SaveManager>();
		Assert.Equal(345, save.Rec_Best);
		Assert.Equal(0.5f, save.Config_SeVol);
		Assert.Equal(2, save.Info_BootCount);
	}

	[Fact]
	public void SoundManagerKeepsTheBgmThatAlreadyPlaysAndSwitchesOnlyOnChange() {
		Boot(53);
		StartRun();
		GameManager gm = Find<GameManager>();
		Do("frames 90");	// a third road piece
		// Play counts, not just presence in the log, prove the title and driving music each
		// started once although several road pieces have passed.
		Assert.Equal(1, LogCount("play bgmTitle"));
		Assert.Equal(1, LogCount("play bgmDriving"));
		Set(Find<ScrollManager>(), "distance", 100f);	// alone at 100 m: the pinch music
		Do("frames 10");
		Assert.Equal(1, LogCount("play bgmPinch"));
		// A second rider ends the alone condition, so driving music returns: its count goes to 2
		// while the pinch count stays at 1.
		gm.AddRider();
		Do("frames 10");
		Assert.Equal(2, LogCount("play bgmDriving"));
		Assert.Equal(1, LogCount("play bgmPinch"));
	}

	[Fact]
	public void IconAdsGoWhereTheyAreAlignedAndMoveOnlyWhileShown() {
		Boot(54);
		AdManager ad = Find<AdManager>();
		// Icons are hidden first so each ShowIconAd(true) below is a fresh show that logs its
		// position.
		ad.ShowIconAd(false);
		// Every vertical and horizontal pair with the position text the log line ends with; MIDDLE
		// drops the horizontal part, so TOP and MIDDLE give 'top'.
		var cases = new (V, H, string)[] {
			(V.TOP, H.LEFT, "'top-left'"), (V.TOP, H.MIDDLE, "'top'"), (V.TOP, H.RIGHT, "'top-right'"),
			(V.BOTTOM, H.LEFT, "'bottom-left'"), (V.BOTTOM, H.MIDDLE, "'bottom'"), (V.BOTTOM, H.RIGHT, "'bottom-right'") };
		foreach (var (v, h, at) in cases) {
			ad.ShowIconAd(true, v, h);
			Assert.EndsWith("at " + at, EngineHost.Log[EngineHost.Log.Count - 1]);
			ad.ShowIconAd(false);
		}
		ad.ShowIconAd(true);
		int shown = LogCount("would show 5 icons");
		ad.ShowIconAd(true, V.TOP, H.LEFT);	// already up: stays where it is
		Assert.Equal(shown, LogCount("would show 5 icons"));
		ad.ChangeIconAdPos(V.TOP, H.MIDDLE);
		Assert.True(Logged("icons moved to 'top'"));
		ad.ShowIconAd(false);
		// Moving hidden icons logs nothing, so a position change only applies to icons on screen.
		ad.ChangeIconAdPos(V.BOTTOM, H.LEFT);
		Assert.False(Logged("icons moved to 'bottom-left'"));
	}

	[Fact]
	public void RemovedAdsRefuseIconsAndFullScreenAdsButStillHideIcons() {
		Boot(55);
		AdManager ad = Find<AdManager>();
		Find<SaveManager>().Purchase_IsRemoveAd = true;
		// Baseline count of every 'would show' line; neither the icon call nor the interstitial
		// call below may add to it.
		int shown = LogCount("would show");
		ad.ShowIconAd(false);
		// Hiding still runs with ads removed, so icons shown before the purchase can be dismissed.
		Assert.Equal(1, LogCount("icons dismissed"));
		ad.ShowIconAd(true);
		ad.ShowInterstitialAd();
		Assert.Equal(shown, LogCount("would show"));
	}

	[Fact]
	public void AnUnpaidRestoreUnlocksTheButtonsAndAPaidPurchaseRemovesAdsForGood() {
		Boot(56);
		string buy = Menu + "RemoveAdPanel/BackPanel/BuyButton", restore = Menu + "RemoveAdPanel/BackPanel/RestoreButton";
		// Opens options, then the remove-ad panel through its buy button, then presses restore
		// before Soomla.Billing.Pays is set to true.
		Do("click " + Menu + "OptionButton", "frames 1", "click " + Menu + "OptionPanel/BackPanel/BuyButton", "frames 1", "click " + restore);
		Assert.True(Logged("Store: restore finished"));
		Assert.Contains("interactable=True", Do("show " + buy));
		Assert.Contains("interactable=True", Do("show " + restore));
		Assert.False(Find<SaveManager>().Purchase_IsRemoveAd);
		// From here billing completes purchases, so the buy click below succeeds.
		Soomla.Billing.Pays = true;
		Do("click " + buy);
		Assert.True(Find<SaveManager>().Purchase_IsRemoveAd);
		// A successful purchase dismisses the icons, closes the remove-ad panel and locks the
		// options buy button.
		Assert.True(Logged("icons dismissed"));
		Assert.Contains("inactive", Do("show " + Menu + "RemoveAdPanel"));
		Assert.Contains("interactable=False", Do("show " + Menu + "OptionPanel/BackPanel/BuyButton"));
		Boot(57);	// a restart
		// After the restart the title never shows the icon ad.
		Assert.False(Logged("would show 5 icons"));
		StartRun();
		Find<Cart>().SetDeath();
		Do("frames 100");
		Assert.Contains(": active", Do("show GamePlayGui/GameOverPanel/BackPanel/RetryButton"));
		// The game-over screen reaches its retry button, yet no full-screen ad was logged.
		Assert.False(Logged("full-screen ad"));
	}

	[Fact]
	public void APaidContinueResumesTheRun() {
		Boot(58);
		StartRun();
		GameManager gm = Find<GameManager>();
		Cart cart = Find<Cart>();
		cart.SetDeath();
		// 100 frames give the game-over panel time to appear before its continue button is
		// clicked.
		Do("frames 100");
		Soomla.Billing.Pays = true;
		Do("click GamePlayGui/GameOverPanel/BackPanel/ContinueButton", "frames 1", "click GamePlayGui/ContinuePanel/BackPanel/BuyButton", "frames 1");
		Assert.Contains("inactive", Do("show GamePlayGui/ContinuePanel"));
		// Distance at the moment the run resumes, the base for the progress check 60 frames later.
		int distance = Find<ScrollManager>().GetDistance();
		Do("click GamePlayGui/ContinuePreparePanel/StartButton");
		Assert.Contains("inactive", Do("show GamePlayGui/GameOverPanel"));
		Assert.Contains("inactive", Do("show GamePlayGui/ContinuePreparePanel"));
		Assert.True(cart.IsAlive());
		Assert.True(cart.transform.position.y < -3f);	// thrown up from under the fall line
		Do("frames 60");
		Assert.True(cart.IsAlive());
		Assert.True(cart.IsMuteki());	// a continue starts with muteki
		// More than 20 m beyond the resume point shows the road scrolls again after the continue.
		Assert.True(Find<ScrollManager>().GetDistance() > distance + 20);
		Do("frames 40");
		Assert.Equal(5, gm.GetRiderNum());
	}

	[Fact]
	public void LoadingFallsBackToTheTitleForAnyOtherNextScene() {
		Boot(59);
		// A scene name the loader does not handle sends it to the title, with no load-failure line
		// in the log.
		Find<GlobalBox>().NextScene = "ResultScene";
		EngineHost.LoadScene("LoadingScene");
		Do("frames 10");
		Assert.Equal("TitleScene", EngineHost.SceneName);
		Assert.False(Logged("couldn't be loaded"));
	}

	[Fact]
	public void ASecondGlobalBoxRemovesOnlyItsOwnComponentAndTheFirstKeepsItsState() {
		Boot(60);
		GlobalBox first = Find<GlobalBox>();
		first.PlayMode = 1;
		first.NextScene = "GameScene";
		first.IsShowFps = true;
		// A plain object given a second GlobalBox; one frame later the component is gone but its
		// GameObject remains.
		GameObject dup = new GameObject("Dup");
		GlobalBox second = dup.AddComponent<GlobalBox>();
		Do("frames 1");
		Assert.True(second == null);
		Assert.True(dup != null);
		// The singleton still points at the first box, and the values set on it above are
		// untouched.
		Assert.Same(first, SingletonMonoBehaviour<GlobalBox>.Instance);
		Assert.Equal(1, first.PlayMode);
		Assert.Equal("GameScene", first.NextScene);
		Assert.True(first.IsShowFps);
	}
}
