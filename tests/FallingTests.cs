// Faults mended in the falling-meteor controllers: metController, metControllerVeg, metControllerBoss, metControllerMines.
using UnityEngine;
using Xunit;

public class FallingTests {
	internal static GameObject fire(Level l, float y) {
		// Fires from the left edge (x 20) unless a collider on layer 1 covers that point, and then
		// from x 460; the newest missile is the last entry of fxHelper's missileList.
		float x = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(new Vector2(20, y)), 1) ? 460 : 20;
		l.tap(x, y);
		return fxHelper.Instance.missileList[fxHelper.Instance.missileList.Count - 1];
	}

	/// <summary>A missile that lands costs nothing, and the one that landed is the one taken off the list.</summary>
	internal static void missilesLand(params string[] controllers) {
		foreach (string controller in controllers) {
			Level l = Play.started(Play.start(controller, "level3"));
			Play.freeze(l);
			int before = Play.get<int>(l.controller, "scoreNum");
			// The high missile is fired first and the low one second, so the list holds [high,
			// low] while low lands first; the assert below then shows that the removal took low
			// rather than the head of the list.
			GameObject high = fire(l, 700);
			GameObject low = fire(l, 200);
			// A disabled renderer on low is taken as its landing.
			Play.until(l, () => !low.renderer.enabled);
			Assert.Equal(new[] { high }, fxHelper.Instance.missileList.ToArray());
			Assert.Equal(before, Play.get<int>(l.controller, "scoreNum"));
		}
	}

	[Fact]
	public void a_landed_missile_leaves_the_list_in_any_order_and_costs_nothing() {
		missilesLand("metController", "metControllerVeg", "metControllerMines");
	}

	/// <summary>A second tap on a meteor already tapped and hidden, still falling under the finger, does nothing.</summary>
	internal static void tapsOnce(string controller, string level) {
		Level l = Play.started(Play.start(controller, level));
		GameObject m = null;
		// Waits for an on-screen meteor still showing the plain meteor sprite, so the first tap
		// hits an ordinary one.
		Play.until(l, () => (m = Play.visible(l, "meteor")).GetComponent<SpriteRenderer>().sprite.name == "meteor");
		// With falling stopped, the hidden meteor stays under the same screen point for the second
		// tap.
		Play.freeze(l);
		Play.tap(l, m);
		Play.tap(l, m);
		int explosions = 0;
		foreach (GameObject go in Engine.scene) if (go.name == "explosion") explosions++;
		Assert.Equal(1, explosions);
	}

	[Fact]
	public void a_tapped_meteor_hidden_but_still_falling_is_not_hit_again() {
		tapsOnce("metController", "level3");
		tapsOnce("metControllerVeg", "level3");
		tapsOnce("metControllerBoss", "Episode1Boss");
	}

	/// <summary>Meteor 1 turns hot when the timer runs out, and white again when it recycles with no hot period due.</summary>
	internal static void hotTurnsWhite(params string[] controllers) {
		foreach (string controller in controllers) {
			// The mines controller runs on level10, and every other controller passed here runs on
			// level2.
			Level l = Play.start(controller, controller == "metControllerMines" ? "level10" : "level2");
			GameObject hot = Play.get<GameObject>(l.controller, "meteor1");
			// Equal bounds of 0.5 make meteor1 turn hot soon after the start.
			Play.set(l.controller, "hotMin", 0.5f);
			Play.set(l.controller, "hotMax", 0.5f);
			if (controller == "metControllerRP") Play.set(l.controller, "sheepNum", -100);
			if (controller.StartsWith("radial")) Play.set(l.controller, "sheepNum", 100);
			Play.started(l);
			Play.until(l, () => hot.GetComponent<SpriteRenderer>().color == Color.red);
			// Bounds of 1000 keep a second hot period from falling due while the test waits for
			// the recycle.
			Play.set(l.controller, "hotMin", 1000f);
			Play.set(l.controller, "hotMax", 1000f);
			l.wait(0.6f);
			Play.set(l.controller, "colorDone", true);
			Vector3 last = hot.transform.position;
			Play.until(l, () => {
				Vector3 p = hot.transform.position;
				// A move of more than one world unit, x and y added, between two frames is taken
				// as the meteor being sent back to a new start.
				bool recycled = System.Math.Abs(p.x - last.x) + System.Math.Abs(p.y - last.y) > 1f;
				last = p;
				return recycled;
			});
			// One more frame runs after the jump before the colour is read.
			l.frame();
			Assert.Equal(Color.white, hot.GetComponent<SpriteRenderer>().color);
			Assert.False(gameSettings.hotMeteor);
		}
	}

	[Fact]
	public void the_hot_meteor_is_white_again_after_its_next_fall() {
		hotTurnsWhite("metController", "metControllerMines");
	}

	[Fact]
	public void metControllerVeg_a_recycled_meteor_trails_again_and_a_level1_landing_clears_one_crop() {
		Level l = Play.started(Play.start("metControllerVeg", "level3"));
		GameObject m = Play.visible(l, "meteor");
		Play.tap(l, m);
		Play.until(l, () => m.renderer.enabled);
		Assert.True(m.particleSystem.enableEmission);

		l = Play.started(Play.start("metControllerVeg", "level1"));
		metControllerVeg c = (metControllerVeg)l.controller;
		System.Collections.Generic.List<int> counts = Play.get<System.Collections.Generic.List<int>>(c, "vegCounts");
		counts[0] = counts[1] = 3;
		c.sheepNum = 2;
		// One landing from two sheep must leave exactly one, with growing9 still present and only
		// one of the two full crops left at 3.
		Play.until(l, () => c.sheepNum < 2);
		Assert.Equal(1, c.sheepNum);
		Assert.NotNull(l.find("growing9"));
		Assert.Single(counts.FindAll(n => n == 3));
	}
}
