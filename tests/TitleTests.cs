/*
 * Checks the title scene: logo, title music, icon ad and boot count on start, the demo cart's
 * height, option volumes kept over a restart, the remove-ad panel when billing refuses, the help
 * pages under a Japanese locale, the service buttons, the debug panel, and Escape quitting from
 * the title and from a run. Tests act mainly through Do commands and read the engine log and
 * 'show' text.
 */
using System;
using UnityEngine;
using Xunit;

public class TitleTests : GameWorld {
	const string Menu = "TitleCanvas/TitleMenuPanel/";

	/// <summary>
	/// True when the object's 'show' reply starts with its path and ': active', so an 'inactive'
	/// reply does not count.
	/// </summary>
	static bool Active(string path) {
		return Do("show " + path).StartsWith(path + ": active");
	}

	[Fact]
	public void TitleShowsTheLogoPlaysItsBgmShowsTheIconAdAndCountsTheBoot() {
		Boot(1);
		Do("frames 60");
		// The English logo is expected here; the help test switches LANG to Japanese and gets the
		// jp logo.
		Assert.Contains("sprite=title_logo_en", Do("show TitleCanvas/TitleLogo"));
		Assert.True(Logged("play bgmTitle"));
		Assert.True(Logged("would show 5 icons"));
		Assert.True(Logged("Boot Count:1"));
	}

	[Fact]
	public void TheDemoCartRunsOnGroundAtHeightZero() {
		Boot(2);
		LowerTheGroundToZero();
		Do("frames 30");
		// With the ground lowered to zero the cart's y must be 0.3, compared to 3 decimal places.
		Assert.Equal(0.3f, GameObject.Find("DemoCart").transform.position.y, 3);
	}

	[Fact]
	public void OptionVolumesAreKeptAfterARestart() {
		Boot(2);
		// no frame between the presses: each press still comes after the Starts that are due
		Do("click " + Menu + "OptionButton",
			"slide " + Menu + "OptionPanel/BackPanel/BgmSlider 0.3", "slide " + Menu + "OptionPanel/BackPanel/SeSlider 0.6",
			"click " + Menu + "OptionPanel/BackPanel/CloseButton");
		// The panel closes and no exception was logged although the slides ran with no frame in
		// between.
		Assert.False(Active(Menu + "OptionPanel"));
		Assert.False(Logged("Exception"));

		// A restart; the boot count of 2 below shows the save from the first boot survived.
		Boot(2);
		Do("frames 2", "click " + Menu + "OptionButton", "frames 2");
		// Both saved volumes reach the players: the title BGM loops at 0.3 and the decide sound
		// plays at 0.6.
		Assert.True(Logged("play bgmTitle volume 0.3 loop"));
		Assert.True(Logged("play one shot seButtonDecide volume 0.6"));
		Assert.Contains("value=0.3", Do("show " + Menu + "OptionPanel/BackPanel/BgmSlider"));
		Assert.Contains("value=0.6", Do("show " + Menu + "OptionPanel/BackPanel/SeSlider"));
		Assert.True(Logged("Boot Count:2"));
	}

	[Fact]
	public void RemoveAdPurchaseRefusedByBillingUnlocksTheButtons() {
		Boot(3);
		string back = Menu + "RemoveAdPanel/BackPanel/";
		Do("frames 2", "click " + Menu + "OptionButton", "frames 2", "click " + Menu + "OptionPanel/BackPanel/BuyButton", "frames 2");
		Assert.Contains("text=\"Advertisement\\ncancellation\"", Do("show " + back + "ItemNameText"));

		// An empty reply from Do means the click went through; the debug button below replies
		// 'refused' instead.
		Assert.Equal("", Do("click " + back + "BuyButton"));
		// Billing refuses the purchase, both buttons become pressable again and the remove-ad flag
		// stays false.
		Assert.True(Logged("cancelled (unpaid)"));
		Assert.Contains("interactable=True", Do("show " + back + "BuyButton"));
		Assert.Contains("interactable=True", Do("show " + back + "RestoreButton"));
		Assert.False(SingletonMonoBehaviour<SaveManager>.Instance.Purchase_IsRemoveAd);

		Assert.Equal("", Do("click " + back + "RestoreButton"));
		Assert.True(Logged("onRestoreTransactionsFinished:True"));
		Assert.Contains("interactable=True", Do("show " + back + "BuyButton"));

		// Cancel goes back from the remove-ad panel to the options panel.
		Do("click " + back + "CancelButton");
		Assert.False(Active(Menu + "RemoveAdPanel"));
		Assert.True(Active(Menu + "OptionPanel"));
	}

