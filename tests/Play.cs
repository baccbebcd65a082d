// Test helpers: each test starts a fresh run (new PlayerPrefs file, gameSettings read anew) and plays through the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	public static List<string> log = new List<string>();
	static Dictionary<FieldInfo, object> defaults;

	static object copy(object value) {
		return value is Array ? ((Array)value).Clone() : value;
	}

	/// <summary>A level started as the main menu would, on a fresh PlayerPrefs file and gameSettings' first values.</summary>
	public static Level start(string controller, string level, string difficulty = "normal", bool challenge = false) {
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
		if (defaults == null) {
			defaults = new Dictionary<FieldInfo, object>();
			foreach (FieldInfo f in typeof(gameSettings).GetFields()) defaults[f] = copy(f.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> kv in defaults) kv.Key.SetValue(null, copy(kv.Value));
		gameSettings.difficultyLevel = difficulty;
		gameSettings.challengeLevel = challenge;
		log.Clear();
		Engine.output = log.Add;
		return new Level(controller, level);
	}

	/// <summary>Presses the start button and waits until the meteors move.</summary>
	public static Level started(Level l) {
		l.press("checkHits");
		l.wait(1.5f);
		return l;
	}

	public static T get<T>(object o, string field) {
		return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	public static void set(object o, string field, object value) {
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
	}

	public static bool onScreen(GameObject go) {
		Vector3 p = Level.screenOf(go);
		return go.activeSelf && go.renderer.enabled && p.x > 40 && p.x < 440 && p.y > 120 && p.y < 700;
	}

	/// <summary>Runs frames until the condition holds; fails after the given game seconds.</summary>
	public static void until(Level l, Func<bool> condition, float seconds = 30f) {
		for (int i = 0; !condition(); i++) {
			Assert.True(i < seconds * 30, "timed out");
			l.frame();
		}
	}

	/// <summary>The first meteor of this kind that is visible on screen, waiting for one.</summary>
	public static GameObject visible(Level l, string prefix) {
		GameObject found = null;
		until(l, () => {
			foreach (GameObject go in Engine.scene)
				if (go.name.StartsWith(prefix) && onScreen(go)) { found = go; return true; }
			return false;
		});
		return found;
	}

	/// <summary>Waits until the condition holds and a tap on the object would find it, not a meteor in front of it.</summary>
	public static void untilTappable(Level l, GameObject go, Func<bool> condition) {
		until(l, () => condition() && Physics2D.OverlapPoint(go.transform.position, 1) == go.GetComponent<BoxCollider2D>());
	}

	public static void tap(Level l, GameObject go) {
		Vector3 p = Level.screenOf(go);
		l.tap(p.x, p.y);
	}

	/// <summary>Stops the falling (speed is an inspector value), so taps and swipes find a meteor where it is shown.</summary>
	public static void freeze(Level l) {
		set(l.controller, "speed", 0f);
		set(l.controller, "speedX", 0f);
	}

	/// <summary>A level4 round started in the given phase, with the falling stopped once a meteor of this kind shows.</summary>
	public static Level inPhase(string controller, int phase, string prefix, out GameObject meteor) {
		Level l = start(controller, "level4");
		set(l.controller, "phase", phase);
		l.press("checkHits");
		meteor = visible(l, prefix);
		freeze(l);
		return l;
	}

	/// <summary>A tap, a double tap or a swipe across the object.</summary>
	public static void hit(Level l, GameObject go, string how) {
		Vector3 p = Level.screenOf(go);
		if (how == "swipe") l.swipe(p.x + 100, p.y, p.x - 100, p.y);
		else if (how == "double") l.doubleTap(p.x, p.y);
		else l.tap(p.x, p.y);
	}

	public static bool said(string text) {
		return log.Exists(line => line.Contains(text));
	}

	public static void noExceptions() {
		Assert.DoesNotContain(log, line => line.StartsWith("exception"));
	}
}
