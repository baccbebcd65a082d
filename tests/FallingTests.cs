// Faults mended in the falling-meteor controllers: metController, metControllerVeg, metControllerBoss, metControllerMines.
using UnityEngine;
using Xunit;

public class FallingTests {
	internal static GameObject fire(Level l, float y) {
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
			GameObject high = fire(l, 700);
			GameObject low = fire(l, 200);
			Play.until(l, () => !low.renderer.enabled);
			Assert.Equal(new[] { high }, fxHelper.Instance.missileList.ToArray());
			if (controller != "metControllerMines") Assert.Equal(before, Play.get<int>(l.controller, "scoreNum"));
		}
	}

	[Fact]
	public void a_landed_missile_leaves_the_list_in_any_order_and_costs_nothing() {
		missilesLand("metController", "metControllerVeg", "metControllerMines");
	}

	[Fact]
	public void a_tapped_meteor_hidden_but_still_falling_is_not_hit_again() {
		foreach (string controller in new[] { "metController", "metControllerVeg", "metControllerBoss" }) {
			Level l = Play.started(Play.start(controller, controller == "metControllerBoss" ? "Episode1Boss" : "level3"));
			GameObject m = Play.visible(l, "meteor");
			Play.freeze(l);
			int before = Play.get<int>(l.controller, "scoreNum");
			Play.tap(l, m);
			Play.tap(l, m);
			Assert.Equal(before - 1, Play.get<int>(l.controller, "scoreNum"));
		}
	}

	/// <summary>Meteor 1 turns hot when the timer runs out and white again at its next recycle.</summary>
	internal static void hotTurnsWhite(params string[] controllers) {
		foreach (string controller in controllers) {
			Level l = Play.start(controller, controller == "metControllerMines" ? "level10" : "level2");
			GameObject hot = Play.get<GameObject>(l.controller, "meteor1");
			Play.set(l.controller, "hotMin", 0.5f);
			Play.set(l.controller, "hotMax", 0.5f);
			Play.started(l);
			Play.set(l.controller, "hotMin", 1000f);
			Play.set(l.controller, "hotMax", 1000f);
			if (controller == "metControllerRP") ((metControllerRP)l.controller).sheepNum = -100;
			Play.until(l, () => gameSettings.hotMeteor && Play.onScreen(hot));
			float y = hot.transform.position.y;
			Play.until(l, () => { bool recycled = hot.transform.position.y > y + 1f; y = hot.transform.position.y; return recycled; });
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
		Play.until(l, () => c.sheepNum < 2);
		Assert.Equal(1, c.sheepNum);
		Assert.NotNull(l.find("growing9"));
		Assert.Single(counts.FindAll(n => n == 3));
	}
}
