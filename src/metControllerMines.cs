/*
 * Runs a wave of five meteors that either fall down a centred 9:16 play column (phase 1) or rise
 * up it as fire meteors (phase 2). Each meteor is sent to the back of the line when it enters one
 * of this object's trigger colliders. Start sizes the column, applies the difficulty and seeds the
 * start positions. Once gameSettings.startLevel is true, Update moves missiles, handles taps, sets
 * a speed multiplier from scoreNum and steps the active five. OnTriggerEnter2D counts each arrival
 * into scoreNum and phaseCount and respawns the meteor through meteorDestroy or meteorDestroyBoss;
 * once phaseCount reaches EnergyGain, later arrivals are retired until phase becomes 3. endGame
 * stops play and records the result in the static gameSettings and in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class metControllerMines : MonoBehaviour
{
	//Object Reference
	public GameObject meteor1; 
	public GameObject meteor2; 
	public GameObject meteor3; 
	public GameObject meteor4; 
	public GameObject meteor5;
	public GameObject meteorFire1; 
	public GameObject meteorFire2; 
	public GameObject meteorFire3; 
	public GameObject meteorFire4; 
	public GameObject meteorFire5;
	
	//Variables
	public int scoreNum = 200; 
	/// <summary>
	/// sheepNum is lowered by destroySheep, and the game ends at 0; sheepWarning and meteorWarning
	/// are the thresholds that set the warning animator bools.
	/// </summary>
	public int sheepNum = 6;
	public int sheepWarning = 2;
	public int meteorWarning = 10;
	
	/// <summary>
	/// Vertical gap between meteors as a fraction of screen height: on an 800 px screen meteors are
	/// 160 px apart, and meteor k starts k*160 px past the screen edge.
	/// </summary>
	private const float heightOffset = 0.2f; 
	/// <summary>
	/// speed drives phase 1 and speedUp drives phase 2, in pixels per second on an 800 px tall
	/// screen. Start overwrites both for the easy, normal and insane difficulties.
	/// </summary>
	public float speed = 520f;
	public float speedUp;
	public float speedX = 300f;
	
	/// <summary>
	/// Number of non-missile arrivals (phaseCount) after which phaseEnded is set and the active set
	/// starts retiring.
	/// </summary>
	public int EnergyGain = 10;
	
	public UILabel score;
	public UILabel sheepScore;
	
	public GameObject scoreLbl;
	public GameObject sheepLbl;
	public GameObject scoreChLbl;
	
	public GameObject sheepObject;

	/// <summary>
	/// Reference value for the speed ratio: the starting scoreNum, or 100 on challenge levels.
	/// </summary>
	int maxScoreNum;
	/// <summary>
	/// Largest fraction the ratio can add to the speed; it stays 1 if the difficulty string matches
	/// none of the three names.
	/// </summary>
	float speedRatio = 1f; 

	/// <summary>
	/// Pixel positions passed to ScreenToWorldPoint. z is never assigned, so it stays 0.
	/// </summary>
	Vector3 screenPos1;
	Vector3 screenPos2;
	Vector3 screenPos3;
	Vector3 screenPos4;
	Vector3 screenPos5;

	Vector3 worldPos1;
	Vector3 worldPos2;
	Vector3 worldPos3;
	Vector3 worldPos4;
	Vector3 worldPos5;
	Vector3 screenPosMissile;

	float screenLeft;
	float screenRight;
	float screenWidth;

	/// <summary>
	/// Negative start distances set in Start, one spacing apart, which put each meteor beyond the
	/// edge it enters from.
	/// </summary>
	float meteorOffset1; 
	float meteorOffset2; 
	float meteorOffset3; 
	float meteorOffset4; 
	float meteorOffset5;

	/// <summary>
	/// Distance travelled in pixels, raised by speedY each frame. Phase 1 uses screen y = height -
	/// move and phase 2 uses y = move.
	/// </summary>
	float meteorMove1; 
	float meteorMove2; 
	float meteorMove3; 
	float meteorMove4; 
	float meteorMove5;

	/// <summary>
	/// Sideways accumulators, advanced only when gameSettings.sideMove is true.
	/// </summary>
	float meteorMove1x; 
	float meteorMove2x; 
	float meteorMove3x; 
	float meteorMove4x; 
	float meteorMove5x;

	/// <summary>
	/// Spawn columns picked once in Start and reused whenever a phase re-spawns its set.
	/// </summary>
	float xOffset1; 
	float xOffset2; 
	float xOffset3; 
	float xOffset4; 
	float xOffset5;

	float missileMove;
	
	
	public int phaseCount;
	public int phase = 1;
	
	
	/// <summary>
	/// colorDone becomes false when the hot timer runs out; the next recycle of slot 1 then tints
	/// that meteor red and restarts the timer.
	/// </summary>
	float hotTime;
	bool hotLevel;
	bool colorDone = true;
	public float hotMin;
	public float hotMax;
	
	/// <summary>
	/// Shifts every column left; it stays 0 unless sideMove is true when Start checks it.
	/// </summary>
	float globalXOffset;
	
	public GameObject startObj;
	Animator startAnim;
	Animator metAnim;
	Animator sheepAnim;
	Animator coralAnim;
	Animator seaAnim;
	
	/// <summary>
	/// gameEnded is set by endGame and blocks scoring and taps. touchRelease is true only while
	/// there is not exactly one touch, so a held finger acts once.
	/// </summary>
	bool gameEnded;
	bool touchRelease=true;
	
	/// <summary>
	/// Per-slot retirement flags, set only after phaseEnded; when all five are set, phase moves to
	/// 3.
	/// </summary>
	bool tempPhase;
	bool phaseEnded1;
	bool phaseEnded2;
	bool phaseEnded3;
	bool phaseEnded4;
	bool phaseEnded5;
	bool phaseEnded;
	
	/// <summary>
	/// Number of the slot recycled most recently. It starts at 5, so slot 1 is placed relative to
	/// slot 5 on the first arrival.
	/// </summary>
	int lastMeteor = 5;
	public float missileSpeed = 400f;

	List<GameObject> sheep = new List<GameObject>();
	
	/// <summary>
	/// Set in phase 3 (diverUp) and when a challenge-level phase 2 ends (diverDown).
	/// </summary>
	public bool diverUp;
	public bool diverDown;
	
	public GameObject coralObj;
	
	public GameObject level11Light;
	public GameObject level11Back;
	
	public GameObject seafloor;
	
	/// <summary>
	/// Catch triggers: the bottom one is enabled while phase 1 spawns its set and the top one while
	/// phase 2 does.
	/// </summary>
	BoxCollider2D tCollider;
	BoxCollider2D bCollider;
	int soundID;
	int soundID1;
	AudioSource bombSource;
	// Use this for initialization

	void Start ()
	{
		// endGame releases this pool; the two loaded ids are the shot and miss sounds played in
		// checkHits.
		AndroidNativeAudio.makePool(1);
		bombSource = gameObject.GetComponent<AudioSource>();
		soundID = AndroidNativeAudio.load("GunFire.wav");
		soundID1 = AndroidNativeAudio.load("comedy_spring.wav");
		// Cleared before the sideMove check below, so that check does not add a globalXOffset in
		// this Start.
		gameSettings.sideMove=false;

		startAnim = startObj.GetComponent<Animator>();
		metAnim = scoreLbl.GetComponent<Animator>();
		sheepAnim = sheepLbl.GetComponent<Animator>();
		coralAnim = coralObj.GetComponent<Animator>();
		seaAnim = seafloor.GetComponent<Animator>();
		
		if (gameSettings.challengeLevel)
		{
			UISprite metLbl = scoreLbl.GetComponent<UISprite>();
			metLbl.enabled = false;
			
			UISprite metChLbl = scoreChLbl.GetComponent<UISprite>();
			metChLbl.enabled = true;
		}
		
		
		// Sorts the object's box colliders by local centre y: positive goes to tCollider, anything
		// else to bCollider. If there are more than two, the last one on each side wins.
		BoxCollider2D[] colliders = gameObject.GetComponents<BoxCollider2D>();
		
		foreach (BoxCollider2D col in colliders)
		{
			if (col.center.y > 0)
			{
				tCollider = col;
			}
			else
			{
				bCollider = col;
			}
		}
		
		
		// Seeds startLevel from the animator, so play starts at once if the intro already reports
		// started; otherwise DoDelay sets it later.
		gameSettings.startLevel = startAnim.GetBool("started");

		
		if(gameSettings.challengeLevel)
		{
			maxScoreNum = 100;
		}
		else
		{
			maxScoreNum = scoreNum;
		}
		gameSettings.scoreNum = scoreNum;
		// Example on an 800 px screen: the offsets are -160, -320, -480, -640 and -800.
		meteorOffset1 = -heightOffset * Screen. height;
		meteorOffset2 = -2*heightOffset * Screen.height;
		meteorOffset3 = -3*heightOffset * Screen.height;
		meteorOffset4 = -4*heightOffset * Screen.height;
		meteorOffset5 = -5*heightOffset * Screen.height;
		
		meteorMove1 = meteorOffset1;
		meteorMove2 = meteorOffset2;
		meteorMove3 = meteorOffset3;
		meteorMove4 = meteorOffset4;
		meteorMove5 = meteorOffset5;
		
		// Play column is 9/16 of the height and centred: a 480x800 screen gives width 450, left 15
		// and right 465.
		screenWidth = (Screen.height * 9f) / 16f; 
		
		screenLeft = (Screen.width - screenWidth)/2;
		screenRight = screenLeft + screenWidth;
		
		if(gameSettings.sideMove)
		{
			globalXOffset = screenWidth/6.5f;
		}

		// genRnd gives 1–4, so with the numbers above a 2 puts the column at 15 + 2*90 = 195 px.
		xOffset1 = screenLeft + genRnd()*screenWidth/5f - globalXOffset;
		xOffset2 = screenLeft + genRnd()*screenWidth/5f - globalXOffset;
		xOffset3 = screenLeft + genRnd()*screenWidth/5f - globalXOffset;
		xOffset4 = screenLeft + genRnd()*screenWidth/5f - globalXOffset;
		xOffset5 = screenLeft + genRnd()*screenWidth/5f - globalXOffset;
		
		screenPos1.x = xOffset1;
		screenPos2.x = xOffset2;
		screenPos3.x = xOffset3; 
		screenPos4.x = xOffset4; 
		screenPos5.x = xOffset5;
		
		// Keeps the sideways accumulators equal to the start column so side movement begins from
		// it.
		meteorMove1x = screenPos1.x;
		meteorMove2x = screenPos2.x;
		meteorMove3x = screenPos3.x; 
		meteorMove4x = screenPos4.x; 
		meteorMove5x = screenPos5.x;
		
		// GetComponentsInChildren also returns sheepObject itself, so its own name is tested too.
		// Order in the list decides which sheep destroySheep removes first, starting from the end.
		if (Application.loadedLevelName=="level1" || Application.loadedLevelName=="level6")
		{
			foreach (Transform tf in sheepObject.transform.GetComponentsInChildren<Transform>())
			{
				if(tf.gameObject.name.Contains("sheep"))
				{
					sheep.Add(tf.gameObject);
				}
			}
		}
		
		// On easy, the box colliders on every meteor are moved within the object. This changes
		// both where a tap registers (OverlapPoint) and when the meteor meets a catch trigger.
		if (gameSettings.difficultyLevel=="easy")
		{
			speed = 380f;
			speedRatio = 0.1f;
			speedUp = 320f;
			
			BoxCollider2D meteor1col = meteor1.GetComponent<BoxCollider2D>();
			meteor1col.center = new Vector3(meteor1col.center.x, 0.6f, 0f);

			BoxCollider2D meteor2col = meteor2.GetComponent<BoxCollider2D>();
			meteor2col.center = new Vector3(meteor2col.center.x, 0.6f, 0f);

			BoxCollider2D meteor3col = meteor3.GetComponent<BoxCollider2D>();
			meteor3col.center = new Vector3(meteor3col.center.x, 0.6f, 0f);

			BoxCollider2D meteor4col = meteor4.GetComponent<BoxCollider2D>();
			meteor4col.center = new Vector3(meteor4col.center.x, 0.6f, 0f);

			BoxCollider2D meteor5col = meteor5.GetComponent<BoxCollider2D>();
			meteor5col.center = new Vector3(meteor5col.center.x, 0.6f, 0f);
			
			BoxCollider2D meteorF1col = meteorFire1.GetComponent<BoxCollider2D>();
			meteorF1col.center = new Vector3(meteorF1col.center.x, -0.4f, 0f);
			
			BoxCollider2D meteorF2col = meteorFire2.GetComponent<BoxCollider2D>();
			meteorF2col.center = new Vector3(meteorF2col.center.x, -0.4f, 0f);

			BoxCollider2D meteorF3col = meteorFire3.GetComponent<BoxCollider2D>();
			meteorF3col.center = new Vector3(meteorF3col.center.x, -0.4f, 0f);

			BoxCollider2D meteorF4col = meteorFire4.GetComponent<BoxCollider2D>();
			meteorF4col.center = new Vector3(meteorF4col.center.x, -0.4f, 0f);

			BoxCollider2D meteorF5col = meteorFire5.GetComponent<BoxCollider2D>();
			meteorF5col.center = new Vector3(meteorF5col.center.x, -0.4f, 0f);

		}
		else if(gameSettings.difficultyLevel=="normal")
		{
			speed = 520f;
			speedRatio = 0.2f;
			speedUp = 450f;
		}
		else if(gameSettings.difficultyLevel=="insane")
		{
			speed = 580f;
			speedRatio = 0.4f;
			speedUp = 500f;
		}
		
		
		
		// Starts the first hot-meteor countdown.
		hotLevel = true;
		if (hotLevel==true)
		{
			checkHot();
		}
		
		// Cleared again in endGame.
		coralAnim.SetBool("falling",true);
 
	}
	
	

	// Update is called once per frame
	void Update ()
	{
		// Nothing moves or reacts to taps until checkStart reports that the level has started.
		if (checkStart ())
		{
			//# level info
			gameSettings.scoreNum = scoreNum;
			
			
			// Missiles move and taps are handled before the hot flag is refreshed, so a tap this
			// frame uses last frame's hotMeteor.
			checkMissiles();
			checkHits();
			
			
			
			if (hotLevel==true)
			{
				// checkHits reads this flag: tapping slot 1 while it is set ends the game.
				if (checkMeteorColor()==Color.red)
				{
					gameSettings.hotMeteor = true;
				}
				else
				{
					gameSettings.hotMeteor = false;
				}		
			}
			
			alienColor();
			
			
			//# speed ratio based on number left
			float ratio = 1f;
			
			
			// Outside challenge levels the count is held at 0 or above for the ratio below.
			if (scoreNum<0 && !gameSettings.challengeLevel)
			{
				scoreNum = 0;
			}
			
			
			// Speed ramps within each half of the count. With maxScoreNum 200 and speedRatio 0.2:
			// scoreNum 150 gives 1 + 50/200*0.2 = 1.05, 100 falls back to 1.0, 50 gives 1.1 and 0
			// gives 1.2.
			if(!gameSettings.challengeLevel)
			{
				int loopNum = 100;
				if (scoreNum > maxScoreNum/2)
				{
					loopNum = maxScoreNum;
				}
				else
				{
					loopNum = maxScoreNum/2;
				}
				
				if (scoreNum < maxScoreNum)
				{
					ratio = 1 + ((float)(loopNum - scoreNum)/loopNum) * speedRatio;
				}
			}
			else
			{
				// Challenge levels grow without a reset: with speedRatio 0.2, scoreNum 150 gives 1
				// + 50/100*0.2 = 1.1. The count is not clamped here, so the ratio keeps rising
				// below 0.
				ratio = 1 + ((float)(200 - scoreNum)/maxScoreNum) * speedRatio;
			}
			
			
					
			
			// Stays 0 in phase 3, so nothing moves. Example: 520 * 1 * 0.02 s * (800/800) = 10.4
			// px this frame.
			float speedY = 0f;
			
			if (phase==1)
			{
				speedY = speed * ratio * Time.deltaTime * (Screen.height/800f);
			}
			else if (phase==2)
			{
				speedY = speedUp * ratio * Time.deltaTime * (Screen.height/800f);
			}
			
			
			
			
			//# phase handling
			if(phase==1)
			{
				// On challenge levels, entering phase 1 hides the fire set and re-spawns the
				// falling set.
				if(gameSettings.challengeLevel)
				{
					if(meteorFire1.activeSelf)
					{
						meteorFire1.SetActive(false);
						meteorFire2.SetActive(false);
						meteorFire3.SetActive(false);
						meteorFire4.SetActive(false);
						meteorFire5.SetActive(false);
					}
					
					// Re-spawns only when the set is inactive and not retiring. It resets every
					// slot to its spawn point, switches on the bottom trigger, and sets lastMeteor
					// to 5 so the recycle order restarts at slot 1.
					if(!meteor1.activeSelf && !phaseEnded)
					{
						meteor1.SetActive(true);
						meteor2.SetActive(true);
						meteor3.SetActive(true);
						meteor4.SetActive(true);
						meteor5.SetActive(true);
						
						meteorMove1 = meteorOffset1;
						meteorMove2 = meteorOffset2;
						meteorMove3 = meteorOffset3;
						meteorMove4 = meteorOffset4;
						meteorMove5 = meteorOffset5;
		
						screenPos1.x = xOffset1;
						screenPos2.x = xOffset2;
						screenPos3.x = xOffset3; 
						screenPos4.x = xOffset4; 
						screenPos5.x = xOffset5;
		
						meteorMove1x = screenPos1.x;
						meteorMove2x = screenPos2.x;
						meteorMove3x = screenPos3.x; 
						meteorMove4x = screenPos4.x; 
						meteorMove5x = screenPos5.x;
						bCollider.enabled=true;
						tCollider.enabled=false;
						lastMeteor = 5;
					}
				}
			
				//# logic for boss appearance
				if (phaseEnded)
				{
					// Meteors flagged by meteorDestroy are switched off as they come up.
					if (phaseEnded1 && meteor1.activeSelf)
					{
						meteor1.SetActive(false);
					}
					if (phaseEnded2 && meteor2.activeSelf)
					{
						meteor2.SetActive(false);
					}
					if (phaseEnded3 && meteor3.activeSelf)
					{
						meteor3.SetActive(false);
					}
					if (phaseEnded4 && meteor4.activeSelf)
					{
						meteor4.SetActive(false);
					}
					if (phaseEnded5 && meteor5.activeSelf)
					{
						meteor5.SetActive(false);
					}
					
					// When all five are retired, phase 3 begins and the counters and flags are
					// cleared, so a later phase starts clean.
					if (phaseEnded1 && phaseEnded2 && phaseEnded3 && phaseEnded4 && phaseEnded5)
					{
						phase = 3;
						phaseCount = 0;
						phaseEnded1 = false;
						phaseEnded2 = false;
						phaseEnded3 = false;
						phaseEnded4 = false;
						phaseEnded5 = false;
						phaseEnded = false;
					}
				}
			
			
			
				//# phase 1
				meteorMove1 = meteorMove1 + speedY; 
				meteorMove2 = meteorMove2 + speedY; 
				meteorMove3 = meteorMove3 + speedY; 
				meteorMove4 = meteorMove4 + speedY; 
				meteorMove5 = meteorMove5 + speedY;
			
				// Screen y counts down from the top, so a growing move makes the meteor fall.
				screenPos1.y = Screen.height - meteorMove1;
				screenPos2.y = Screen.height - meteorMove2;
				screenPos3.y = Screen.height - meteorMove3; 
				screenPos4.y = Screen.height - meteorMove4; 
				screenPos5.y = Screen.height - meteorMove5;
			
				
				if (gameSettings.sideMove)
				{
					float moveX = speedX * ratio * Time.deltaTime * (Screen.width/480f);
					meteorMove1x = meteorMove1x + moveX;
					meteorMove2x = meteorMove2x + moveX; 
					meteorMove3x = meteorMove3x + moveX; 
					meteorMove4x = meteorMove4x + moveX; 
					meteorMove5x = meteorMove5x + moveX;
					
					// Screen x is measured from the right edge here, so the spawn column is
					// mirrored and the meteor drifts left as the accumulator grows.
					screenPos1.x = Screen.width - meteorMove1x;
					screenPos2.x = Screen.width - meteorMove2x;
					screenPos3.x = Screen.width - meteorMove3x; 
					screenPos4.x = Screen.width - meteorMove4x; 
					screenPos5.x = Screen.width - meteorMove5x;
				}
				
				// With screen z at 0, the converted point lies on the camera's plane; the second
				// assignment puts it back on z = 0.
				meteor1.transform.position = Camera.main.ScreenToWorldPoint (screenPos1);
				meteor1.transform.position = new Vector3(meteor1.transform.position.x, meteor1.transform.position.y, 0);
				meteor2.transform.position = Camera.main.ScreenToWorldPoint (screenPos2);
				meteor2.transform.position = new Vector3(meteor2.transform.position.x, meteor2.transform.position.y, 0);
				meteor3.transform.position = Camera.main.ScreenToWorldPoint (screenPos3);
				meteor3.transform.position = new Vector3(meteor3.transform.position.x, meteor3.transform.position.y, 0);
				meteor4.transform.position = Camera.main.ScreenToWorldPoint (screenPos4);
				meteor4.transform.position = new Vector3(meteor4.transform.position.x, meteor4.transform.position.y, 0);
				meteor5.transform.position = Camera.main.ScreenToWorldPoint (screenPos5);
				meteor5.transform.position = new Vector3(meteor5.transform.position.x, meteor5.transform.position.y, 0);
			}
			else if (phase==2)
			{
				// Entering phase 2 hides the falling set.
				if(meteor1.activeSelf)
				{
					meteor1.SetActive(false);
					meteor2.SetActive(false);
					meteor3.SetActive(false);
					meteor4.SetActive(false);
					meteor5.SetActive(false);
				}
				
				// Spawns the fire set below the screen the same way phase 1 does, with the top
				// trigger enabled instead.
				if(!meteorFire1.activeSelf && !phaseEnded)
				{
					meteorFire1.SetActive(true);
					meteorFire2.SetActive(true);
					meteorFire3.SetActive(true);
					meteorFire4.SetActive(true);
					meteorFire5.SetActive(true);
	
					meteorMove1 = meteorOffset1;
					meteorMove2 = meteorOffset2;
					meteorMove3 = meteorOffset3;
					meteorMove4 = meteorOffset4;
					meteorMove5 = meteorOffset5;
		
					screenPos1.x = xOffset1;
					screenPos2.x = xOffset2;
					screenPos3.x = xOffset3; 
					screenPos4.x = xOffset4; 
					screenPos5.x = xOffset5;
		
					meteorMove1x = screenPos1.x;
					meteorMove2x = screenPos2.x;
					meteorMove3x = screenPos3.x; 
					meteorMove4x = screenPos4.x; 
					meteorMove5x = screenPos5.x;
					bCollider.enabled=false;
					tCollider.enabled=true;
					lastMeteor = 5;
				}
				
				
				// Only challenge levels retire fire meteors; elsewhere meteorDestroyBoss sets no
				// flags, so phase 2 does not lead to phase 3 here.
				if (gameSettings.challengeLevel)
				{
					if (phaseEnded)
					{
						if (phaseEnded1 && meteorFire1.activeSelf)
						{
							meteorFire1.SetActive(false);
						}
						if (phaseEnded2 && meteorFire2.activeSelf)
						{
							meteorFire2.SetActive(false);
						}
						if (phaseEnded3 && meteorFire3.activeSelf)
						{
							meteorFire3.SetActive(false);
						}
						if (phaseEnded4 && meteorFire4.activeSelf)
						{
							meteorFire4.SetActive(false);
						}
						if (phaseEnded5 && meteorFire5.activeSelf)
						{
							meteorFire5.SetActive(false);
						}
						
						if (phaseEnded1 && phaseEnded2 && phaseEnded3 && phaseEnded4 && phaseEnded5)
						{
							phase = 3;
							phaseCount = 0;
							phaseEnded1 = false;
							phaseEnded2 = false;
							phaseEnded3 = false;
							phaseEnded4 = false;
							phaseEnded5 = false;
							phaseEnded = false;
							
							diverDown = true;
						}
					}
				
				}
			
				//# phase 2
				meteorMove1 = meteorMove1 + speedY; 
				meteorMove2 = meteorMove2 + speedY; 
				meteorMove3 = meteorMove3 + speedY; 
				meteorMove4 = meteorMove4 + speedY; 
				meteorMove5 = meteorMove5 + speedY;
			
				// No flip: screen y equals the distance moved, so these start below the bottom
				// edge and rise.
				screenPos1.y = meteorMove1;
				screenPos2.y = meteorMove2;
				screenPos3.y = meteorMove3; 
				screenPos4.y = meteorMove4; 
				screenPos5.y = meteorMove5;
				
				meteorFire1.transform.position = Camera.main.ScreenToWorldPoint (screenPos1);
				meteorFire1.transform.position = new Vector3(meteorFire1.transform.position.x, meteorFire1.transform.position.y, 0);
				meteorFire2.transform.position = Camera.main.ScreenToWorldPoint (screenPos2);
				meteorFire2.transform.position = new Vector3(meteorFire2.transform.position.x, meteorFire2.transform.position.y, 0);
				meteorFire3.transform.position = Camera.main.ScreenToWorldPoint (screenPos3);
				meteorFire3.transform.position = new Vector3(meteorFire3.transform.position.x, meteorFire3.transform.position.y, 0);
				meteorFire4.transform.position = Camera.main.ScreenToWorldPoint (screenPos4);
				meteorFire4.transform.position = new Vector3(meteorFire4.transform.position.x, meteorFire4.transform.position.y, 0);
				meteorFire5.transform.position = Camera.main.ScreenToWorldPoint (screenPos5);
				meteorFire5.transform.position = new Vector3(meteorFire5.transform.position.x, meteorFire5.transform.position.y, 0);
			}
			else if (phase==3)
			{
				// diverUp is raised on every phase 3 frame unless diverDown was set when a
				// challenge phase 2 ended.
				diverUp = true;
				if (diverDown)
				{
					diverUp=false;
				}
			}
			
		}
	}
	void alienColor()
	{


	}
	
	/// <summary>
	/// Picks a delay between hotMin and hotMax seconds, after which hotDelay clears colorDone. Each
	/// red tint in OnTriggerEnter2D restarts this.
	/// </summary>
	void checkHot()
	{
		hotTime = Random.Range(hotMin,hotMax);
		StartCoroutine(hotDelay());
	}
	
	IEnumerator hotDelay()
	{
		yield return new WaitForSeconds(hotTime);
		colorDone = false;
	}
	
	/// <summary>
	/// Reads the sprite colour of slot 1 in the active set; in any other phase it reports white.
	/// </summary>
	Color checkMeteorColor()
	{
		if(phase==1)
		{
			SpriteRenderer meteor1r = meteor1.GetComponent<SpriteRenderer>();
			return meteor1r.color;
		}
		else if (phase ==2)
		{
			SpriteRenderer meteor1r = meteorFire1.GetComponent<SpriteRenderer>();
			return meteor1r.color;
		}
		return Color.white;
	}
	
	/// <summary>
	/// Tints slot 1 only when its world y is above 8 or below -7. In phase 1 this holds just after
	/// meteorDestroy moves the meteor to y 21.
	/// </summary>
	void redMeteor()
	{
		if (phase == 1)
		{
			if(meteor1.transform.position.y > 8f || meteor1.transform.position.y < -7f)
			{
				SpriteRenderer meteor1r = meteor1.GetComponent<SpriteRenderer>();
				meteor1r.color = Color.red;
			}
		}
		else if(phase == 2)
		{
			if(meteorFire1.transform.position.y > 8f || meteorFire1.transform.position.y < -7f)
			{
				SpriteRenderer meteor1r = meteorFire1.GetComponent<SpriteRenderer>();
				meteor1r.color = Color.red;
			}
		}

	}
	
	/// <summary>
	/// Resets meteor1's sprite to white, so checkMeteorColor reports not red in phase 1.
	/// </summary>
	void whiteMeteor()
	{
		SpriteRenderer meteor1r = meteor1.GetComponent<SpriteRenderer>();
		meteor1r.color = Color.white;
	}
	
	/// <summary>
	/// Fires when a meteor or missile reaches one of the catch colliders. Each meteor arrival lowers
	/// scoreNum and counts toward EnergyGain.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col) {
        // col is the other collider which was involved in the collision with the trigger collider
		
		if(scoreNum < 100 && level11Light.activeSelf)
		{
			// Checked on every arrival, so the light goes off at the first arrival after the count
			// drops below 100.
			level11Light.SetActive(false);
		}

		// Missiles do not count, and nothing counts once the game has ended.
		if (!gameEnded && !col.name.Contains("missile"))
		{
        	scoreNum--;
		}
		// Shows arrivals so far: starting from 200, three arrivals leave 197 and show 3.
		score.text = (200 - scoreNum).ToString();

		// Renderer state is read before the meteor is made visible again below, so only meteors
		// that were not shot can trigger the warning or the win.
		if (col.gameObject.renderer.enabled)
		{
			if (scoreNum <= meteorWarning && !gameSettings.challengeLevel)
			{
				metAnim.SetBool("metWarning",true);
			}
			
			if (scoreNum <= 0 && !gameSettings.challengeLevel)
			{
				scoreNum = 0;
				gameSettings.levelSuccess = true;
				StartCoroutine( endGame());
			}
		}
		
		// With EnergyGain 10, the tenth arrival sets phaseEnded and later arrivals begin retiring
		// slots.
		if (!col.name.Contains("missile"))
			phaseCount = phaseCount+1;
		if (phaseCount>=EnergyGain)
		{
			phaseEnded = true;
		}
		
		// The slot to update comes from the name suffix, while the placement inside the respawn
		// methods comes from lastMeteor.
		if (phase==1)
		{
			if(col.name.Contains("_0"))
			{
				meteorDestroy(ref screenPos1, ref meteorMove1, 1, ref meteorMove1x);
			}
			else if (col.name.Contains("_1")) 
			{
				meteorDestroy(ref screenPos2, ref meteorMove2, 2, ref meteorMove2x);
			}
			else if (col.name.Contains("_2")) 
			{
				meteorDestroy(ref screenPos3, ref meteorMove3, 3, ref meteorMove3x);
			}
			else if (col.name.Contains("_3")) 
			{
				meteorDestroy(ref screenPos4, ref meteorMove4, 4, ref meteorMove4x);
			}
			else if (col.name.Contains("_4")) 
			{
				meteorDestroy(ref screenPos5, ref meteorMove5, 5, ref meteorMove5x);
			}
		}
		else if (phase==2)
		{
			if(col.name.Contains("_0"))
			{
				meteorDestroyBoss(ref screenPos1, ref meteorMove1, 1, ref meteorMove1x);
			}
			else if (col.name.Contains("_1")) 
			{
				meteorDestroyBoss(ref screenPos2, ref meteorMove2, 2, ref meteorMove2x);
			}
			else if (col.name.Contains("_2")) 
			{
				meteorDestroyBoss(ref screenPos3, ref meteorMove3, 3, ref meteorMove3x);
			}
			else if (col.name.Contains("_3")) 
			{
				meteorDestroyBoss(ref screenPos4, ref meteorMove4, 4, ref meteorMove4x);
			}
			else if (col.name.Contains("_4")) 
			{
				meteorDestroyBoss(ref screenPos5, ref meteorMove5, 5, ref meteorMove5x);
			}
		}
 
		// A meteor that was shot stays hidden until it arrives here; it then becomes visible again
		// at the back of the line.
		if ( col.gameObject.name.Contains("meteor") && !gameEnded)
		{
			col.gameObject.renderer.enabled = true;
			col.gameObject.particleSystem.enableEmission = true;
			
			// Only slot 1 can become hot. It turns red when the timer has run out and otherwise is
			// reset to white.
			if (col.gameObject.name == "meteor_0" || col.gameObject.name =="minemeteor_0")
			{
				if (hotLevel && colorDone == false)
				{
					redMeteor();
					checkHot();
					colorDone = true;
				}
				else
				{
					whiteMeteor();
				}
			}
		}
		else if( col.gameObject.name.Contains("missile"))
		{
			// Hides the missile and drops it from the shared list, so checkMissiles stops moving
			// it.
			col.gameObject.renderer.enabled = false;
	
			if(fxHelper.Instance.missileList.Count > 0)
			{
				fxHelper.Instance.missileList.Remove(col.gameObject);
			}
			
		}
	}
	
	
	IEnumerator endGame()
	{
		// Releases the audio pool made in Start.
		AndroidNativeAudio.releasePool();

		if(scoreNum <=0 && !gameSettings.challengeLevel)
		{
			// On a non-challenge win the seafloor animation plays.
			seaAnim.SetBool("moveUp", true);
		}

		coralAnim.SetBool("falling",false);
		// From here taps, score changes and respawns stop; the respawn methods hide all meteors
		// instead.
		gameEnded = true;
		yield return new WaitForSeconds(1f);
		if (gameSettings.levelSuccess && !gameSettings.endLevel
		    && !gameSettings.challengeLevel && !gameSettings.quickLevel
		    )
		{
			if(gameSettings.difficultyLevel=="normal")
			{
				// Progress for the current difficulty only moves forward: finishing scene 4 with
				// saved progress 4 stores 5, and replaying an earlier scene changes nothing.
				if(Application.loadedLevel >= gameSettings.currentLevel)
				{
					gameSettings.currentLevel = Application.loadedLevel + 1;
				}
				
				PlayerPrefs.SetInt("currentLevel",gameSettings.currentLevel);
			}
			else if(gameSettings.difficultyLevel=="easy")
			{
				if(Application.loadedLevel >= gameSettings.currentLevelEasy)
				{
					gameSettings.currentLevelEasy = Application.loadedLevel + 1;
				}
				
				PlayerPrefs.SetInt("currentLevelEasy",gameSettings.currentLevelEasy);
			}
			else if(gameSettings.difficultyLevel=="insane")
			{
				if(Application.loadedLevel >= gameSettings.currentLevelInsane)
				{
					gameSettings.currentLevelInsane = Application.loadedLevel + 1;
				}
				
				PlayerPrefs.SetInt("currentLevelInsane",gameSettings.currentLevelInsane);
			}
		}
		if (gameSettings.challengeLevel==true)
		{
			// Challenge results are the number of arrivals counted.
			gameSettings.levelScore = 200 - scoreNum;
		}
		// Set after the one-second wait, so the progress check above sees the value from before
		// this ending.
		gameSettings.endLevel = true;
	}
	
	
	public void destroySheep()
	{
		if (gameSettings.sound == 1)
		{
			bombSource.Play();
		}
		
		// With no sheep left, the call only ends the game.
		if (sheepNum >= 1)
		{
		
			if (Application.loadedLevelName=="level1" || Application.loadedLevelName=="level6")
			{
				if(sheep.Count >= 1)
				{
					// Removes the last collected sheep object on the two sheep scenes.
					Destroy(sheep[sheep.Count-1]);
					sheep.RemoveAt(sheep.Count-1);
				}
			}
		
			sheepNum = sheepNum - 1;
			sheepScore.text = sheepNum.ToString();
			
			if(sheepNum <= sheepWarning)
			{
				sheepAnim.SetBool("sheepWarning",true);
			}
			
			// Losing the last sheep ends the game without setting levelSuccess.
			if (sheepNum == 0)
			{
				StartCoroutine( endGame());
			}
		}
		else
		{
			StartCoroutine( endGame());
		}
	}

	/// <summary>
	/// Moves every missile in fxHelper's list down the screen by missileSpeed pixels per second,
	/// not scaled to screen size. It keeps the z from WorldToScreenPoint, so each missile's depth
	/// survives the round trip.
	/// </summary>
	void checkMissiles()
	{
		if(fxHelper.Instance.missileList.Count > 0)
		{
			foreach (GameObject missile in fxHelper.Instance.missileList)
			{
				if(missile != null)
				{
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
	/// While the intro animator reports started, a DoDelay coroutine is started each frame, and the
	/// first one sets startLevel one second later. The return value gates Update.
	/// </summary>
	bool checkStart()
	{
		if (startAnim.GetBool("started"))
		{
			StartCoroutine(DoDelay());
		}
		return gameSettings.startLevel;
	}
	
	IEnumerator DoDelay() 
	{
		yield return new WaitForSeconds(1.0f);
		gameSettings.startLevel = true;
	}
	
	void checkHits()
	{
		if (!gameEnded)
		{
			// Acts only on the first frame of a single touch; further taps wait until the touch
			// count changes from 1.
			if (Input.touchCount == 1)
			{
				if(touchRelease)
				{				
					Vector3 touchWorldPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					Vector2 touchPosition2d = new Vector2(touchWorldPosition.x, touchWorldPosition.y);
					
					// Layer mask 1 limits the test to colliders on the Default layer.
					Collider2D hit = Physics2D.OverlapPoint (touchPosition2d,1);
		
					// checks hit
					if (hit)
	  				{
						// A meteor that is already hidden cannot be shot twice.
						if (hit.gameObject.name.Contains("meteor") && hit.gameObject.renderer.enabled)
						{
							if (gameSettings.sound == 1)
							{
								AndroidNativeAudio.play(soundID,1f,-1.0f,1,0,1);
							}
							
							// Tapping slot 1 while it is hot ends the game without setting
							// levelSuccess.
							if (hit.gameObject.name == "meteor_0" || hit.gameObject.name == "minemeteor_0")
							{
								if (gameSettings.hotMeteor)
								{
									fxHelper.Instance.whiteFlash();
									StartCoroutine(endGame());
								}
							}
							
							// A shot meteor keeps moving unseen until it reaches a catch trigger,
							// where it is counted and made visible again.
							hit.gameObject.renderer.enabled = false;
							hit.gameObject.particleSystem.enableEmission = false;
					
							fxHelper.Instance.explosion(touchWorldPosition);
			
							// Taps do not change scoreNum, so these checks repeat the arrival
							// checks against the current count.
							if (scoreNum <= meteorWarning && !gameSettings.challengeLevel)
							{
								metAnim.SetBool("metWarning",true);
							}
			
							if (scoreNum <= 0 && !gameSettings.challengeLevel)
							{
								scoreNum = 0;
								gameSettings.levelSuccess = true;
								StartCoroutine( endGame());
							}
							score.text = (200 - scoreNum).ToString();
						}
	  				}
					else
					{	
						// A tap on empty space fires a missile from the touch point instead.
						fxHelper.Instance.missile(touchWorldPosition);
						if (gameSettings.sound == 1)
						{
							AndroidNativeAudio.play(soundID1,1f,-1.0f,1,0,1);
						}
					}
					
				}
				touchRelease = false;
			}
			else
			{
				touchRelease = true;
			}
		}
	}
	
	
	/// <summary>
	/// Works like checkHits, except that a hit is detected by particle emission rather than the
	/// renderer. It lowers scoreNum itself, shows scoreNum rather than 200 minus it, and wins only
	/// once the count goes below 0.
	/// </summary>
	void checkBossHits()
	{
		if (!gameEnded)
		{
			if (Input.touchCount == 1)
			{
				if(touchRelease)
				{				
					Vector3 touchWorldPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					Vector2 touchPosition2d = new Vector2(touchWorldPosition.x, touchWorldPosition.y);
					
					Collider2D hit = Physics2D.OverlapPoint (touchPosition2d,1);
					
					// checks hit
					if (hit)
	  				{
						if (hit.gameObject.name.Contains("meteor")  && hit.gameObject.particleSystem.enableEmission)
						{
							hit.gameObject.particleSystem.enableEmission = false;
							fxHelper.Instance.explosion(touchWorldPosition);
			
							if (!gameEnded)
							{
								scoreNum = scoreNum - 1;
							}
							
							if (scoreNum <= meteorWarning && !gameSettings.challengeLevel)
							{
								metAnim.SetBool("metWarning",true);
							}
							
							if (scoreNum < 0 && !gameSettings.challengeLevel)
							{
								scoreNum = 0;
								gameSettings.levelSuccess = true;
								StartCoroutine( endGame());
							}
							score.text = scoreNum.ToString();
						}
	  				}
					else
					{	
						fxHelper.Instance.missile(touchWorldPosition);
					}
		
				}
				touchRelease = false;
			}
			else
			{
				touchRelease = true;
			}
		}
	}
	
	/// <summary>
	/// Returns 1 to 4, each for about a quarter of Random.value's range and never 0, so columns
	/// fall at 1/5 to 4/5 of the column width.
	/// </summary>
	int genRnd()
	{
		float val = Random.value;
		int rnd = 0;
		
		if (val <= 0.25)
		{
			rnd = 1;
		}
		else if (val <= 0.5)
		{
			rnd = 2;
		}
		else if (val <= 0.75)
		{
			rnd = 3;
		}
		else
		{
			rnd = 4;
		}
		
		return rnd;
	
	}
	
	/// <summary>
	/// Respawns a falling meteor one spacing behind the slot recycled before it. On an 800 px
	/// screen, if slot 5 is at y 1500, then move = 800 - 160 - 1500 = -860, giving y 1660. With
	/// phaseEnded set, the slot after lastMeteor is flagged for retirement.
	/// </summary>
	void meteorDestroy(ref Vector3 screenPos, ref float metMove, int metNum, ref float metMoveX)
	{
		if (!gameEnded)
		{
			if (lastMeteor == 1)
			{
				metMove = Screen.height + meteorOffset1 - screenPos1.y;
				// Moves the arriving object to world y 21 at once; the next Update recalculates
				// its position from the new move value.
				meteor2.transform.position = new Vector3(meteor2.transform.position.x, 21f, 0);
				if (phaseEnded)
				{
					phaseEnded2 = true;
				}
			}
			else if (lastMeteor == 2)
			{
				metMove = Screen.height + meteorOffset1 - screenPos2.y;
				meteor3.transform.position = new Vector3(meteor3.transform.position.x, 21f, 0);
				if (phaseEnded)
				{
					phaseEnded3 = true;
				}
			}
			else if (lastMeteor == 3)
			{
				metMove = Screen.height + meteorOffset1 - screenPos3.y;
				meteor4.transform.position = new Vector3(meteor4.transform.position.x, 21f, 0);
				if (phaseEnded)
				{
					phaseEnded4 = true;
				}
			}
			else if (lastMeteor == 4)
			{
				metMove = Screen.height + meteorOffset1 - screenPos4.y;
				meteor5.transform.position = new Vector3(meteor5.transform.position.x, 21f, 0);
				if (phaseEnded)
				{
					phaseEnded5 = true;
				}
			}
			else if (lastMeteor == 5)
			{
				metMove = Screen.height + meteorOffset1 - screenPos5.y;
				meteor1.transform.position = new Vector3(meteor1.transform.position.x, 21f, 0);
				if (phaseEnded)
				{
					phaseEnded1 = true;
				}
			}
			
			// Each respawn picks a fresh column and resets the sideways accumulator to it.
			screenPos.x = screenLeft + genRnd()*screenWidth/5f - globalXOffset;
			metMoveX = screenPos.x;
			
			// The slot that just arrived becomes the reference for the next arrival.
			lastMeteor = metNum;
		}
		else
		{
			// After the game ends, arrivals hide the whole falling set instead of respawning it.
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
	
	/// <summary>
	/// Phase 2 version: with y = move, the new move = -160 + previous y places the meteor one
	/// spacing below the slot recycled before it, so y -300 becomes -460. Slots are flagged only on
	/// challenge levels.
	/// </summary>
	void meteorDestroyBoss(ref Vector3 screenPos, ref float metMove, int metNum, ref float metMoveX)
	{
		if (!gameEnded)
		{
			if (lastMeteor == 1)
			{
				metMove = meteorOffset1 + screenPos1.y;
				if (phaseEnded && gameSettings.challengeLevel)
				{
					phaseEnded2 = true;
				}
			}
			else if (lastMeteor == 2)
			{
				metMove = meteorOffset1 + screenPos2.y;
				if (phaseEnded && gameSettings.challengeLevel)
				{
					phaseEnded3 = true;
				}
			}
			else if (lastMeteor == 3)
			{
				metMove = meteorOffset1 + screenPos3.y;
				if (phaseEnded && gameSettings.challengeLevel)
				{
					phaseEnded4 = true;
				}
			}
			else if (lastMeteor == 4)
			{
				metMove = meteorOffset1 + screenPos4.y;
				if (phaseEnded && gameSettings.challengeLevel)
				{
					phaseEnded5 = true;
				}
			}
			else if (lastMeteor == 5)
			{
				metMove = meteorOffset1 + screenPos5.y;
				if (phaseEnded && gameSettings.challengeLevel)
				{
					phaseEnded1 = true;
				}
			}
			
			screenPos.x = screenLeft + genRnd()*screenWidth/5f - globalXOffset;
			metMoveX = screenPos.x;
			lastMeteor = metNum;
		}
		else
		{
			// After the game ends, arrivals hide the whole fire set.
			meteorFire1.renderer.enabled = false;
			meteorFire1.particleSystem.enableEmission = false;
			meteorFire2.renderer.enabled = false;
			meteorFire2.particleSystem.enableEmission = false;
			meteorFire3.renderer.enabled = false;
			meteorFire3.particleSystem.enableEmission = false;
			meteorFire4.renderer.enabled = false;
			meteorFire4.particleSystem.enableEmission = false;
			meteorFire5.renderer.enabled = false;
			meteorFire5.particleSystem.enableEmission = false;
		}
	}
	
}
