using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The scene's effects: missiles, explosions, the white flash, fire damage and the swipe trail. Art is a
/// blank sprite; each effect is an object named after its kind.
/// </summary>
public class fxHelper : MonoBehaviour {
	static fxHelper instance;
	public List<GameObject> missileList = new List<GameObject>();
	public bool flashStarted;
	private GameObject fire;
	private GameObject trail;

	/// <summary>
	/// The scene's fxHelper, made on first use when the scene has none.
	/// </summary>
	public static fxHelper Instance {
		get {
			if (!instance)
				instance = new GameObject("fxHelper").AddComponent<fxHelper>();
			return instance;
		}
	}

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Launches a missile at the point; the controllers move it down and take it off the list when it
	/// reaches their trigger. The launch plays its sound, as the launch animation's event does.
	/// </summary>
	public void missile(Vector3 worldPos) {
		GameObject m = new GameObject("missile");
		m.transform.position = new Vector3(worldPos.x, worldPos.y, 0f);
		m.AddComponent<SpriteRenderer>();
		m.AddComponent<BoxCollider2D>();
		missile1Script script = m.AddComponent<missile1Script>();
		script.missile1Sound = m.AddComponent<AudioSource>();
		missileList.Add(m);
		m.SendMessage("missileStart");
	}

	public void explosion(Vector3 pos) {
		StartCoroutine(showEffect("explosion", pos));
	}

	public void gExplosion(Vector3 pos) {
		StartCoroutine(showEffect("gExplosion", pos));
	}

	public void waterExplosion(Vector3 pos) {
		StartCoroutine(showEffect("waterExplosion", pos));
	}

	public void onionExplosion(Vector3 pos) {
		StartCoroutine(showEffect("onionExplosion", pos));
	}

	public void potatoExplosion(Vector3 pos) {
		StartCoroutine(showEffect("potatoExplosion", pos));
	}

	public void carrotExplosion(Vector3 pos) {
		StartCoroutine(showEffect("carrotExplosion", pos));
	}

	IEnumerator showEffect(string kind, Vector3 pos) {
		GameObject effect = new GameObject(kind);
		effect.transform.position = new Vector3(pos.x, pos.y, 0f);
		effect.AddComponent<SpriteRenderer>();
		yield return new WaitForSeconds(1f);
		Destroy(effect);
	}

	public void whiteFlash() {
		StartCoroutine(doFlash());
	}

	IEnumerator doFlash() {
		flashStarted = true;
		GameObject flash = new GameObject("whiteFlash");
		flash.AddComponent<SpriteRenderer>().color = Color.white;
		yield return new WaitForSeconds(0.5f);
		Destroy(flash);
		flashStarted = false;
	}

	/// <summary>
	/// Shows fire damage stage 0 to 3 (3 the worst); the stage stays shown, in the object's name.
	/// </summary>
	public void fireDamage(int stage) {
		if (!fire) {
			fire = new GameObject("fireDamage");
			fire.AddComponent<SpriteRenderer>();
		}
		fire.name = "fireDamage" + stage;
	}

	public void doTrail(Vector3 screenPos) {
		destroyTrail();
		trail = new GameObject("trail");
		trail.AddComponent<SpriteRenderer>();
		updateTrail(screenPos);
	}

	public void updateTrail(Vector3 screenPos) {
		if (trail) {
			Vector3 wp = Camera.main.ScreenToWorldPoint(screenPos);
			trail.transform.position = new Vector3(wp.x, wp.y, 0f);
		}
	}

	public void destroyTrail() {
		if (trail)
			Destroy(trail);
	}
}
