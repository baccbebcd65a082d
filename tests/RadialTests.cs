// Faults mended in the radial controllers: radialmetController, radialmetControllerAll, radialmetControllerLava.
using UnityEngine;
using Xunit;

public class RadialTests {
	[Fact]
	public void a_tapped_meteor_hidden_but_still_flying_is_not_hit_again() {
		FallingTests.tapsOnce("radialmetController", "level3");
		FallingTests.tapsOnce("radialmetControllerLava", "level14");
	}

	[Fact]
	public void the_hot_meteor_turns_red_off_screen_and_white_after_its_pass() {
		// For names starting with radial, hotTurnsWhite sets sheepNum to 100 before the start.
		FallingTests.hotTurnsWhite("radialmetController", "radialmetControllerAll", "radialmetControllerLava");
	}

	[Fact]
	public void a_missile_through_the_centre_costs_nothing() {
		foreach (string controller in new[] { "radialmetController", "radialmetControllerAll" }) {
			Level l = Play.started(Play.start(controller, "level3"));
			Play.freeze(l);
			int sheep = Play.get<int>(l.controller, "sheepNum");
			// From x 180 at height 600 the tap point moves right in steps of 20 until no collider
			// on layer 1 is there, so the tap fires a missile rather than hitting a meteor.
			float x = 180;
			while (Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(new Vector2(x, 600)), 1)) x += 20;
			l.tap(x, 600);
			GameObject missile = fxHelper.Instance.missileList[0];
			// Once the missile is hidden, sheepNum must be unchanged and missileList empty.
			Play.until(l, () => !missile.renderer.enabled);
			Assert.Equal(sheep, Play.get<int>(l.controller, "sheepNum"));
			Assert.Empty(fxHelper.Instance.missileList);
		}
	}
}
