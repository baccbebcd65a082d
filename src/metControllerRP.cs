/*
 * Runs one level of a falling-object shooter in which five normal meteors, three big meteors and
 * four icicles fall in phases down a centred 9:16 play area. The player destroys them by single
 * tap, double tap or horizontal swipe, depending on the phase. Start sets up sounds, spawn columns
 * and difficulty, and Update moves the active group each frame and passes touches to checkHits,
 * checkBigHits or checkIcicleHits. OnTriggerEnter2D runs when a collider enters this object's
 * trigger: it respawns the meteor above the others, charges visible meteors against the sheep, and
 * raises the flags that end a phase. A destroyed meteor only has its renderer switched off and
 * keeps falling until that trigger recycles it. scoreNum counts down to a win in normal levels and
 * up in challenge levels, six lost sheep also end the run, and endGame records the result in
 * gameSettings and PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class metControllerRP : MonoBehaviour
{
	/// <summary>
	/// The five meteors of the normal group, used in phases 1, 3 and 6; OnTriggerEnter2D tells them
	/// apart by the name suffixes _0 to _4.
	/// </summary>
	public GameObject meteor1;
	public GameObject meteor2;
	public GameObject meteor3;
	public GameObject meteor4;
	public GameObject meteor5;
	/// <summary>
	/// The three big meteors used in phases 2 and 5, picked out by suffixes _0 to _2.
	/// </summary>
	public GameObject bigMeteor1;
	public GameObject bigMeteor2;
	public GameObject bigMeteor3;
	/// <summary>
	/// The four icicles used in phase 4, picked out by suffixes _0 to _3.
	/// </summary>
	public GameObject meteorIcicle1;
	public GameObject meteorIcicle2;
	public GameObject meteorIcicle3;
	public GameObject meteorIcicle4;
	public UILabel score;
	public UILabel sheepScore;
	public GameObject scoreLbl;
	public GameObject sheepLbl;
	public GameObject scoreChLbl;
	/// <summary>
	/// Number of sheep lost so far; destroySheep caps it at 6 and ends the game there.
	/// </summary>
	public int sheepNum = 0;
	public GameObject sheepObject;
	/// <summary>
	/// Divisor of the speed formula: the starting score in normal levels, and a fixed 100 in
	/// challenge levels.
	/// </summary>
	int maxScoreNum;
	bool hotLevel = false;
	/// <summary>
	/// Fall speed in pixels per second for an 800-pixel-high screen; Update scales it to the real
	/// height.
	/// </summary>
	public float speed = 520.0f;
	public float speedX = 300f;
	public int scoreNum = 100;
	/// <summary>
	/// sheepNum at which the sheep label's warning animation turns on.
	/// </summary>
	public int sheepWarning = 4;
	/// <summary>
	/// In normal levels, a score at or below this turns on the score label's warning animation.
	/// </summary>
	public int meteorWarning = 10;
	/// <summary>
	/// Largest fractional speed-up added by speedScale; Start sets it from the difficulty.
	/// </summary>
	float speedRatio = 1f;

	/// <summary>
	/// False once the hot timer has elapsed; the next meteor respawn then turns meteor1 red and
	/// sets it back to true.
	/// </summary>
	bool colorDone = true;
	public float hotMin = 10f;
	public float hotMax = 20f;
	/// <summary>
	/// Longest gap in seconds between two taps that still counts as a double tap in the big phases.
	/// </summary>
	public float tapTime = 1.0f;
	float hotTime;
	/// <summary>
	/// Slot number of the meteor respawned most recently in each group; the next respawn stacks
	/// above it. Each starts at the group's top slot.
	/// </summary>
	int lastMeteor = 5;
	int lastMeteorBig = 3;
	int lastMeteorIcicle = 4;

	/// <summary>
	/// Screen-space positions of each meteor, rebuilt every frame from the move values and
	/// converted to world space.
	/// </summary>
	Vector3 screenPos1 = new Vector3(0f,0f,0f);
	Vector3 screenPos2 = new Vector3(0f,0f,0f);
	Vector3 screenPos3 = new Vector3(0f,0f,0f);
	Vector3 screenPos4 = new Vector3(0f,0f,0f);
	Vector3 screenPos5 = new Vector3(0f,0f,0f);

	Vector3 screenPosBig1 = new Vector3(0f,0f,0f);
	Vector3 screenPosBig2 = new Vector3(0f,0f,0f);
	Vector3 screenPosBig3 = new Vector3(0f,0f,0f);

	Vector3 screenPosIcicle1 = new Vector3(0f,0f,0f);
	Vector3 screenPosIcicle2 = new Vector3(0f,0f,0f);
	Vector3 screenPosIcicle3 = new Vector3(0f,0f,0f);
	Vector3 screenPosIcicle4 = new Vector3(0f,0f,0f);

	Vector3 screenPosMissile = new Vector3(0f,0f,0f);

	/// <summary>
	/// Swipe tracking for phase 4: fp is where the finger went down and lp is its latest position.
	/// </summary>
	Vector3 swipeStartPos = new Vector3(0f,0f,0f);
	Vector3 swipeUpdatePos = new Vector3(0f,0f,0f);
	Vector3 fp = new Vector3(0f,0f,0f);
	Vector3 lp = new Vector3(0f,0f,0f);

	/// <summary>
	/// Horizontal bounds of the centred 9:16 play column, in screen pixels.
	/// </summary>
	float screenLeft;
	float screenRight;
	float screenWidth;

	/// <summary>
	/// Start heights of each slot, as negative pixel distances above the top edge; slot n sits n
	/// times the group's height step above.
	/// </summary>
	float meteorOffset1;
	float meteorOffset2;
	float meteorOffset3;
	float meteorOffset4;
	float meteorOffset5;
	float meteorOffsetBig1;
	float meteorOffsetBig2;
	float meteorOffsetBig3;
	float meteorOffsetIcicle1;
	float meteorOffsetIcicle2;
	float meteorOffsetIcicle3;
	float meteorOffsetIcicle4;

	/// <summary>
	/// Distance each meteor has fallen, in pixels, measured from the top edge; its screen y is
	/// Screen.height minus this value.
	/// </summary>
	float meteorMove1;
	float meteorMove2;
	float meteorMove3;
	float meteorMove4;
	float meteorMove5;
	float meteorMoveBig1;
	float meteorMoveBig2;
	float meteorMoveBig3;
	float meteorMoveIcicle1;
	float meteorMoveIcicle2;
	float meteorMoveIcicle3;
	float meteorMoveIcicle4;

	/// <summary>
	/// Horizontal accumulators, advanced only when gameSettings.sideMove is on; screen x is then
	/// Screen.width minus this value.
	/// </summary>
	float meteorMove1x;
	float meteorMove2x;
	float meteorMove3x;
	float meteorMove4x;
	float meteorMove5x;
	float meteorMoveBig1x;
	float meteorMoveBig2x;
	float meteorMoveBig3x;
	float meteorMoveIcicle1x;
	float meteorMoveIcicle2x;
	float meteorMoveIcicle3x;
	float meteorMoveIcicle4x;

	/// <summary>
	/// Spawn columns picked once in Start; the reset methods restore them.
	/// </summary>
	float xOffset1;
	float xOffset2;
	float xOffset3;
	float xOffset4;
	float xOffset5;
	float xOffsetBig1;
	float xOffsetBig2;
	float xOffsetBig3;
	float xOffsetIcicle1;
	float xOffsetIcicle2;
	float xOffsetIcicle3;
	float xOffsetIcicle4;

	/// <summary>
	/// Vertical spacing between stacked meteors, as fractions of the screen height.
	/// </summary>
	const float heightOffset = 0.2f;
	const float bigHeightOffset = 0.3f;
	const float icicleHeightOffset = 0.3f;
	float missileMove;
	public float missileSpeed = 400f;

	/// <summary>
	/// Child objects of sheepObject whose names contain "sheep", collected in levels level1 and
	/// level6.
	/// </summary>
	List<GameObject> sheep = new List<GameObject>();
	/// <summary>
	/// Leftward shift applied to normal-meteor columns when sideMove is on.
	/// </summary>
	float globalXOffset = 0f;

	/// <summary>
	/// Time.time of the previous press, compared against tapTime to detect a double tap.
	/// </summary>
	float lastTap = 0f;
	string lastName = string.Empty;
	public GameObject startObj;
	Animator startAnim;

	Animator metAnim;
	Animator sheepAnim;
	
	/// <summary>
	/// Number of completed six-phase cycles in a challenge level; each cycle raises every phase
	/// threshold by 200.
	/// </summary>
	int phaseCount;

	/// <summary>
	/// Current phase, 1 to 6: phases 1, 3 and 6 use normal meteors, 2 and 5 big meteors, and 4
	/// icicles.
	/// </summary>
	int phase = 1;

	/// <summary>
	/// Normal-level score thresholds: phase n ends once scoreNum drops to phaseN+1Num or below,
	/// e.g. phase 1 ends at 160.
	/// </summary>
	int phase2Num = 160;

	int phase3Num = 145;

	int phase4Num = 100;
	
	int phase5Num = 60;

	int phase6Num = 20;

	/// <summary>
	/// Set by endGame; it stops input and scoring, and meteor respawns hide every meteor instead.
	/// </summary>
	bool gameEnded = false;

	/// <summary>
	/// True while no single finger is down, so each press is handled once rather than on every
	/// frame it is held.
	/// </summary>
	bool touchRelease = true;

	bool tapping;

	/// <summary>
	/// swipeHit is set once a swipe passes over a visible meteor. The numbered phaseEnded flags
	/// refer to slots within whichever group is active, and each one freezes and hides that slot.
	/// </summary>
	bool swipeHit;
	bool phaseEnded1;
	bool phaseEnded2;
	bool phaseEnded3;
	bool phaseEnded4;
	bool phaseEnded5;
	/// <summary>
	/// Raised by OnTriggerEnter2D when the score crosses the threshold for the current phase; the
	/// group then winds down slot by slot.
	/// </summary>
	bool normalPhaseEnded;
	bool bigPhaseEnded;
	bool carrotPhaseEnded;
	Collider2D swipeCollider;
	int soundID;
	int soundID1;
	int soundID2;

	/// <summary>
	/// Seeds the game state. Nothing in it depends on the phase, so it runs the same way for normal
	/// and challenge levels apart from the score branches.
	/// </summary>
	void Start() {

		//make audio pool and preload sound
		AndroidNativeAudio.makePool(1);

		// Plays when a visible meteor reaches the trigger.
		bombSource = this.gameObject.GetComponent<AudioSource>();
		soundID = AndroidNativeAudio.load("GunFire.wav");
		soundID1 = AndroidNativeAudio.load("comedy_spring.wav");
		soundID2 = AndroidNativeAudio.load("laser_gun.wav");

		startAnim = startObj.GetComponent<Animator>();

		metAnim = scoreLbl.GetComponent<Animator>();
		sheepAnim = sheepLbl.GetComponent<Animator>();
		if (gameSettings.challengeLevel) {
			var sp = scoreLbl.GetComponent<UISprite>();
			sp.enabled = false;
			var spCh = scoreChLbl.GetComponent<UISprite>();
			spCh.enabled = true;
		}

		// Seeds startLevel from the intro animator, so checkStart lets play run at once if the
		// intro has already started.
		gameSettings.startLevel = startAnim.GetBool("started");
		// Challenge levels count up from 0, and maxScoreNum 100 only sets how fast speed grows
		// with score.
		if (gameSettings.challengeLevel) {
			scoreNum = 0;
			maxScoreNum = 100; //initial value
			score.text = scoreNum.ToString();
		} else {
			maxScoreNum = scoreNum;
		}

		gameSettings.scoreNum = scoreNum;

		// With an 800-pixel screen, the normal slots start at -160, -320, … -800, so slot 1 is
		// drawn at y 960, 160 pixels above the top edge. Big slots are spaced 240 apart, and so
		// are icicle slots.
		meteorOffset1 = -heightOffset * Screen.height;
		meteorOffset2 = -2f * heightOffset * Screen.height;
		meteorOffset3 = -3f * heightOffset * Screen.height;
		meteorOffset4 = -4f * heightOffset * Screen.height;
		meteorOffset5 = -5f * heightOffset * Screen.height;
		meteorOffsetBig1 = -bigHeightOffset * Screen.height;
		meteorOffsetBig2 = -2f * bigHeightOffset * Screen.height;
		meteorOffsetBig3 = -3f * bigHeightOffset * Screen.height;
		meteorOffsetIcicle1 = -icicleHeightOffset * Screen.height;
		meteorOffsetIcicle2 = -2f * icicleHeightOffset * Screen.height;
		meteorOffsetIcicle3 = -3f * icicleHeightOffset * Screen.height;
		meteorOffsetIcicle4 = -4f * icicleHeightOffset * Screen.height;

		meteorMove1 = meteorOffset1;
		meteorMove2 = meteorOffset2;
		meteorMove3 = meteorOffset3;
		meteorMove4 = meteorOffset4;
		meteorMove5 = meteorOffset5;
		meteorMoveBig1 = meteorOffsetBig1;
		meteorMoveBig2 = meteorOffsetBig2;
		meteorMoveBig3 = meteorOffsetBig3;
		meteorMoveIcicle1 = meteorOffsetIcicle1;
		meteorMoveIcicle2 = meteorOffsetIcicle2;
		meteorMoveIcicle3 = meteorOffsetIcicle3;
		meteorMoveIcicle4 = meteorOffsetIcicle4;

		// The play column is as wide as a 9:16 portrait of the screen height. For a 1080×1280
		// screen: width 720, left 180, right 900.
		screenWidth = Screen.height * 9f / 16f;
		screenLeft = (Screen.width - screenWidth) / 2f;
		screenRight = screenLeft + screenWidth;

		if (gameSettings.sideMove) 
			globalXOffset = screenWidth / 6.5f;

		// genRnd gives 1 to 4, so normal meteors spawn at 1/5 to 4/5 of the column. With left 180,
		// width 720 and a roll of 3, x is 180 + 432 = 612.
		xOffset1 = screenLeft + genRnd() * screenWidth / 5f - globalXOffset;
		xOffset2 = screenLeft + genRnd() * screenWidth / 5f - globalXOffset;
		xOffset3 = screenLeft + genRnd() * screenWidth / 5f - globalXOffset;
		xOffset4 = screenLeft + genRnd() * screenWidth / 5f - globalXOffset;
		xOffset5 = screenLeft + genRnd() * screenWidth / 5f - globalXOffset;

		// Big meteors use thirds of the column (genRndBig gives 1 or 2), and icicles use quarters
		// (genRndIce gives 1 to 3).
		xOffsetBig1 = screenLeft + genRndBig() * screenWidth / 3f; 
		xOffsetBig2 = screenLeft + genRndBig() * screenWidth / 3f; 
		xOffsetBig3 = screenLeft + genRndBig() * screenWidth / 3f; 

		xOffsetIcicle1 = screenLeft + genRndIce() * screenWidth / 4f; 
		xOffsetIcicle2 = screenLeft + genRndIce() * screenWidth / 4f; 
		xOffsetIcicle3 = screenLeft + genRndIce() * screenWidth / 4f; 
		xOffsetIcicle4 = screenLeft + genRndIce() * screenWidth / 4f; 

		screenPos1.x = xOffset1;
		screenPos2.x = xOffset2;
		screenPos3.x = xOffset3;
		screenPos4.x = xOffset4;
		screenPos5.x = xOffset5;
		screenPosBig1.x = xOffsetBig1;
		screenPosBig2.x = xOffsetBig2;
		screenPosBig3.x = xOffsetBig3;
		screenPosIcicle1.x = xOffsetIcicle1;
		screenPosIcicle2.x = xOffsetIcicle2;
		screenPosIcicle3.x = xOffsetIcicle3;
		screenPosIcicle4.x = xOffsetIcicle4;

		// Side-move accumulators start at the spawn x.
		meteorMove1x = screenPos1.x;
		meteorMove2x = screenPos2.x;
		meteorMove3x = screenPos3.x;
		meteorMove4x = screenPos4.x;
		meteorMove5x = screenPos5.x;
		meteorMoveBig1x = screenPosBig1.x;
		meteorMoveBig2x = screenPosBig2.x;
		meteorMoveBig3x = screenPosBig3.x;
		meteorMoveIcicle1x = screenPosIcicle1.x;
		meteorMoveIcicle2x = screenPosIcicle2.x;
		meteorMoveIcicle3x = screenPosIcicle3.x;
		meteorMoveIcicle4x = screenPosIcicle4.x;

		// GetComponentsInChildren also returns sheepObject's own transform, so it is added too if
		// its name contains "sheep".
		if (Application.loadedLevelName == "level1" || Application.loadedLevelName == "level6") {
			Transform[] components = sheepObject.transform.GetComponentsInChildren<Transform>();
			foreach (Transform t in components) {
				if (t.gameObject.name.Contains("sheep")) {
					sheep.Add(t.gameObject);
				}
			}
		}

		// Easy also moves the five normal meteors' box collider centres to y 0.1, keeping their x.
		// A difficulty string other than these three keeps the inspector speed and a ratio of 1.
		if (gameSettings.difficultyLevel == "easy") {
			speed = 380f;
			speedRatio = 0.1f;
			var col = meteor1.GetComponent<BoxCollider2D>();
			col.center = new Vector3(col.center.x,0.1f,0f);
			var col2 = meteor2.GetComponent<BoxCollider2D>();
			col2.center = new Vector3(col2.center.x,0.1f,0f);
			var col3 = meteor3.GetComponent<BoxCollider2D>();
			col3.center = new Vector3(col3.center.x,0.1f,0f);
			var col4 = meteor4.GetComponent<BoxCollider2D>();
			col4.center = new Vector3(col4.center.x,0.1f,0f);
			var col5 = meteor5.GetComponent<BoxCollider2D>();
			col5.center = new Vector3(col5.center.x,0.1f,0f);
		} else if (gameSettings.difficultyLevel == "normal") {
			speed = 520f;
			speedRatio = 0.2f;
		} else if (gameSettings.difficultyLevel == "insane") {
			speed = 580f;
			speedRatio = 0.4f;
		}
		if (Application.loadedLevelName == "level2") {
			hotLevel = true;
		}
		// Only level2 is a hot level. It starts the first random delay before meteor1 can turn
		// red.
		if (hotLevel)
			checkHot();
	}

	/// <summary>
	/// Each frame, moves the active group and handles its input. Nothing moves until checkStart
	/// reports that the level has started.
	/// </summary>
	void Update () {
		if (checkStart()) {
			gameSettings.scoreNum = scoreNum;
			checkMissiles();

			// The normal group runs in phases 1, 3 and 6.
			if ((phase == 1 || phase == 3) || phase == 6) {
				// meteor1 being inactive marks the whole group as off, so all five come back
				// together when the phase begins. touchRelease makes the next single touch a fresh
				// press.
				if (!meteor1.activeSelf && !normalPhaseEnded) {
					meteor1.SetActive(true);
					meteor2.SetActive(true);
					meteor3.SetActive(true);
					meteor4.SetActive(true);
					meteor5.SetActive(true);
					touchRelease = true;
				}
				// After the threshold, each slot whose ended flag meteorDestroy has set is hidden
				// here; the same flag stops its movement below.
				if (normalPhaseEnded) {
					if (phaseEnded1) {
						if (meteor1.activeSelf) {
							meteor1.SetActive(false);
						}
					}
					if (phaseEnded2) {
						if (meteor2.activeSelf) {
							meteor2.SetActive(false);
						}
					}
					if (phaseEnded3) {
						if (meteor3.activeSelf) {
							meteor3.SetActive(false);
						}
					}
					if (phaseEnded4) {
						if (meteor4.activeSelf) {
							meteor4.SetActive(false);
						}
					}
					if (phaseEnded5) {
						if (meteor5.activeSelf) {
							meteor5.SetActive(false);
						}
					}
					// Once all five slots are frozen the flags are cleared. Phase 6 loops back to
					// 1 through resetPhase in challenge levels; normal levels never end phase 6
					// this way, because their thresholds only cover phases 1 to 5.
					if (phaseEnded1 && phaseEnded2 && phaseEnded3 && phaseEnded4 && phaseEnded5) {
						//reset flags
						phaseEnded1 = false;
						phaseEnded2 = false;
						phaseEnded3 = false;
						phaseEnded4 = false;
						phaseEnded5 = false;
						normalPhaseEnded = false;

						//on to the next phase
						if (phase == 6 && gameSettings.challengeLevel) {
							resetPhase();
						} else
							phase++;
					}
				}
				// Taps are handled before the meteors move this frame.
				checkHits ();
				// gameSettings.hotMeteor mirrors whether meteor1's sprite is exactly Color.red.
				if (hotLevel) {
					if (checkMeteorColor() == Color.red) {
						gameSettings.hotMeteor = true;
					} else {
						gameSettings.hotMeteor = false;
					}
				}
			
				float speedScale = 1f;

				if (scoreNum < 0)
					scoreNum = 0;

				// Normal levels speed up as the score falls: with max 200, score 100 and ratio
				// 0.2, the scale is 1 + 100/200 × 0.2 = 1.1. Challenge levels speed up as the
				// score grows: with score 50 and ratio 0.4 it is 1.2, with no upper cap.
				if (!gameSettings.challengeLevel) {
					if (scoreNum < maxScoreNum) {
						speedScale = 1f + (float)(maxScoreNum - scoreNum) / maxScoreNum  * speedRatio;
					}
				} else {
					speedScale = 1f + (float)scoreNum / maxScoreNum * speedRatio;
				}

				// The step is scaled to an 800-pixel reference height. With speed 520, scale 1, a
				// 1/60 s frame and a 1600-pixel screen, it is about 17.3 pixels.
				float speedMove = speed * speedScale * Time.deltaTime * (Screen.height / 800f);

				// Frozen slots keep their move value and stay where they are.
				if (!phaseEnded1) {
					meteorMove1 += speedMove;
				}
				if (!phaseEnded2) {
					meteorMove2 += speedMove;
				}
				if (!phaseEnded3) {
					meteorMove3 += speedMove;
				}
				if (!phaseEnded4) {
					meteorMove4 += speedMove;
				}
				if (!phaseEnded5) {
					meteorMove5 += speedMove;
				}

				screenPos1.y = Screen.height - meteorMove1;
				screenPos2.y = Screen.height - meteorMove2;
				screenPos3.y = Screen.height - meteorMove3;
				screenPos4.y = Screen.height - meteorMove4;
				screenPos5.y = Screen.height - meteorMove5;

				// Horizontal drift is scaled to a 480-pixel reference width. Because x is
				// Screen.width minus a growing value, meteors drift left each frame.
				if (gameSettings.sideMove) {
					float speedMoveX = speedX * speedScale * Time.deltaTime * (Screen.width / 480f);
					meteorMove1x += speedMoveX;
					meteorMove2x += speedMoveX;
					meteorMove3x += speedMoveX;
					meteorMove4x += speedMoveX;
					meteorMove5x += speedMoveX;
					screenPos1.x = Screen.width-meteorMove1x;
					screenPos2.x = Screen.width-meteorMove2x;
					screenPos3.x = Screen.width-meteorMove3x;
					screenPos4.x = Screen.width-meteorMove4x;
					screenPos5.x = Screen.width-meteorMove5x;
				}

				// ScreenToWorldPoint with zero depth returns a point at the camera's own z, so z
				// is then reset to 0 to put the sprite on the world z = 0 plane.
				meteor1.transform.position = Camera.main.ScreenToWorldPoint (screenPos1);
				meteor1.transform.position = new Vector3 (meteor1.transform.position.x, meteor1.transform.position.y, 0f);
				meteor2.transform.position = Camera.main.ScreenToWorldPoint (screenPos2);
				meteor2.transform.position = new Vector3 (meteor2.transform.position.x, meteor2.transform.position.y, 0f);

				meteor3.transform.position = Camera.main.ScreenToWorldPoint (screenPos3);
				meteor3.transform.position = new Vector3 (meteor3.transform.position.x, meteor3.transform.position.y, 0f);

				meteor4.transform.position = Camera.main.ScreenToWorldPoint (screenPos4);
				meteor4.transform.position = new Vector3 (meteor4.transform.position.x, meteor4.transform.position.y, 0f);

				meteor5.transform.position = Camera.main.ScreenToWorldPoint (screenPos5);
				meteor5.transform.position = new Vector3 (meteor5.transform.position.x, meteor5.transform.position.y, 0f);
			} else if (phase == 2 || phase == 5) {
				if (!bigMeteor1.activeSelf && !bigPhaseEnded) {
					bigMeteor1.SetActive(true);
					bigMeteor2.SetActive(true);
					bigMeteor3.SetActive(true);
					touchRelease = true;
				}
				if (bigPhaseEnded) {
					if (phaseEnded1) {
						if (bigMeteor1.activeSelf) {
							bigMeteor1.SetActive(false);
						}
					}
					if (phaseEnded2) {
						if (bigMeteor2.activeSelf) {
							bigMeteor2.SetActive(false);
						}
					}
					if (phaseEnded3) {
						if (bigMeteor3.activeSelf) {
							bigMeteor3.SetActive(false);
						}
					}

					// Leaving a big phase also deactivates all three big meteors, so the group
					// starts fresh in phase 5.
					if (phaseEnded1 && phaseEnded2 && phaseEnded3 ) {
						phase++;
						phaseEnded1 = false;
						phaseEnded2 = false;
						phaseEnded3 = false;
						bigPhaseEnded = false;
						bigMeteor1.SetActive(false);
						bigMeteor2.SetActive(false);
						bigMeteor3.SetActive(false);
					}
				}

				// Big meteors need a double tap.
				checkBigHits ();

				float speedScale = 1f;

				if (scoreNum < 0)
					scoreNum = 0;
			
				if (!gameSettings.challengeLevel) {
					if (scoreNum < maxScoreNum) {
						speedScale = 1f + (float)(maxScoreNum - scoreNum) / maxScoreNum  * speedRatio;
					} 
				} else {
					speedScale = 1f + (float)scoreNum / maxScoreNum * speedRatio;
				}

				float speedMove = speed * speedScale * Time.deltaTime * (Screen.height / 800f);

				if (!phaseEnded1) {
					meteorMoveBig1 += speedMove;
				}
				if (!phaseEnded2) {
					meteorMoveBig2 += speedMove;
				}
				if (!phaseEnded3) {
					meteorMoveBig3 += speedMove;
				}

				screenPosBig1.y = Screen.height - meteorMoveBig1;
				screenPosBig2.y = Screen.height - meteorMoveBig2;
				screenPosBig3.y = Screen.height - meteorMoveBig3;

				bigMeteor1.transform.position = Camera.main.ScreenToWorldPoint (screenPosBig1);
				bigMeteor1.transform.position = new Vector3 (bigMeteor1.transform.position.x, bigMeteor1.transform.position.y, 0f);
				bigMeteor2.transform.position = Camera.main.ScreenToWorldPoint (screenPosBig2);
				bigMeteor2.transform.position = new Vector3 (bigMeteor2.transform.position.x, bigMeteor2.transform.position.y, 0f);

				bigMeteor3.transform.position = Camera.main.ScreenToWorldPoint (screenPosBig3);
				bigMeteor3.transform.position = new Vector3 (bigMeteor3.transform.position.x, bigMeteor3.transform.position.y, 0f);
			} else if (phase == 4 ) {
				if (!meteorIcicle1.activeSelf && !carrotPhaseEnded) {
					meteorIcicle1.SetActive(true);
					meteorIcicle2.SetActive(true);
					meteorIcicle3.SetActive(true);
					meteorIcicle4.SetActive(true);
					touchRelease = true;
				}
				if (carrotPhaseEnded) {
					if (phaseEnded1) {
						if (meteorIcicle1.activeSelf) {
							meteorIcicle1.SetActive(false);
						}
					}
					if (phaseEnded2) {
						if (meteorIcicle2.activeSelf) {
							meteorIcicle2.SetActive(false);
						}
					}
					if (phaseEnded3) {
						if (meteorIcicle3.activeSelf) {
							meteorIcicle3.SetActive(false);
						}
					}
					if (phaseEnded4) {
						if (meteorIcicle4.activeSelf) {
							meteorIcicle4.SetActive(false);
						}
					}
					// All four icicle slots are frozen, so play moves on to phase 5.
					if (phaseEnded1 && phaseEnded2 && phaseEnded3 && phaseEnded4) {
						phase++;
						phaseEnded1 = false;
						phaseEnded2 = false;
						phaseEnded3 = false;
						phaseEnded4 = false;
						carrotPhaseEnded = false;
					}
				}

				checkIcicleHits ();

				float speedScale = 1f;

				if (scoreNum < 0)
					scoreNum = 0;
			
				if (!gameSettings.challengeLevel) {
					if (scoreNum < maxScoreNum) {
						speedScale = 1f + (float)(maxScoreNum - scoreNum) / maxScoreNum  * speedRatio;
					} 
				} else {
					speedScale = 1f + (float)scoreNum / maxScoreNum * speedRatio;
				}

				float speedMove = speed * speedScale * Time.deltaTime * (Screen.height / 800f);

				if (!phaseEnded1) {
					meteorMoveIcicle1 += speedMove;
				}
				if (!phaseEnded2) {
					meteorMoveIcicle2 += speedMove;
				}
				if (!phaseEnded3) {
					meteorMoveIcicle3 += speedMove;
				}
				if (!phaseEnded4) {
					meteorMoveIcicle4 += speedMove;
				}

				screenPosIcicle1.y = Screen.height - meteorMoveIcicle1;
				screenPosIcicle2.y = Screen.height - meteorMoveIcicle2;
				screenPosIcicle3.y = Screen.height - meteorMoveIcicle3;
				screenPosIcicle4.y = Screen.height - meteorMoveIcicle4;


				meteorIcicle1.transform.position = Camera.main.ScreenToWorldPoint (screenPosIcicle1);
				meteorIcicle1.transform.position = new Vector3 (meteorIcicle1.transform.position.x, meteorIcicle1.transform.position.y, 0f);
				meteorIcicle2.transform.position = Camera.main.ScreenToWorldPoint (screenPosIcicle2);
				meteorIcicle2.transform.position = new Vector3 (meteorIcicle2.transform.position.x, meteorIcicle2.transform.position.y, 0f);

				meteorIcicle3.transform.position = Camera.main.ScreenToWorldPoint (screenPosIcicle3);
				meteorIcicle3.transform.position = new Vector3 (meteorIcicle3.transform.position.x, meteorIcicle3.transform.position.y, 0f);

				meteorIcicle4.transform.position = Camera.main.ScreenToWorldPoint (screenPosIcicle4);
				meteorIcicle4.transform.position = new Vector3 (meteorIcicle4.transform.position.x, meteorIcicle4.transform.position.y, 0f);
			}
		}
	}

	/// <summary>
	/// Turns one-finger horizontal swipes into hits. The swipe is armed while moving over a visible
	/// meteor and fires on release.
	/// </summary>
	void checkIcicleHits() {
		if (!gameEnded && Input.touchCount == 1) {
			Touch touch = Input.touches [0];
			
			// A new touch records the start point and starts the trail effect.
			if (touch.phase == TouchPhase.Began) {
				fp = touch.position;
				lp = touch.position;
				swipeStartPos = fp;
				fxHelper.Instance.doTrail(swipeStartPos);
			} else if (touch.phase == TouchPhase.Moved) {
				// lp is updated before checkSwipe, and only lp.x is compared on release.
				lp = touch.position;
				checkSwipe();
				swipeUpdatePos = lp;
				fxHelper.Instance.updateTrail(swipeUpdatePos);
			} else if (touch.phase == TouchPhase.Ended) {
				// Only horizontal travel counts, and it must exceed 60 pixels in either direction.
				// For example, going from x 400 to 320 is 80 pixels and fires; vertical travel is
				// ignored.
				if (fp.x - lp.x > 60) {
					if (swipeHit) {
						doSwipeClick();
					}
				} else if (fp.x - lp.x < -60) {
					if (swipeHit) {
						doSwipeClick();
					}
				} 
				// The arm is cleared on every release, so each swipe can destroy at most one
				// meteor.
				swipeHit = false;
				fxHelper.Instance.destroyTrail();
			}
		}
	}

	/// <summary>
	/// Clears tapping once tapTime has passed after a press.
	/// </summary>
	IEnumerator SingleTap() {
		yield return new WaitForSeconds(tapTime);
		if (tapping) {
			tapping = false;
		}
	}

	void initBig(int num) {
		if (num == 1) {
		} else if (num == 2) {
			
		}
	}

	/// <summary>
	/// Picks a random delay between hotMin and hotMax seconds and starts the countdown.
	/// </summary>
	void checkHot() {
		hotTime = Random.Range(hotMin, hotMax);
		StartCoroutine(hotDelay());
	}

	/// <summary>
	/// Once the delay elapses, the next meteor respawn will turn meteor1 red.
	/// </summary>
	IEnumerator hotDelay() {
		yield return new WaitForSeconds(hotTime);
		colorDone = false;
	}

	Color checkMeteorColor() {
		var sr = meteor1.GetComponent<SpriteRenderer>();
		return sr.color;
	}

	/// <summary>
	/// Recolours meteor1 only while its world y is above 8 or below -7; otherwise it keeps its
	/// current colour.
	/// </summary>
	void redMeteor() {
		if (meteor1.transform.position.y > 8 || meteor1.transform.position.y < -7) {
			var sr = meteor1.GetComponent<SpriteRenderer>();
			sr.color = Color.red;
		}
	}

	void whiteMeteor() {
		var sr = meteor1.GetComponent<SpriteRenderer>();
		sr.color = Color.white;
	}
	AudioSource bombSource;

	/// <summary>
	/// Called when a meteor or missile reaches this object's trigger. It scores meteors that got
	/// through, respawns the meteor for the current phase, and raises phase-end flags when the
	/// score crosses a threshold.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col) {
		// A renderer that is still visible means the meteor was not shot. Missiles are excluded
		// here.
		if (col.gameObject.renderer.enabled == true && !col.name.Contains("missile")) {
			if (!gameEnded) {
				if (!gameSettings.challengeLevel)
					scoreNum--;
				else
					scoreNum++;
			}
			if (gameSettings.sound == 1) {
				bombSource.Play();
			}
			if (scoreNum < 0)
				scoreNum = 0;
			score.text = scoreNum.ToString();
			if (scoreNum <= meteorWarning && !gameSettings.challengeLevel) {
				metAnim.SetBool("metWarning",true);
			}
			// Reaching zero in a normal level wins: levelSuccess is set before endGame.
			if (scoreNum <= 0 && !gameSettings.challengeLevel) {
				
				scoreNum = 0;
				gameSettings.levelSuccess = true;
				StartCoroutine(endGame());
			} else {
				// The ground explosion is placed at the meteor's x and world y -6. Damage level: 3
				// when more than 5 sheep are lost, 2 at 5, 1 at 3 or 4, and 0 otherwise.
				fxHelper.Instance.gExplosion(new Vector3(col.gameObject.transform.position.x,-6f,0f));

				if (sheepNum > 5)
					fxHelper.Instance.fireDamage(3);
				else if (sheepNum > 4)
					fxHelper.Instance.fireDamage(2);
				else if (sheepNum > 2)
					fxHelper.Instance.fireDamage(1);
				else
					fxHelper.Instance.fireDamage(0);
				destroySheep();
			}
		}

		// The name suffix picks the slot; the slot counts start at 1 while the suffixes start at
		// _0.
		if (phase == 1 || phase == 3 || phase == 6) {
			if (col.gameObject.name.Contains("_0")) {
				meteorDestroy(ref screenPos1,ref meteorMove1,1,ref meteorMove1x);
			} else if (col.gameObject.name.Contains("_1")) {
				meteorDestroy(ref screenPos2,ref meteorMove2,2,ref meteorMove2x);
			} else if (col.gameObject.name.Contains("_2")) {
				meteorDestroy(ref screenPos3,ref meteorMove3,3,ref meteorMove3x);
			} else if (col.gameObject.name.Contains("_3")) {
				meteorDestroy(ref screenPos4,ref meteorMove4,4,ref meteorMove4x);
			} else if (col.gameObject.name.Contains("_4")) {
				meteorDestroy(ref screenPos5,ref meteorMove5,5,ref meteorMove5x);
			}
		} else if (phase == 2 || phase == 5) {
			if (col.gameObject.name.Contains("_0")) {
				meteorBigDestroy(ref screenPosBig1,ref meteorMoveBig1,1,ref meteorMoveBig1x);
			} else if (col.gameObject.name.Contains("_1")) {
				meteorBigDestroy(ref screenPosBig2,ref meteorMoveBig2,2,ref meteorMoveBig2x);
			} else if (col.gameObject.name.Contains("_2")) {
				meteorBigDestroy(ref screenPosBig3,ref meteorMoveBig3,3,ref meteorMoveBig3x);
			}
		} else if (phase == 4) {
			if (col.gameObject.name.Contains("_0")) {
				meteorIcicleDestroy(ref screenPosIcicle1,ref meteorMoveIcicle1,1,ref meteorMoveIcicle1x);
			} else if (col.gameObject.name.Contains("_1")) {
				meteorIcicleDestroy(ref screenPosIcicle2,ref meteorMoveIcicle2,2,ref meteorMoveIcicle2x);
			} else if (col.gameObject.name.Contains("_2")) {
				meteorIcicleDestroy(ref screenPosIcicle3,ref meteorMoveIcicle3,3,ref meteorMoveIcicle3x);
			} else if (col.gameObject.name.Contains("_3")) {
				meteorIcicleDestroy(ref screenPosIcicle4,ref meteorMoveIcicle4,4,ref meteorMoveIcicle4x);
			}
		}

		// Respawned meteors are shown again. On a hot level whose timer has run out, meteor1 may
		// turn red and the timer restarts; otherwise meteor1 goes back to white when it respawns.
		if (col.gameObject.name.Contains("meteor") & !gameEnded) {
			col.gameObject.renderer.enabled = true;
			if (hotLevel && !colorDone) {
				redMeteor();
				checkHot();
				colorDone = true;
			} else if (col.gameObject == meteor1) {
				whiteMeteor();
			}
		} else if (col.gameObject.name.Contains("missile")) {
			// Missiles are hidden and removed from fxHelper's list so checkMissiles stops moving
			// them.
			col.gameObject.renderer.enabled = false;
			if (fxHelper.Instance.missileList.Count > 0)
				fxHelper.Instance.missileList.Remove(col.gameObject);
		}

		// Each threshold applies only in its own phase, so one drop in score ends at most the
		// current phase.
		if (!gameSettings.challengeLevel) {
			if (scoreNum <= phase6Num && phase == 5) {
				bigPhaseEnded = true;
			} else if (scoreNum <= phase5Num && phase == 4) {
				carrotPhaseEnded = true;
			} else if (scoreNum <= phase4Num && phase == 3) {
				normalPhaseEnded = true;
			} else if (scoreNum <= phase3Num && phase == 2) {
				bigPhaseEnded = true;
			} else if (scoreNum <= phase2Num && phase == 1) {
				normalPhaseEnded = true;
			}
		} else {
			// Challenge thresholds rise by 200 per cycle. With phaseCount 1, phase 1 ends at 240
			// and phase 6 at 400.
			if (scoreNum >= (phaseCount * 200) + 200 && phase == 6) {
				normalPhaseEnded = true;
			} else if (scoreNum >= (phaseCount * 200) + 180 && phase == 5) {
				bigPhaseEnded = true;
			} else if (scoreNum >= (phaseCount * 200) + 140 && phase == 4) {
				carrotPhaseEnded = true;
			} else if (scoreNum >= (phaseCount * 200) + 100 && phase == 3) {
				normalPhaseEnded = true;
			} else if (scoreNum >= (phaseCount * 200) + 55 && phase == 2) {
				bigPhaseEnded = true;
			} else if (scoreNum >= (phaseCount * 200) + 40 && phase == 1) {
				normalPhaseEnded = true;
			}
		}
	}

	/// <summary>
	/// Starts the next challenge cycle at phase 1 with every group flag cleared.
	/// </summary>
	void resetPhase() {
		normalPhaseEnded = false;
		bigPhaseEnded = false;
		carrotPhaseEnded = false;
		phaseCount++;
		phase = 1;
	}

	/// <summary>
	/// Stops play at once, then after one second records the result.
	/// </summary>
	IEnumerator endGame() {
		// Releases the native sound pool loaded in Start.
		AndroidNativeAudio.releasePool();
		gameEnded = true;

		yield return new WaitForSeconds(1f);
		// Unlocking happens only on a won normal-mode level. The next level is unlocked only if
		// this one is at or past the saved progress: with loadedLevel 3 and a saved 3 the value
		// becomes 4, while a saved 6 stays 6. The value is written to PlayerPrefs either way.
		if (gameSettings.levelSuccess && !gameSettings.endLevel && !gameSettings.challengeLevel && !gameSettings.quickLevel) {
			if (gameSettings.difficultyLevel == "normal") {
				if (Application.loadedLevel >= gameSettings.currentLevel) {
					gameSettings.currentLevel = Application.loadedLevel + 1;
				}
				PlayerPrefs.SetInt("currentLevel", gameSettings.currentLevel);
			} else if (gameSettings.difficultyLevel == "easy") {
				if (Application.loadedLevel >= gameSettings.currentLevelEasy) {
					gameSettings.currentLevelEasy = Application.loadedLevel + 1;
				}
				PlayerPrefs.SetInt("currentLevelEasy", gameSettings.currentLevelEasy);
			} else if (gameSettings.difficultyLevel == "insane") {
				if (Application.loadedLevel >= gameSettings.currentLevelInsane) {
					gameSettings.currentLevelInsane = Application.loadedLevel + 1;
				}
				PlayerPrefs.SetInt("currentLevelInsane", gameSettings.currentLevelInsane);
			}
		}
		if (gameSettings.challengeLevel) {
			gameSettings.levelScore = scoreNum;
		}
		gameSettings.endLevel = true;

	}

	/// <summary>
	/// Counts a lost sheep, updates its label and warning animation, and ends the game on the sixth
	/// loss or any later call.
	/// </summary>
	public void destroySheep() {
		if (sheepNum < 6) {
			sheepNum++;
			sheepScore.text = sheepNum.ToString();
			if (sheepNum >= sheepWarning) {
				sheepAnim.SetBool("sheepWarning",true);
			}
			if (sheepNum == 6) {
				StartCoroutine(endGame());
			}
		} else {
			StartCoroutine(endGame());
		}
	}

	/// <summary>
	/// Moves each missile down the screen by missileSpeed × deltaTime pixels, going through screen
	/// space. At 400 and 60 fps that is about 6.7 pixels per frame, not scaled to screen size.
	/// </summary>
	void checkMissiles() {
		if (fxHelper.Instance.missileList.Count > 0) {
			foreach (GameObject missile in fxHelper.Instance.missileList) {
				if (missile != null) {
					missileMove = missileSpeed * Time.deltaTime;
					Vector3 screenPos = Camera.main.WorldToScreenPoint(missile.transform.position);
					screenPosMissile = screenPos;
					screenPosMissile.y = screenPos.y - missileMove;
					missile.transform.position = Camera.main.ScreenToWorldPoint (screenPosMissile);
				}
			}
		}
	}
	
	/// <summary>
	/// Starts DoDelay on every frame the intro animator reports "started". Play begins once one of
	/// those delays sets gameSettings.startLevel.
	/// </summary>
	bool checkStart() {
			
		if (startAnim.GetBool("started")) {
			StartCoroutine(DoDelay());
		}
		return gameSettings.startLevel;
	}

	/// <summary>
	/// Gives the intro one second before play starts.
	/// </summary>
	IEnumerator DoDelay() {
		yield return new WaitForSeconds(1);
		gameSettings.startLevel = true;
	}

	/// <summary>
	/// Detects double taps. Each fresh press is compared with the previous one, and the name under
	/// the finger is recorded after the test.
	/// </summary>
	void checkBigHits() {
		if (!gameEnded) {
			if (Input.touchCount == 1) {
				if (touchRelease) {
					if (!tapping) {
						tapping = true;
						StartCoroutine(SingleTap());
					}
					// For example, with tapTime 1.0, presses at 3.2 s and 3.7 s are 0.5 s apart
					// and count as a double tap.
					if (Time.time - lastTap < tapTime) {
						doDoubleClick();
						tapping = false;
					}
					lastTap = Time.time;
					// Recorded after doDoubleClick, so the comparison there uses the name from the
					// previous press.
					getLastName();
				}
				touchRelease = false;
			} else {
				touchRelease = true;
			}
		}

	}

	/// <summary>
	/// Stores the name of the Default-layer collider under the first touch; layer mask 1 selects
	/// layer 0 only. An empty spot leaves the old name.
	/// </summary>
	void getLastName() {
		Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		Collider2D hit = Physics2D.OverlapPoint(touchPos, 1);
			
		if (hit) { 
			lastName = hit.transform.gameObject.name;
		} 
	}

	/// <summary>
	/// Arms the swipe on the first visible meteor under the finger and keeps that collider for
	/// doSwipeClick.
	/// </summary>
	void checkSwipe() {
		if (!swipeHit) {
			Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			Vector2 touchPos = new Vector2(wp.x, wp.y);
			swipeCollider = Physics2D.OverlapPoint(touchPos, 1);
			if (swipeCollider) {
				if (swipeCollider.transform.gameObject.name.Contains("meteor") && swipeCollider.gameObject.renderer.enabled) {
					swipeHit = true;
				}
			}
		}
	}

	/// <summary>
	/// Hides the swiped meteor, plays its effects and sound, and applies the same scoring and win
	/// check as a tap.
	/// </summary>
	void doSwipeClick() {
		swipeCollider.gameObject.renderer.enabled = false;
		fxHelper.Instance.carrotExplosion(swipeCollider.gameObject.transform.position);
		fxHelper.Instance.explosion(swipeCollider.gameObject.transform.position);
		if (gameSettings.sound == 1) {
			AndroidNativeAudio.play(soundID2, 1f, -1f, 1, 0, 1f);
		}

		if (!gameEnded) {
			if (!gameSettings.challengeLevel)
				scoreNum--;
			else
				scoreNum++;
		}
		//assess the damage
		if (scoreNum <= meteorWarning && !gameSettings.challengeLevel) {
			metAnim.SetBool("metWarning",true);
		}
		if (scoreNum <= 0 && !gameSettings.challengeLevel) {
			scoreNum = 0;
			gameSettings.levelSuccess = true;
			StartCoroutine(endGame());
		}
		score.text = scoreNum.ToString();
	}

	/// <summary>
	/// Destroys the meteor under the finger only if it is the same named, still visible meteor the
	/// previous press landed on.
	/// </summary>
	void doDoubleClick() {
		Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		Collider2D hit = Physics2D.OverlapPoint(touchPos, 1);
		if (hit) {
			if (hit.transform.gameObject.name == lastName && hit.transform.gameObject.name.Contains("meteor") && hit.transform.gameObject.renderer.enabled) {
			
				hit.transform.transform.gameObject.renderer.enabled = false;
				fxHelper.Instance.potatoExplosion(wp);
				fxHelper.Instance.explosion(wp);
				if (gameSettings.sound == 1) {
					AndroidNativeAudio.play(soundID, 1f, -1f, 1, 0, 1f);
				}
				if (!gameEnded) {
					if (!gameSettings.challengeLevel) {
						scoreNum--;
					} else {
						scoreNum++;
					}
				}
			
			//assess the damage
				if (scoreNum <= meteorWarning && !gameSettings.challengeLevel) {
					metAnim.SetBool("metWarning",true);
				}
				if (scoreNum <= 0 && !gameSettings.challengeLevel) {
					scoreNum = 0;
					gameSettings.levelSuccess = true;
					StartCoroutine(endGame());
				}
				score.text = scoreNum.ToString();
			}
		}
	}

	/// <summary>
	/// Handles single taps in the normal phases. A tap on a visible meteor hides it and scores; a
	/// tap on empty space fires a missile from that point.
	/// </summary>
	void checkHits() {
		if (!gameEnded) {
		if (Input.touchCount == 1) {
			if (touchRelease) {
				Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				Vector2 touchPos = new Vector2(wp.x, wp.y);
				Collider2D hit = Physics2D.OverlapPoint(touchPos, 1);
			
				if (hit) {
					if (hit.transform.gameObject.name.Contains("meteor") && hit.transform.gameObject.renderer.enabled) {

						if (gameSettings.sound == 1) {
							AndroidNativeAudio.play(soundID, 1f, -1f, 1, 0, 1f);
						}
						hit.transform.transform.gameObject.renderer.enabled = false;
						fxHelper.Instance.onionExplosion(wp);
						fxHelper.Instance.explosion(wp);

						if (!gameEnded) {
							if (!gameSettings.challengeLevel) {
								scoreNum--;
							} else {
								scoreNum++;
							}
						}
			
						//assess the damage
						if (scoreNum <= meteorWarning && !gameSettings.challengeLevel) {
							metAnim.SetBool("metWarning",true);
						}
						if (scoreNum <= 0 && !gameSettings.challengeLevel) {
							scoreNum = 0;
							gameSettings.levelSuccess = true;
							StartCoroutine(endGame());
						}
						score.text = scoreNum.ToString();
					}
				} else {
					// No Default-layer collider under the finger, so a missile is spawned there
					// with its own sound.
					if (gameSettings.sound == 1) {
						AndroidNativeAudio.play(soundID1, 1f, -1f, 1, 0, 1f);
					}
					fxHelper.Instance.missile(wp);
				}
			}
			// Holding the finger down does nothing more until it is lifted.
			touchRelease =false;
		} else {
			touchRelease = true;
		}
		}
	}

	/// <summary>
	/// Returns 1 to 4 with equal odds, used as a fifth-of-column index.
	/// </summary>
	int genRnd() {
		float rnd = Random.value;
		int rtn = 0;

		if (rnd <= 0.25) {
			rtn = 1;
		} else if (rnd <= 0.5) {
			rtn = 2;
		} else if (rnd <= 0.75) {
			rtn = 3;
		} else
			rtn = 4;
		return rtn;
	}

	/// <summary>
	/// Returns 1 or 2 for values up to 0.33 and 0.66, and 3 for the rest.
	/// </summary>
	int genRndIce() {
		float rnd = Random.value;
		int rtn = 0;

		if (rnd <= 0.33) {
			rtn = 1;
		} else if (rnd <= 0.66) {
			rtn = 2;
		} else {
			rtn = 3;
		}
		return rtn;
	}

	/// <summary>
	/// Returns 1 or 2 with equal odds, used as a third-of-column index.
	/// </summary>
	int genRndBig() {
		float rnd = Random.value;
		int rtn = 0;

		if (rnd <= 0.5) {
			rtn = 1;
		} else {
			rtn = 2;
		}
		return rtn;
	}

	/// <summary>
	/// Respawns a normal meteor one height step above the meteor respawned before it, then picks a
	/// new column. Once the game has ended, it hides all five instead.
	/// </summary>
	void meteorDestroy (ref Vector3 screenPos, ref float metMove, int metNum, ref float metMoveX) {
		// offset for new meteors
		if (!gameEnded) {
			if (lastMeteor == 1) {
				// Since screenPos.y is Screen.height minus the move value, this gives the previous
				// meteor's move plus meteorOffset1. For example, on an 800-pixel screen a previous
				// move of 300 gives 140, placing the new meteor 160 pixels higher.
				metMove = Screen.height + meteorOffset1 - screenPos1.y;
				// In a winding-down phase, each respawn freezes the slot numbered one after the
				// previous respawn, with 5 wrapping to 1.
				if (normalPhaseEnded) {
					phaseEnded2 = true;
				}
			} else if (lastMeteor == 2) {
				metMove = Screen.height + meteorOffset1 - screenPos2.y;
				if (normalPhaseEnded) {
					phaseEnded3 = true;
				}
			} else if (lastMeteor == 3) {
				metMove = Screen.height + meteorOffset1 - screenPos3.y;
				if (normalPhaseEnded) {
					phaseEnded4 = true;
				}
			} else if (lastMeteor == 4) {
				metMove = Screen.height + meteorOffset1 - screenPos4.y;
				if (normalPhaseEnded) {
					phaseEnded5 = true;
				}
			} else if (lastMeteor == 5) {
				metMove = Screen.height + meteorOffset1 - screenPos5.y;
				if (normalPhaseEnded) {
					phaseEnded1 = true;
				}
			}

			screenPos.x = screenLeft + genRnd()*screenWidth/5f - globalXOffset;
			metMoveX = screenPos.x;
			// This slot becomes the anchor for the next respawn.
			lastMeteor = metNum;
		} else {
			meteor1.renderer.enabled = false;
			meteor2.renderer.enabled = false;
			meteor3.renderer.enabled = false;
			meteor4.renderer.enabled = false;
			meteor5.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Puts the big meteors back at their start heights and Start-time columns.
	/// </summary>
	void meteorBigReset() {
		//move offsets back to beginning
		meteorMoveBig1 = meteorOffsetBig1;
		meteorMoveBig2 = meteorOffsetBig2;
		meteorMoveBig3 = meteorOffsetBig3;

		//reset screen x offsets
		screenPosBig1.x = xOffsetBig1;
		screenPosBig2.x = xOffsetBig2;
		screenPosBig3.x = xOffsetBig3;
		//reset "move" x offsets
		meteorMoveBig1x = screenPosBig1.x;
		meteorMoveBig2x = screenPosBig2.x;
		meteorMoveBig3x = screenPosBig3.x;
	}

	/// <summary>
	/// Puts the normal meteors back at their stacked start heights and the columns chosen in Start.
	/// </summary>
	void meteorReset() {
		//move offsets back to beginning
		meteorMove1 = meteorOffset1;
		meteorMove2 = meteorOffset2;
		meteorMove3 = meteorOffset3;
		meteorMove4 = meteorOffset4;
		meteorMove5 = meteorOffset5;

		//reset world x offsets
		screenPos1.x = xOffset1;
		screenPos2.x = xOffset2;
		screenPos3.x = xOffset3;
		screenPos4.x = xOffset4;
		screenPos5.x = xOffset5;
		//reset "move" x offsets
		meteorMove1x = screenPos1.x;
		meteorMove2x = screenPos2.x;
		meteorMove3x = screenPos3.x;
		meteorMove4x = screenPos4.x;
		meteorMove5x = screenPos5.x;
	}

	void icicleReset() {
	}

	/// <summary>
	/// Big-meteor version of meteorDestroy: it stacks one big step above the previous respawn,
	/// picks a new third, and the freeze order wraps 3 to 1.
	/// </summary>
	void meteorBigDestroy (ref Vector3 screenPos, ref float metMove, int metNum, ref float metMoveX) {
		// offset for new meteors
		if (!gameEnded) {
			if (lastMeteorBig == 1) {
				metMove = Screen.height + meteorOffsetBig1 - screenPosBig1.y;
				if (bigPhaseEnded) {
					phaseEnded2 = true;
				}
			} else if (lastMeteorBig == 2) {
				metMove = Screen.height + meteorOffsetBig1 - screenPosBig2.y;
				if (bigPhaseEnded) {
					phaseEnded3 = true;
				}
			} else if (lastMeteorBig == 3) {
				metMove = Screen.height + meteorOffsetBig1 - screenPosBig3.y;
				if (bigPhaseEnded) {
					phaseEnded1 = true;
				}
			}
			screenPos.x = screenLeft + genRndBig()*screenWidth/3f;
			metMoveX = screenPos.x;
			lastMeteorBig = metNum;
		} else {
			bigMeteor1.renderer.enabled = false;
			bigMeteor2.renderer.enabled = false;
			bigMeteor3.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Icicle version of meteorDestroy: it stacks one icicle step above the previous respawn, picks
	/// a new quarter, and the freeze order wraps 4 to 1.
	/// </summary>
	void meteorIcicleDestroy (ref Vector3 screenPos, ref float metMove, int metNum, ref float metMoveX) {
		// offset for new meteors
		if (!gameEnded) {
			if (lastMeteorIcicle == 1) {
				metMove = Screen.height + meteorOffsetIcicle1 - screenPosIcicle1.y;
				if (carrotPhaseEnded) {
					phaseEnded2 = true;
			}
		} else if (lastMeteorIcicle == 2) {
				metMove = Screen.height + meteorOffsetIcicle1 - screenPosIcicle2.y;
				if (carrotPhaseEnded) {
					phaseEnded3 = true;
			}
		} else if (lastMeteorIcicle == 3) {
				metMove = Screen.height + meteorOffsetIcicle1 - screenPosIcicle3.y;
				if (carrotPhaseEnded) {
					phaseEnded4 = true;
			}
		} else if (lastMeteorIcicle == 4) {
				metMove = Screen.height + meteorOffsetIcicle1 - screenPosIcicle4.y;
				if (carrotPhaseEnded) {
					phaseEnded1 = true;
			}
		}
			screenPos.x = screenLeft + genRndIce()*screenWidth/4f;
			metMoveX = screenPos.x;
			lastMeteorIcicle = metNum;
		} else {
			meteorIcicle1.renderer.enabled = false;
			meteorIcicle2.renderer.enabled = false;
			meteorIcicle3.renderer.enabled = false;
			meteorIcicle4.renderer.enabled = false;
		}
	}
}