	[Fact]
	public void HelpShowsTheSixPagesOfTheLanguage() {
		// LANG is saved and put back in the finally, so later tests keep the earlier locale even
		// if an assertion fails.
		string lang = Environment.GetEnvironmentVariable("LANG");
		Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
		try {
			Boot(4);
			Do("frames 2", "click " + Menu + "HelpButton", "frames 2");
			// Pages Help01 to Help06 each show the matching jp sprite.
			for (int i = 1; i <= 6; i++) {
				Assert.Contains("active sprite=help_jp_0" + i, Do("show " + Menu + "HelpPanel/Help0" + i));
			}
			Assert.Contains("sprite=title_logo_jp", Do("show TitleCanvas/TitleLogo"));
		} finally {
			Environment.SetEnvironmentVariable("LANG", lang);
		}
		Do("click " + Menu + "HelpPanel/CloseButton");
		Assert.False(Active(Menu + "HelpPanel"));
	}

	[Fact]
	public void ServiceButtonsOpenRankingProfileMovieListAndOfferWall() {
		Boot(5);
		Do("frames 30");
		Assert.Contains("interactable=True", Do("show " + Menu + "RecPlayButton"));
		// All four presses go in one Do, and each plays the decide sound once, giving 4.
		Do("click " + Menu + "RankingButton", "click " + Menu + "LobiSettingButton", "click " + Menu + "MovieListButton", "click " + Menu + "RecommendButton");
		Assert.True(Logged("Lobi: ranking screen opens"));
		Assert.True(Logged("Lobi: profile screen opens"));
		Assert.True(Logged("Lobi: recorded video list opens"));
		Assert.True(Logged("would show the offer wall"));
		Assert.Equal(4, LogCount("play one shot seButtonDecide"));
	}

	[Fact]
	public void DebugPanelTogglesFpsAndForcedTutorial() {
		Boot(6);
		string back = Menu + "DebugPanel/BackPanel/";
		Do("frames 2");
		// The debug button refuses a click, so its handler is called directly.
		Assert.Contains("refused", Do("click " + Menu + "DebugButton"));
		Find<TitlePanel>().OnDebugBtn();
		Do("frames 2");
		Assert.Contains("text=\"未購入\"", Do("show " + back + "PurchaseStatusText"));
		Assert.Contains("text=\"OFF\"", Do("show " + back + "FpsButton/FpsBtnText"));
		Assert.Contains("text=\"OFF\"", Do("show " + back + "TutoButton/TutoBtnText"));

		// 60 frames give the FPS display time to log a reading.
		Do("click " + back + "FpsButton", "click " + back + "TutoButton", "frames 60");
		Assert.Contains("text=\"ON\"", Do("show " + back + "FpsButton/FpsBtnText"));
		Assert.Contains("text=\"ON\"", Do("show " + back + "TutoButton/TutoBtnText"));
		Assert.True(Logged("FPS "));
		Do("click " + back + "MovieListButton", "click " + Menu + "DebugPanel/CloseButton");
		Assert.True(Logged("Lobi: recorded video list opens"));
		Assert.False(Active(Menu + "DebugPanel"));

		StartRun();	// the tutorial was marked done, but the debug switch forces it
		Assert.True(Active("GamePlayGui/TutorialPanel"));
	}

	[Fact]
	public void EscapeQuitsFromTheTitleAndFromARun() {
		Boot(7);
		// Escape on the title answers the quit dialog with Yes and requests the quit.
		Do("frames 2", "key Escape");
		Assert.True(EngineHost.QuitRequested);
		Assert.True(Logged("QuitDialog: Yes"));

		Boot(7);
		StartRun();
		// Starting a run does not quit; only the Escape pressed during the run does.
		Assert.False(EngineHost.QuitRequested);
		Do("key Escape");
		Assert.True(EngineHost.QuitRequested);
	}
}
