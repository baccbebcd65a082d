// Faults mended in the swipe controllers: metControllerB, metControllerP, metControllerRP.
using UnityEngine;
using Xunit;

public class SwipeTests {
	/// <summary>A second tap, double tap or swipe on a meteor already destroyed and hidden counts nothing.</summary>
	static void hitsOnce(string controller, int phase, string prefix, string hit) {
		GameObject m;
		Level l = Play.inPhase(controller, phase, prefix, out m);
		int before = Play.get<int>(l.controller, "scoreNum");
		// The same meteor is hit twice, so the count must fall by exactly one.
		Play.hit(l, m, hit);
		Play.hit(l, m, hit);
		Assert.Equal(before - 1, Play.get<int>(l.controller, "scoreNum"));
	}

	[Fact]
	public void a_hidden_meteor_is_not_hit_again_by_tap_double_tap_or_swipe() {
		hitsOnce("metControllerB", 1, "meteor", "tap");
		hitsOnce("metControllerB", 2, "bigmeteor", "double");
		hitsOnce("metControllerB", 3, "meteoricicle", "swipe");
		hitsOnce("metControllerP", 1, "meteor", "tap");
		hitsOnce("metControllerP", 2, "bigmeteor", "double");
		hitsOnce("metControllerP", 3, "meteoricicle", "swipe");
		hitsOnce("metControllerRP", 1, "meteor", "tap");
		hitsOnce("metControllerRP", 2, "bigmeteor", "double");
		// On metControllerRP the swipe meteor comes in phase 4, not phase 3.
		hitsOnce("metControllerRP", 4, "meteoricicle", "swipe");
	}

	[Fact]
	public void missiles_land_without_cost_and_the_hot_meteor_turns_white() {
		// Both checks run through helpers in FallingTests, each given all three controllers.
		FallingTests.missilesLand("metControllerB", "metControllerP", "metControllerRP");
		FallingTests.hotTurnsWhite("metControllerB", "metControllerP", "metControllerRP");
	}

	[Fact]
	public void challenge_phase_ends_when_the_count_passes_its_threshold_between_landings() {
		foreach (string controller in new[] { "metControllerP", "metControllerRP" }) {
			Level l = Play.started(Play.start(controller, "level5", "normal", true));
			// A count of 90 in challenge mode is past the threshold, so normalPhaseEnded must turn
			// true while waiting between landings.
			Play.set(l.controller, "scoreNum", 90);
			Play.until(l, () => Play.get<bool>(l.controller, "normalPhaseEnded"));
		}
	}

	[Fact]
	public void a_finger_held_while_the_small_meteors_retire_fires_once() {
		foreach (string controller in new[] { "metControllerP", "metControllerRP" }) {
			Level l = Play.started(Play.start(controller, "level5"));
			Play.freeze(l);
			// Both flags are set by hand to skip ahead to the phase where the small meteors
			// retire, and one frame lets the controller act on them.
			Play.set(l.controller, "phaseEnded1", true);
			Play.set(l.controller, "normalPhaseEnded", true);
			l.frame();
			Vector3 spot = LevelTests.freeSpot(l);
			// One Began touch followed by nine Stationary frames at a free spot must yield a
			// single missile, not one per frame.
			for (int i = 0; i < 10; i++) l.frame(new Touch(new Vector2(spot.x, spot.y), i == 0 ? TouchPhase.Began : TouchPhase.Stationary));
			Assert.Single(fxHelper.Instance.missileList);
		}
	}
}
