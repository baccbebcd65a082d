/*
 * Runs one meteor-defence level: five meteors fall in a loop, and tapping a visible meteor scores
 * it and slowly grows a row of plants, while a meteor that reaches this object's trigger costs a
 * plant. Start sets up the lanes, difficulty and plants, and Update moves the meteors once
 * checkStart allows it. OnTriggerEnter2D and meteorDestroy send each meteor that lands back above
 * the highest one. scoreNum, sheepNum, vegCounts and gameEnded are shared by the touch handling,
 * trigger handling and endGame, and gameSettings carries the outcome to other code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class metControllerVeg : MonoBehaviour {
	public GameObject meteor1;
	public GameObject meteor2;
	public GameObject meteor3;
	public GameObject meteor4;
	public GameObject meteor5;
	/// <summary>
	/// Fraction of extra speed added at the far end of the score range; Start sets it from the
	/// difficulty (0.1, 0.2 or 0.4).
	/// </summary>
	private float speedRatio=1;
	public float speed = 520;
	public float speedX = 300;
	/// <summary>
	/// Goes false when the hot timer runs out, which lets the next recycled meteor turn red; it is
	/// set true again once that attempt is made.
	/// </summary>
	private bool colorDone=true;
	public int scoreNum=200;
	public UILabel score;
	/// <summary>
	/// Denominator for the speed scale: the starting score in normal mode, or 100 in challenge
	/// mode.
	/// </summary>
	private int maxScoreNum;
	public UILabel sheepScore;
	public GameObject scoreLbl;
	public GameObject sheepLbl;
	public GameObject scoreChLbl;
	public int sheepWarning=2;
	public int meteorWarning=10;
	public float hotMin = 10;
	public float hotMax = 20;
	public float missileSpeed = 400;
	private int vegNum;
	private bool hotLevel;
	private Vector3 screenPos1,screenPos2,screenPos3,screenPos4,screenPos5;
	private Vector3 worldPos1,worldPos2,worldPos3,worldPos4,worldPos5;
	private Vector3 screenPosMissile;
	private float screenLeft, screenRight;
	private float screenWidth;
	/// <summary>
	/// Starting heights above the top of the screen, in pixels, spaced one fifth of the screen
	/// height apart so the meteors fall in a staggered queue.
	/// </summary>
	private float meteorOffset1,meteorOffset2,meteorOffset3,meteorOffset4,meteorOffset5;
	/// <summary>
	/// Distance each meteor has fallen so far; screen y is Screen.height minus this value, so a
	/// negative value places the meteor above the screen.
	/// </summary>
	private float meteorMove1,meteorMove2,meteorMove3,meteorMove4,meteorMove5;
	private float meteorMove1x,meteorMove2x,meteorMove3x,meteorMove4x,meteorMove5x;
	private float xOffset1,xOffset2,xOffset3,xOffset4,xOffset5;
	private float missileMove;
	/// <summary>
	/// Number (1 to 5) of the meteor last sent back to the top; meteorDestroy stacks the next one
	/// above it. It starts at 5 because meteor5 begins highest.
	/// </summary>
	private int lastMeteor=5;
	private const float heightOffset=0.2f;
	private float hotTime;
	/// <summary>
	/// Shift that keeps lanes in view when meteors also drift sideways; zero otherwise.
	/// </summary>
	private float globalXOffset=0;
	private List<GameObject> veg = new List<GameObject>();
	public int sheepNum=0;
	public GameObject sheepObject;
	/// <summary>
	/// Growth stage of each plant, from 0 (hidden) to 3 (fully grown), in the same order as veg,
	/// vegSprites and vegAnims.
	/// </summary>
	private List<int> vegCounts = new List<int>();
	private SpriteRenderer[] vegSprites = new SpriteRenderer[10];
	private Animator[] vegAnims = new Animator[10];
	/// <summary>
	/// True while no single touch is held, so each touch acts only on its first frame.
	/// </summary>
	private bool touchRelease=true;
	public GameObject startObj;
	private Animator startAnim;
	private Animator metAnim;
	private Animator sheepAnim;
	private bool gameEnded = false;
	private int soundID;
	private int soundID1;
	public AudioSource levelUpSound;
	private AudioSource bombSource;
	
	// Use this for initialization
	void Start () {
		AndroidNativeAudio.makePool(1);
		bombSource = gameObject.GetComponent<AudioSource> ();
		soundID = AndroidNativeAudio.load("GunFire.wav");
		soundID1 = AndroidNativeAudio.load("comedy_spring.wav");		

		startAnim = startObj.GetComponent<Animator> ();
		metAnim = scoreLbl.GetComponent<Animator> ();
		sheepAnim = sheepLbl.GetComponent<Animator> ();

		if (gameSettings.challengeLevel) {
			UISprite scoreSprite = scoreLbl.GetComponent<UISprite>();
			scoreSprite.enabled = false;
			UISprite scoreChSprite = scoreChLbl.GetComponent<UISprite>();
			scoreChSprite.enabled = true;
		}

		// Seeds the shared start flag from the start animator; checkStart keeps it up to date
		// afterwards.
		gameSettings.startLevel = startAnim.GetBool("started");
		if (!gameSettings.challengeLevel) {
			// In normal mode the score counts down the meteors that remain, starting from the
			// Inspector value (200 by default).
			maxScoreNum = scoreNum;
		}
		else {
			// Challenge mode counts up from zero, starts with all nine plants grown, and ends when
			// they are all lost.
			scoreNum = 0;
			maxScoreNum = 100;	
			score.text = scoreNum.ToString ();
			sheepNum = 9;
		}
		gameSettings.scoreNum = scoreNum;
		// With a screen height of 800 the offsets are -160, -320, -480, -640 and -800, so the
		// meteors start at screen y 960 up to 1600.
		meteorOffset1 = -heightOffset*Screen.height;
		meteorOffset2 = -2f*heightOffset*Screen.height;
		meteorOffset3 = -3f*heightOffset*Screen.height;
		meteorOffset4 = -4f*heightOffset*Screen.height;
		meteorOffset5 = -5f*heightOffset*Screen.height;
		meteorMove1 = meteorOffset1;
		meteorMove2 = meteorOffset2;
		meteorMove3 = meteorOffset3;
		meteorMove4 = meteorOffset4;
		meteorMove5 = meteorOffset5;
		// Width of a 9:16 play column centred on the screen; for an 800 by 480 screen it is 450,
		// with screenLeft at 15.
		screenWidth=Screen.height*9f/16f;
		screenLeft=(Screen.width-screenWidth)/2;
		screenRight = screenLeft + screenWidth;
		if (gameSettings.sideMove) {
			globalXOffset = screenWidth/6.5f;
		}
		// genRnd gives 1 to 4, so each meteor starts in one of four lanes at 1/5 to 4/5 of the
		// column; lane 2 on the 450 column is 15 + 180 = 195.
		xOffset1 = screenLeft+genRnd()*screenWidth/5-globalXOffset;
		xOffset2 = screenLeft+genRnd ()*screenWidth/5-globalXOffset;
		xOffset3 = screenLeft+genRnd ()*screenWidth/5-globalXOffset;
		xOffset4 = screenLeft+genRnd ()*screenWidth/5-globalXOffset;
		xOffset5 = screenLeft+genRnd ()*screenWidth/5-globalXOffset;
		screenPos1.x = xOffset1;
		screenPos2.x = xOffset2;
		screenPos3.x = xOffset3;
		screenPos4.x = xOffset4;
		screenPos5.x = xOffset5;
		meteorMove1x=screenPos1.x;
		meteorMove2x=screenPos2.x;
		meteorMove3x=screenPos3.x;
		meteorMove4x=screenPos4.x;
		meteorMove5x=screenPos5.x;
		
		// Collects every child whose name contains "growing" as a plant; vegAnims and vegSprites
		// have room for ten entries.
		Transform[] list = sheepObject.transform.GetComponentsInChildren<Transform>();
		int i =0;
		foreach(Transform node in list){
			if (node.gameObject.name.Contains("growing")) {
				veg.Add (node.gameObject);
				vegAnims [i] = node.gameObject.GetComponent<Animator> ();
				vegSprites [i] = node.gameObject.GetComponent<SpriteRenderer> ();
				// Normal mode starts every plant hidden; challenge mode shows each plant and moves
				// it to its final grown state.
				if (!gameSettings.challengeLevel) {
					vegCounts.Add (0);
				}
				else {
					vegCounts.Add (3);
					vegSprites [i].enabled=true;
					vegAnims [i].SetBool ("grow2", true);
					vegAnims [i].SetBool ("grow3", true);
				}
				i++;
			}
		}
		if (gameSettings.challengeLevel) {
			sheepScore.text = 9.ToString();
		}
		if (gameSettings.difficultyLevel == "easy") {
			speed = 380;
			speedRatio = 0.1f;

			BoxCollider2D bd1 = meteor1.GetComponent<BoxCollider2D>();
			// On easy, the collider centre of every meteor is moved to y 0.1.
			bd1.center = new Vector3(bd1.center.x, 0.1f, 0);
			BoxCollider2D bd2 = meteor2.GetComponent<BoxCollider2D>();
			bd2.center = new Vector3(bd2.center.x, 0.1f, 0);
			BoxCollider2D bd3 = meteor3.GetComponent<BoxCollider2D>();
			bd3.center = new Vector3(bd3.center.x, 0.1f, 0);
			BoxCollider2D bd4 = meteor4.GetComponent<BoxCollider2D>();
			bd4.center = new Vector3(bd4.center.x, 0.1f, 0);
			BoxCollider2D bd5 = meteor5.GetComponent<BoxCollider2D>();
			bd5.center = new Vector3(bd5.center.x, 0.1f, 0);
		}
		else if (gameSettings.difficultyLevel == "normal") {
			speed = 520;
			speedRatio = 0.2f;
		}
		else if (gameSettings.difficultyLevel == "insane") {
			speed = 580;
			speedRatio = 0.4f;
		}

		if (Application.loadedLevelName == "level2") {
			hotLevel = true;
		}
		
		// On level2, starts the first timer for a red meteor.
		if (hotLevel) {
			checkHot ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing moves and no touch counts until checkStart reports that the level has started.
		if (checkStart ()) {
			gameSettings.scoreNum =scoreNum;
			checkMissiles ();
			checkHits ();
			
			if (hotLevel) {
				// Other code reads hotMeteor; it is true only while meteor1's sprite is red.
				if (checkMeteorColor () == Color.red) {
					gameSettings.hotMeteor = true;
				}
				else {
					gameSettings.hotMeteor = false;
				}
			}
			float speedScale = 1;
			// Touch handling and trigger handling can push the score below zero, so it is clamped
			// here before it is used in the speed scale.
			if (scoreNum < 0) {
				scoreNum = 0;
			}
			if (!gameSettings.challengeLevel) {
				if (scoreNum < maxScoreNum) {
					// Meteors speed up as the count falls: with max 200, score 100 and ratio 0.2
					// the scale is 1 + 0.5 × 0.2 = 1.1.
					speedScale = 1 + (float)(maxScoreNum - scoreNum) / maxScoreNum * speedRatio;
				}
			}
			else {
				// In challenge mode the scale grows with the score and has no cap: score 150 at
				// ratio 0.4 gives 1.6.
				speedScale = 1 + (float)scoreNum / maxScoreNum * speedRatio;
			}
			
			// Scaled by Screen.height / 800 so that a meteor takes about the same time to cross
			// the screen at any resolution.
			float move = speed * speedScale * Time.deltaTime * (Screen.height / 800.0f);
			meteorMove1 += move;
			meteorMove2 += move;
			meteorMove3 += move;
			meteorMove4 += move;
			meteorMove5 += move;
			screenPos1.y = Screen.height - meteorMove1;
			screenPos2.y = Screen.height - meteorMove2;
			screenPos3.y = Screen.height - meteorMove3;
			screenPos4.y = Screen.height - meteorMove4;
			screenPos5.y = Screen.height - meteorMove5;
			// The x value becomes Screen.width minus a growing value, so the lane appears mirrored
			// across the screen and then drifts left.
			if (gameSettings.sideMove) {
				float moveX = speedX * speedScale * Time.deltaTime * (Screen.width / 480.0f);
				meteorMove1x += moveX;
				meteorMove2x += moveX;
				meteorMove3x += moveX;
				meteorMove4x += moveX;
				meteorMove5x += moveX;
				screenPos1.x = Screen.width-meteorMove1x;
				screenPos2.x = Screen.width-meteorMove2x;
				screenPos3.x = Screen.width-meteorMove3x;
				screenPos4.x = Screen.width-meteorMove4x;
				screenPos5.x = Screen.width-meteorMove5x;
			}
			// Screen positions are turned into world positions each frame, and z is then forced to
			// 0 so the 2D colliders and sprites line up.
			meteor1.transform.position = Camera.main.ScreenToWorldPoint (screenPos1);
			meteor1.transform.position = new Vector3 (meteor1.transform.position.x, meteor1.transform.position.y, 0);
			meteor2.transform.position = Camera.main.ScreenToWorldPoint (screenPos2);
			meteor2.transform.position = new Vector3 (meteor2.transform.position.x, meteor2.transform.position.y, 0);
			meteor3.transform.position = Camera.main.ScreenToWorldPoint (screenPos3);
			meteor3.transform.position = new Vector3 (meteor3.transform.position.x, meteor3.transform.position.y, 0);
			meteor4.transform.position = Camera.main.ScreenToWorldPoint (screenPos4);
			meteor4.transform.position = new Vector3 (meteor4.transform.position.x, meteor4.transform.position.y, 0);
			meteor5.transform.position = Camera.main.ScreenToWorldPoint (screenPos5);
			meteor5.transform.position = new Vector3 (meteor5.transform.position.x, meteor5.transform.position.y, 0);
		}
	}
	
	void checkHot() {
		// Picks a random wait between hotMin and hotMax seconds; hotDelay then clears colorDone so
		// that a later respawn can try to turn meteor1 red.
		hotTime = Random.Range (hotMin, hotMax);
		StartCoroutine (hotDelay ());
	}
	
	IEnumerator hotDelay() {
		yield return new WaitForSeconds (hotTime);
		colorDone = false;
	}
	
	Color checkMeteorColor() {
		SpriteRenderer meteorRend = meteor1.GetComponent<SpriteRenderer> ();
		return meteorRend.color;
	}
	
	void redMeteor() {
		// Recolours meteor1 only while it is off screen (world y above 8 or below -7), so the
		// change is not seen to happen.
		if (meteor1.transform.position.y > 8.0f || meteor1.transform.position.y < -7.0f) {
			SpriteRenderer meteorRend = meteor1.GetComponent<SpriteRenderer> ();
			meteorRend.color = Color.red;
		}
	}
	
	void whiteMeteor() {
		SpriteRenderer meteorRend = meteor1.GetComponent<SpriteRenderer> ();
		meteorRend.color = Color.white;
	}
	
	/// <summary>
	/// Called when a collider enters this object's trigger. A visible meteor that lands costs score
	/// in normal mode and a plant in either mode; a meteor that was tapped earlier is hidden and is
	/// only recycled.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col) {
		bool sheepHit = false;
		// Tapped meteors have their renderer off, so they fall through here with no penalty.
		if (col.gameObject.renderer.enabled && !col.name.Contains("missile")) {
			if (!gameEnded) {
				if (!gameSettings.challengeLevel) {
					scoreNum--;
				}
				else {
					scoreNum++;
				}
			}
			if (gameSettings.sound == 1) {
				bombSource.Play();
			}
			if (scoreNum <= meteorWarning && !gameSettings.challengeLevel) {
				metAnim.SetBool("metWarning", true);
			}
			// In normal mode a score at or below zero ends the game at once, without the ground
			// explosion or the loss of a plant.
			if (scoreNum <= 0 && !gameSettings.challengeLevel) {
				scoreNum = 0;
				StartCoroutine(endGame());
				score.text = scoreNum.ToString ();
			}
			else {
				score.text = scoreNum.ToString ();
				
				fxHelper.Instance.gExplosion(new Vector3(col.gameObject.transform.position.x,-6,0));
				sheepHit = true;
			}
		}
		// The collider name suffix "_0" to "_4" selects meteor1 to meteor5 for recycling.
		if (col.name.Contains ("_0"))
			meteorDestroy(ref screenPos1, ref meteorMove1,1, ref meteorMove1x);
		else if (col.name.Contains ("_1"))
			meteorDestroy(ref screenPos2, ref meteorMove2,2, ref meteorMove2x);
		else if (col.name.Contains ("_2"))
			meteorDestroy(ref screenPos3, ref meteorMove3,3, ref meteorMove3x);
		else if (col.name.Contains ("_3"))
			meteorDestroy(ref screenPos4, ref meteorMove4,4, ref meteorMove4x);
		else if (col.name.Contains ("_4"))
			meteorDestroy(ref screenPos5, ref meteorMove5,5, ref meteorMove5x);

		if(col.gameObject.name.Contains("meteor") && !gameEnded) {

			// Shows the recycled meteor again, since a tap hides it and stops its particles.
			col.gameObject.renderer.enabled=true;
			col.gameObject.particleSystem.enableEmission=true;
			// When the hot timer has run out, the recolour is attempted and a new timer is
			// started; otherwise meteor1 goes back to white each time it is recycled.
			if(hotLevel && !colorDone) {
				redMeteor();
				checkHot ();
				colorDone=true;
			}
			else if (col.gameObject == meteor1) {
				whiteMeteor();
			}
		}
		else if(col.gameObject.name.Contains("missile")) {
			// A missile that reaches the trigger is hidden and dropped from the shared list that
			// checkMissiles moves.
			col.gameObject.renderer.enabled=false;
			if (fxHelper.Instance.missileList.Count > 0) {
				fxHelper.Instance.missileList.Remove(col.gameObject);
			}
		}
		if (sheepHit) {
			destroyVeg();
		}
	}
	
	/// <summary>
	/// Releases the audio pool and freezes play at once, then after one second records the result.
	/// It can be started from several places; once endLevel is set, any later run skips the
	/// progress step.
	/// </summary>
	IEnumerator endGame() {
		AndroidNativeAudio.releasePool();
		gameEnded=true;
		yield return new WaitForSeconds(1.0f);
		if (gameSettings.levelSuccess && !gameSettings.endLevel) {
			if (scoreNum != 0) {
				scoreNum = 0;
			}
			score.text = scoreNum.ToString ();
			if (!gameSettings.challengeLevel && !gameSettings.quickLevel) {
				if (gameSettings.difficultyLevel == "normal") {
					// Progress only moves forward: the next level is unlocked only when the
					// current level is at or beyond the stored value, and the result is saved per
					// difficulty.
					if (Application.loadedLevel >= gameSettings.currentLevel) {
						gameSettings.currentLevel = Application.loadedLevel + 1;
					}
					PlayerPrefs.SetInt ("currentLevel", gameSettings.currentLevel);
				}
				else if (gameSettings.difficultyLevel == "easy") {
					if (Application.loadedLevel >= gameSettings.currentLevelEasy) {
						gameSettings.currentLevelEasy = Application.loadedLevel + 1;
					}
					PlayerPrefs.SetInt ("currentLevelEasy", gameSettings.currentLevelEasy);
				}
				else if (gameSettings.difficultyLevel == "insane") {
					if (Application.loadedLevel >= gameSettings.currentLevelInsane) {
						gameSettings.currentLevelInsane = Application.loadedLevel + 1;
					}
					PlayerPrefs.SetInt ("currentLevelInsane", gameSettings.currentLevelInsane);
				}
			}
		}
		if (gameSettings.challengeLevel) {
			gameSettings.levelScore = scoreNum;
		}
		gameSettings.endLevel = true;
	}

	/// <summary>
	/// Normal mode only: each fifth meteor tapped moves the first plant that is not fully grown up
	/// one stage, then sheepNum is recounted as the number of plants at stage 3.
	/// </summary>
	void handleVeg() {
		if (!gameSettings.challengeLevel) {
			vegNum ++;
			int i = 0;
			int total = 0;
			
			// For example, with counts [3, 3, 1, 0, …] the loop skips the two grown plants, sets
			// the third to 2 and stops.
			if(vegNum == 5) {
				foreach (GameObject vegtable in veg) {
					if (vegCounts [i] == 0) {
						vegSprites [i].enabled = true;
						vegCounts [i]++;
						break;
					} else if (vegCounts [i] == 1) {
						vegAnims [i].SetBool ("grow2", true);
						vegCounts [i]++;
						break;
					} else if (vegCounts [i] == 2) {
						vegAnims [i].SetBool ("grow3", true);
						vegCounts [i]++;
						break;
					}
					i++;
				}
				for (int j = 0; j < vegCounts.Count; j++) {
					if (vegCounts [j] == 3) {
						total++;
					}
				}
				vegNum = 0;
				// The level-up sound plays only when the number of fully grown plants goes up.
				if (total > sheepNum && gameSettings.sound == 1) {
					levelUpSound.Play();
				}
				sheepNum = total;
				sheepScore.text = sheepNum.ToString ();
				
				// All nine plants fully grown wins the level.
				if (sheepNum == 9) {
					gameSettings.levelSuccess = true;
					StartCoroutine(endGame());
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the most grown plant, choosing the first at stage 3, then at stage 2, then at stage
	/// 1, back to hidden. In normal mode it does nothing once nine plants are grown.
	/// </summary>
	public void destroyVeg() {
		if (sheepNum < 9 || gameSettings.challengeLevel) {
			int i = vegCounts.IndexOf (3);
			if (i > -1) {
				vegCounts [i] = 0;
				vegSprites [i].enabled = false;
				vegAnims [i].SetBool ("grow2", false);
				vegAnims [i].SetBool ("grow3", false);
			} else {
				int j = vegCounts.IndexOf (2);
				if (j > -1) {
					vegCounts [j] = 0;
					vegSprites [j].enabled = false;
					vegAnims [j].SetBool ("grow2", false);
					vegAnims [j].SetBool ("grow3", false);
				} else {
					int k = vegCounts.IndexOf (1);
					if (k > -1) {
						vegCounts [k] = 0;
						vegSprites [k].enabled = false;
						vegAnims [k].SetBool ("grow2", false);
						vegAnims [k].SetBool ("grow3", false);
					}
				}
			}
			// sheepNum is lowered whatever stage was cleared; in normal mode the next recount in
			// handleVeg sets it again.
			if (sheepNum > 0) {
				sheepNum--;
			}
			sheepScore.text = sheepNum.ToString ();
			if (gameSettings.challengeLevel && sheepNum == 0) {
				StartCoroutine(endGame());
			}
		}
	}
	
	/// <summary>
	/// On level1 and level6 this also destroys the last plant object and removes it from veg, but
	/// not from vegCounts. Reaching zero, or calling it at zero, ends the game.
	/// </summary>
	public void destroySheep() {
		if (sheepNum >= 1) {
			if (Application.loadedLevelName == "level1" || Application.loadedLevelName == "level6") {
				if (veg.Count >= 1) {
					Destroy (veg [veg.Count - 1]);
					veg.RemoveAt (veg.Count - 1);
				}
			}
			sheepNum--;
			sheepScore.text = sheepNum.ToString ();
			if (sheepNum <= sheepWarning) {
				sheepAnim.SetBool("sheepWarning", true);
			}
			if (sheepNum == 0) {
				StartCoroutine (endGame ());
			}
		}
		else {
			StartCoroutine (endGame ());
		}
	}
	
	/// <summary>
	/// Moves each missile down by missileSpeed pixels per second in screen space, converting from
	/// world to screen and back; entries that are null are skipped.
	/// </summary>
	void checkMissiles() {
		if (fxHelper.Instance.missileList.Count > 0) {
			foreach(GameObject missile in fxHelper.Instance.missileList) {
				if (missile != null) {
					missileMove = missileSpeed * Time.deltaTime;
					Vector3 pos = Camera.main.WorldToScreenPoint(missile.transform.position);
					screenPosMissile = pos;
					screenPosMissile.y = pos.y-missileMove;
					missile.transform.position = Camera.main.ScreenToWorldPoint(screenPosMissile);
				}
			}
		}
	}
	
	/// <summary>
	/// While the start animator's "started" flag is on, this starts a new one-second coroutine
	/// every frame, so play begins about one second after the flag first turns on.
	/// </summary>
	bool checkStart() {
		if (startAnim.GetBool ("started")) {
			StartCoroutine(DoDelay ());
		}
		return gameSettings.startLevel;
	}
	
	IEnumerator DoDelay() {
		yield return new WaitForSeconds(1);
		gameSettings.startLevel = true;
	}
	
	/// <summary>
	/// Reads only single touches, on their first frame. A touch on a visible meteor destroys it; a
	/// touch that hits no collider fires a missile from that point.
	/// </summary>
	void checkHits() {
		if (!gameEnded) {
			if (Input.touchCount == 1) {
				// OverlapPoint uses mask 1 << 0, so only colliders on layer 0 count as hits.
				if (touchRelease) {
					Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.GetTouch (0).position);
					Vector2 worldPos2D = new Vector2(worldPos.x, worldPos.y);
					
					// Find the 2D collider at the position of the current touch
					Collider2D hit = Physics2D.OverlapPoint(worldPos2D, 1 << 0);
					
					// The hit will return null if it does not detect anything.
					if(hit) {
						// Check whether the touched object is a meteor
						if(hit.gameObject.name.Contains("meteor") && hit.gameObject.renderer.enabled) {
							if (gameSettings.sound == 1) {
								AndroidNativeAudio.play(soundID, 1.0f, -1.0f, 1, 0, 1.0f);
							}
							// The meteor keeps falling unseen until the trigger recycles it.
							hit.gameObject.renderer.enabled=false;
							hit.gameObject.particleSystem.enableEmission=false;
							fxHelper.Instance.waterExplosion(worldPos);
							fxHelper.Instance.explosion(worldPos);
							// handleVeg runs before the score changes, so plant growth counts
							// every tap, including the one that ends the game.
							handleVeg ();
							if (!gameEnded) {
								if (!gameSettings.challengeLevel) {
									scoreNum--;
								}
								else {
									scoreNum++;
								}
							}
							// The label is not updated with a negative value; Update clamps the
							// score on the next frame.
							if (scoreNum >= 0) {
								score.text = scoreNum.ToString ();
							}
							if (scoreNum <= meteorWarning && !gameSettings.challengeLevel) {
								metAnim.SetBool("metWarning",true);
							}
							if (scoreNum <= 0 && !gameSettings.challengeLevel) {
								scoreNum = 0;
								StartCoroutine (endGame ());
							}
						}
					}
					else {
						if (gameSettings.sound == 1) {
							AndroidNativeAudio.play(soundID1, 1.0f, -1.0f, 1, 0, 1.0f);
						}
						// Only a touch that misses every collider fires a missile; a touch on a
						// hidden meteor or on another object does nothing.
						fxHelper.Instance.missile(worldPos);
					}
				}
				// Any frame with exactly one touch blocks further shots until that touch ends.
				touchRelease=false;
			}
			else {
				touchRelease=true;
			}
		}
	}

	/// <summary>
	/// Returns 1, 2, 3 or 4 with equal chance, splitting Random.value into quarters.
	/// </summary>
	int genRnd() {
		float rnd = Random.value;
		int rndNum = 0;
		if (rnd <= 0.25) {
			rndNum = 1;
		}
		else if (rnd <= 0.5) {
			rndNum = 2;
		}
		else if (rnd <= 0.75) {
			rndNum = 3;
		}
		else {
			rndNum = 4;
		}
		return rndNum;
	}

	/// <summary>
	/// Sends a landed meteor back above the last one recycled and gives it a new random lane. Once
	/// the game has ended, it hides all five meteors instead.
	/// </summary>
	void meteorDestroy(ref Vector3 screenPos, ref float metMove, int metNum, ref float metMoveX) {
		if (!gameEnded) {
			if (lastMeteor == 1) {
				// New screen y = last meteor's y − meteorOffset1: with height 800 and the last
				// meteor at 1000, metMove is 800 − 160 − 1000 = −360 and Update places it at 1160.
				metMove = Screen.height + meteorOffset1 - screenPos1.y;
			}
			else if (lastMeteor == 2) {
				metMove = Screen.height + meteorOffset1 - screenPos2.y;
			}
			else if (lastMeteor == 3) {
				metMove = Screen.height + meteorOffset1 - screenPos3.y;
			}
			else if (lastMeteor == 4) {
				metMove = Screen.height + meteorOffset1 - screenPos4.y;
			}
			else if (lastMeteor == 5) {
				metMove = Screen.height + meteorOffset1 - screenPos5.y;
			}
			// Resetting the sideways value to the new lane's x starts the drift again from that
			// lane.
			screenPos.x = screenLeft+genRnd ()*screenWidth/5-globalXOffset;
			metMoveX=screenPos.x;
			lastMeteor=metNum;
		}
		else {
			meteor1.renderer.enabled = false;
			meteor1.particleSystem.enableEmission=false;
			
			meteor2.renderer.enabled = false;
			meteor2.particleSystem.enableEmission=false;
			
			meteor3.renderer.enabled = false;
			meteor3.particleSystem.enableEmission=false;
			
			meteor4.renderer.enabled = false;
			meteor4.particleSystem.enableEmission=false;
			
			meteor5.renderer.enabled = false;
			meteor5.particleSystem.enableEmission=false;
		}
	}
}
