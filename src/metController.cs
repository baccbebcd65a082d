/*
 * Runs one level of a falling-meteor game. Five meteors are driven down a 9:16 column of the
 * screen in screen coordinates, shot by touch, and recycled above the screen when they reach this
 * object's trigger. Update waits for the start flag, then moves missiles, handles a tap, refreshes
 * the hot-meteor flag and advances the meteors at a speed that depends on the score.
 * OnTriggerEnter2D charges landed meteors against the score or the sheep, recycles each meteor
 * through meteorDestroy and fires the timed events that coroutines arm. Score, start, hot-meteor
 * and end-of-level state are shared through gameSettings, and endGame stores level progress in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class metController : MonoBehaviour {

	/// <summary>
	/// Gap between stacked meteors, as a fraction of Screen.height. It is used both for the
	/// starting column and between a recycled meteor and the one recycled before it; at 800 px high
	/// it is 160 px.
	/// </summary>
	const float heightOffset = .2f;
	
	public GameObject meteor1;
	public GameObject meteor2;
	public GameObject meteor3;
	public GameObject meteor4;
	public GameObject meteor5;
	
	public float speed = 520f;
	public float speedX = 300f;
	
	/// <summary>
	/// Score at which speed scaling stops growing. Outside challenge levels it equals the starting
	/// scoreNum; in challenge levels it is 100 (10 on level13) while the score counts up from 0.
	/// </summary>
	private int maxScoreNum;
	public int scoreNum = 100;
	/// <summary>
	/// Sheep left. Reaching 0 in destroySheep ends the level through endGame without setting
	/// levelSuccess.
	/// </summary>
	public int sheepNum = 6;
	public int sheepWarning = 2;
	public int meteorWarning = 10;
	
	public UILabel score;
	public UILabel sheepScore;
	
	public GameObject scoreLbl;
	public GameObject sheepLbl;
	public GameObject scoreChLbl;
	public GameObject sheepObject;
	
	public AudioSource redHitSound;
	public AudioSource alienExplosion;
	public AudioSource levelUpSound;
	
	public float hotMin = 10f;
	public float hotMax = 20f;

	private bool hotLevel;
	/// <summary>
	/// Largest fraction by which meteor speed can grow at full scale; Start sets it per difficulty.
	/// </summary>
	private float speedRatio = 1f;
	public float missileSpeed = 400f;

	/// <summary>
	/// Number (1 to 5) of the meteor recycled most recently, which meteorDestroy stacks the next
	/// one above. It starts at 5, so the first recycle is placed relative to meteor 5.
	/// </summary>
	private int lastMeteor = 5;
	/// <summary>
	/// Each of these flags is false while its event is pending: colorDone once the hot timer has
	/// elapsed, crossDone once the crosshair should return, spaceDone once the spaceman is due. The
	/// next meteor recycle acts on the flag and sets it true again.
	/// </summary>
	private bool colorDone = true;
	/// <summary>
	/// True while no single touch is held, so one touch fires only one shot.
	/// </summary>
	private bool touchRelease = true;
	private bool crossDone = true;
	private bool spaceDone = true;
	List<GameObject> sheep = new List<GameObject>();
	private float screenLeft;
	private float screenRight;
	private float screenWidth;
	
	private float meteorOffset1;
	private float meteorOffset2;
	private float meteorOffset3;
	private float meteorOffset4;
	private float meteorOffset5;
	
		
	/// <summary>
	/// Distance in pixels each meteor has fallen from the top of the screen; its screen y is
	/// Screen.height minus this.
	/// </summary>
	private float meteorMove1;
	private float meteorMove2;
	private float meteorMove3;
	private float meteorMove4;
	private float meteorMove5;
	
	/// <summary>
	/// Horizontal accumulator per meteor; when side movement is on, screen x is Screen.width minus
	/// this.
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
	private float missileMove;

	private float hotTime;
	private float spaceTime;
	/// <summary>
	/// Amount subtracted from every lane x: the column width divided by 6.5 when meteors move
	/// sideways, otherwise 0.
	/// </summary>
	private float globalXOffset;
	
	public GameObject startObj;
	public GameObject crossHair;
	public GameObject pinkLight1;
	public GameObject alienCraft;
	private Animator startAnim;
	private Animator metAnim;
	private Animator sheepAnim;
	private int spaceNum;
	private bool gameEnded;
	
	private Vector2 crossPosition;
	private SpriteRenderer pink1;
	private BoxCollider2D tempCollider;
	
	private int soundID;
	private int soundID1;
	
	private AudioSource bombSource;

	void Start () {
		
		// A native Android sound pool with one stream plays the gunfire and spring sounds; endGame
		// releases it.
		AndroidNativeAudio.makePool(1);
		
		bombSource = gameObject.GetComponent<AudioSource>();
		soundID = AndroidNativeAudio.load("GunFire.wav");
		
		soundID1 = AndroidNativeAudio.load("comedy_spring.wav");
		
		startAnim = startObj.GetComponent<Animator>();
		metAnim = scoreLbl.GetComponent<Animator>();
		sheepAnim = sheepLbl.GetComponent<Animator>();
		
		if (gameSettings.challengeLevel) {
			UISprite metLbl = scoreLbl.GetComponent<UISprite>();
			metLbl.enabled = false;
			UISprite metChLbl = scoreChLbl.GetComponent<UISprite>();
			metChLbl.enabled = true;
		}
		
		// level2 drifts meteors sideways and level1 does not; level13 turns drift on further down.
		if (Application.loadedLevelName == "level1")
			gameSettings.sideMove = false;
		else if (Application.loadedLevelName == "level2")
			gameSettings.sideMove = true;
		
		// If the start animation already reports started, play begins at once; otherwise
		// checkStart turns it on later.
		gameSettings.startLevel = startAnim.GetBool("started");
		
		if (gameSettings.challengeLevel) {
			scoreNum = 0;
			maxScoreNum = 100;
			if (Application.loadedLevelName == "level13")
				maxScoreNum = 10;
			score.text = scoreNum.ToString();
		}
		else
			maxScoreNum = scoreNum;

		gameSettings.scoreNum = scoreNum;
		
		// Meteors start stacked above the screen. With Screen.height 800 their screen y values are
		// 960, 1120, 1280, 1440 and 1600, since y is Screen.height minus the move value.
		meteorOffset1 = -heightOffset*Screen.height;
		meteorOffset2 = -2*heightOffset*Screen.height;
		meteorOffset3 = -3*heightOffset*Screen.height;
		meteorOffset4 = -4*heightOffset*Screen.height;
		meteorOffset5 = -1f*Screen.height;
	
		meteorMove1 = meteorOffset1;
		meteorMove2 = meteorOffset2;
		meteorMove3 = meteorOffset3;
		meteorMove4 = meteorOffset4;
		meteorMove5 = meteorOffset5;
		
		// The play column has the width of a 9:16 area of the screen height and is centred. On a
		// 1280 by 720 landscape screen it is 405 px wide with a 437.5 px margin on each side.
		screenWidth = (Screen.height*9f/16f);
		screenLeft = (Screen.width - screenWidth)/2f;
		screenRight = screenLeft + screenWidth;
		
		if (Application.loadedLevelName == "level13") {
			gameSettings.sideMove = true;
			crossPosition = crossHair.transform.position;
			pink1 = pinkLight1.GetComponent<SpriteRenderer>();
			tempCollider = alienCraft.GetComponent<BoxCollider2D>();
		}
		
		if (gameSettings.sideMove)
			globalXOffset = screenWidth/6.5f;
		
		// genRnd picks lane 1 to 4, so each meteor starts 1/5 to 4/5 of the column width in from
		// its left edge, less globalXOffset. For example, lane 3 in a 405 px column is 243 px in.
		xOffset1 = screenLeft + genRnd()*screenWidth/5 - globalXOffset;
		xOffset2 = screenLeft + genRnd()*screenWidth/5 - globalXOffset;
		xOffset3 = screenLeft + genRnd()*screenWidth/5 - globalXOffset;
		xOffset4 = screenLeft + genRnd()*screenWidth/5 - globalXOffset;
		xOffset5 = screenLeft + genRnd()*screenWidth/5 - globalXOffset;
		
		screenPos1.x = xOffset1;
		screenPos2.x = xOffset2;
		screenPos3.x = xOffset3;
		screenPos4.x = xOffset4;
		screenPos5.x = xOffset5;
	
		// The horizontal accumulators start at the lane x; Update reads them only when sideMove is
		// on.
		meteorMove1x = screenPos1.x;
		meteorMove2x = screenPos2.x;
		meteorMove3x = screenPos3.x;
		meteorMove4x = screenPos4.x;
		meteorMove5x = screenPos5.x;
		
		// Sheep are gathered by child name only on the levels where landed meteors destroy them.
		if (Application.loadedLevelName == "level1" || Application.loadedLevelName == "level6") {
			Transform[] allChildren = sheepObject.transform.GetComponentsInChildren<Transform> ();
			foreach (Transform child in allChildren){
				if (child.gameObject.name.Contains("sheep"))
					sheep.Add(child.gameObject);
			}
		}
		
		// Easy mode also slows the meteors and moves each meteor collider's centre to y 0.1.
		if (gameSettings.difficultyLevel == "easy") {
			speed = 380f;
			speedRatio = 0.1f;
			
			BoxCollider2D temp1 = meteor1.GetComponent<BoxCollider2D>();
			temp1.center = new Vector3(temp1.center.x, 0.1f, 0f);
			BoxCollider2D temp2 = meteor2.GetComponent<BoxCollider2D>();
			temp2.center = new Vector3(temp2.center.x, 0.1f, 0f);
			BoxCollider2D temp3 = meteor3.GetComponent<BoxCollider2D>();
			temp3.center = new Vector3(temp3.center.x, 0.1f, 0f);
			BoxCollider2D temp4 = meteor4.GetComponent<BoxCollider2D>();
			temp4.center = new Vector3(temp4.center.x, 0.1f, 0f);
			BoxCollider2D temp5 = meteor5.GetComponent<BoxCollider2D>();
			temp5.center = new Vector3(temp5.center.x, 0.1f, 0f);
		}
		else if (gameSettings.difficultyLevel == "normal") {
			speed = 520f;
			speedRatio = 0.2f;
		}
		else if (gameSettings.difficultyLevel == "insane") {
			speed = 580f;
			speedRatio = 0.4f;
		}
		
		// Hot meteors, and on level13 the spaceman event, are armed only on these levels. Each
		// waits a random hotMin to hotMax seconds.
		if (Application.loadedLevelName == "level2" || Application.loadedLevelName == "level13") {
			hotLevel = true;
			checkHot();
			checkSpaceman();
		}
	}
	
	void Update () {
		// Nothing moves until checkStart reports the level started. gameSettings.scoreNum mirrors
		// the score every frame.
		if (checkStart()) {
			gameSettings.scoreNum = scoreNum;
			checkMissiles();
			checkHits();
			
			// Meteor 1's colour, set by redMeteor, decides whether it is hot. On level13 the test
			// is on the blue component, which redMeteor sets to 233.
			if (hotLevel) {
				if (Application.loadedLevelName == "level13") {
					if (checkMeteorColor().b == 233) 
						gameSettings.hotMeteor = true;
					else
						gameSettings.hotMeteor = false;
				}
				else {
					if (checkMeteorColor() == Color.red)
					    gameSettings.hotMeteor = true;
					else
						gameSettings.hotMeteor = false;
				}
			}
			
			float speedScale = 1f;
			if (scoreNum < 0)
				scoreNum = 0;
			
			// Outside challenge levels meteors speed up as the score falls below its maximum; in
			// challenge levels they speed up as it rises. With maxScoreNum 100, ratio 0.2 and
			// score 40 the first gives 1 + 60/100 * 0.2 = 1.12; with ratio 0.4 and score 50 the
			// second gives 1.2.
			if (!gameSettings.challengeLevel) {
				if (scoreNum < maxScoreNum)
					speedScale = 1f+(float)(maxScoreNum-scoreNum)/maxScoreNum*speedRatio;
			}
			else
				speedScale = 1f+(float)scoreNum/maxScoreNum*speedRatio;
			
			// Fall distance uses 800 px of screen height as its reference. Speed 520 at scale 1,
			// 60 fps and height 800 moves each meteor about 8.7 px per frame.
			float offset = speed*speedScale*Time.deltaTime*(Screen.height/800f);
			
			meteorMove1 += offset;
			meteorMove2 += offset;
			meteorMove3 += offset;
			meteorMove4 += offset;
			meteorMove5 += offset;
			
			screenPos1.y = Screen.height - meteorMove1;
			screenPos2.y = Screen.height - meteorMove2;
			screenPos3.y = Screen.height - meteorMove3;
			screenPos4.y = Screen.height - meteorMove4;
			screenPos5.y = Screen.height - meteorMove5;
			
			if (gameSettings.sideMove) {
				// Sideways speed uses 480 px of screen width as its reference. Subtracting the
				// growing value from Screen.width moves meteors left, and on the first frame this
				// mirrors the lane x about the screen centre.
				float offsetx = speedX*speedScale*Time.deltaTime*(Screen.width/480f);
			
				meteorMove1x += offsetx;
				meteorMove2x += offsetx;
				meteorMove3x += offsetx;
				meteorMove4x += offsetx;
				meteorMove5x += offsetx;
			
				screenPos1.x = Screen.width - meteorMove1x;
				screenPos2.x = Screen.width - meteorMove2x;
				screenPos3.x = Screen.width - meteorMove3x;
				screenPos4.x = Screen.width - meteorMove4x;
				screenPos5.x = Screen.width - meteorMove5x;

			}			
			
			// Screen points are converted to world space, then z is forced to 0 so the sprites
			// stay on the 2D plane.
			meteor1.transform.position = Camera.main.ScreenToWorldPoint(screenPos1);
			meteor1.transform.position = new Vector3(meteor1.transform.position.x, meteor1.transform.position.y, 0f);

			meteor2.transform.position = Camera.main.ScreenToWorldPoint(screenPos2);
			meteor2.transform.position = new Vector3(meteor2.transform.position.x, meteor2.transform.position.y, 0f);

			meteor3.transform.position = Camera.main.ScreenToWorldPoint(screenPos3);
			meteor3.transform.position = new Vector3(meteor3.transform.position.x, meteor3.transform.position.y, 0f);
			
			meteor4.transform.position = Camera.main.ScreenToWorldPoint(screenPos4);
			meteor4.transform.position = new Vector3(meteor4.transform.position.x, meteor4.transform.position.y, 0f);
			
			meteor5.transform.position = Camera.main.ScreenToWorldPoint(screenPos5);
			meteor5.transform.position = new Vector3(meteor5.transform.position.x, meteor5.transform.position.y, 0f);
		}
	}
	
	/// <summary>
	/// Arms the hot timer: after a random hotMin to hotMax seconds, hotDelay clears colorDone.
	/// </summary>
	void checkHot() {
		hotTime = Random.Range(hotMin, hotMax);
		StartCoroutine(hotDelay());
	}
	
	IEnumerator crossDelay() {
		yield return new WaitForSeconds(2f);
		crossDone = false;
	}
	IEnumerator hotDelay() {
		yield return new WaitForSeconds(hotTime);
		colorDone = false;
	}
	/// <summary>
	/// Meteor 1 is the only meteor whose colour is read or changed.
	/// </summary>
	Color checkMeteorColor() {
		SpriteRenderer tempRenderer = meteor1.GetComponent<SpriteRenderer>();
		return tempRenderer.color;
	}
	
	/// <summary>
	/// Recolours meteor 1 only while its world y is above 8 or below -6. Otherwise the colour
	/// stays, and because the caller still sets colorDone, that hot turn is skipped.
	/// </summary>
	void redMeteor () {

		if (meteor1.transform.position.y > 8f || meteor1.transform.position.y < -6f) {
			SpriteRenderer temp1 = meteor1.GetComponent<SpriteRenderer>();
			if (Application.loadedLevelName == "level13")
				temp1.color = new Color(0f, 255f, 233f);
			else
				temp1.color = Color.red;
		}
	}
	void whiteMeteor () {
		SpriteRenderer temp1 = meteor1.GetComponent<SpriteRenderer>();
		temp1.color = Color.white;
	}

	/// <summary>
	/// Runs when a collider reaches this object's trigger. A visible non-missile collider is a
	/// meteor that was not shot. It counts the score down outside challenge levels, up in them, and
	/// not at all on level13. It may end the level as a success; otherwise it explodes at world y
	/// -6 and, on level1 and level6, takes a sheep.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col) {
		
		if (col.gameObject.renderer.enabled && !col.name.Contains("missile")) {
			
			if (Application.loadedLevelName != "level13" && !gameEnded) {
				if (!gameSettings.challengeLevel)
					scoreNum--;
				else
					scoreNum++;
			}
			if (gameSettings.sound == 1)
				bombSource.Play();
			
			if (scoreNum <= meteorWarning && !gameSettings.challengeLevel)
				metAnim.SetBool("metWarning", true);
			// A counter at 0 outside challenge levels ends the level as a success.
			if (scoreNum <= 0 && !gameSettings.challengeLevel) {
				scoreNum = 0;
				gameSettings.levelSuccess = true;
				StartCoroutine(endGame());
			}
			else {
				score.text = scoreNum.ToString();
				fxHelper.Instance.gExplosion(new Vector3(col.gameObject.transform.position.x, -6f, 0f));
				
	            if (Application.loadedLevelName == "level1") 
					destroySheep();
	            else if (Application.loadedLevelName == "level6") 
					destroySheep();
			}
		}
		  
		// Every meteor that reaches the trigger, shot or not, is recycled. Names containing _0 to
		// _4 map to meteors 1 to 5.
		if (col.name.Contains("_0")) {
			meteorDestroy(ref screenPos1, ref meteorMove1, 1, ref meteorMove1x);
		}
		else if (col.name.Contains("_1")) {
			meteorDestroy(ref screenPos2, ref meteorMove2, 2, ref meteorMove2x);
		}
		else if (col.name.Contains("_2")) {
			meteorDestroy(ref screenPos3, ref meteorMove3, 3, ref meteorMove3x);
		}
		else if (col.name.Contains("_3")) {
			meteorDestroy(ref screenPos4, ref meteorMove4, 4, ref meteorMove4x);
		}
		else if (col.name.Contains("_4")) {
			meteorDestroy(ref screenPos5, ref meteorMove5, 5, ref meteorMove5x);
		}
		
		// A recycled meteor becomes visible again here. Meteor 1 is the only one that can turn
		// hot, and only after its hot timer has run out; its next recycle turns it white again.
		if (col.gameObject.name.Contains("meteor") && !gameEnded) {
			col.gameObject.renderer.enabled = true;
			col.gameObject.particleSystem.enableEmission = true;
			
			if (col.gameObject.name == "meteor_0" || col.gameObject.name == "meteor grey1r_0") {
				if (hotLevel && !colorDone) {
					redMeteor();
					checkHot();
					colorDone = true;
				}
				else
					whiteMeteor();
			}
			
			// Level13 events advance one step per recycle. A pending spaceman moves the crosshair
			// onto the pink light and disables the alien craft collider. Two seconds later, the
			// next recycle puts the crosshair back and re-enables the collider.
			if (Application.loadedLevelName == "level13") {
				if (!spaceDone) {
					spaceNum = gen3Rnd();
					spaceman(spaceNum);
					checkSpaceman();
					spaceDone = true;
					StartCoroutine(crossDelay());
				}
				
				if (!crossDone) {
					crossHair.transform.position = crossPosition;
					crossDone = true;
					tempCollider.enabled = true;
				} 
			}
		}
		else if (col.name.Contains("missile")) {
			// A missile that reaches the trigger is hidden and taken off the shared list.
			col.gameObject.renderer.enabled = false;
			if (fxHelper.Instance.missileList.Count > 0)
				fxHelper.Instance.missileList.Remove(col.gameObject);
		}
	}
	
	IEnumerator spaceDelay() {
		yield return new WaitForSeconds(spaceTime);
		spaceDone = false;
	}
	/// <summary>
	/// Arms the spaceman event: after a random hotMin to hotMax delay, spaceDelay clears spaceDone.
	/// </summary>
	void checkSpaceman() {
		spaceTime = Random.Range(hotMin, hotMax);
		StartCoroutine(spaceDelay());
	}
	void spaceman(int ind) {
		tempCollider.enabled = false;
		crossHair.transform.position = pinkLight1.transform.position;
	}
	
	/// <summary>
	/// Returns 1, 2 or 3, each about a third of the time.
	/// </summary>
	int gen3Rnd() {
		float test = Random.value;
		int tempVar = 0;
		if (test <= 0.33f) {
			tempVar = 1;
		}
		else if (test <= 0.66f) {
			tempVar = 2;
		}
		else {
			tempVar = 3;
		}
		return tempVar;
	}
	
	/// <summary>
	/// Sets gameEnded at once, which stops scoring, tap handling and recycling, and releases the
	/// audio pool. After 1 second it saves progress if the level succeeded.
	/// </summary>
	IEnumerator endGame() {
		AndroidNativeAudio.releasePool();
		gameEnded = true;
		yield return new WaitForSeconds(1f);
		
		if (gameSettings.levelSuccess && !gameSettings.endLevel) {
			if(scoreNum != 0) 
				scoreNum = 0;
			score.text = scoreNum.ToString();
			if (!gameSettings.challengeLevel && !gameSettings.quickLevel) {
				if (gameSettings.difficultyLevel == "normal") {
					// Progress is the next level index and only moves forward. Finishing index 4
					// with currentLevel 4 saves 5; replaying index 2 with currentLevel 5 saves 5
					// again.
					if (Application.loadedLevel >= gameSettings.currentLevel) {
						gameSettings.currentLevel = Application.loadedLevel+1;
					}
					PlayerPrefs.SetInt("currentLevel", gameSettings.currentLevel);
				}
				else if (gameSettings.difficultyLevel == "easy") {
					if (Application.loadedLevel >= gameSettings.currentLevelEasy) {
						gameSettings.currentLevelEasy = Application.loadedLevel+1;
					}
					PlayerPrefs.SetInt("currentLevelEasy", gameSettings.currentLevelEasy);
				}
				else if (gameSettings.difficultyLevel == "insane") {
					if (Application.loadedLevel >= gameSettings.currentLevelInsane) {
						gameSettings.currentLevelInsane = Application.loadedLevel+1;
					}
					PlayerPrefs.SetInt("currentLevelInsane", gameSettings.currentLevelInsane);
				}
			}
		}
		if (gameSettings.challengeLevel)
				gameSettings.levelScore = scoreNum;
		// endLevel is set after the delay, so an endGame that starts after this one finishes skips
		// the progress update.
		gameSettings.endLevel = true;
	}
	
	/// <summary>
	/// Called from outside this class when an alien is destroyed. It gives a point back outside
	/// challenge levels and takes one in them, never going below 0.
	/// </summary>
	public void destroyAlien() {
		if (!gameEnded) {
			alienExplosion.Play();
			if (!gameSettings.challengeLevel)
				scoreNum++;
			else
				scoreNum--;
		}
		if (scoreNum < 0)
			scoreNum = 0;
		if (scoreNum >= 0)
			score.text = scoreNum.ToString();
	}
	
	/// <summary>
	/// Removes the last sheep gathered in Start and counts sheepNum down. Reaching 0, or being
	/// called with none left, ends the level without setting levelSuccess.
	/// </summary>
	public void destroySheep() {
		if (sheepNum >= 1) {
			if (Application.loadedLevelName == "level1" || Application.loadedLevelName == "level6") {
				if (sheep.Count >= 1) {
					Destroy(sheep[sheep.Count-1]);
					sheep.RemoveAt(sheep.Count-1);
				}
			}
			if (gameSettings.sound == 1)
				bombSource.Play();
			sheepNum--;
			sheepScore.text = sheepNum.ToString();
			if (sheepNum <= sheepWarning)
				sheepAnim.SetBool("sheepWarning", true);
			if (sheepNum == 0)
				StartCoroutine(endGame());
		}
		else
			StartCoroutine(endGame());
	}
	
	/// <summary>
	/// Moves every missile in fxHelper's shared list down the screen. It converts through screen
	/// space so the step is missileSpeed pixels per second, not scaled to screen size.
	/// </summary>
	void checkMissiles () {
		
		if (fxHelper.Instance.missileList.Count > 0) {
			foreach (GameObject i in fxHelper.Instance.missileList) {
				if (i != null) {
					missileMove = missileSpeed*Time.deltaTime;
					Vector3 temp = Camera.main.WorldToScreenPoint(i.transform.position);
					screenPosMissile = temp;
					screenPosMissile.y = temp.y - missileMove;
					i.transform.position = Camera.main.ScreenToWorldPoint(screenPosMissile);
				}
			}
		}
	}
	/// <summary>
	/// Each frame in which the start animation reports started begins another DoDelay. Play starts
	/// one second after the first.
	/// </summary>
	bool checkStart() {
		if (startAnim.GetBool("started"))
			StartCoroutine(DoDelay());
		return gameSettings.startLevel;
	}
	
	IEnumerator DoDelay () {
		yield return new WaitForSeconds(1f);
		gameSettings.startLevel = true;
	}
	
	void checkHits() {
		
		if (!gameEnded) {
			// Only exactly one touch counts, and touchRelease makes it shoot on its first frame
			// only. Lifting the finger, or adding a second one, re-arms it.
			if (Input.touchCount == 1) {
				if (touchRelease) {
			    	Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					Vector2 touchPos = new Vector2(wp.x, wp.y);
					// Layer mask 1 limits the test to colliders on layer 0.
					Collider2D col = Physics2D.OverlapPoint(touchPos, 1);
					if (col) {
						if (col.gameObject.name.Contains("meteor") && col.gameObject.renderer.enabled) {
							if (col.gameObject.name == "meteor grey1r_0" || col.gameObject.name == "meteor_0") {
								if (gameSettings.hotMeteor) {
									if (gameSettings.sound == 1)
										redHitSound.Play();
									fxHelper.Instance.whiteFlash ();
									if (gameSettings.sound == 1)
										AndroidNativeAudio.play(soundID, 1f, -1f, 1, 0, 1f);
									StartCoroutine(endGame());	//player loses
								}
								else {
									if (gameSettings.sound == 1)
										AndroidNativeAudio.play(soundID, 1f, -1f, 1, 0, 1f);
								}
							}
							else {
								if (gameSettings.sound == 1)
									AndroidNativeAudio.play(soundID, 1f, -1f, 1, 0, 1f);
							}
								
							// A shot meteor is only hidden. It keeps falling until the trigger
							// recycles it and makes it visible again.
							col.gameObject.renderer.enabled = false;
							col.gameObject.particleSystem.enableEmission = false;
							fxHelper.Instance.explosion(wp);
							
							if (Application.loadedLevelName != "level13" && !gameEnded) {
								if (!gameSettings.challengeLevel)
									scoreNum--;
								else
									scoreNum++;
							}
							if (scoreNum >= 0)
								score.text = scoreNum.ToString();
							
							if (scoreNum <= meteorWarning && !gameSettings.challengeLevel)
								metAnim.SetBool("metWarning", true);
							if (scoreNum <= 0 && !gameSettings.challengeLevel) {
								scoreNum = 0;
								gameSettings.levelSuccess = true;
								StartCoroutine(endGame());
							}
						}
						if (col.gameObject.name == "crosshair") {
							
							fxHelper.Instance.explosion(wp);
							crossHair.transform.position = crossPosition;
							levelUpSound.Play();
							// The damage stage follows the score before it is decremented: 6 gives
							// 0, 5 gives 1, 3 or 4 give 2, and anything else gives 3.
							if (scoreNum == 6)
								fxHelper.Instance.fireDamage(0);
							else if (scoreNum > 4)
								fxHelper.Instance.fireDamage(1);
							else if (scoreNum > 2)
								fxHelper.Instance.fireDamage(2);
							else
								fxHelper.Instance.fireDamage(3);
							
							if (!gameSettings.challengeLevel) {
								if (scoreNum > 0)
									scoreNum--;
							}
							else {
								if (!gameEnded)
									scoreNum++;
							}
						}
						score.text = scoreNum.ToString();
	
					}
					else {
						// A tap that hits nothing on layer 0 launches a missile at the touch
						// point.
						fxHelper.Instance.missile(wp);
						if (gameSettings.sound == 1)
							AndroidNativeAudio.play(soundID1, 1f, -1f, 1, 0, 1f);
					}
					
				}
				touchRelease = false;
			}
			else
				touchRelease = true;
		}
	}
	
	/// <summary>
	/// Returns a lane from 1 to 4, each about a quarter of the time.
	/// </summary>
	int genRnd () {
		float test = Random.value;
		int tempVar = 0;
		if (test <= 0.25f) {
			tempVar = 1;
		}
		else if (test <= 0.5f) {
			tempVar = 2;
		}
		else if (test <= 0.75f) {
			tempVar = 3;
		}
		else {
			tempVar = 4;
		}
	return tempVar;
	}

	/// <summary>
	/// Recycles one meteor by placing it heightOffset above the meteor recycled before it, using
	/// metMove = Screen.height + meteorOffset1 - that meteor's screen y. At height 800, a previous
	/// meteor at y 300 gives metMove 340 and a new y of 460. The meteor also gets a new random lane
	/// and becomes lastMeteor. After the game ends, this method instead hides all five meteors and
	/// stops their particles.
	/// </summary>
	void meteorDestroy (ref Vector3 screenPos, ref float metMove, int metNum, ref float metMoveX) {
		if (!gameEnded) {
			if (lastMeteor == 1) {
				metMove = Screen.height + meteorOffset1 - screenPos1.y;
				// The meteor numbered after the last recycled one (5 wraps to 1) gets world y 21.
				// Update rewrites every position from its screen coordinates on each started
				// frame.
				meteor2.transform.position = new Vector3(meteor2.transform.position.x, 21f, 0f);
			}
			else if (lastMeteor == 2) {
				metMove = Screen.height + meteorOffset1- screenPos2.y;
				meteor3.transform.position = new Vector3(meteor3.transform.position.x, 21f, 0f);	
			}
			else if (lastMeteor == 3) {
				metMove = Screen.height + meteorOffset1 - screenPos3.y;
				meteor4.transform.position = new Vector3(meteor4.transform.position.x, 21f, 0f);
			}
			else if (lastMeteor == 4) {
				metMove = Screen.height + meteorOffset1 - screenPos4.y;
				meteor5.transform.position = new Vector3(meteor5.transform.position.x, 21f, 0f);
			}
			else if (lastMeteor == 5) {
				metMove = Screen.height + meteorOffset1 - screenPos5.y;
				meteor1.transform.position = new Vector3(meteor1.transform.position.x, 21f, 0f);
			}
				
			screenPos.x = screenLeft + genRnd()*screenWidth/5 - globalXOffset;
			metMoveX = screenPos.x;
			lastMeteor = metNum;
		}
		else {
			meteor1.renderer.enabled = false;
			meteor1.particleSystem.enableEmission = false;
			meteor2.renderer.enabled = false;
			meteor2.particleSystem.enableEmission = false;
			meteor3.renderer.enabled = false;
			meteor3.particleSystem.enableEmission = false;
			meteor4.renderer.enabled = false;
			meteor4.particleSystem.enableEmission = false;
			meteor5.renderer.enabled = false;
			meteor5.particleSystem.enableEmission = false;
		}
		
	}
}
