/*
 * Fires missiles on touch and moves them down the screen, after the same one-second start delay
 * that other scripts use. Each new single touch spawns a missile at the top of the screen, at the
 * touch's x. Any collider that enters this object's trigger makes a ground explosion; a missile is
 * also destroyed, and the first entry of the shared missile list is removed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class missileController : MonoBehaviour {
	public float missileSpeed = 400;
	private float missileMove;
	private Vector3 screenPosMissile;
	private bool gameEnded=false;
	public GameObject startObj;
	private Animator startAnim;
	private bool touchRelease=true;

	// Use this for initialization
	void Start () {
		startAnim = startObj.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if (checkStart()) {
			checkHits ();
			checkMissiles ();
		}
	}

	bool checkStart() {
		if (startAnim.GetBool ("started")) {
			StartCoroutine(DoDelay ());
		}
		return gameSettings.startLevel;
	}

	void checkMissiles() {
		if (fxHelper.Instance.missileList.Count > 0) {
			foreach(GameObject missile in fxHelper.Instance.missileList) {
				// Each step is in screen pixels and is not scaled by resolution.
				missileMove = missileSpeed * Time.deltaTime;
				Vector3 pos = Camera.main.WorldToScreenPoint(missile.transform.position);
				screenPosMissile = pos;
				screenPosMissile.y = pos.y-missileMove;
				missile.transform.position = Camera.main.ScreenToWorldPoint(screenPosMissile);
			}
		}
	}

	void checkHits() {
		if (!gameEnded) {
			if (Input.touchCount == 1) {
				if (touchRelease) {
					Vector3 screenPos = Input.GetTouch (0).position;
					// The missile starts at the top edge of the screen, not at the touch point.
					screenPos.y = Screen.height;
					Vector3 worldPos = Camera.main.ScreenToWorldPoint(screenPos);
					fxHelper.Instance.missile(worldPos);
				}
				touchRelease=false;
			}
			else {
				touchRelease=true;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		fxHelper.Instance.gExplosion(new Vector3(col.gameObject.transform.position.x,-6,0));
		if (col.gameObject.name.Contains ("missile")) {
			Destroy (col.gameObject);
			// Removes the oldest list entry, not the one matching col.
			fxHelper.Instance.missileList.RemoveAt(0) ;
		}
	}

	IEnumerator DoDelay() {
		yield return new WaitForSeconds(1);
		gameSettings.startLevel = true;
	}
}
