// One test a menu job of ../shared/JOBS.md (14 to 22): NGUI's button messages sent to touchController through the host.
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>A story level won by a tap that takes the count to zero, and the menu that opens.</summary>
	static Level winStory(string level) {
		Level l = Play.started(Play.start("metController", level));
		GameObject m = Play.visible(l, "meteor");
		((metController)l.controller).scoreNum = 1;
		Play.tap(l, m);
		Play.until(l, () => l.menu.backMenu.enabled);
		return l;
	}

	/// <summary>A challenge on level1 lost after six landings, which scores 6.</summary>
	static Level challengeEnd(string difficulty) {
		Level l = Play.started(Play.start("metController", "level1", difficulty, true));
		Play.until(l, () => l.menu.backMenu.enabled);
		Assert.Equal(6, gameSettings.levelScore);
		return l;
	}

	[Fact]
	public void checkHits_starts_the_level_a_second_later_and_removes_level1_butterflies() {
		Level l = Play.start("metController", "level1");
		// One frame runs before the press; the start animation flag and the butterfly removal
		// happen at once, while startLevel stays false at 0.5 seconds and is true by 1.2.
		l.frame();
		l.press("checkHits");
		Assert.True(l.find("startObj").GetComponent<Animator>().GetBool("started"));
		Assert.Null(l.find("butterfly1"));
		Assert.Null(l.find("butterfly2"));
		l.wait(0.5f);
		Assert.False(gameSettings.startLevel);
		l.wait(0.7f);
		Assert.True(gameSettings.startLevel);
		Assert.True(Play.said("sound startSound"));
	}

	[Fact]
	public void checkIngame_story_shows_the_win_or_lose_text_with_yes_or_no_once() {
		Level l = winStory("level1");
		touchController menu = l.menu;
		Assert.Equal(gameSettings.endLevelStrings[0, 0], menu.ingameText.text);
		Assert.True(menu.yesTxt.enabled);
		Assert.False(menu.noTxt.enabled);
		Assert.True(menu.backMenu.GetComponent<Animator>().GetBool("inGameMenu"));
		Assert.False(menu.facebookBtn.enabled);
		// Clearing the text and waiting half a second checks that it is written once and not on
		// every frame.
		menu.ingameText.text = string.Empty;
		l.wait(0.5f);
		Assert.Equal(string.Empty, menu.ingameText.text);

		l = Play.started(Play.start("metController", "level2"));
		// Forcing endLevel on level2 without a win picks endLevelStrings[1, 1] and shows noTxt in
		// place of yesTxt.
		gameSettings.endLevel = true;
		l.frame();
		Assert.Equal(gameSettings.endLevelStrings[1, 1], l.menu.ingameText.text);
		Assert.True(l.menu.noTxt.enabled);
		Assert.False(l.menu.yesTxt.enabled);
	}

	[Fact]
	public void checkIngame_challenge_shows_score_share_buttons_post_only_on_insane_and_new_record() {
		Level l = challengeEnd("insane");
		// On insane the score of 6 shows with the share, post and new-record markers and no sheep
		// head; on easy only the share button comes up, not post.
		Assert.Equal("6", l.menu.menuScore.text);
		Assert.True(l.menu.facebookBtn.enabled);
		Assert.True(l.menu.postBtn.enabled);
		Assert.True(l.menu.newRecord.enabled);
		Assert.False(l.menu.sheepHead.enabled);

		l = challengeEnd("easy");
		Assert.True(l.menu.facebookBtn.enabled);
		Assert.False(l.menu.postBtn.enabled);
	}

	[Fact]
	public void reloadLevel_hides_the_menu_clears_the_end_flags_and_reloads_the_same_scene() {
		Level l = Play.started(Play.start("metController", "level1"));
		// The round is lost without taps to bring up the menu before reloading.
		Play.until(l, () => l.menu.backMenu.enabled);
		MonoBehaviour old = l.controller;
		UISprite oldBack = l.menu.backMenu;
		l.press("reloadLevel");
		Assert.False(oldBack.enabled);
		Assert.False(gameSettings.endLevel);
		Assert.True(Play.said("load scene 2 (level1)"));
		// The reload gives a new controller with sheepNum back at 6 and leaves the fresh menu
		// hidden.
		Assert.NotSame(old, l.controller);
		l.wait(0.5f);
		Assert.False(l.menu.backMenu.enabled);
		Assert.Equal(6, ((metController)l.controller).sheepNum);
	}

	[Fact]
	public void nextLevel_loads_the_next_challenge_level_returns_to_the_story_after_a_win_and_closes_the_game_after_level14() {
		Level l = Play.start("metController", "level2", "normal", true);
		// From challenge level2 the next load is scene 4, level3, even though currentLevel is 5.
		gameSettings.currentLevel = 5;
		l.press("nextLevel");
		Assert.True(Play.said("load scene 4 (level3)"));
		Assert.Equal("level3", Application.loadedLevelName);

		l = winStory("level1");
		Assert.Equal(3, gameSettings.currentLevel);
		// After a story win, next returns to the story scene with storyLevel 1 and endLevel
		// cleared.
		l.press("nextLevel");
		Assert.True(Play.said("load scene 1 (story)"));
		Assert.Equal(1, gameSettings.storyLevel);
		Assert.False(gameSettings.endLevel);

		l = Play.start("metController", "level1");
		// On a level that has not ended, next loads nothing.
		l.press("nextLevel");
		Assert.False(Play.said("load scene"));

		l = Play.start("radialmetControllerLava", "level14");
		// A won level14 shows the closing text, the alien head and the end sound instead of
		// loading a scene.
		gameSettings.levelSuccess = true;
		l.press("nextLevel");
		Assert.Contains("Saved the world", l.menu.ingameText.text);
		Assert.True(l.menu.alienHead.enabled);
		Assert.True(Play.said("sound endSound"));
		Assert.False(Play.said("load scene"));
	}

	[Fact]
	public void loadMenu_removes_the_ad_objects_and_loads_the_main_menu_with_the_story_level() {
		Level l = Play.start("metController", "level1", "easy");
		gameSettings.currentLevelEasy = 6;
		// An object named MmediaAdAgent is made so its removal can be checked; with
		// currentLevelEasy 6 the main menu gets storyLevel 4.
		new GameObject("MmediaAdAgent");
		l.press("loadMenu");
		Assert.Null(l.find("MmediaAdAgent"));
		Assert.True(Play.said("load scene 0 (main menu)"));
		Assert.Equal(4, gameSettings.storyLevel);
	}

	[Fact]
	public void facebook_logs_in_then_posts_the_score_with_the_level_name_and_a_failed_login_posts_nothing() {
		Level l = Play.start("metController", "level3");
		l.menu.nextTxt.enabled = true;
		// A failed login still hides nextTxt but posts nothing; after a good login the post
		// carries the level name, score 42 and difficulty.
		FB.loginFails = true;
		l.press("facebook");
		FB.loginFails = false;
		Assert.False(l.menu.nextTxt.enabled);
		Assert.False(Play.said("facebook post"));
		gameSettings.levelScore = 42;
		l.press("facebook");
		Assert.True(Play.said("facebook post: 'Level 3' | Beat This! | I Scored 42 - difficulty 'normal'"));
	}

	[Fact]
	public void googlePlay_reports_the_score_to_the_level_board_and_opens_it() {
		Level l = challengeEnd("normal");
		l.press("googlePlay");
		// The leaderboard line for level1 must end with the score 6.
		Assert.Contains(Play.log, line => line.StartsWith("leaderboard YOUR_LEADERBOARD_ID_LEVEL1:") && line.EndsWith("6"));
	}

	[Fact]
	public void ads_an_interstitial_is_requested_at_start_and_shown_on_next() {
		Level l = Play.start("metController", "level1");
		l.frame();
		// The interstitial is requested after the first frame and shown on next.
		Assert.True(Play.said("ad requested: interstitial"));
		l.press("nextLevel");
		Assert.True(Play.said("ad requested: show interstitial"));
	}
}
