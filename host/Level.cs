// Plays Unity's part for the scripts: builds a level's scene from the scripts' public fields, runs frames,
// turns taps, swipes and button presses into input, and loads the scene that a script asks for.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class Level {
	/// <summary>
	/// One frame advances the engine by a thirtieth of a second; wait turns seconds into frames
	/// with it, so wait 2 runs 60 frames.
	/// </summary>
	public const float frameTime = 1f / 30f;
	public string controllerName;
	public MonoBehaviour controller;
	public touchController menu;
	Dictionary<string, GameObject> fieldObjects = new Dictionary<string, GameObject>();
	/// <summary>
	/// A scene asked for through Application.LoadLevel, or -1 for none; loadRequested acts on it
	/// only after a frame, press or send has finished, so the scene is rebuilt only between script
	/// calls.
	/// </summary>
	int requestedScene = -1;

	public Level(string controllerName, string levelName) {
		this.controllerName = controllerName;
		Application.levelRequested = index => requestedScene = index;
		// Scene indices run one above the level number: "level3" gives 4 and "Episode1Boss" gives
		// 8, which sceneName turns back into "Episode1Boss", so "level7" loads the boss scene too;
		// a name without an integer after its first five letters makes Substring or int.Parse
		// throw.
		load(levelName == "Episode1Boss" ? 8 : int.Parse(levelName.Substring("level".Length)) + 1);
	}

	public static string sceneName(int index) {
		return index == 8 ? "Episode1Boss" : "level" + (index - 1);
	}

	/// <summary>
	/// Rebuilds the scene from an empty engine; loadedLevelName is set before any field object is
	/// made because spriteName reads it, and the controller is added before fill sets its fields.
	/// </summary>
	void load(int index) {
		Engine.clear();
		fieldObjects.Clear();
		Application.loadedLevel = index;
		Application.loadedLevelName = sceneName(index);
		// 480 by 800 pixels with an orthographic half-height of 8 gives 2 × 8 / 800 = 0.02 world
		// units a pixel, with world (0, 0) at screen (240, 400).
		Screen.width = 480;
		Screen.height = 800;
		Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
		Camera.main.orthographicSize = 8f;

		GameObject owner = new GameObject(controllerName);
		owner.layer = 2;
		owner.AddComponent<AudioSource>();
		Type type = typeof(gameSettings).Assembly.GetType(controllerName, true);
		controller = (MonoBehaviour)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(owner, null);
		// Radial controllers get one 3 by 3 trigger at the origin; the others get a 60-wide,
		// 2-high strip centred at y -8.5, spanning -9.5 to -7.5 across the bottom edge at -8, and
		// two of them also a disabled strip at +8.5.
		if (controllerName.StartsWith("radial")) {
			trigger(owner, 0f, 3f, 3f);
		} else {
			trigger(owner, -8.5f, 60f, 2f);
			if (controllerName == "metControllerBoss" || controllerName == "metControllerMines")
				trigger(owner, 8.5f, 60f, 2f).enabled = false;
		}

		GameObject menuObject = new GameObject("menu");
		menuObject.AddComponent<AudioSource>();
		menu = menuObject.AddComponent<touchController>();
		new GameObject("fxHelper").AddComponent<fxHelper>();
		fieldObject("sheepObject", typeof(GameObject)).AddComponent<mobControl>();
		fill(controller);
		fill(menu);
	}

	static BoxCollider2D trigger(GameObject owner, float y, float width, float height) {
		BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.center = new Vector2(0f, y);
		box.size = new Vector2(width, height);
		return box;
	}

	/// <summary>
	/// GameObject arrays get five fresh objects per field, kept out of the cache; other fields go
	/// through fieldObject, and a field whose type it does not build keeps its value.
	/// </summary>
	void fill(MonoBehaviour script) {
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if (f.FieldType == typeof(GameObject[])) {
				GameObject[] list = new GameObject[5];
				for (int i = 0; i < list.Length; i++) {
					list[i] = new GameObject(f.Name + (i + 1));
					list[i].AddComponent<SpriteRenderer>();
					list[i].AddComponent<Animator>();
					list[i].transform.position = new Vector3(f.Name.StartsWith("left") ? -4f : 4f, -3f + i, 0f);
				}
				f.SetValue(script, list);
				continue;
			}
			GameObject go = fieldObject(f.Name, f.FieldType);
			if (go != null)
				f.SetValue(script, f.FieldType == typeof(GameObject) ? go : typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(f.FieldType).Invoke(go, null));
		}
	}

	/// <summary>The object behind a public field, one a field name, made with the components the scripts fetch from it.</summary>
	GameObject fieldObject(string field, Type type) {
		GameObject go;
		// The cache is keyed by name alone, so a later field with the same name but another type
		// gets the first object, and its component lookup may give null.
		if (fieldObjects.TryGetValue(field, out go)) return go;
		if (type == typeof(UILabel)) {
			go = new GameObject(field);
			go.AddComponent<UILabel>();
		} else if (type == typeof(UISprite)) {
			go = new GameObject(field);
			go.AddComponent<UISprite>().enabled = false;
			go.AddComponent<Collider>();
			go.AddComponent<Animator>();
		} else if (type == typeof(AudioSource)) {
			go = new GameObject(field);
			go.AddComponent<AudioSource>();
		} else if (type == typeof(GameObject)) {
			go = new GameObject(objectName(field));
			go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = spriteName(field) };
			go.AddComponent<Animator>();
			go.AddComponent<ParticleSystem>();
			go.AddComponent<UISprite>();
			// pinkLight and pinkBeam with one digit form rows: slot n stands at x -4 + (n - 1) ×
			// 1.3, lights at y 4 and beams at 2.5, so pinkBeam3 is at (-1.4, 2.5).
			Match slot = Regex.Match(field, "^(pinkLight|pinkBeam)(\\d)$");
			if (slot.Success)
				go.transform.position = new Vector3(-4f + (int.Parse(slot.Groups[2].Value) - 1) * 1.3f, slot.Groups[1].Value == "pinkLight" ? 4f : 2.5f, 0f);
			// These start at y 21, above the top edge at 8; the test uses the built name, so a
			// field bigMeteor2, named bigmeteor_1, qualifies.
			if (go.name.Contains("meteor") || go.name == "crosshair" || field == "alienCraft") {
				go.AddComponent<BoxCollider2D>();
				go.transform.position = new Vector3(0f, 21f, 0f);
			}
			if (go.name == "crosshair") go.transform.position = new Vector3(0f, 6.5f, 0f);
			if (field == "alienCraft") go.transform.position = new Vector3(3f, 6.5f, 0f);
			if (Regex.IsMatch(field, "^(bigMeteor|meteorIcicle|meteorFire|smallMissile)")) go.SetActive(false);
			if (field == "sheepObject") addFlock(go);
		} else {
			return null;
		}
		go.layer = go.GetComponent<BoxCollider2D>() ? 0 : 5;
		fieldObjects[field] = go;
		return go;
	}

	string objectName(string field) {
		if (field == "sheepObject") return "flock";
		if (field == "crossHair" || field == "crosshairSprite") return "crosshair";
		if (field == "meteor1") return controllerName == "metControllerMines" ? "minemeteor_0" : "meteor grey1r_0";
		// A name ending in a digit becomes the lowercased stem plus the digit minus one:
		// "bigMeteor2" gives "bigmeteor_1"; only the last digit counts, so "meteor12" gives
		// "meteor1_1".
		Match m = Regex.Match(field, "^(\\w*[Mm]eteor\\w*?)(\\d)$");
		return m.Success ? m.Groups[1].Value.ToLower() + "_" + (int.Parse(m.Groups[2].Value) - 1) : field;
	}

	string spriteName(string field) {
		if (field == "spaceSprite") return Application.loadedLevelName == "level11" ? "bubblebig" : "spaceman";
		return field.Contains("eteor") ? "meteor" : field;
	}

	/// <summary>Six sheep standing on the ground, or nine hidden crop plots for metControllerVeg.</summary>
	void addFlock(GameObject flock) {
		// Children stand in a row at y -6.5 and x = -4 + 0.8 i, from sheep1 at -3.2 to sheep6 at
		// 0.8 or growing9 at 3.2; as children of the flock, their activeInHierarchy follows it.
		bool veg = controllerName == "metControllerVeg";
		for (int i = 1; i <= (veg ? 9 : 6); i++) {
			GameObject child = new GameObject((veg ? "growing" : "sheep") + i);
			child.transform.parent = flock.transform;
			child.transform.position = new Vector3(-4f + i * 0.8f, -6.5f, 0f);
			child.AddComponent<SpriteRenderer>().enabled = !veg;
			child.AddComponent<Animator>();
		}
	}

	public GameObject find(string name) {
		foreach (GameObject go in Engine.scene)
			if (go.name == name) return go;
		return null;
	}

	/// <summary>Runs one frame with these fingers on the screen, then loads any scene a script asked for.</summary>
	public void frame(params Touch[] touches) {
		// Touches last for this one step and are then cleared, so each phase reaches the scripts
		// in only one frame.
		Input.touches = touches;
		Engine.step(frameTime);
		Input.touches = new Touch[0];
		loadRequested();
	}

	void loadRequested() {
		if (requestedScene < 0) return;
		int index = requestedScene;
		requestedScene = -1;
		if (index >= 2) {
			Engine.output("load scene " + index + " (" + sceneName(index) + ")");
			load(index);
		} else {
			Engine.output("load scene " + index + (index == 0 ? " (main menu)" : " (story)"));
		}
	}

	public void wait(float seconds) {
		// The frame count is rounded: wait 0.5 runs 15 frames, and anything under half a frame
		// runs none.
		for (int i = 0; i < Math.Round(seconds / frameTime); i++) frame();
	}

	public void tap(float x, float y) {
		frame(new Touch(new Vector2(x, y), TouchPhase.Began));
		frame();
	}

	public void doubleTap(float x, float y) {
		tap(x, y);
		tap(x, y);
	}

	/// <summary>
	/// Nine frames: Began at the start, six Moved frames at even sixths ending on the end point,
	/// Ended there, then an empty frame; from (0, 0) to (60, 120) the moves pass (10, 20), (20, 40)
	/// and so on.
	/// </summary>
	public void swipe(float x1, float y1, float x2, float y2) {
		frame(new Touch(new Vector2(x1, y1), TouchPhase.Began));
		for (int i = 1; i <= 6; i++)
			frame(new Touch(new Vector2(x1 + (x2 - x1) * i / 6f, y1 + (y2 - y1) * i / 6f), TouchPhase.Moved));
		frame(new Touch(new Vector2(x2, y2), TouchPhase.Ended));
		frame();
	}

	/// <summary>What an NGUI button does: a message to the menu object.</summary>
	public void press(string method) {
		menu.gameObject.SendMessage(method);
		loadRequested();
	}

	public void send(string objectName, string method) {
		GameObject go = GameObject.Find(objectName);
		if (go == null) Engine.output("no object " + objectName);
		else go.SendMessage(method);
		loadRequested();
	}

	/// <summary>
	/// Screen pixels from the bottom left: sheep1 at world (-3.2, -6.5) is at (80, 75).
	/// </summary>
	public static Vector3 screenOf(GameObject go) {
		return Camera.main.WorldToScreenPoint(go.transform.position);
	}

	/// <summary>
	/// Lists each visible sprite by name and rounded screen position, adding the current sprite
	/// name when it differs from the one its field got and the r g b tint when not white; then
	/// every label, hidden ones marked; then the menu's shown sprites; the score state comes last,
	/// without a newline.
	/// </summary>
	public string show() {
		StringBuilder text = new StringBuilder();
		foreach (GameObject go in Engine.scene) {
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			if (go.activeInHierarchy && sr && sr.enabled) {
				Vector3 p = screenOf(go);
				string own = null;
				foreach (KeyValuePair<string, GameObject> f in fieldObjects)
					if (f.Value == go) own = spriteName(f.Key);
				string swapped = sr.sprite && own != null && sr.sprite.name != own ? " " + sr.sprite.name : "";
				string tint = sr.color != Color.white ? " " + sr.color.r + " " + sr.color.g + " " + sr.color.b : "";
				text.AppendLine(go.name + " at " + Math.Round(p.x) + " " + Math.Round(p.y) + swapped + tint);
			}
			UILabel label = go.GetComponent<UILabel>();
			if (label) text.AppendLine("label " + go.name + (label.enabled ? ": " : " (hidden): ") + label.text.Replace("\n", " / "));
		}
		foreach (FieldInfo f in typeof(touchController).GetFields())
			if (f.FieldType == typeof(UISprite) && ((UISprite)f.GetValue(menu)).enabled) text.AppendLine("menu " + f.Name);
		text.Append("scoreNum " + gameSettings.scoreNum + ", levelScore " + gameSettings.levelScore + ", endLevel " + gameSettings.endLevel + ", levelSuccess " + gameSettings.levelSuccess);
		return text.ToString();
	}
}
