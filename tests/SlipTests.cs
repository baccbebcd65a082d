// The slips mended in radialmetController, metControllerB, metControllerP and metControllerRP.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SlipTests {
	[Fact]
	public void radialmetController_a_landing_lowers_the_count_once() {
		Level l = Play.started(Play.start("radialmetController", "level3"));
		radialmetController c = (radialmetController)l.controller;
		// When sheepNum reaches 5, scoreNum must read 99; counting a landing twice would leave it
		// lower.
		Play.until(l, () => c.sheepNum == 5);
		Assert.Equal(99, c.scoreNum);
	}

	[Fact]
	public void radialmetController_crosshair_counts_down_only_above_zero_and_up_in_challenge() {
		foreach (bool challenge in new[] { false, true }) {
			Level l = Play.start("radialmetController", "level5", "normal", challenge);
			radialmetController c = (radialmetController)l.controller;
			// sheepNum is raised before the start, and scoreNum is zeroed after it, so the tap
			// meets a count of zero: normal mode must leave it at 0, and challenge mode must count
			// it up to 1.
			c.sheepNum = 100;
			Play.started(l);
			GameObject cross = l.find("crosshair");
			c.scoreNum = 0;
			Play.untilTappable(l, cross, () => true);
			Play.tap(l, cross);
			Assert.Equal(challenge ? 1 : 0, c.scoreNum);
		}
	}

	[Fact]
	public void radialmetController_with_no_light_left_the_crosshair_stays_and_meteors_still_recycle() {
		Level l = Play.start("radialmetController", "level5");
		radialmetController c = (radialmetController)l.controller;
		// Equal hotMin and hotMax pin that value, and an empty beamDone list sets up the
		// no-light-left case.
		c.hotMin = c.hotMax = 0.2f;
		c.sheepNum = 100;
		Play.set(c, "beamDone", new List<int>());
		Vector3 home = l.find("crosshair").transform.position;
		Play.started(l);
		// Waiting for four or more landings shows that meteors still recycle, and the crosshair's
		// y must stay where it started.
		Play.until(l, () => c.sheepNum <= 96);
		Play.noExceptions();
		Assert.Equal(home.y, l.find("crosshair").transform.position.y);
	}

	/// <summary>The hit that takes the count to zero wins: the level ends with success.</summary>
	static void winsAtZero(string controller, int phase, string prefix, string hit, string effect = null) {
		GameObject m;
		Level l = Play.inPhase(controller, phase, prefix, out m);
		// A count of 1 lets a single hit reach zero: levelSuccess must be set at once, while
		// endLevel is only checked after the 1.2 second wait.
		Play.set(l.controller, "scoreNum", 1);
		Play.hit(l, m, hit);
		Assert.Equal(0, Play.get<int>(l.controller, "scoreNum"));
		Assert.True(gameSettings.levelSuccess);
		if (effect != null) Assert.NotNull(l.find(effect));
		l.wait(1.2f);
		Assert.True(gameSettings.endLevel);
	}

	[Fact]
	public void metControllerB_P_RP_the_hit_that_reaches_zero_wins() {
		winsAtZero("metControllerB", 1, "meteor", "tap");
		winsAtZero("metControllerB", 3, "meteoricicle", "swipe");
		winsAtZero("metControllerP", 3, "meteoricicle", "swipe");
		winsAtZero("metControllerP", 2, "bigmeteor", "double");
		// Here a swipe also needs a carrotExplosion object, and a double tap a potatoExplosion
		// object.
		winsAtZero("metControllerRP", 4, "meteoricicle", "swipe", "carrotExplosion");
		winsAtZero("metControllerRP", 2, "bigmeteor", "double", "potatoExplosion");
	}
}
