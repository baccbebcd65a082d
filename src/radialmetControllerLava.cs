/*
 * Runs a meteor-and-boss round. Five meteors move in screen space each frame. The player taps to
 * hide meteors or to hit a crosshair that jumps between marker objects, and a trigger collider on
 * this object counts meteors that reach it. Start sets up audio, animators, score mode and speeds,
 * and Update drives phase 1 (meteors) and phase 2 (the crosshair hopping over five lights). A
 * hand-off through missileDelay, setOffsets and phaseDelay then returns to phase 1. Several "Done"
 * booleans are shared state: a coroutine clears one after a delay, and the next frame or trigger
 * acts on it and sets it again. Score counts down to 0 in normal play and up from 0 in challenge
 * mode; zero sheep or zero score starts endGame, which may save the next unlocked level to
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class radialmetControllerLava : MonoBehaviour {

	public GameObject meteor1;
	public GameObject meteor2;
	public GameObject meteor3;
	public GameObject meteor4;
	public GameObject meteor5;
	public GameObject smallMissile1;
	public GameObject smallMissile2;
	public GameObject smallMissile3;
	public GameObject smallMissile4;
	public GameObject smallMissile5;
	/// <summary>
	/// Base vertical meteor speed in pixels per second on an 800-pixel-high screen. Start
	/// overwrites it for the "easy", "normal" and "insane" difficulty strings.
	/// </summary>
	public float speed;
	/// <summary>
	/// Base sideways meteor speed in pixels per second on a 480-pixel-wide screen.
	/// </summary>
	public float speedX;
	public UILabel score;
	public UILabel sheepScore;
	public GameObject scoreLbl;
	public GameObject sheepLbl;
	public GameObject scoreChLbl;
	/// <summary>
	/// In normal play this is the number of crosshair hits still needed to win. Start sets it to 0
	/// in challenge mode, where each hit adds one instead.
	/// </summary>
	public int scoreNum = 100;
	/// <summary>
	/// Lives. Each visible meteor reaching the trigger costs one through destroySheep, and reaching
	/// 0 ends the game.
	/// </summary>
	public int sheepNum = 6;
	public int sheepWarning = 2;
	public int meteorWarning = 10;
	/// <summary>
	/// Range in seconds for the random timers started by checkHot and checkSpaceman.
	/// </summary>
	public float hotMin = 10.0f;
	public float hotMax = 20.0f;
	public GameObject sheepObject;
	public AudioSource levelUpSound;
	public AudioSource missileSound;
	
	/// <summary>
	/// In normal play, speedScale in Update runs from 1 at full score up to 1 + speedRatio near
	/// zero.
	/// </summary>
	private float speedRatio = 1.0f;
	/// <summary>
	/// Reference for speed scaling: the starting score in normal play, or 50 in challenge mode.
	/// </summary>
	private int maxScoreNum;
	/// <summary>
	/// Step for respawn offsets as a fraction of the screen. meteorDestroy multiplies it by a roll
	/// of 1 to 5, so a meteor restarts 10% to 50% of a screen beyond its entry edge.
	/// </summary>
	private const float heightOffset = 0.1f;
	private const float widthOffset = 0.1f;
	private bool hotLevel;
	/// <summary>
	/// Each of these flags is true while its timer is pending. The matching coroutine sets it false
	/// after the delay, and the code that then acts on it sets it true again.
	/// </summary>
	private bool colorDone = true;
	private bool spaceDone = true;
	private bool crossDone = true;
	private bool bigDone = true;
	/// <summary>
	/// Pixels per second downward for missiles, not scaled by screen size.
	/// </summary>
	public float missileSpeed = 400.0f;
	private int lastMeteor = 5;
	/// <summary>
	/// 1 is the meteor phase and 2 the crosshair-on-lights phase. With 3, both phase branches of
	/// Update do nothing until phaseDelay sets 1 again.
	/// </summary>
	private int phase = 1;
	/// <summary>
	/// Normal-play score at which phase 1 starts winding down.
	/// </summary>
	private int phase2Num = 40;
	/// <summary>
	/// Number of crosshair placements that phase 2 lasts.
	/// </summary>
	private int phase3Num = 20;
	/// <summary>
	/// Lets only the first frame of a single touch count as a tap.
	/// </summary>
	private bool touchRelease = true;
	/// <summary>
	/// Screen positions of meteors 1 to 5. Update and setOffsets rebuild them from the meteorMove
	/// fields before converting them to world space.
	/// </summary>
	private Vector3 screenPos1;
	private Vector3 screenPos2;
	private Vector3 screenPos3;
	private Vector3 screenPos4;
	private Vector3 screenPos5;
	private Vector3 worldPos1;
	private Vector3 worldPos2;
	private Vector3 worldPos3;
	private Vector3 worldPos4;
	private Vector3 worldPos5;
	private Vector3 screenPosMissile;
	private float screenLeft;
	private float screenRight;
	private float screenWidth;
	private float meteorOffset1;
	private float meteorOffset2;
	private float meteorOffset3;
	private float meteorOffset4;
	private float meteorOffset5;
	/// <summary>
	/// Pixels each meteor has travelled downward. Negative values keep it above the top edge.
	/// </summary>
	private float meteorMove1;
	private float meteorMove2;
	private float meteorMove3;
	private float meteorMove4;
	private float meteorMove5;
	/// <summary>
	/// Pixels each meteor has travelled sideways from its entry edge. Negative values keep it
	/// beyond that edge.
	/// </summary>
	private float meteorMove1x;
	private float meteorMove2x;
	private float meteorMove3x;
	private float meteorMove4x;
	private float meteorMove5x;
	private float xOffset1;
	private float xOffset2;
	private float xOffset3;
	private float xOffset4;
	private float xOffset5;
	private float missileMove;
	private float hotTime;
	private float spaceTime;
	private float globalXOffset;
	public GameObject startObj;
	private Animator startAnim;
	private Animator metAnim;
	private Animator sheepAnim;
	private SpriteRenderer pink1;
	private SpriteRenderer pink2;
	private SpriteRenderer pink3;
	private SpriteRenderer pinkB1;
	private SpriteRenderer pinkB2;
	private SpriteRenderer pinkB3;
	[HideInInspector]
	public bool redHit = false;
	public GameObject crosshairSprite;
	/// <summary>
	/// Last crosshair slot chosen. doGravityBeam reads it when the crosshair is hit.
	/// </summary>
	private int spaceNum;
	/// <summary>
	/// Rocks already set moving on each side, 0 to 5. This is also the index of the next rock
	/// animator to trigger.
	/// </summary>
	private int leftRockNum;
	private int rightRockNum;
	/// <summary>
	/// Crosshair placements made so far in phase 2.
	/// </summary>
	private int robotCount;
	/// <summary>
	/// Score that ends the phase 1 that follows phase 2: 10 below, or in challenge mode 10 above,
	/// the score at that change.
	/// </summary>
	private int phase4Num;
	public GameObject pinkLight1;
	public GameObject pinkLight2;
	public GameObject pinkLight3;
	public GameObject pinkLight4;
	public GameObject pinkLight5;
	public GameObject pinkLight6;
	public GameObject pinkLight7;
	public GameObject botObj;
	public GameObject[] leftRockList;
	public GameObject[] rightRockList;
	private Animator botAnim;
	/// <summary>
	/// Resting spot of the crosshair. Every reset moves it back here.
	/// </summary>
	private Vector3 crossPosition;
	private BoxCollider2D robotCollider;
	/// <summary>
	/// Set as soon as endGame starts. It blocks repeat endings, scoring and meteor respawns.
	/// </summary>
	private bool gameEnded;
	private List<GameObject> sheep = new List<GameObject>();
	private List<int> beamDone = new List<int>{1, 2, 3};
	private bool firstStrike1;
	private bool firstStrike2;
	private bool firstStrike3;
	/// <summary>
	/// Set by checkHits at a score threshold. While it is true, meteorDestroy marks each meteor as
	/// it respawns, Update deactivates marked meteors, and phase 2 starts once all five are marked.
	/// </summary>
	private bool phaseEnded = false;
	private bool phase2Ended = false;
	private bool phaseEnded1 = false;
	private bool phaseEnded2 = false;
	private bool phaseEnded3 = false;
	private bool phaseEnded4 = false;
	private bool phaseEnded5 = false;
	/// <summary>
	/// Sized for five rocks per side, so leftRockList and rightRockList must hold at most five
	/// entries each.
	/// </summary>
	private Animator[] leftRockAnim = new Animator[5];
	private Animator[] rightRockAnim = new Animator[5];
	private int soundID;
	private int soundID1;
	private AudioSource bombSource;

	// Use this for initialization
	void Start () {
		// Native pool with one slot, used for the tap and miss sounds in checkHits. endGame
		// releases it.
		AndroidNativeAudio.makePool (1);
		bombSource = gameObject.GetComponent<AudioSource>();
		soundID = AndroidNativeAudio.load ("GunFire.wav");
		soundID1 = AndroidNativeAudio.load ("comedy_spring.wav");
		startAnim = startObj.GetComponent<Animator>();
		metAnim = scoreLbl.GetComponent<Animator>();
		sheepAnim = sheepLbl.GetComponent<Animator>();
		botAnim = botObj.GetComponent<Animator>();
		robotCollider = gameObject.GetComponent<BoxCollider2D>();
		// Challenge mode swaps which score label sprite is shown.
		if (gameSettings.challengeLevel) {
			UISprite metSprite = scoreLbl.GetComponent<UISprite>();
			metSprite.enabled = false;
			UISprite metSprite1 = scoreChLbl.GetComponent<UISprite>();
			metSprite1.enabled = true;
		}
		int raInd = 0;
		foreach (GameObject ra in leftRockList) {
			leftRockAnim[raInd] = ra.GetComponent<Animator>();
			raInd++;
		}
		raInd = 0;
		foreach (GameObject ra in rightRockList) {
			rightRockAnim[raInd] = ra.GetComponent<Animator>();
			raInd++;
		}

		// Stores the crosshair's starting spot so it can be put back there after each hit or
		// timeout.
		crossPosition = crosshairSprite.transform.position;
		
		// Mirrors the intro animator's flag into the shared start flag. checkStart later sets it
		// to true after a delay.
		gameSettings.startLevel = startAnim.GetBool ("started");

		// Challenge mode starts from 0 and scales speed against 50, so a score of 50 gives 1 +
		// speedRatio.
		if (gameSettings.challengeLevel) {
			scoreNum = 0;
			maxScoreNum = 50;
			score.text = scoreNum.ToString();
		} else {
			maxScoreNum = scoreNum;
		}
		gameSettings.scoreNum = scoreNum;

		xOffset1 = Screen.width/4f;
		xOffset2 = Screen.width/3f;
		xOffset3 = 0;
		xOffset4 = Screen.width;
		xOffset5 = Screen.width/4f;
		worldPos1.x = -xOffset1;
		worldPos2.x = -xOffset2;
		worldPos3.x = -xOffset3;
		worldPos4.x = -xOffset4;
		worldPos5.x = -xOffset5;
		// Every meteor starts beyond an edge. With a width of 800, meteor 1 starts at x = -80, and
		// meteor 4 at x = 800 + 320 = 1120, because Update mirrors meteors 4 and 5 from the right
		// edge.
		meteorMove1x = -0.1f*Screen.width;
		meteorMove2x = -0.2f*Screen.width;
		meteorMove3x =  0;
		meteorMove4x =  -0.4f*Screen.width;
		meteorMove5x =  -0.5f*Screen.width;
		
		// Meteors 1 and 5 fly at mid height, so their vertical travel stays 0. Meteors 2, 3 and 4
		// start above the top: meteorMove3 = -0.3H gives a screen y of 1.3H.
		meteorMove1 = 0;
		meteorMove2 = -0.2f*Screen.height;
		meteorMove3 = -0.3f*Screen.height;
		meteorMove4 = -0.4f*Screen.height;
		meteorMove5 = 0;
		
		worldPos1.y = 0;
		worldPos2.y = 4f*Screen.height/3f;
		worldPos3.y = 9f*Screen.height/8f;
		worldPos4.y = 7f*Screen.height/6f;
		worldPos5.y = 0;
		
		worldPos1.z = 0;
		worldPos2.z = 0;
		worldPos3.z = 0;
		worldPos4.z = 0;
		worldPos5.z = 0;
		
		// Fixed coordinates: meteors 1 and 5 stay at half height, and meteor 3 stays at half
		// width.
		screenPos1.y = Screen.height / 2f;
		screenPos5.y = Screen.height / 2f;
		screenPos3.x = Screen.width / 2f;

		//Level 1
		if (Application.loadedLevelName == "level1") {
			// GetComponentsInChildren also returns the parent, so only objects whose names contain
			// "sheep" are kept. destroySheep removes them from the end of the list.
			Transform[] sheepList = sheepObject.transform.GetComponentsInChildren<Transform>();
			foreach (Transform sheepLoc in sheepList)
			{
				if (sheepLoc.gameObject.name.Contains("sheep")) {
					sheep.Add(sheepLoc.gameObject);
				}
			}
		}

		// Any other difficulty string keeps the speeds set in the inspector and a speedRatio of 1.
		if (gameSettings.difficultyLevel == "easy") {
			speed = 150;
			speedRatio = 0.1f;
			speedX = 80;
		} else if (gameSettings.difficultyLevel == "normal") {
			speed = 220;
			speedRatio = 0.2f;
			speedX = 110;
		} else if (gameSettings.difficultyLevel == "insane") {
			speed = 240;
			speedRatio = 0.4f;
			speedX = 120;
		}

		//Check if level 2
		if (Application.loadedLevelName == "level2") {
			hotLevel = true;
		}
		
		// Starts the random timer that later lets meteor 1 turn red.
		if (hotLevel) {
			checkHot();
		}

		// Starts the first crosshair timer. When it fires, the next meteor trigger places the
		// crosshair on a side light.
		checkSpaceman();
	}
	
	// Update is called once per frame
	void Update () {
		// Boss hand-off after phase 2. It runs only once per signal because endBossPhase is
		// cleared here, and missileDelay then restarts phase 1.
		if (gameSettings.startBossLevel && gameSettings.endBossPhase) {
			ParticleSystem botParts = botObj.GetComponent<ParticleSystem>();
			botAnim.SetBool("goSmall",true);
			botParts.startSize = 0.6f;
			gameSettings.endBossPhase = false;
			StartCoroutine(missileDelay());
		}

		// Nothing moves and no taps count until the start delay has finished.
		if (checkStart()) {
			gameSettings.scoreNum = scoreNum;
			checkMissiles();
			if (phase == 1) {
				if (phaseEnded) {
					// Each meteor already marked by meteorDestroy after phaseEnded is hidden
					// instead of re-entering the screen.
					if (phaseEnded1) {
						if (meteor1.activeSelf){
							meteor1.SetActive(false);
						}
					}
					if (phaseEnded2) {
						if (meteor2.activeSelf){
							meteor2.SetActive(false);
						}
					}
					if (phaseEnded3){
						if (meteor3.activeSelf){
							meteor3.SetActive(false);
						}
					}
					if (phaseEnded4) {
						if (meteor4.activeSelf){
							meteor4.SetActive(false);
						}
					}
					if (phaseEnded5) {
						if (meteor5.activeSelf){
							meteor5.SetActive(false);
						}
					}
					// All five meteors have cleared, so phase 2 begins. Counters and flags are
					// reset, the robot is shown large, missiles are hidden, and the trigger is
					// disabled so no more meteor hits count.
					if (phaseEnded1 && phaseEnded2 && phaseEnded3 && phaseEnded4 && phaseEnded5) {
						phase++;
						phaseEnded1 = false;
						phaseEnded2 = false;
						phaseEnded3 = false;
						phaseEnded4 = false;
						phaseEnded5 = false;
						phaseEnded = false;
						ParticleSystem botParts = botObj.GetComponent<ParticleSystem>();
						botAnim.SetBool("goSmall",false);
						botParts.startSize = 1.0f;
						
						crosshairSprite.transform.position = crossPosition;
						missileInactive();
						robotCollider.enabled = false;
						robotCount = 0;
						bigDone = true;
						// Phase 2 logic waits one second until bigDelay clears bigDone.
						StartCoroutine(bigDelay());
					}
				}
				checkHits();
				float speedScale = 1;
				// The clamp keeps the speed formula within its range.
				if (scoreNum < 0) {
					scoreNum = 0;
				}
				// Example: a maxScoreNum of 100, a score of 40 and a ratio of 0.2 give 1 + 0.6 ×
				// 0.2 = 1.12. In challenge mode, a score of 25 of 50 at a ratio of 0.4 gives 1.2.
				if (!gameSettings.challengeLevel) {
					if (scoreNum < maxScoreNum) {
						speedScale = 1.0f + (((float)maxScoreNum-scoreNum)/maxScoreNum)*speedRatio;
					}
				} else {
					speedScale = 1.0f + (((float)scoreNum)/maxScoreNum)*speedRatio;
				}

				// This is checked every frame until endGame sets gameEnded.
				if(scoreNum <= 0 && !gameSettings.challengeLevel && !gameEnded) {
					scoreNum = 0;
					gameSettings.levelSuccess = true;
					StartCoroutine(endGame());
				}
				// Scaling by Screen.height/800 keeps travel time the same on any screen. At a
				// speed of 220, a scale of 1, 60 fps and a height of 1600, a meteor moves about
				// 7.3 pixels per frame.
				float move = (speed*speedScale)*Time.deltaTime*(Screen.height/800f);
				meteorMove2 += move;
				meteorMove3 += move;
				meteorMove4 += move;
				
				// Screen y counts up from the bottom, so subtracting travel from the height moves
				// meteors down.
				screenPos2.y = Screen.height - meteorMove2;
				screenPos3.y = Screen.height - meteorMove3;
				screenPos4.y = Screen.height - meteorMove4;
				
				float moveX = (speedX*speedScale)*Time.deltaTime*(Screen.width/480f);
				// Meteor 3 gets no sideways travel, so it falls straight down.
				meteorMove1x += moveX;
				meteorMove2x += moveX;
				meteorMove4x += moveX;
				meteorMove5x += moveX;
				
				screenPos1.x = meteorMove1x;
				screenPos2.x = meteorMove2x;
				// Meteors 4 and 5 are mirrored from the right edge, so they move leftward as their
				// travel grows.
				screenPos4.x = Screen.width - meteorMove4x;
				screenPos5.x = Screen.width - meteorMove5x;
				
				// The world x and y are kept from ScreenToWorldPoint, and the next line forces z
				// to 0 for the 2D scene.
				meteor1.transform.position = Camera.main.ScreenToWorldPoint (screenPos1);
				meteor1.transform.position = new Vector3(meteor1.transform.position.x,meteor1.transform.position.y,0);
				
				meteor2.transform.position = Camera.main.ScreenToWorldPoint (screenPos2);
				meteor2.transform.position = new Vector3(meteor2.transform.position.x,meteor2.transform.position.y,0);
				
				meteor3.transform.position = Camera.main.ScreenToWorldPoint (screenPos3);
				meteor3.transform.position = new Vector3(meteor3.transform.position.x,meteor3.transform.position.y,0);
				
				meteor4.transform.position = Camera.main.ScreenToWorldPoint (screenPos4);
				meteor4.transform.position = new Vector3(meteor4.transform.position.x,meteor4.transform.position.y,0);
				
				meteor5.transform.position = Camera.main.ScreenToWorldPoint (screenPos5);
				meteor5.transform.position = new Vector3(meteor5.transform.position.x,meteor5.transform.position.y,0);
			} else if (phase == 2) {
				// bigDone keeps phase 2 idle for the second after it starts.
				if (!bigDone) {
					checkHits();
					if (!spaceDone) {
						// Picks one of the five lights, restarts the 0.6 s (1.2 s on easy)
						// placement timer, and arms robotDelay so the crosshair is pulled back if
						// it is not hit in time.
						spaceNum = genRnd();
						robotMan(spaceNum);
						checkRobotMan();
						spaceDone = true;
						StartCoroutine(robotDelay());
					}
					
					
					
					// Set false by robotDelay. Whether the crosshair was hit or not, each
					// placement counts toward phase3Num.
					if (!crossDone) {
						
						crosshairSprite.transform.position = crossPosition;
						crossDone = true;
						
						
						robotCount++;
						// After 20 placements the boss hand-off begins. Update picks it up through
						// endBossPhase, and phase 3 keeps both branches idle meanwhile.
						if (robotCount >= phase3Num) {
							gameSettings.endBossPhase = true;
							phase = 3;
							robotCount = 0;
							phase2Ended = true;
							if (!gameSettings.challengeLevel) {
								phase4Num = scoreNum - 10;
							} else {
								phase4Num = scoreNum + 10;
							}
							// Puts every rock back and clears the per-side counts, so the beam can
							// fill both rows again.
							for (int id = 0;id < leftRockAnim.Length;id++) {
								leftRockAnim[id].SetBool("rockMove",false);
							}
							for (int id = 0;id < rightRockAnim.Length;id++) {
								rightRockAnim[id].SetBool("rockMove",false);
							}
							leftRockNum = 0;
							rightRockNum = 0;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Random delay between hotMin and hotMax before the crosshair next appears on a side light.
	/// </summary>
	void checkSpaceman() {
		spaceTime = Random.Range(hotMin, hotMax);
		StartCoroutine(spaceDelay());
	}

	/// <summary>
	/// Short fixed delay between crosshair moves in phase 2, longer on easy.
	/// </summary>
	void checkRobotMan() {
		float tempTime = 0.6f;
		if (gameSettings.difficultyLevel == "easy") {
			tempTime = 1.2f;
		}
		spaceTime = tempTime;
		StartCoroutine(spaceDelay());
	}

	/// <summary>
	/// After one second the five small missiles are shown. If phase 2 has ended, the meteors are
	/// then reset for the next phase 1.
	/// </summary>
	IEnumerator missileDelay()
	{
		yield return new WaitForSeconds(1.0f);
		smallMissile1.SetActive(true);
		smallMissile2.SetActive(true);
		smallMissile3.SetActive(true);
		smallMissile4.SetActive(true);
		smallMissile5.SetActive(true);
		missileSound.Play ();
		if (phase2Ended)
		setOffsets();
	}

	/// <summary>
	/// Puts all five meteors back at the same off-screen starting offsets that Start uses, then
	/// schedules phaseDelay.
	/// </summary>
	void setOffsets() {
		meteorMove1x = -0.1f*Screen.width;
		meteorMove2x = -0.2f*Screen.width;
		meteorMove3x =  0;
		meteorMove4x =  -0.4f*Screen.width;
		meteorMove5x =  -0.5f*Screen.width;
		
		meteorMove1 = 0;
		meteorMove2 = -0.2f*Screen.height;
		meteorMove3 = -0.3f*Screen.height;
		meteorMove4 = -0.4f*Screen.height;
		meteorMove5 = 0;

		screenPos1.y = Screen.height / 2f;
		screenPos5.y = Screen.height / 2f;
		screenPos3.x = Screen.width / 2f;
		
		screenPos2.y = Screen.height - meteorMove2;
		screenPos3.y = Screen.height - meteorMove3;
		screenPos4.y = Screen.height - meteorMove4;
		
		screenPos1.x = meteorMove1x;
		screenPos2.x = meteorMove2x;
		screenPos4.x = Screen.width - meteorMove4x;
		screenPos5.x = Screen.width - meteorMove5x;
		
		meteor1.transform.position = Camera.main.ScreenToWorldPoint (screenPos1);
		meteor1.transform.position = new Vector3(meteor1.transform.position.x,meteor1.transform.position.y,0);
		
		meteor2.transform.position = Camera.main.ScreenToWorldPoint (screenPos2);
		meteor2.transform.position = new Vector3(meteor2.transform.position.x,meteor2.transform.position.y,0);
		
		meteor3.transform.position = Camera.main.ScreenToWorldPoint (screenPos3);
		meteor3.transform.position = new Vector3(meteor3.transform.position.x,meteor3.transform.position.y,0);
		
		meteor4.transform.position = Camera.main.ScreenToWorldPoint (screenPos4);
		meteor4.transform.position = new Vector3(meteor4.transform.position.x,meteor4.transform.position.y,0);
		
		meteor5.transform.position = Camera.main.ScreenToWorldPoint (screenPos5);
		meteor5.transform.position = new Vector3(meteor5.transform.position.x,meteor5.transform.position.y,0);
		StartCoroutine(phaseDelay());
	}
	
	/// <summary>
	/// Returns to phase 1 after one second. It turns the trigger back on and reactivates the
	/// meteors hidden during the phase 1 wind-down.
	/// </summary>
	IEnumerator phaseDelay() {
		yield return new WaitForSeconds(1.0f);
		phase = 1;
		robotCollider.enabled = true;
		meteor1.SetActive(true);
		meteor2.SetActive(true);
		meteor3.SetActive(true);
		meteor4.SetActive(true);
		meteor5.SetActive(true);
	}
	
	void missileInactive() {
		smallMissile1.SetActive (false);
		smallMissile2.SetActive (false);
		smallMissile3.SetActive (false);
		smallMissile4.SetActive (false);
		smallMissile5.SetActive (false);
	}
	
	IEnumerator spaceDelay()
	{
		yield return new WaitForSeconds(spaceTime);
		spaceDone = false;
	}

	IEnumerator crossDelay()
	{
		yield return new WaitForSeconds(2.0f);
		crossDone = false;
	}
	
	IEnumerator bigDelay()
	{
		yield return new WaitForSeconds(1.0f);
		bigDone = false;
	}
	IEnumerator robotDelay() {
		float tempTime = 0.5f;
		if (gameSettings.difficultyLevel == "easy") {
			tempTime = 1.0f;
		}
		yield return new WaitForSeconds(tempTime);
		crossDone = false;
	}

	/// <summary>
	/// Slot 1 is the left light and slot 2 the right. Any other value leaves the crosshair where it
	/// is.
	/// </summary>
	void spaceman(int ind) {
		if (ind == 1) {
			crosshairSprite.transform.position = pinkLight1.transform.position;
		} else if (ind == 2) {
			crosshairSprite.transform.position = pinkLight2.transform.position;
		}
	}
	/// <summary>
	/// Slots 1 to 5 map to lights 3 to 7. Other values leave the crosshair in place.
	/// </summary>
	void robotMan(int ind) {
		if (ind == 1) {
			crosshairSprite.transform.position = pinkLight3.transform.position;
		} else if (ind == 2) {
			crosshairSprite.transform.position = pinkLight4.transform.position;
		}
		if (ind == 3) {
			crosshairSprite.transform.position = pinkLight5.transform.position;
		} else if (ind == 4) {
			crosshairSprite.transform.position = pinkLight6.transform.position;
		} else if (ind == 5) {
			crosshairSprite.transform.position = pinkLight7.transform.position;
		}
	}
	
	/// <summary>
	/// After a random delay between hotMin and hotMax, colorDone becomes false, and the next meteor
	/// trigger tries to turn meteor 1 red.
	/// </summary>
	void checkHot()
	{
		hotTime = Random.Range(hotMin, hotMax);
		StartCoroutine(hotDelay());
	}
	
	IEnumerator hotDelay()
	{
		yield return new WaitForSeconds(hotTime);
		colorDone = false;
	}
	
	Color checkMeteorColor()
	{
		SpriteRenderer theSpriteRenderer = meteor1.GetComponent<SpriteRenderer>();
		return (theSpriteRenderer.color);
	}
	
	void redMeteor()
	{
		// The meteor is recoloured only while it is off the left of the screen (it travels sideways
		// at mid height), so the change is not visible mid-flight.
		if (Camera.main.WorldToScreenPoint(meteor1.transform.position).x < 0) {
			SpriteRenderer theSpriteRenderer = meteor1.GetComponent<SpriteRenderer>();
			theSpriteRenderer.color = Color.red;
		}
	}
	
	/// <summary>
	/// Resets meteor 1's tint whenever it respawns without the red change.
	/// </summary>
	void whiteMeteor()
	{
		SpriteRenderer theSpriteRenderer = meteor1.GetComponent<SpriteRenderer>();
		theSpriteRenderer.color = Color.white;
	}
	
	/// <summary>
	/// Meteors reaching this object's trigger cost a sheep and respawn. This handler also drives
	/// the crosshair timing of phase 1.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col) {
		// A meteor hidden by a tap in checkHits still arrives here, but it causes no damage. It is
		// only respawned below.
		if (col.gameObject.renderer.enabled && !col.name.Contains("missile")) {
			if (gameSettings.sound == 1) {
				bombSource.Play ();
			}
			if(scoreNum <= meteorWarning && !gameSettings.challengeLevel) {
				metAnim.SetBool("metWarning",true);
			}
			// Extra end check for when the score is already zero as a meteor lands.
			if(scoreNum <= 0 && !gameSettings.challengeLevel) {
				scoreNum = 0;
				gameSettings.levelSuccess = true;
				StartCoroutine(endGame());
			} else {
				if (col.gameObject.name.Contains("meteor")) {
					score.text = scoreNum.ToString();
					fxHelper.Instance.gExplosion(new Vector3(col.gameObject.transform.position.x,col.gameObject.transform.position.y,0));

					destroySheep();
					if (Application.loadedLevelName == "level5") {
						if (!fxHelper.Instance.flashStarted) {
                            fxHelper.Instance.whiteFlash();
						}
					}
				}
			}
		}
		// The suffix of the collider's name picks which meteor's state is reset. The first
		// matching suffix wins.
		if (col.name.Contains ("_0")) {
			meteorDestroy(ref screenPos1,ref meteorMove1,1,ref meteorMove1x);
		} else if (col.name.Contains ("_1")) {
			meteorDestroy(ref screenPos2,ref meteorMove2,2,ref meteorMove2x);
		} else if (col.name.Contains ("_2")) {
			meteorDestroy(ref screenPos3,ref meteorMove3,3,ref meteorMove3x);
		} else if (col.name.Contains ("_3")) {
			meteorDestroy(ref screenPos4,ref meteorMove4,4,ref meteorMove4x);
		} else if (col.name.Contains ("_4")) {
			meteorDestroy(ref screenPos5,ref meteorMove5,5,ref meteorMove5x);
		}
		if (col.gameObject.name.Contains("meteor") && !gameEnded) {
			// Shows the meteor again, including one hidden by a tap, now that it is restarting off
			// screen.
			col.gameObject.renderer.enabled = true;
			if (col.gameObject.particleSystem != null) {
				col.gameObject.particleSystem.enableEmission = true;
			}
			// If meteor 1 is on screen at this moment, redMeteor changes nothing, but the timer
			// still restarts and the chance is used up.
			if (hotLevel && !colorDone) {
				redMeteor ();
				checkHot ();
				colorDone = true;
			} else if (col.gameObject == meteor1) {
				whiteMeteor ();
			}

			if (!spaceDone) {
				spaceNum = gen2Rnd ();
				// Once a side has all five rocks moving, the crosshair is sent to the other side.
				// When both sides are full, slot 1 is chosen.
				if (leftRockNum == 5) {
					spaceNum = 2;
				}
				if (rightRockNum == 5) {
					spaceNum = 1;
				}
				spaceman (spaceNum);
				checkSpaceman ();
				spaceDone = true;
				// After two seconds crossDone is cleared, so a later meteor trigger pulls an unhit
				// crosshair back home.
				StartCoroutine (crossDelay ());
			}
			if (!crossDone) {
				crosshairSprite.transform.position = crossPosition;
				crossDone = true;
			}
		}
	}
	
	/// <summary>
	/// The code before the first yield runs at once inside StartCoroutine, so gameEnded is already
	/// true when the calling frame continues.
	/// </summary>
	IEnumerator endGame()
	{
		AndroidNativeAudio.releasePool ();
		gameEnded = true;
		yield return new WaitForSeconds (1.0f);
		// Unlocking applies only to a won, normal (non-challenge, non-quick) level that has not
		// already ended. The stored level only ever increases, for example from loaded level 4 to
		// 5.
		if (gameSettings.levelSuccess && !gameSettings.endLevel && !gameSettings.challengeLevel && !gameSettings.quickLevel) {
			if (gameSettings.difficultyLevel == "normal") {
				if (Application.loadedLevel >= gameSettings.currentLevel) {
					gameSettings.currentLevel = Application.loadedLevel+1;
				}
				PlayerPrefs.SetInt ("currentLevel", gameSettings.currentLevel);
			} else if (gameSettings.difficultyLevel == "easy") {
				if (Application.loadedLevel >= gameSettings.currentLevelEasy) {
					gameSettings.currentLevelEasy = Application.loadedLevel+1;
				}
				PlayerPrefs.SetInt ("currentLevelEasy", gameSettings.currentLevelEasy);
			} else if (gameSettings.difficultyLevel == "insane") {
				if (Application.loadedLevel >= gameSettings.currentLevelInsane){
					gameSettings.currentLevelInsane = Application.loadedLevel+1;
				}
				PlayerPrefs.SetInt ("currentLevelInsane", gameSettings.currentLevelInsane);
			}
		}
		// In challenge mode the final score is recorded for the results screen.
		if (gameSettings.challengeLevel) {
			gameSettings.levelScore = scoreNum;
		}
		gameSettings.endLevel = true;
	}

	/// <summary>
	/// Takes one life. On level 1 it also removes the last collected sheep object. At 0 it ends the
	/// game without setting levelSuccess.
	/// </summary>
	public void destroySheep() {
		if (sheepNum >= 1) {
			if (Application.loadedLevelName == "level1") {
				if (sheep.Count >= 1) {
					Destroy(sheep[sheep.Count-1]);
					sheep.RemoveAt(sheep.Count-1);
				}
			}
			sheepNum--;
			sheepScore.text = sheepNum.ToString();	
			if(sheepNum <= sheepWarning) {
				sheepAnim.SetBool("sheepWarning",true);
			}
			if(sheepNum == 0) {
				StartCoroutine(endGame());
			}
		} else {
			StartCoroutine(endGame());
		}
	}
	
	/// <summary>
	/// Moves each missile down by missileSpeed × deltaTime pixels. It converts to screen space and
	/// back so that the step is in pixels, and it skips destroyed entries.
	/// </summary>
	void checkMissiles() {
		if (fxHelper.Instance.missileList.Count > 0) {
			foreach (GameObject missile in fxHelper.Instance.missileList) {
				if (missile != null) {
					missileMove = missileSpeed * Time.deltaTime;
					Vector3 pos = Camera.main.WorldToScreenPoint(missile.transform.position);
					screenPosMissile = pos;
					screenPosMissile.y = pos.y - missileMove;
					missile.transform.position = Camera.main.ScreenToWorldPoint (screenPosMissile);
				}
			}
		}
	}

	/// <summary>
	/// While the intro animator flag stays true, another three-second delay starts each frame. The
	/// first one to finish sets startLevel.
	/// </summary>
	bool checkStart() {
		if (startAnim.GetBool("started")) {
			StartCoroutine(DoDelay());
		}
		return gameSettings.startLevel;
	}
	
	IEnumerator DoDelay() {
		yield return new WaitForSeconds (3.0f);
		gameSettings.startLevel = true;
	}

	/// <summary>
	/// Handles one tap. Hitting a visible meteor hides it, hitting the crosshair scores a point,
	/// and tapping empty space fires a missile.
	/// </summary>
	void checkHits() {
		if (!gameEnded) {
			// A touch counts only on the frame it begins, since touchRelease stays false until the
			// touch count is no longer 1.
			if (Input.touchCount == 1) {
				if (touchRelease) {
					Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					Vector2 touchPos = new Vector2(worldPos.x, worldPos.y);
					// Layer mask 1 limits the test to colliders on the Default layer.
					Collider2D hit = Physics2D.OverlapPoint(touchPos, 1);
					if (hit) {
						if (hit.gameObject.name.Contains("meteor") && hit.gameObject.renderer.enabled) {
							if (gameSettings.sound == 1) {
								AndroidNativeAudio.play (soundID,1.0f);
							}
							// Tapping this one meteor while the hotMeteor setting is on ends the
							// level.
							if (hit.gameObject.name == "meteor grey1r_0" && gameSettings.hotMeteor) {
								fxHelper.Instance.whiteFlash();
								StartCoroutine(endGame());
							}
								// The meteor keeps moving while hidden, and OnTriggerEnter2D shows
								// it again when it respawns.
								hit.gameObject.renderer.enabled = false;
								hit.gameObject.particleSystem.enableEmission = false;
							fxHelper.Instance.explosion(worldPos);
							if(scoreNum <= meteorWarning && !gameSettings.challengeLevel) {
								metAnim.SetBool("metWarning",true);
							}
							if(scoreNum <= 0 && !gameSettings.challengeLevel) {
								scoreNum = 0;
								gameSettings.levelSuccess = true;
								StartCoroutine(endGame());
							}
							score.text = scoreNum.ToString();
						}
						// The crosshair is sent home right away, and the stored slot tells
						// doGravityBeam which rock row to move.
						if (hit.gameObject.name == "crosshair") {
							fxHelper.Instance.explosion(worldPos);
							crosshairSprite.transform.position = crossPosition;
							doGravityBeam(spaceNum);
							if (!gameEnded) {
								if (!gameSettings.challengeLevel) {
									if (scoreNum > 0) {
										scoreNum--;
									}
								} else {
									scoreNum++;
								}
							}
							if(scoreNum <= 0 && !gameSettings.challengeLevel) {
								scoreNum = 0;
								gameSettings.levelSuccess = true;
								StartCoroutine(endGame());
								botAnim.SetBool("goBreak",true);
								missileInactive();
							}
							
							score.text = scoreNum.ToString();
							
							// Order matters: once phase2Ended is set, the phase2Num match is
							// cancelled, and only reaching phase4Num can end phase 1.
							if (!gameSettings.challengeLevel) {
								if (scoreNum == phase2Num) {
									phaseEnded = true;
								}
								if (phase2Ended) {
									phaseEnded = false;
								}
								if (scoreNum == phase4Num) {
									phaseEnded = true;
								}
								redHit = true;
								// Fire damage grows as the score falls: 35 gives stage 0, 25 stage
								// 1, 15 stage 2 and 5 stage 3.
								if (Application.loadedLevelName == "level14") {
									if (scoreNum < 10) {
										fxHelper.Instance.fireDamage (3);
									} else if (scoreNum < 20) {
										fxHelper.Instance.fireDamage (2);
									} else if (scoreNum < 30) {
										fxHelper.Instance.fireDamage (1);
									} else if (scoreNum < 40) {
										fxHelper.Instance.fireDamage (0);
									}
								}
							} else {
								// In challenge mode the first wind-down starts at a score of 10,
								// and damage stages rise as the score climbs past 10, 20, 30 and
								// 40.
								if (scoreNum == 10) {
									phaseEnded = true;
								}
								if (phase2Ended) {
									phaseEnded = false;
								}
								if (scoreNum == phase4Num) {
									phaseEnded = true;
								}
								redHit = true;
								if (Application.loadedLevelName == "level14") {
									if (scoreNum > 40) {
										fxHelper.Instance.fireDamage (3);
									} else if (scoreNum > 30) {
										fxHelper.Instance.fireDamage (2);
									} else if (scoreNum > 20) {
										fxHelper.Instance.fireDamage (1);
									} else if (scoreNum > 10) {
										fxHelper.Instance.fireDamage (0);
									}
								}
							}
						}
					} else {
						// Nothing was under the finger, so a missile is launched at the touch
						// point.
						if (gameSettings.sound == 1) {
							AndroidNativeAudio.play (soundID1,1.0f);
						}
						fxHelper.Instance.missile(worldPos);
					}
				}
				touchRelease = false;
			} else {
				touchRelease = true;
			}
		}
	}
	/// <summary>
	/// In phase 1, slot 1 moves the next left rock and slot 2 the next right rock. A side stops
	/// after five rocks.
	/// </summary>
	void doGravityBeam(int ind) {
		if (gameSettings.sound == 1) {
			levelUpSound.Play();
		}
		if (phase == 1) {
			if (ind == 1 && leftRockNum < 5) {
				leftRockAnim[leftRockNum].SetBool("rockMove",true);
				leftRockNum++;
			} else if (ind == 2 && rightRockNum < 5) {
				rightRockAnim[rightRockNum].SetBool("rockMove",true);
				rightRockNum++;
			}
		} else if (phase == 2) {
		}
	}

	int gen3Rnd() {
		float tempRnd = Random.value;
		int rndNum = 0;
		if (tempRnd <= 0.33) {
			rndNum = 1;
		} else if (tempRnd <= 0.66) {
			rndNum = 2;
		} else {
			rndNum = 3;
		}
		return rndNum;
	}

	/// <summary>
	/// Returns 1 or 2 with about even odds.
	/// </summary>
	int gen2Rnd() {
		float tempRnd = Random.value;
		int rndNum = 0;
		if (tempRnd <= 0.5) {
			rndNum = 1;
		} else {
			rndNum = 2;
		}
		return rndNum;
	}

	/// <summary>
	/// Returns 1 to 5, each covering a fifth of Random.value's range.
	/// </summary>
	int genRnd() {
		float tempRnd = Random.value;
		int rndNum = 0;
		if (tempRnd <= 0.2) {
			rndNum = 1;
		} else if (tempRnd <= 0.4) {
			rndNum = 2;
		} else if (tempRnd <= 0.6) {
			rndNum = 3;
		} else if (tempRnd <= 0.8) {
			rndNum = 4;
		} else {
			rndNum = 5;
		}
		return rndNum;
	}
	
	/// <summary>
	/// Respawns one meteor beyond its entry edge at a random distance. If the phase is winding
	/// down, it marks the meteor as finished. Once the game has ended, it hides all five meteors
	/// instead.
	/// </summary>
	void meteorDestroy(ref Vector3 screenPos, ref float metMove, int metNum, ref float metMoveX) {
		if (!gameEnded) {
			if (metNum == 1) {
				if (phaseEnded) {
					phaseEnded1 = true;
				}
				// Example: a roll of 3 gives -0.3 × Screen.width, so meteor 1 re-enters from 30%
				// of a screen left of the edge at mid height.
				metMoveX = -(genRnd() * widthOffset) * Screen.width;
				metMove = 0;
			} else if (metNum == 2) {
				if (phaseEnded) {
					phaseEnded2 = true;
				}
				// One roll sets both axes, so meteor 2 comes back along the same diagonal. A roll
				// of 2 puts it at x = -0.2W and y = 1.2H.
				int genNum = genRnd();
				metMoveX = -(genNum * widthOffset) * Screen.width;
				metMove = -(genNum * heightOffset) * Screen.height;
			} else if (metNum == 3) {
				if (phaseEnded) {
					phaseEnded3 = true;
				}
				metMoveX = 0;
				metMove = -(genRnd() * heightOffset) * Screen.height;
			} else if (metNum == 4) {
				if (phaseEnded) {
					phaseEnded4 = true;
				}
				int genNum = genRnd();
				metMoveX = -(genNum * widthOffset) * Screen.width;
				metMove = -(genNum * heightOffset) * Screen.height;
			} else if (metNum == 5) {
				if (phaseEnded) {
					phaseEnded5 = true;
				}
				metMoveX = -(genRnd() * widthOffset) * Screen.width;
				metMove = 0;
			}
			lastMeteor = metNum;
		} else {
			meteor1.renderer.enabled = false;
			if (meteor1.particleSystem != null) {
				meteor1.particleSystem.enableEmission = false;
			}
			meteor2.renderer.enabled = false;
			if (meteor2.particleSystem != null) {
				meteor2.particleSystem.enableEmission = false;
			}
			meteor3.renderer.enabled = false;
			if (meteor3.particleSystem != null) {
				meteor3.particleSystem.enableEmission = false;
			}
			meteor4.renderer.enabled = false;
			if (meteor4.particleSystem != null) {
				meteor4.particleSystem.enableEmission = false;
			}
			meteor5.renderer.enabled = false;
			if (meteor5.particleSystem != null) {
				meteor5.particleSystem.enableEmission = false;
			}
		}
	}
}
