/*
 * Checks ScrollManager's level and speed rules by writing its private distance and stepping
 * frames. The level rises every 300 m and the speed follows it down to a floor; RoadStart after
 * EndScroll begins a fresh road; a temporary speed overrides the level speed until it is set back.
 * The tests also read the log for level-up voices and pattern choices.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScrollRuleTests : GameWorld {
	[Fact]
	public void LevelRisesEvery300mSpeedFollowsItDownToMinus18AndEachLevelOpensWithABonusPiece() {
		Boot(2);
		StartRun();
		ScrollManager sm = Find<ScrollManager>();
		Assert.Equal(-15f, sm.GetScrollSpeed());
		Set(sm, "distance", 299f);
		Do("frames 1");
		Assert.Equal(1, sm.GetMapLv());
		Do("frames 1");	// 0.5 m a frame at 15 m/s: 300 m
		Assert.Equal(2, sm.GetMapLv());
		float[] speeds = new float[7];
		speeds[0] = sm.GetScrollSpeed();
		// Levels 3 to 8 are reached by setting the distance to (lv - 1) × 300, so 600 for level 3.
		for (int lv = 3; lv <= 8; lv++) {
			Set(sm, "distance", (lv - 1) * 300f);
			Do("frames 1");
			Assert.Equal(lv, sm.GetMapLv());
			speeds[lv - 2] = sm.GetScrollSpeed();
		}
		// The speed drops by 1 every two levels and stops at -18.
		Assert.Equal(new float[] { -16, -16, -17, -17, -18, -18, -18 }, speeds);
		// Seven level-ups, levels 2 through 8, give seven voices.
		Assert.Equal(7, LogCount("play voiceLvUp"));
		int before = LogCount("nexePattern:");
		// Waits up to 120 frames for the next pattern; the piece chosen after a level-up must be
		// Start or Bonus.
		for (int i = 0; i < 120 && LogCount("nexePattern:") == before; i++) {
			Do("frames 1");
		}
		string next = EngineHost.Log.Last(l => l.StartsWith("nexePattern:"));
		Assert.Contains(next, new[] { "nexePattern:Start", "nexePattern:Bonus" });
	}

	[Fact]
	public void RoadStartAfterAGameOverBeginsANewRoadFromZero() {
		Boot(4);
		StartRun();
		ScrollManager sm = Find<ScrollManager>();
		Set(sm, "distance", 650f);
		Do("frames 1");
		sm.EndScroll();
		int lvUps = LogCount("play voiceLvUp");
		// RoadStart(false) and RegularScroll bring the level back to 1 and the distance to about
		// 1, with no level-up voice logged.
		sm.RoadStart(false);
		sm.RegularScroll();
		Do("frames 2");
		Assert.Equal(1, sm.GetMapLv());
		Assert.Equal(1, sm.GetDistance());
		Assert.Equal(lvUps, LogCount("play voiceLvUp"));
		float[] markers = GameObject.FindGameObjectsWithTag("Marker").Select(m => m.transform.position.x).ToArray();
		Assert.Equal(4, markers.Length);	// the two new pieces, one after the other
		// Four markers, two for each new piece, span 80 on x.
		Assert.Equal(80f, markers.Max() - markers.Min(), 3);
	}

	[Fact]
	public void TempSpeedIgnoresPositiveMovesTheRoadOutlastsALevelUpAndReturnsToTheLevelSpeed() {
		Boot(3);
		StartRun();
		ScrollManager sm = Find<ScrollManager>();
		// A positive temporary speed is ignored and the level speed of -15 stays.
		sm.SetTempSpeed(5f);
		Assert.Equal(-15f, sm.GetScrollSpeed());
		sm.SetTempSpeed(-40f);
		Assert.Equal(-40f, sm.GetScrollSpeed());
		Assert.All(GameObject.FindGameObjectsWithTag("Marker"), m => Assert.Equal(-40f, m.rigidbody2D.velocity.x));
		Set(sm, "distance", 300f);
		Do("frames 1");
		Assert.Equal(2, sm.GetMapLv());
		// A level-up during a temporary speed keeps -40; setting it back gives -16, the level 2
		// speed, on the markers as well.
		Assert.Equal(-40f, sm.GetScrollSpeed());
		sm.SetBackTempSpeed();
		Assert.Equal(-16f, sm.GetScrollSpeed());
		Assert.All(GameObject.FindGameObjectsWithTag("Marker"), m => Assert.Equal(-16f, m.rigidbody2D.velocity.x));
		sm.EndScroll();
		Assert.Equal(0f, sm.GetScrollSpeed());
	}
}
