/*
 * Walks every child of this object left and right on level1 and level6, turning each one around
 * when it passes limitLeft or limitRight. A child is flipped by negating its local x scale, once
 * per turn. direction, doneRight and doneLeft keep the state of each child by its index in the
 * order it is reached. Trigger contacts count up crabSpeed, and two coroutines restart the glow
 * animation at double or triple speed.
 */
using UnityEngine;
using System.Collections;

public class mobControl : MonoBehaviour {
	public float sheepSpeed = 10.0f;
	public float limitLeft = -7.0f;
	public float limitRight = 1.5f;
	public float maxLeft = -2.0f;
	public float maxRight = 6.5f;
	public float rndOffset;
	private Animator crabAnim;
	private Animator glowAnim;
	private string sideShift = "left";
	private int glowHash = Animator.StringToHash("crabGlow");
	private float[] moveRightArray = { 6.7f, 2.0f, 5.0f, 0.0f, 3.0f};
	private float[] moveLeftArray = {-2.5f, 0.0f, 1.0f, -1.0f, 2.0f};
	private bool AnimPlayed = true;
	/// <summary>
	/// Starting direction of each child by index; the arrays hold six entries.
	/// </summary>
	private string[] direction = {"right", "left", "right", "right", "left", "left"};
	private bool[] doneRight = new bool[6];
	private bool[] doneLeft = new bool[6];
	private int crabSpeed;
	private int moveCount;

	// Use this for initialization
	void Start () {
		crabAnim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {		
		if (Application.loadedLevelName == "level1" || Application.loadedLevelName == "level6") {
			int i = 0;
			foreach (Transform child in transform) {
				float pos = child.position.x;
				
				if (child.position.x < limitLeft) {
					direction [i] = "right";
					// A child can stay past the limit for several frames, so these flags make it
					// flip once per turn and not on every frame.
					if (!doneRight [i]) {
						float flip = child.localScale.x;
						flip *= -1;
						child.localScale = new Vector3 (flip, child.localScale.y, child.localScale.z);
					}
					doneRight [i] = true;
					doneLeft [i] = false;
				} else if (child.position.x > limitRight) {
					direction [i] = "left";
					if (!doneLeft [i]) {
						float flip = child.localScale.x;
						flip *= -1;
						child.localScale = new Vector3 (flip, child.localScale.y, child.localScale.z);
					}
					doneRight [i] = false;
					doneLeft [i] = true;
				}

				// Moves the child at sheepSpeed world units per second; z is reset to 0 when the
				// position is written.
				if (direction [i] == "left") {
					pos -= sheepSpeed * Time.deltaTime;
				} else if (direction [i] == "right") {
					pos += sheepSpeed * Time.deltaTime;
				}

				child.position = new Vector3 (pos, child.position.y, 0.0f);
				i++;
			}
		} else if (Application.loadedLevelName == "level2" && gameSettings.startLevel) {
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		// Counts every collider that enters the trigger, of any kind.
		crabSpeed++;
	}

	IEnumerator doSpeed2() {
		yield return new WaitForSeconds(2);
		// Restarts the glow state from its first frame on the default layer, then plays it at
		// double speed.
		crabAnim.Play(glowHash, -1, 0);
		crabAnim.speed = 2;
		AnimPlayed = true;
	}

	IEnumerator doSpeed3() {
		yield return new WaitForSeconds(1);
		crabAnim.Play(glowHash, -1, 0);
		crabAnim.speed = 3;
		AnimPlayed = true;
	}
}
