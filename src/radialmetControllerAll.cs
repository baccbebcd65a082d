/*
 * Runs a one-screen tap game in Unity. Eight meteor objects move every frame along straight paths
 * in screen pixels. The player taps a meteor to blow it up or taps empty space to fire a missile,
 * and this object's own 2D trigger catches whatever reaches it. Start reads the level name,
 * difficulty and challenge flag from gameSettings and caches animators and sprites, and Update
 * waits for checkStart before moving missiles and meteors and handling touches. OnTriggerEnter2D
 * scores each arrival and sends the meteor back off-screen through meteorDestroy, and when the
 * timers from checkHot and checkSpaceman have fired it turns meteor 1 red or puts a spaceman on
 * the arriving meteor. endGame is started by taps, arrivals or destroySheep; it sets gameEnded and
 * writes progress to gameSettings and PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class radialmetControllerAll : MonoBehaviour {
	
	/// <summary>
	/// In normal play this counts down: each spaceman that reaches the trigger takes one off, and
	/// reaching 0 wins. In a challenge level Start resets it to 0 and it counts up instead.
	/// </summary>
	public int scoreNum = 6;
	/// <summary>
	/// Remaining sheep. Each plain meteor that reaches the trigger removes one through
	/// destroySheep, and 0 ends the level.
	/// </summary>
	public int sheepNum = 6;
	/// <summary>
	/// When the sheep or meteor count falls to these values or below, the matching label's warning
	/// animator bool is set.
	/// </summary>
	public int sheepWarning = 2;
	public int meteorWarning = 2;
	
	/// <summary>
	/// Range in seconds for the random delays of both the red-meteor timer (checkHot) and the
	/// spaceman timer (checkSpaceman).
	/// </summary>
	public float hotMin = 10f;
	public float hotMax = 20f;
	private float hotTime;
	
	private float spaceTime;
	
	public GameObject meteor1;
	public GameObject meteor2;
	public GameObject meteor3;
	public GameObject meteor4;
	public GameObject meteor5;
	public GameObject meteor6;
	public GameObject meteor7;
	public GameObject meteor8;
	
	public float speed;
	/// <summary>
	/// Scales how much speedScale can add. It stays 1 if the difficulty string matches none of the
	/// three known values, and then speed and speedX keep their Inspector values too.
	/// </summary>
	private float speedRatio = 1f;
	public float speedX;	
	public UILabel score;
	public UILabel sheepScore;
	
	public GameObject scoreLbl;
	public GameObject sheepLbl;
	
	public GameObject scoreChLbl;
	
	public GameObject sheepObject;
	
	public GameObject spaceSprite;
	
	/// <summary>
	/// false means the matching timer has fired, and the next meteor arrival should apply its
	/// effect; it is set back to true once applied.
	/// </summary>
	bool colorDone = true;
	bool spaceDone = true;
	
	public AudioSource levelUpSound;
	public AudioSource redHitSound;
	
	private Sprite spacemanSprite;
	/// <summary>
	/// 1-based index of the meteor wearing the spaceman sprite, set back to 0 when a spaceman is
	/// collected.
	/// </summary>
	private int spaceNum;
	
	private SpriteRenderer met1Sprite;
	private SpriteRenderer met2Sprite;
	private SpriteRenderer met3Sprite;
	private SpriteRenderer met4Sprite;
	private SpriteRenderer met5Sprite;
	private SpriteRenderer met6Sprite;
	private SpriteRenderer met7Sprite;
	private SpriteRenderer met8Sprite;
	
	/// <summary>
	/// Sprites each meteor had at Start, restored by metDestroy when a spaceman or bubble is
	/// cleared.
	/// </summary>
	private Sprite old1Sprite;
	private Sprite old2Sprite;
	private Sprite old3Sprite;
	private Sprite old4Sprite;
	private Sprite old5Sprite;
	private Sprite old6Sprite;
	private Sprite old7Sprite;
	private Sprite old8Sprite;
	
	/// <summary>
	/// Score at which the normal-play speed boost is zero. In challenge levels it is fixed at 100
	/// and only scales the boost.
	/// </summary>
	private int maxScoreNum;
	private bool hotLevel;
	
	/// <summary>
	/// Screen-space pixel positions converted with ScreenToWorldPoint each frame; their z stays 0.
	/// </summary>
	private Vector3 screenPos1;
	private Vector3 screenPos2;
	private Vector3 screenPos3;
	private Vector3 screenPos4;
	private Vector3 screenPos5;
	private Vector3 screenPos6;
	private Vector3 screenPos7;
	private Vector3 screenPos8;
	
	private Vector3 screenPosMissile;
	
	float screenLeft;
	float screenRight;
	float screenWidth;
	
	/// <summary>
	/// Vertical distance in pixels each meteor has travelled from its starting edge; a negative
	/// value means it has not reached the screen yet.
	/// </summary>
	private float meteorMove1;
	private float meteorMove2;
	private float meteorMove3;
	private float meteorMove4;
	private float meteorMove5;
	private float meteorMove6;
	private float meteorMove7;
	private float meteorMove8;
	
	/// <summary>
	/// Horizontal counterpart of the values above, also in pixels.
	/// </summary>
	private float meteorMove1x;
	private float meteorMove2x;
	private float meteorMove3x;
	private float meteorMove4x;
	private float meteorMove5x;
	private float meteorMove6x;
	private float meteorMove7x;
	private float meteorMove8x;
	
	private float missileMove;
	
	/// <summary>
	/// Spawn offsets are these fractions times genRnd's 1 to 8, so 0.1 to 0.8 of a screen width or
	/// height.
	/// </summary>
	private const float heightOffset = 0.1f;
	private const float widthOffset = 0.1f;
	private float globalXOffset = 0f;
	
	public float missileSpeed = 400f;
	
	public GameObject startObj;
	public GameObject coralObj;
	
	public GameObject bubbleSub;
	
	public GameObject level11Light;
	
	public GameObject  level11Top;
	public GameObject level11Back;
	
	public GameObject seaweed1;
	public GameObject seaweed2;
	public GameObject seaweed3;
	
	public GameObject light1;
	public GameObject light2;
	public GameObject light3;
	public GameObject light4;
	
	Animator startAnim;
	Animator metAnim;
	Animator sheepAnim;
	
	Animator coralAnim;
	Animator bubbleAnim;
	
	/// <summary>
	/// Set by endGame. After that taps are ignored and arriving meteors are hidden instead of
	/// respawned.
	/// </summary>
	bool gameEnded = false;
	
	/// <summary>
	/// Filled only in level1, from sheepObject's children whose names contain sheep; destroySheep
	/// removes them from the end.
	/// </summary>
	List<GameObject> sheep = new List<GameObject>();
	
	private int soundID;
	private int soundID1;
	
	private int lastMeteor = 5;
	private AudioSource bombSource;
	
	// Use this for initialization
	void Start () 
	{		
		// One native sound pool holds the two effects loaded below; endGame releases it.
		AndroidNativeAudio.makePool(1);
		
		bombSource = gameObject.GetComponent<AudioSource>();
		
		soundID = AndroidNativeAudio.load("GunFire.wav");	
		soundID1 = AndroidNativeAudio.load("comedy_spring.wav");	
		
		startAnim = startObj.GetComponent<Animator>();
		metAnim = scoreLbl.GetComponent<Animator>();
		sheepAnim = sheepLbl.GetComponent<Animator>();
		
		// Challenge levels swap the normal score label for the challenge one.
		if(gameSettings.challengeLevel)
		{
			UISprite normLbl = scoreLbl.GetComponent<UISprite>();
			normLbl.enabled = false;
			
			UISprite chLbl = scoreChLbl.GetComponent<UISprite>();
			chLbl.enabled = true;
		}

		
		// Coral and bubble animators are fetched only in level11, and every later use of them sits
		// behind the same level-name test.
		if(Application.loadedLevelName == "level11")
		{
			coralAnim = coralObj.GetComponent<Animator>();
			bubbleAnim = bubbleSub.GetComponent<Animator>();
		}
		
		// Seeds startLevel from the start animator, so play can begin at once if it already
		// reports started; otherwise DoDelay sets it later.
		gameSettings.startLevel = startAnim.GetBool("started");

		
		if(gameSettings.challengeLevel)
		{
			scoreNum = 0;
			maxScoreNum = 100;
			score.text = scoreNum.ToString();
		}
		else
		{
			maxScoreNum = scoreNum;
		}
		
		gameSettings.scoreNum = scoreNum;
		gameSettings.flashFail = false;
		
		// Negative offsets place each meteor off-screen before its starting edge, at different
		// distances, so the meteors arrive staggered. For example, meteor 4 starts 0.4 of a width
		// right of the right edge and 0.4 of a height above the top.
		meteorMove1x = -0.1f * Screen.width;
		meteorMove2x = -0.2f * Screen.width;
		meteorMove3x = 0f;
		meteorMove4x = -0.4f * Screen.width;
		meteorMove5x = -0.5f * Screen.width;
		meteorMove6x = -0.4f * Screen.width;
		meteorMove7x = 0f;
		meteorMove8x = -0.2f * Screen.width;
		
		meteorMove1 = 0f;
		meteorMove2 = -0.2f * Screen.height;
		meteorMove3 = -0.3f * Screen.height;
		meteorMove4 = -0.4f * Screen.height;
		meteorMove5 = 0f;
		meteorMove6 = -0.4f * Screen.height;
		meteorMove7 = -0.3f * Screen.height;
		meteorMove8 = -0.2f * Screen.height;
		
		// Meteors 1 and 5 only travel along the middle row, and 3 and 7 only along the middle
		// column, so these coordinates are set once and never updated.
		screenPos1.y = (Screen.height / 2f);
		screenPos5.y = (Screen.height / 2f);
		screenPos3.x = (Screen.width / 2f);
		screenPos7.x = (Screen.width / 2f);
		
		if(Application.loadedLevelName == "level1")
		{
			Transform []sheepEnc;
			// GetComponentsInChildren also returns sheepObject's own Transform, which is kept only
			// if its name contains sheep. The list order decides which sheep destroySheep removes
			// first: the last one found.
			sheepEnc = sheepObject.transform.GetComponentsInChildren<Transform>();
			foreach(Transform sh in sheepEnc)
			{
				if(sh.gameObject.name.Contains("sheep"))
				{
					sheep.Add(sh.gameObject);
				}
				
			}
					  
		}
		
		if(gameSettings.difficultyLevel == "easy")
		{
			// speed is in pixels per second for an 800-pixel-tall screen, and speedX for a
			// 480-pixel-wide one; Update rescales both to the real screen.
			speed = 140f;
			speedRatio = 0.1f;
			speedX = 80f;
		}
		else if(gameSettings.difficultyLevel == "normal")
		{
			speed = 180f;
			speedRatio = 0.2f;
			speedX = 110f;
		}
		else if(gameSettings.difficultyLevel == "insane")
		{
			speed = 200f;
			speedRatio = 0.4f;
			speedX = 120f;
		}
			
		// Only level2 uses the red meteor.
		if(Application.loadedLevelName == "level2")
		{
			hotLevel = true;
		}
		
		if(hotLevel)
		{
			checkHot();
		}
		
		// The spaceman timer runs on every level, unlike the hot timer.
		checkSpaceman();
		
		// Takes the spaceman sprite from a separate scene object so it can be swapped onto any
		// meteor.
		SpriteRenderer sr = spaceSprite.GetComponent<SpriteRenderer>();
		spacemanSprite = sr.sprite;
		
		// Each renderer and its starting sprite are cached once; spaceman and metDestroy swap
		// between them by index.
		met1Sprite = meteor1.GetComponent<SpriteRenderer>();
		old1Sprite = met1Sprite.sprite;
		
		met2Sprite = meteor2.GetComponent<SpriteRenderer>();
		old2Sprite = met2Sprite.sprite;
		
		met3Sprite = meteor3.GetComponent<SpriteRenderer>();
		old3Sprite = met3Sprite.sprite;
		
		met4Sprite = meteor4.GetComponent<SpriteRenderer>();
		old4Sprite = met4Sprite.sprite;
		
		met5Sprite = meteor5.GetComponent<SpriteRenderer>();
		old5Sprite = met5Sprite.sprite;
		
		met6Sprite = meteor6.GetComponent<SpriteRenderer>();
		old6Sprite = met6Sprite.sprite;
		
		met7Sprite = meteor7.GetComponent<SpriteRenderer>();
		old7Sprite = met7Sprite.sprite;
		
		met8Sprite = meteor8.GetComponent<SpriteRenderer>();
		old8Sprite = met8Sprite.sprite;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// Nothing moves until checkStart reports the level started.
		if(checkStart())
		{
			gameSettings.scoreNum = scoreNum;
			
			checkMissiles();
			
			checkHits();
			
			// Mirrors meteor 1's colour into hotMeteor each frame, which checkHits uses to end the
			// game when the red meteor is tapped.
			if(hotLevel)
			{
			
				if(checkMeteorColor() == Color.red)
				{
					gameSettings.hotMeteor = true;
				}
				else
				{
					gameSettings.hotMeteor = false;
				}
			
			}
			
			float speedScale = 1f;
			
			// Keeps the speed formula from using a negative score.
			if(scoreNum < 0)
			{
				scoreNum = 0;
			}
			
			// Normal play speeds up as the countdown nears 0: with maxScoreNum 6, scoreNum 3 and
			// speedRatio 0.2, the scale is 1 + 3/6 × 0.2 = 1.1. Challenge play speeds up as the
			// score grows: 50 of 100 at ratio 0.4 gives 1.2, and the scale keeps growing past 100.
			if(!gameSettings.challengeLevel)
			{
				if(scoreNum < maxScoreNum)
						speedScale = 1f + ((float)(maxScoreNum - scoreNum) / maxScoreNum) * speedRatio;
			}
			else
			{
				speedScale = 1f + ((float)scoreNum / maxScoreNum) * speedRatio;
			}

			
				// Pixels per frame, scaled from an 800-pixel-tall reference. Speed 180 and scale 1
				// at 60 fps on a 1600-pixel screen gives 180 × 1/60 × 2 = 6.
				float move = (speed * speedScale) * Time.deltaTime * (Screen.height / 800f);

				// Meteors 1 and 5 are left out because they have no vertical motion.
				meteorMove2 += move;
				meteorMove3 += move;
				meteorMove4 += move;
				meteorMove6 += move;
				meteorMove7 += move;
				meteorMove8 += move;

				// Meteors 2 to 4 fall from the top (height minus distance), while 6 to 8 rise from
				// the bottom.
				screenPos2.y = Screen.height - meteorMove2;
				screenPos3.y = Screen.height - meteorMove3;
				screenPos4.y = Screen.height - meteorMove4;

				screenPos6.y = (meteorMove6);
				screenPos7.y = (meteorMove7);
				screenPos8.y = (meteorMove8);
			
				// Same scaling, against a 480-pixel-wide reference.
				float moveX = (speedX * speedScale) * Time.deltaTime * (Screen.width / 480f);
			
				// Meteors 3 and 7 have no horizontal motion.
				meteorMove1x += moveX;
				meteorMove2x += moveX;
				meteorMove4x += moveX;
			
				meteorMove5x += moveX;
				meteorMove6x += moveX;
				meteorMove8x += moveX;
			
				// Meteors 1, 2 and 8 move left to right and 4, 5 and 6 right to left. So 2 and 4
				// run diagonally downward, and 6 and 8 diagonally upward.
				screenPos1.x = meteorMove1x;
				screenPos2.x = meteorMove2x;
			
				screenPos4.x = Screen.width - meteorMove4x;
				screenPos5.x = Screen.width - meteorMove5x;
				screenPos6.x = Screen.width - meteorMove6x;
			
				screenPos8.x = meteorMove8x;
			
			
				// Each position is converted to world space, then z is forced to 0 so the sprites
				// stay on the 2D plane.
				meteor1.transform.position = Camera.main.ScreenToWorldPoint(screenPos1);
				meteor1.transform.position = new Vector3(meteor1.transform.position.x,meteor1.transform.position.y,0f);

				meteor2.transform.position = Camera.main.ScreenToWorldPoint(screenPos2);
				meteor2.transform.position = new Vector3(meteor2.transform.position.x,meteor2.transform.position.y,0f);
			
				meteor3.transform.position = Camera.main.ScreenToWorldPoint(screenPos3);
				meteor3.transform.position = new Vector3(meteor3.transform.position.x,meteor3.transform.position.y,0f);

				meteor4.transform.position = Camera.main.ScreenToWorldPoint(screenPos4);
				meteor4.transform.position = new Vector3(meteor4.transform.position.x,meteor4.transform.position.y,0f);
			
				meteor5.transform.position = Camera.main.ScreenToWorldPoint(screenPos5);
				meteor5.transform.position = new Vector3(meteor5.transform.position.x,meteor5.transform.position.y,0f);
			
				meteor6.transform.position = Camera.main.ScreenToWorldPoint(screenPos6);
				meteor6.transform.position = new Vector3(meteor6.transform.position.x,meteor6.transform.position.y,0f);
			
				meteor7.transform.position = Camera.main.ScreenToWorldPoint(screenPos7);
				meteor7.transform.position = new Vector3(meteor7.transform.position.x,meteor7.transform.position.y,0f);
			
				meteor8.transform.position = Camera.main.ScreenToWorldPoint(screenPos8);
				meteor8.transform.position = new Vector3(meteor8.transform.position.x,meteor8.transform.position.y,0f);
		}
	}
	
	
	/// <summary>
	/// Schedules the next red meteor after a random delay between hotMin and hotMax. It is called
	/// at Start and again each time a due red meteor is handled.
	/// </summary>
	private void checkHot()
	{
		hotTime = Random.Range(hotMin, hotMax);
		
		StartCoroutine(hotDelay());
	}
	
	/// <summary>
	/// Returns false only when the meteor indexed by spaceNum no longer shows the spaceman sprite.
	/// A spaceNum of 0, or any value outside 1 to 8, returns true.
	/// </summary>
	private bool checkSpaceVisible()
	{		
		if(spaceNum == 1)
		{
			if(met1Sprite.sprite != spacemanSprite)
				return false;
		}
		else if(spaceNum == 2)
		{
			if(met2Sprite.sprite != spacemanSprite)
				return false;
		}
		else if(spaceNum == 3)
		{
			if(met3Sprite.sprite != spacemanSprite)
				return false;
		}
		else if(spaceNum == 4)
		{
			if(met4Sprite.sprite != spacemanSprite)
				return false;
		}
		else if(spaceNum == 5)
		{
			if(met5Sprite.sprite != spacemanSprite)
				return false;
		}
		else if(spaceNum == 6)
		{
			if(met6Sprite.sprite != spacemanSprite)
				return false;
		}
		else if(spaceNum == 7)
		{
			if(met7Sprite.sprite != spacemanSprite)
				return false;
		}
		else if(spaceNum == 8)
		{
			if(met8Sprite.sprite != spacemanSprite)
				return false;
		}
	
		return true;
	}
	
	/// <summary>
	/// Same scheduling as checkHot, for the spaceman.
	/// </summary>
	private void checkSpaceman()
	{
		spaceTime = Random.Range(hotMin, hotMax);
		
		StartCoroutine(spaceDelay());
	}
	
	/// <summary>
	/// Clearing colorDone only marks the red meteor as due; OnTriggerEnter2D applies it at the next
	/// meteor arrival.
	/// </summary>
	IEnumerator hotDelay()
	{
		yield return new WaitForSeconds(hotTime);
		
		colorDone = false;
	}
	
	/// <summary>
	/// Marks the spaceman as due for the next meteor arrival.
	/// </summary>
	IEnumerator spaceDelay()
	{
		yield return new WaitForSeconds(spaceTime);
		
		spaceDone = false;
	}
	
	/// <summary>
	/// Only meteor 1 is ever recoloured, so its colour alone decides whether the level is hot.
	/// </summary>
	private Color checkMeteorColor()
	{	
		SpriteRenderer sr1 = meteor1.GetComponent<SpriteRenderer>();
		return sr1.color;
	}
	
	private void redMeteor()
	{
		// Red is set only while meteor 1 is off the left of the screen (it travels sideways at mid
		// height), so the colour never changes on screen.
		if(Camera.main.WorldToScreenPoint(meteor1.transform.position).x < 0)
		{
			SpriteRenderer sr = meteor1.GetComponent<SpriteRenderer>();
			sr.color = Color.red;
		}
	}
	
	/// <summary>
	/// An index of 1 to 8 selects the meteor that shows the spaceman. Any other index, such as 0
	/// when the arriving name had no known suffix, changes nothing.
	/// </summary>
	private void spaceman(int ind)
	{		
		if(ind == 1)
		{
			met1Sprite.sprite = spacemanSprite;
		}
		else if(ind == 2)
		{
			met2Sprite.sprite = spacemanSprite;
		}
		else if(ind == 3)
		{
			met3Sprite.sprite = spacemanSprite;
		}
		else if(ind == 4)
		{
			met4Sprite.sprite = spacemanSprite;
		}
		else if(ind == 5)
		{
			met5Sprite.sprite = spacemanSprite;
		}
		else if(ind == 6)
		{
			met6Sprite.sprite = spacemanSprite;
		}
		else if(ind == 7)
		{
			met7Sprite.sprite = spacemanSprite;
		}
		else if(ind == 8)
		{
			met8Sprite.sprite = spacemanSprite;
		}
	}
	
	/// <summary>
	/// Resets meteor 1 to white, undoing redMeteor.
	/// </summary>
	private void whiteMeteor()
	{
		SpriteRenderer sr1 = meteor1.GetComponent<SpriteRenderer>();
		sr1.color = Color.white;
	}
	
	
	/// <summary>
	/// Runs when a meteor or missile enters this object's trigger. For a still-visible meteor it
	/// first scores the arrival: either a spaceman is collected or the meteor does damage. Then,
	/// for any collider whose name carries a suffix from _0 to _7, it respawns meteor 1 to 8
	/// off-screen.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
		
		// Any arrival hides the bubble; it is shown again below only when a spaceman is collected.
		if(Application.loadedLevelName == "level11")
		{
			bubbleAnim.SetBool("showBubble", false);
		}
		
		// Meteors hidden by a tap still travel to the trigger but skip scoring here; they are only
		// respawned and shown again below.
		if(col.gameObject.renderer.enabled && !col.name.Contains("missile"))
		{
			// false means the meteor carried the spaceman (or, in level11, the bubble) and has
			// already been given back its own sprite.
			bool metRes = metDestroy(col);
		
				if(gameSettings.sound == 1)
				{
					if(metRes)
					{
						bombSource.Play();
					}
					else
					{
						levelUpSound.Play();
					}
				}
			
		
			if(!metRes)
			{
				if(Application.loadedLevelName == "level11")
				{
					// The coral and bubble effect plays while at least two remain in normal play,
					// and always in a challenge.
					if(scoreNum >= 2 || gameSettings.challengeLevel)
					{
					
						coralObj.SetActive(false);
						coralObj.SetActive(true);
						bubbleAnim.SetBool("showBubble", true);
						coralAnim.SetBool("rising", true);
					}
				}
				
				// Once endGame has started, the score is frozen.
				if(!gameEnded)
				{
					if(!gameSettings.challengeLevel)
					{
						scoreNum--;
					}
					else
					{
						scoreNum++;
					}
					score.text = scoreNum.ToString();
				}
				
				// No meteor carries the spaceman any more.
				spaceNum = 0;
			}
			
			// Below the warning threshold, level11 also switches its lighting, and at 0 it hides
			// the seaweed and lights and shows the top scene.
			if(scoreNum <= meteorWarning && !gameSettings.challengeLevel)
			{
				metAnim.SetBool("metWarning", true);
				
				if(Application.loadedLevelName == "level11")
				{
					level11Light.SetActive(true);
					
					level11Back.SetActive(false);
					
					  if(scoreNum == 0)
					  {
						level11Top.SetActive(true);
						
						level11Light.SetActive(false);
						
						seaweed1.SetActive(false);
						seaweed2.SetActive(false);
						seaweed3.SetActive(false);
						
						light1.SetActive(false);
						light2.SetActive(false);
						light3.SetActive(false);
						light4.SetActive(false);
						
					  }
				}
			}
			
			// This is checked before the damage branch, so once the countdown is at 0 a plain
			// meteor arrival costs no sheep.
			if(scoreNum <= 0 && !gameSettings.challengeLevel)
			{
				//condition that makes level successful
				
				scoreNum = 0;
				
				gameSettings.levelSuccess = true;
				
				score.text = scoreNum.ToString();
				StartCoroutine(endGame());
				
			}
			else if(metRes)
			{
				score.text = scoreNum.ToString();
				fxHelper.Instance.gExplosion(new Vector3(col.gameObject.transform.position.x, col.gameObject.transform.position.y, 0));
				
				
				// Fire damage grows as sheep are lost: 6 sheep gives level 0, 4 to 5 gives 1, 2 to
				// 3 gives 2, and fewer gives 3. The level is picked from the count before
				// destroySheep removes one.
				if(sheepNum == 6)
					fxHelper.Instance.fireDamage(0);
				else if(sheepNum >= 4)
					fxHelper.Instance.fireDamage(1);
				else if(sheepNum >= 2)
					fxHelper.Instance.fireDamage(2);
				else
					fxHelper.Instance.fireDamage(3);
				
				destroySheep();
			}
				
			
		}
		
		// Stays 0 when the name has none of the suffixes.
		int lastDestroyed = 0;
		
		// Suffixes _0 to _7 map to meteors 1 to 8, and the first match in this order wins.
		if(col.name.Contains("_0"))
		{
			meteorDestroy(ref screenPos1, ref meteorMove1, 1, ref meteorMove1x);
			lastDestroyed = 1;
		}
		else if(col.name.Contains("_1"))
		{
			meteorDestroy(ref screenPos2, ref meteorMove2, 2, ref meteorMove2x);
			lastDestroyed = 2;
		}
		else if(col.name.Contains("_2"))
		{
			meteorDestroy (ref screenPos3, ref meteorMove3, 3, ref meteorMove3x);
			lastDestroyed = 3;
		}
		else if(col.name.Contains("_3"))
		{
			meteorDestroy (ref screenPos4, ref meteorMove4, 4, ref meteorMove4x);
			lastDestroyed = 4;
		}
		else if(col.name.Contains("_4"))
		{
			meteorDestroy (ref screenPos5, ref meteorMove5, 5, ref meteorMove5x);
			lastDestroyed = 5;
		}
		else if(col.name.Contains("_5"))
		{
			meteorDestroy (ref screenPos6, ref meteorMove6, 6, ref meteorMove6x);
			lastDestroyed = 6;
		}
		else if(col.name.Contains("_6"))
		{
			meteorDestroy (ref screenPos7, ref meteorMove7, 7, ref meteorMove7x);
			lastDestroyed = 7;
		}
		else if(col.name.Contains("_7"))
		{	
			meteorDestroy (ref screenPos8, ref meteorMove8, 8, ref meteorMove8x);
			lastDestroyed = 8;
		}
		
		// Re-shows a meteor hidden by a tap, since the respawned meteor is the same object.
		if(col.gameObject.name.Contains("meteor") && !gameEnded)
		{
			col.gameObject.renderer.enabled = true;
			col.gameObject.particleSystem.enableEmission = true;
			
			// A due red meteor is tried on whichever meteor arrives, but redMeteor only recolours
			// meteor 1 while it is off the left edge. The timer restarts either way, so a missed
			// chance is dropped.
			if(hotLevel && !colorDone)
			{
				redMeteor();
				checkHot();
				colorDone = true;
			}
			else if(col.gameObject == meteor1)
			{
				whiteMeteor();
			}
			
			// A due spaceman goes on the meteor that has just respawned, and spaceNum records
			// which one.
			if(!spaceDone)
			{
				spaceman(lastDestroyed);
				checkSpaceman();
				spaceDone = true;
				spaceNum = lastDestroyed;
			}
		}
		else if(col.gameObject.name.Contains("missile"))
		{
			col.gameObject.renderer.enabled = false;
			
			if(fxHelper.Instance.missileList.Count > 0)
			{
				fxHelper.Instance.missileList.Remove(col.gameObject);
			}
		}
		
	}
	
	/// <summary>
	/// Changes only the sprite. For the meteor named by the collider's suffix, if its sprite is the
	/// spaceman (in level11 the bubblebig sprite counts as one), it restores the cached original
	/// and returns false. Every other case returns true, including a name with no known suffix.
	/// </summary>
	private bool metDestroy(Collider2D col)
	{
		bool bombFound = true;
		
		if(col.name.Contains("_0"))
		{
			string spriteName = met1Sprite.sprite.name;
			
			if(Application.loadedLevelName == "level11" && spriteName == "bubblebig")
			{
				spriteName = "spaceman";
			}
			
			if(spriteName == "spaceman")
			{
				met1Sprite.sprite = old1Sprite;
				bombFound = false;
			}
		}
		else if(col.name.Contains("_1"))
		{
			string spriteName = met2Sprite.sprite.name;
			
			if(Application.loadedLevelName == "level11" && spriteName == "bubblebig")
			{
				spriteName = "spaceman";
			}
			
			
			
			if(spriteName == "spaceman")
			{
				met2Sprite.sprite = old2Sprite;
				bombFound = false;
			}
		}
		else if(col.name.Contains("_2"))
		{
			string spriteName = met3Sprite.sprite.name;
			
			if(Application.loadedLevelName == "level11" && spriteName == "bubblebig")
			{
				spriteName = "spaceman";
			}
			
			if(spriteName == "spaceman")
			{
				met3Sprite.sprite = old3Sprite;
				bombFound = false;
			}
		}
		else if(col.name.Contains("_3"))
		{
			string spriteName = met4Sprite.sprite.name;
			
			if(Application.loadedLevelName == "level11" && spriteName == "bubblebig")
			{
				spriteName = "spaceman";
			}
			
			if(spriteName == "spaceman")
			{
				met4Sprite.sprite = old4Sprite;
				bombFound = false;
			}
		}
		else if(col.name.Contains("_4"))
		{
			string spriteName = met5Sprite.sprite.name;
			
			if(Application.loadedLevelName == "level11" && spriteName == "bubblebig")
			{
				spriteName = "spaceman";
			}
			
			if(spriteName == "spaceman")
			{
				met5Sprite.sprite = old5Sprite;
				bombFound = false;
			}
		}
		else if(col.name.Contains("_5"))
		{
			string spriteName = met6Sprite.sprite.name;
			
			if(Application.loadedLevelName == "level11" && spriteName == "bubblebig")
			{
				spriteName = "spaceman";
			}
			
			if(spriteName == "spaceman")
			{
				met6Sprite.sprite = old6Sprite;
				bombFound = false;
			}
		}
		else if(col.name.Contains("_6"))
		{
			string spriteName = met7Sprite.sprite.name;
			
			if(Application.loadedLevelName == "level11" && spriteName == "bubblebig")
			{
				spriteName = "spaceman";
			}
			
			if(spriteName == "spaceman")
			{
				met7Sprite.sprite = old7Sprite;
				bombFound = false;
			}
		}
		else if(col.name.Contains("_7"))
		{
			string spriteName = met8Sprite.sprite.name;
			
			if(Application.loadedLevelName == "level11" && spriteName == "bubblebig")
			{
				spriteName = "spaceman";
			}
			
			if(spriteName == "spaceman")
			{
				met8Sprite.sprite = old8Sprite;
				bombFound = false;
			}
		}
		return bombFound;
	}
	
	/// <summary>
	/// Releases the sound pool and freezes play through gameEnded, then after one second records
	/// the outcome and sets endLevel. It can be started more than once; a later run finds endLevel
	/// set and skips the unlock.
	/// </summary>
	IEnumerator endGame()
	{
		AndroidNativeAudio.releasePool();
		
		gameEnded = true;
		
		yield return new WaitForSeconds(1f);
		
		if(gameSettings.levelSuccess && !gameSettings.endLevel)
		{
			if(Application.loadedLevelName == "level4")
			{
				gameSettings.level4Done = 1;
				PlayerPrefs.SetInt("level4Done", 1);
			}
			
			if(!gameSettings.challengeLevel && !gameSettings.quickLevel)
			{
				// Unlocks the next build index only if this level is at or beyond the saved
				// progress: level 3 with progress 3 saves 4, while level 2 with progress 5 keeps
				// 5. Each difficulty has its own progress key.
				if(gameSettings.difficultyLevel == "normal")
				{
					if(Application.loadedLevel >= gameSettings.currentLevel)
					{
						gameSettings.currentLevel = Application.loadedLevel + 1;
					}
	
					PlayerPrefs.SetInt("currentLevel", gameSettings.currentLevel);
				}
				else if(gameSettings.difficultyLevel == "easy")
				{
					if(Application.loadedLevel >= gameSettings.currentLevelEasy)
					{
						gameSettings.currentLevelEasy = Application.loadedLevel + 1;
					}
	
					PlayerPrefs.SetInt("currentLevelEasy", gameSettings.currentLevelEasy);	
				}
				else if(gameSettings.difficultyLevel == "insane")
				{
					if(Application.loadedLevel >= gameSettings.currentLevelInsane)
					{
						gameSettings.currentLevelInsane = Application.loadedLevel + 1;
					}
	
					PlayerPrefs.SetInt("currentLevelInsane", gameSettings.currentLevelInsane);
				}
				
				
			}
		}

		// A challenge result is the score reached, not success or failure.
		if(gameSettings.challengeLevel)
		{
			gameSettings.levelScore = scoreNum;
		}
		
		gameSettings.endLevel = true;
	}
	
	/// <summary>
	/// Removes one sheep, or starts endGame if none are left. In level1 the last sheep object in
	/// the list is destroyed as well; elsewhere, or once that list is empty, only the count drops.
	/// </summary>
	public void destroySheep()
	{
		if(sheepNum >= 1)
		{
			if(Application.loadedLevelName == "level1" && sheep.Count >= 1)
			{
				Destroy(sheep[sheep.Count - 1]);
			
				sheep.RemoveAt(sheep.Count - 1);
		
		  
				sheepNum--; 				
			}
			else
			{
				sheepNum--;
			}
			
			sheepScore.text = sheepNum.ToString();
			
			// Sets the sheep warning animation once the count is at or below sheepWarning.
			if(sheepNum <= sheepWarning)
			{
				sheepAnim.SetBool("sheepWarning", true);
			}
			
			// Reaching 0 ends the level without setting levelSuccess.
			if(sheepNum == 0)
			{
				//finish game
				
				StartCoroutine(endGame());
				
			}
		}
		else
		{
			StartCoroutine(endGame());
		}
	}
	
	/// <summary>
	/// Moves every missile straight down the screen by missileSpeed pixels per second. It works in
	/// screen space and converts back, so the depth from WorldToScreenPoint is kept. At 400 and 60
	/// fps that is about 6.7 pixels a frame; null entries are skipped.
	/// </summary>
	private void checkMissiles()
	{
		if(fxHelper.Instance.missileList.Count > 0)
		{
			foreach(GameObject miss in fxHelper.Instance.missileList)
			{
				if(miss != null)
				{
				
					missileMove = missileSpeed * Time.deltaTime;
					Vector3 screens = Camera.main.WorldToScreenPoint(miss.transform.position);
					screenPosMissile = screens;
					screenPosMissile.y = screens.y - missileMove;
				
					miss.transform.position = Camera.main.ScreenToWorldPoint(screenPosMissile);
				
				}
			}
		}
		
	}
	
	/// <summary>
	/// While the start animator's started bool is true, each frame starts another one-second
	/// DoDelay, and play begins once the first of them sets gameSettings.startLevel.
	/// </summary>
	private bool checkStart()
	{
		if(startAnim.GetBool("started"))
		{
			StartCoroutine(DoDelay());
		}
		
		return gameSettings.startLevel;
	}
	
	IEnumerator DoDelay()
	{
		yield return new WaitForSeconds(1f);
		
		gameSettings.startLevel = true;
	}
	
	/// <summary>
	/// true until a single touch is handled. It is reset only when the touch count leaves 1, so
	/// each press acts once.
	/// </summary>
	bool touchRelease = true;
	
	private void checkHits()
	{
		//check hits according to who is the hottest meteor
		if(!gameEnded)
		{
			// Two or more fingers count as a release.
			if(Input.touchCount == 1)
			{
				if(touchRelease)
				{
			
					Vector3 worldTouchPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					Vector2 tPos = new Vector2(worldTouchPos.x, worldTouchPos.y);
			
					// Layer mask 1 tests only the Default layer.
					Collider2D screenCol = Physics2D.OverlapPoint(tPos, 1);
					if(screenCol)
					{
						if(screenCol.gameObject.name.Contains("meteor") && screenCol.gameObject.renderer.enabled)
						{
							//destroy meteorite
							
							if(screenCol.gameObject.name == "meteor grey1r_0" && gameSettings.hotMeteor)
							{
								fxHelper.Instance.whiteFlash();
								StartCoroutine(endGame());
							}
							
							// Outside level11, tapping a spaceman fails the level, and metDestroy
							// also gives the meteor its normal sprite back. In level11 tapping a
							// bubble is not punished and its sprite is left alone.
							if(Application.loadedLevelName != "level11")
							{
								if(!metDestroy(screenCol))
								{
									if(gameSettings.sound == 1)
									{
										redHitSound.Play();
									}
							
									gameSettings.flashFail = true;
									fxHelper.Instance.whiteFlash();
									StartCoroutine(endGame());
								}
							}
							
							//play sound
							if(gameSettings.sound == 1)
							{
								AndroidNativeAudio.play(soundID, 1f, -1f, 1, 0, 1f);
							}
							
							// The meteor is only hidden. It keeps moving and is shown again when
							// it reaches the trigger.
							screenCol.gameObject.renderer.enabled = false;
							screenCol.gameObject.particleSystem.enableEmission = false;
							
							fxHelper.Instance.explosion(worldTouchPos);
							
							// A tap does not change scoreNum, so these repeat the checks
							// OnTriggerEnter2D makes on arrival.
							if(scoreNum <= meteorWarning && !gameSettings.challengeLevel)
							{
								metAnim.SetBool("metWarning", true);
							}
							
							if(scoreNum <= 0 && !gameSettings.challengeLevel)
							{
								scoreNum = 0;
								gameSettings.levelSuccess = true;
								StartCoroutine(endGame());
							}

							score.text = scoreNum.ToString();
						}
					}
					else
					{
						//play sound
						if(gameSettings.sound == 1)
						{
							AndroidNativeAudio.play(soundID1, 1f, -1f, 1, 0, 1f);
						}
						//missile fire, check meteor collisions
						fxHelper.Instance.missile(worldTouchPos);
					
					}
			
					//pause touch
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
	/// Splits Random.value into eighths to give 1 to 8: 0.3 falls in (0.25, 0.375] and gives 3, and
	/// exactly 1 gives 8.
	/// </summary>
	private int genRnd()
	{
		float temp = Random.value;
		int result = 0;
		
		if(temp <= 0.125f)
			result = 1;
		else if(temp <= 0.25f)
			result = 2;
		else if(temp <= 0.375f)
			result = 3;
		else if(temp <= 0.5f)
			result = 4;
		else if(temp <= 0.625f)
			result = 5;
		else if(temp <= 0.75f)
			result = 6;
		else if(temp <= 0.875f)
			result = 7;
		else
			result = 8;
		
		
		return result;
	}
	
	
	/// <summary>
	/// Sends a meteor back to a random start offset, 1 to 8 tenths of the screen before its
	/// starting edge. A result of 3 on a 480-wide screen gives metMoveX −144, so the meteor
	/// re-enters after 144 pixels of travel. The same draw sets both axes.
	/// </summary>
	private void meteorDestroy(ref Vector3 screenPos, ref float metMove, int metNum, ref float metMoveX)
	{	
		// Once gameEnded is set, any arrival hides all eight meteors and their particles instead
		// of respawning the one that arrived.
		if(!gameEnded)
		{
			if(metNum == 1)
			{				
				int result = genRnd ();
				
				metMoveX = -(result * widthOffset) * Screen.width;
				// Meteors 1 and 5 keep metMove at 0 because their height is fixed, just as 3 and 7
				// below get metMoveX 0.
				metMove = 0;
			}
			else if(metNum == 2)
			{
				int result = genRnd ();
				
				metMoveX = -(result * widthOffset) * Screen.width;
				metMove = -(result * heightOffset) * Screen.height;
			}
			else if(metNum == 3)
			{
				int result = genRnd ();
				
				metMoveX = 0;
				metMove = -(result * heightOffset) * Screen.height;
			}
			else if(metNum == 4)
			{
				int result = genRnd ();
				
				metMoveX = -(result * widthOffset) * Screen.width;
				metMove = -(result * heightOffset) * Screen.height;
			}
			else if(metNum == 5)
			{
				int result = genRnd ();
				
				metMoveX = -(result * widthOffset) * Screen.width;
				metMove = 0;
			}
			else if(metNum == 6)
			{
				int result = genRnd ();
				
				metMoveX = -(result * widthOffset) * Screen.width;
				metMove = -(result * heightOffset) * Screen.height;
			}
			else if(metNum == 7)
			{
				int result = genRnd ();
				
				metMoveX = 0;
				metMove = -(result * heightOffset) * Screen.height;
			}
			else if(metNum == 8)
			{
				int result = genRnd ();
				
				metMoveX = -(result * widthOffset) * Screen.width;
				metMove = -(result * heightOffset) * Screen.height;
			}
			
			
			lastMeteor = metNum;
		}
		else
		{
			
			//turn off meteors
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
			
			meteor6.renderer.enabled = false;
			meteor6.particleSystem.enableEmission = false;
			
			meteor7.renderer.enabled = false;
			meteor7.particleSystem.enableEmission = false;
			
			meteor8.renderer.enabled = false;
			meteor8.particleSystem.enableEmission = false;
		}
	

	}
}
