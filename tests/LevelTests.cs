// One test a level script job of ../shared/JOBS.md (1 to 13), played through the host's scene and frame step.
using UnityEngine;
using Xunit;

public class LevelTests {
	/// <summary>
	/// Tries six screen points, left and right edges at heights 400, 250 and 550, and returns the
	/// first that no collider on layer 1 covers, so a tap there hits no meteor; it throws when all
	/// six are covered.
	/// </summary>
	internal static Vector3 freeSpot(Level l) {
		foreach (Vector2 p in new[] { new Vector2(20, 400), new Vector2(460, 400), new Vector2(20, 250), new Vector2(460, 250), new Vector2(20, 550), new Vector2(460, 550) })
			if (!Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(p), 1)) return p;
		throw new System.Exception("no free spot");
	}

	[Fact]
	public void metController_tap_destroys_a_meteor_and_counts_down_or_up_in_challenge_and_empty_tap_drops_a_missile() {
		Level l = Play.started(Play.start("metController", "level1"));
		metController c = (metController)l.controller;
		GameObject m = Play.visible(l, "meteor");
		int before = c.scoreNum;
		// A tap on a meteor hides it, lowers scoreNum by one and logs the GunFire sound.
		Play.tap(l, m);
		Assert.False(m.renderer.enabled);
		Assert.Equal(before - 1, c.scoreNum);
		Assert.True(Play.said("native sound GunFire.wav"));
		Play.freeze(l);
		Vector3 spot = freeSpot(l);
		// A tap on empty sky with falling stopped drops exactly one missile.
		l.tap(spot.x, spot.y);
		Assert.Single(fxHelper.Instance.missileList);

		// The fourth argument starts the same level as a challenge, where a hit raises scoreNum
		// instead.
		l = Play.started(Play.start("metController", "level1", "normal", true));
		c = (metController)l.controller;
		before = c.scoreNum;
		Play.tap(l, Play.visible(l, "meteor"));
		Assert.Equal(before + 1, c.scoreNum);
		Play.noExceptions();
	}

	[Fact]
	public void metController_landing_on_level1_costs_a_sheep_and_no_sheep_left_loses() {
		Level l = Play.started(Play.start("metController", "level1"));
		metController c = (metController)l.controller;
		// No taps are made, so the first landing takes sheepNum below 6; it removes sheep6, leaves
		// a gExplosion and scoreNum reads 99.
		Play.until(l, () => c.sheepNum < 6);
		Assert.Null(l.find("sheep6"));
		Assert.NotNull(l.find("gExplosion"));
		Assert.Equal(99, c.scoreNum);
		// Left alone, landings take all six sheep and the round ends as a loss.
		Play.until(l, () => gameSettings.endLevel);
		Assert.Equal(0, c.sheepNum);
		Assert.False(gameSettings.levelSuccess);
	}

	[Fact]
	public void metController_count_zero_wins_and_saves_progress() {
		Level l = Play.start("metController", "level1");
		// On a fresh PlayerPrefs file level1 starts with currentLevel 2, and the win raises it to
		// 3 both in gameSettings and in the saved prefs.
		Assert.Equal(2, gameSettings.currentLevel);
		Play.started(l);
		GameObject m = Play.visible(l, "meteor");
		((metController)l.controller).scoreNum = 1;
		Play.tap(l, m);
		// The end flags are read 1.2 game seconds after the hit.
		l.wait(1.2f);
		Assert.True(gameSettings.endLevel);
		Assert.True(gameSettings.levelSuccess);
		Assert.Equal(3, gameSettings.currentLevel);
		Assert.Equal(3, PlayerPrefs.GetInt("currentLevel"));
	}

	[Fact]
	public void metController_level2_meteors_drift_sideways_and_tapping_the_hot_meteor_loses() {
		Level l = Play.start("metController", "level2");
		metController c = (metController)l.controller;
		c.hotMin = c.hotMax = 0.5f;
		Play.started(l);
		GameObject m = Play.visible(l, "meteor_");
		float x = Level.screenOf(m).x;
		// One frame must move a level2 meteor left on screen.
		l.frame();
		Assert.True(Level.screenOf(m).x < x);
		// The hot meteor is meteor grey1r_0, and the wait needs both the hot flag and the meteor
		// on screen so that the tap can reach it.
		GameObject hot = l.find("meteor grey1r_0");
		Play.until(l, () => gameSettings.hotMeteor && Play.onScreen(hot));
		Assert.Equal(Color.red, hot.GetComponent<SpriteRenderer>().color);
		Play.tap(l, hot);
		l.wait(1.2f);
		Assert.True(gameSettings.endLevel);
		Assert.False(gameSettings.levelSuccess);
		Assert.True(Play.said("sound redHitSound"));
	}

	[Fact]
	public void metController_level13_crosshair_tap_gives_fire_damage_and_goes_home_and_destroyAlien_gives_a_meteor_back() {
		Level l = Play.started(Play.start("metController", "level13"));
		metController c = (metController)l.controller;
		GameObject cross = l.find("crosshair");
		Vector3 home = cross.transform.position;
		Play.freeze(l);
		Vector3 spot = freeSpot(l);
		// The crosshair is placed on a free spot and tapped there, so the tap hits it and no
		// meteor; that leaves fireDamage1, takes scoreNum to 99 and sends the crosshair back to
		// its starting height.
		cross.transform.position = Camera.main.ScreenToWorldPoint(spot);
		l.tap(spot.x, spot.y);
		Assert.NotNull(l.find("fireDamage1"));
		Assert.Equal(99, c.scoreNum);
		Assert.Equal(home.y, cross.transform.position.y);
		// destroyAlien, sent as a message, gives the point back and scoreNum returns to 100.
		l.send("metController", "destroyAlien");
		Assert.Equal(100, c.scoreNum);
		Assert.True(Play.said("sound alienExplosion"));
	}

	[Fact]
	public void metControllerVeg_every_fifth_hit_grows_a_plot_a_landing_clears_it_and_nine_full_plots_win() {
		Level l = Play.started(Play.start("metControllerVeg", "level3"));
		metControllerVeg c = (metControllerVeg)l.controller;
		GameObject plot = l.find("growing1");
		// The plot stays hidden for the first four hits and shows after the fifth; a later landing
		// hides it again.
		for (int i = 0; i < 5; i++) {
			Assert.False(plot.renderer.enabled);
			Play.tap(l, Play.visible(l, "meteor"));
		}
		Assert.True(plot.renderer.enabled);
		Play.until(l, () => !plot.renderer.enabled);

		System.Collections.Generic.List<int> counts = Play.get<System.Collections.Generic.List<int>>(c, "vegCounts");
		// Eight plots are set full at 3 and the ninth at 2, with vegNum at 4, so the next hit
		// counts as the fifth and fills the ninth plot; sheepNum then reads 9 and the round is
		// won.
		for (int i = 0; i < 9; i++) counts[i] = i < 8 ? 3 : 2;
		Play.set(c, "vegNum", 4);
		Play.tap(l, Play.visible(l, "meteor"));
		Assert.Equal(9, c.sheepNum);
		l.wait(1.2f);
		Assert.True(gameSettings.levelSuccess);
		Assert.True(gameSettings.endLevel);
	}

	[Fact]
	public void radialmetController_level3_hits_count_down_and_landings_give_fire_damage() {
		Level l = Play.started(Play.start("radialmetController", "level3"));
		radialmetController c = (radialmetController)l.controller;
		GameObject m = Play.visible(l, "meteor");
		int before = c.scoreNum;
		Play.tap(l, m);
		Assert.Equal(before - 1, c.scoreNum);
		Play.until(l, () => c.sheepNum < 6);
		Assert.NotNull(l.find("fireDamage0"));
	}

	[Fact]
	public void radialmetController_level5_crosshair_jumps_to_a_light_first_strike_turns_it_red_second_removes_it() {
		Level l = Play.start("radialmetController", "level5");
		radialmetController c = (radialmetController)l.controller;
		c.hotMin = c.hotMax = 1.5f;
		// A large sheepNum keeps landings from ending the round during the waits, since zero sheep
		// loses.
		c.sheepNum = 100;
		Play.started(l);
		GameObject cross = l.find("crosshair");
		Vector3 home = cross.transform.position;
		// The crosshair is tapped only at height 4, and the light struck is the one of the three
		// pinkLights whose x equals the crosshair's.
		Play.untilTappable(l, cross, () => cross.transform.position.y == 4f);
		GameObject light = null;
		for (int i = 1; i <= 3; i++)
			if (l.find("pinkLight" + i).transform.position.x == cross.transform.position.x) light = l.find("pinkLight" + i);
		// The first strike turns the light red, takes scoreNum to 99 and sends the crosshair home;
		// the second hides the light and takes scoreNum to 98.
		Play.tap(l, cross);
		Assert.Equal(Color.red, light.GetComponent<SpriteRenderer>().color);
		Assert.Equal(home.y, cross.transform.position.y);
		Assert.Equal(99, c.scoreNum);
		Play.untilTappable(l, cross, () => true);
		Play.tap(l, cross);
		Assert.False(light.renderer.enabled);
		Assert.Equal(98, c.scoreNum);
	}

	[Fact]
	public void metControllerB_small_meteors_tap_big_meteors_double_tap_icicles_swipe() {
		Level l = Play.started(Play.start("metControllerB", "level4"));
		metControllerB c = (metControllerB)l.controller;
		int before = c.scoreNum;
		GameObject m = Play.visible(l, "meteor");
		Play.tap(l, m);
		Assert.False(m.renderer.enabled);
		// With scoreNum at 91 a big meteor is awaited; its first tap leaves it shown and the
		// second hides it, taking the count from 91 to 89.
		c.scoreNum = 91;
		GameObject big = Play.visible(l, "bigmeteor");
		Play.freeze(l);
		Vector3 p = Level.screenOf(big);
		l.tap(p.x, p.y);
		Assert.True(big.renderer.enabled);
		l.tap(p.x, p.y);
		Assert.False(big.renderer.enabled);
		Assert.Equal(89, c.scoreNum);

		// Icicles are awaited with scoreNum 81 and speed 520; a 200-pixel swipe from left to right
		// through one hides it and lowers the count by one.
		c.speed = 520f;
		c.scoreNum = 81;
		GameObject ice = Play.visible(l, "meteoricicle");
		Play.freeze(l);
		before = c.scoreNum;
		p = Level.screenOf(ice);
		l.swipe(p.x - 100, p.y, p.x + 100, p.y);
		Assert.False(ice.renderer.enabled);
		Assert.Equal(before - 1, c.scoreNum);
		Play.noExceptions();
	}

	[Fact]
	public void metControllerP_phases_end_slot_by_slot_and_challenge_loops_back_to_small_meteors() {
		Level l = Play.started(Play.start("metControllerP", "level5"));
		GameObject big = l.find("bigmeteor_0");
		// Once bigmeteor_0 is active at level5, all five small meteor slots must be inactive.
		Play.until(l, () => big.activeSelf);
		foreach (string name in new[] { "meteor grey1r_0", "meteor_1", "meteor_2", "meteor_3", "meteor_4" })
			Assert.False(l.find(name).activeSelf);

		l = Play.start("metControllerP", "level5", "normal", true);
		metControllerP c = (metControllerP)l.controller;
		// A challenge round is started in phase 3 at scoreNum 199; the first phase change must
		// loop phase back to 1 with the icicle slot turned off.
		Play.set(c, "phase", 3);
		Play.started(l);
		c.scoreNum = 199;
		Play.until(l, () => Play.get<int>(c, "phaseCount") == 1);
		Assert.Equal(1, Play.get<int>(c, "phase"));
		Assert.False(l.find("meteoricicle_0").activeSelf);
		Play.noExceptions();
	}

	[Fact]
	public void metControllerRP_tap_shows_onion_landings_give_fire_damage_and_six_sheep_lose() {
		Level l = Play.started(Play.start("metControllerRP", "level8"));
		metControllerRP c = (metControllerRP)l.controller;
		// A hit at level8 leaves onionExplosion; with no more taps the round ends lost, with
		// sheepNum at 6 and fireDamage2 present.
		Play.tap(l, Play.visible(l, "meteor"));
		Assert.NotNull(l.find("onionExplosion"));
		Play.until(l, () => gameSettings.endLevel);
		Assert.Equal(6, c.sheepNum);
		Assert.NotNull(l.find("fireDamage2"));
		Assert.False(gameSettings.levelSuccess);
	}

	[Fact]
	public void metControllerBoss_falling_and_rising_meteors_swap_every_EnergyGain_arrivals() {
		Level l = Play.start("metControllerBoss", "Episode1Boss");
		metControllerBoss c = (metControllerBoss)l.controller;
		// EnergyGain 3, set before the start, brings the swap after three arrivals. Phase 2 shows
		// meteorfire_0, hides the grey meteor and enables the controller's second BoxCollider2D in
		// place of the first, and phase 1 later brings the grey meteor back.
		c.EnergyGain = 3;
		Play.started(l);
		GameObject fire = l.find("meteorfire_0");
		Play.until(l, () => fire.activeSelf);
		Assert.Equal(2, c.phase);
		Assert.False(l.find("meteor grey1r_0").activeSelf);
		Assert.True(c.gameObject.GetComponents<BoxCollider2D>()[1].enabled);
		Assert.False(c.gameObject.GetComponents<BoxCollider2D>()[0].enabled);
		Play.until(l, () => c.phase == 1 && l.find("meteor grey1r_0").activeSelf);
		Assert.False(fire.activeSelf);
		Play.noExceptions();
	}

	[Fact]
	public void metControllerMines_tapping_the_hot_mine_ends_the_round() {
		Level l = Play.start("metControllerMines", "level10");
		metControllerMines c = (metControllerMines)l.controller;
		// EnergyGain 100 keeps the diver phase away while the test waits for the hot mine to come
		// on screen.
		c.EnergyGain = 100;
		Play.started(l);
		GameObject mine = l.find("minemeteor_0");
		Play.until(l, () => gameSettings.hotMeteor && Play.onScreen(mine));
		Play.tap(l, mine);
		l.wait(1.2f);
		Assert.True(gameSettings.endLevel);
		Assert.False(gameSettings.levelSuccess);
	}

	[Fact]
	public void metControllerMines_after_EnergyGain_arrivals_the_meteors_retire_and_the_diver_phase_starts() {
		Level l = Play.started(Play.start("metControllerMines", "level10"));
		metControllerMines c = (metControllerMines)l.controller;
		// With the level's own EnergyGain the wait ends when diverUp turns true, by which time the
		// mine and meteor_4 are inactive.
		Play.until(l, () => c.diverUp);
		Assert.False(l.find("minemeteor_0").activeSelf);
		Assert.False(l.find("meteor_4").activeSelf);
	}

	[Fact]
	public void radialmetControllerAll_a_spaceman_reaching_safety_counts_down_and_the_last_wins_level4() {
		Level l = Play.start("radialmetControllerAll", "level4");
		radialmetControllerAll c = (radialmetControllerAll)l.controller;
		// No taps are made: hot bounds of 0.2, a large sheepNum and scoreNum 1 let the first
		// spaceman to reach safety end the count, and the win sets level4Done to 1 in gameSettings
		// and in prefs.
		c.hotMin = c.hotMax = 0.2f;
		c.sheepNum = 100;
		c.scoreNum = 1;
		Play.started(l);
		Play.until(l, () => gameSettings.endLevel);
		Assert.True(gameSettings.levelSuccess);
		Assert.Equal(1, gameSettings.level4Done);
		Assert.Equal(1, PlayerPrefs.GetInt("level4Done"));
	}

	[Fact]
	public void radialmetControllerAll_tapping_a_spaceman_loses() {
		Level l = Play.start("radialmetControllerAll", "level9");
		radialmetControllerAll c = (radialmetControllerAll)l.controller;
		c.hotMin = c.hotMax = 0.2f;
		c.sheepNum = 100;
		Play.started(l);
		GameObject spaceman = null;
		Play.until(l, () => {
			// Scans the scene each frame for an on-screen meteor slot wearing the spaceman sprite.
			foreach (GameObject go in UnityEngine.Engine.scene)
				if (go.name.Contains("meteor") && Play.onScreen(go) && go.GetComponent<SpriteRenderer>().sprite.name == "spaceman") spaceman = go;
			return spaceman != null;
		});
		Play.tap(l, spaceman);
		l.wait(1.2f);
		Assert.True(gameSettings.flashFail);
		Assert.Equal("You hit the\nAstronaut", l.menu.ingameText.text);
	}

	[Fact]
	public void radialmetControllerLava_start_shrinks_the_boss_and_fires_its_small_missiles() {
		Level l = Play.start("radialmetControllerLava", "level14");
		// checkHits is pressed without Play.started's wait, so startBossLevel is checked at once
		// and the boss shrink one frame later, before the small missiles appear after 1.1 seconds.
		l.press("checkHits");
		Assert.True(gameSettings.startBossLevel);
		l.frame();
		GameObject bot = l.find("botObj");
		Assert.True(bot.GetComponent<Animator>().GetBool("goSmall"));
		Assert.Equal(0.6f, bot.particleSystem.startSize);
		Assert.False(gameSettings.endBossPhase);
		l.wait(1.1f);
		Assert.True(l.find("smallMissile1").activeSelf);
		Assert.True(Play.said("sound missileSound"));
	}

	[Fact]
	public void radialmetControllerLava_crosshair_taps_move_rocks_and_count_down_then_the_robot_man_phase() {
		Level l = Play.start("radialmetControllerLava", "level14");
		radialmetControllerLava c = (radialmetControllerLava)l.controller;
		c.hotMin = c.hotMax = 1.5f;
		c.sheepNum = 100;
		Play.started(l);
		GameObject cross = l.find("crosshair");
		Play.untilTappable(l, cross, () => cross.transform.position.y == 4f);
		// left records whether the crosshair is over pinkLight1; the tap must set rockMove on the
		// first left rock in that case and on the first right rock otherwise.
		bool left = cross.transform.position.x == l.find("pinkLight1").transform.position.x;
		Play.tap(l, cross);
		Assert.Equal(99, c.scoreNum);
		Assert.True(c.leftRockList[0].GetComponent<Animator>().GetBool("rockMove") == left);
		Assert.True(c.rightRockList[0].GetComponent<Animator>().GetBool("rockMove") == !left);

		// At scoreNum 41 one more strike leads to phase 2, after which the crosshair is seen at
		// height 4, right of pinkLight2.
		c.scoreNum = 41;
		Play.untilTappable(l, cross, () => true);
		Play.tap(l, cross);
		Play.until(l, () => Play.get<int>(c, "phase") == 2);
		Play.until(l, () => cross.transform.position.y == 4f && cross.transform.position.x > l.find("pinkLight2").transform.position.x);
		Play.noExceptions();
	}

	[Fact]
	public void missileController_each_tap_drops_a_missile_from_the_top_that_explodes_on_the_ground() {
		Level l = Play.started(Play.start("missileController", "level12"));
		l.tap(100, 300);
		GameObject missile = fxHelper.Instance.missileList[0];
		Vector3 p = Level.screenOf(missile);
		// The third argument of Assert.Equal is the number of decimal places compared; the missile
		// starts at screen x 100 and above y 760.
		Assert.Equal(100f, p.x, 1);
		Assert.True(p.y > 760);
		Play.until(l, () => fxHelper.Instance.missileList.Count == 0);
		// A destroyed Unity object converts to false, so this checks that the missile is gone once
		// the list empties; the explosion lands at the tap's x.
		Assert.False(missile);
		Assert.Equal(100f, Level.screenOf(l.find("gExplosion")).x, 1);
	}

	[Fact]
	public void mobControl_sheep_walk_and_turn_at_the_limits() {
		Level l = Play.start("metController", "level1");
		Transform sheep = l.find("sheep2").transform;
		float x = sheep.position.x;
		// Sheep walk before the start button is pressed: sheep2 moves left each frame, and once
		// its x scale turns negative, within three seconds, it moves right.
		l.frame();
		Assert.True(sheep.position.x < x);
		Play.until(l, () => sheep.localScale.x < 0, 3f);
		x = sheep.position.x;
		l.frame();
		Assert.True(sheep.position.x > x);
	}
}
