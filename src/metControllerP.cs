/*
 * Runs a touch-driven meteor level in which meteors fall down a centred 9:16 column in three sets:
 * five small, then three big, then four icicle. Shots, double taps, swipes and landings all change
 * one shared count, and thresholds on that count move play from one set to the next. Start sizes
 * the column, lanes and start heights from the screen. Update waits for the start animation, then
 * moves missiles and the active set and sends the touch to that phase's handler. OnTriggerEnter2D
 * scores landings, removes sheep, recycles the landed meteor to the top and sets phase-end flags.
 * endGame stops scoring, then saves progress after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class metControllerP : MonoBehaviour
{
	/// <summary>
	/// Vertical gap between neighbouring meteors of a set, as a fraction of Screen.height. At a
	/// height of 800 this is 160 pixels for small meteors and 240 for big and icicle ones.
	/// </summary>
	private const float		heightOffset		= 0.2f;
	private const float		bigHeightOffset		= 0.3f;
	private const float		icicleHeightOffset	= 0.3f;
	public GameObject 		meteor1;
	public GameObject 		meteor2;
	public GameObject 		meteor3;
	public GameObject 		meteor4;
	public GameObject 		meteor5;
	public GameObject		bigMeteor1;
	public GameObject 		bigMeteor2;
	public GameObject 		bigMeteor3;
	public GameObject 		meteorIcicle1;
	public GameObject 		meteorIcicle2;
	public GameObject 		meteorIcicle3;
	public GameObject 		meteorIcicle4;
	public UILabel 			score;
	public UILabel 			sheepScore;
	public GameObject		scoreLbl;
	public GameObject 		sheepLbl;
	public GameObject		scoreChLbl;
	public GameObject		sheepObject;
	public float 			speed			= 520.0f;
	public float			speedX			= 300.0f;
	public int 				scoreNum		= 100;
	public int 				sheepNum		= 6;
	public int 				sheepWarning 	= 2;
	public int 				meteorWarning 	= 10;
	public float			hotMin			= 10.0f;
	public float			hotMax			= 20.0f;
	public float			tapTime			= 1.0f;
	private int				maxScoreNum;
	private float			speedRatio		= 1.0f;
	private bool			hotLevel		= false;
	/// <summary>
	/// Screen-space pixel positions of each meteor. They are converted to world space every frame
	/// in Update.
	/// </summary>
	private Vector3 		screenPos1;
	private Vector3 		screenPos2;
	private Vector3 		screenPos3;
	private Vector3 		screenPos4;
	private Vector3 		screenPos5;
	private Vector3 		screenPosBig1;
	private Vector3 		screenPosBig2;
	private Vector3 		screenPosBig3;
	private Vector3 		screenPosIcicle1;
	private Vector3 		screenPosIcicle2;
	private Vector3 		screenPosIcicle3;
	private Vector3 		screenPosIcicle4;
	private Vector3 		screenPosMissile;
	private float			screenLeft;
	private float			screenRight;
	private float			screenWidth;
	/// <summary>
	/// Negative start distances, one gap per slot. Slot 1 of a height-800 screen starts at -160 and
	/// slot 5 at -800, so each meteor begins above the top edge, stacked one gap apart.
	/// </summary>
	private float 			meteorOffset1;
	private float 			meteorOffset2;
	private float 			meteorOffset3;
	private float 			meteorOffset4;
	private float 			meteorOffset5;
	private float 			meteorOffsetBig1;
	private float 			meteorOffsetBig2;
	private float 			meteorOffsetBig3;
	private float 			meteorOffsetIcicle1;
	private float 			meteorOffsetIcicle2;
	private float 			meteorOffsetIcicle3;
	private float 			meteorOffsetIcicle4;
	/// <summary>
	/// Distance each meteor has travelled down from the top edge. Its screen y is Screen.height
	/// minus this value, so the value grows by the frame's move.
	/// </summary>
	private float 			meteorMove1;
	private float 			meteorMove2;
	private float 			meteorMove3;
	private float 			meteorMove4;
	private float 			meteorMove5;
	private float 			meteorMoveBig1;
	private float 			meteorMoveBig2;
	private float 			meteorMoveBig3;
	private float 			meteorMoveIcicle1;
	private float 			meteorMoveIcicle2;
	private float 			meteorMoveIcicle3;
	private float 			meteorMoveIcicle4;
	/// <summary>
	/// Horizontal accumulators, used only when sideMove is on. The screen x is Screen.width minus
	/// this value, so the meteor drifts left as the value grows.
	/// </summary>
	private float 			meteorMove1x;
	private float 			meteorMove2x;
	private float 			meteorMove3x;
	private float 			meteorMove4x;
	private float 			meteorMove5x;
	private float 			meteorMoveBig1x;
	private float 			meteorMoveBig2x;
	private float 			meteorMoveBig3x;
	private float 			meteorMoveIcicle1x;
	private float 			meteorMoveIcicle2x;
	private float 			meteorMoveIcicle3x;
	private float 			meteorMoveIcicle4x;
	private float			xOffset1;
	private float			xOffset2;
	private float			xOffset3;
	private float			xOffset4;
	private float			xOffset5;
	private float			xOffsetBig1;
	private float			xOffsetBig2;
	private float			xOffsetBig3;
	private float			xOffsetIcicle1;
	private float			xOffsetIcicle2;
	private float			xOffsetIcicle3;
	private float			xOffsetIcicle4;
	private float			missileMove;
	/// <summary>
	/// Slot recycled most recently in each set. It starts at the last slot, so the first meteor to
	/// land (slot 1) is respawned one gap above the highest meteor.
	/// </summary>
	private int 			lastMeteor 		= 5;
	private int 			lastMeteorBig 	= 3;
	private int 			lastMeteorIcicle = 4;
	/// <summary>
	/// Phase 1 runs small meteors, 2 big ones and 3 icicles. phaseCount counts full loops back to
	/// phase 1, which only happen in challenge mode.
	/// </summary>
	private int 			phase 			= 1;
	private int 			phaseCount		= 0;
	public float 			missileSpeed 	= 400.0f;
	private float 			hotTime;
	private float			globalXOffset	= 0.0f;
	private float			lastTap			= 0.0f;
	public 	GameObject 		startObj;
	private Animator 		startAnim;
	private Animator 		metAnim;
	private Animator		sheepAnim;
	private bool 			gameEnded 		= false;
	/// <summary>
	/// True while no single touch is held. Tap handlers act only on the first frame of a press and
	/// then clear it, so a held finger fires once.
	/// </summary>
	private bool 			touchRelease 	= true;
	private bool 			tapping			= false;
	private bool			swipeHit		= false;
	/// <summary>
	/// Per-slot flags shared by all three phases. A set flag stops that slot moving and lets Update
	/// deactivate it; the flags are cleared whenever the phase changes.
	/// </summary>
	private bool 			phaseEnded1 	= false;
	private bool			phaseEnded2		= false;
	private bool			phaseEnded3		= false;
	private bool			phaseEnded4		= false;
	private bool			phaseEnded5		= false;
	/// <summary>
	/// Raised in OnTriggerEnter2D when the count crosses a phase threshold. The slots then finish
	/// one by one as they land.
	/// </summary>
	private bool			normalPhaseEnded = false;
    private bool            bigPhaseEnded   = false;
	private bool			iciclePhaseEnded = false;
	/// <summary>
	/// Normal-mode thresholds on the remaining count. Phase 1 ends at 120 or below, and phase 2 at
	/// 80 or below.
	/// </summary>
	private int 			phase2Num 		= 120;
	private int 			phase3Num 		= 80;
	private List<GameObject> sheep = new List<GameObject>();
	private Collider2D		swipeCollider;
	/// <summary>
	/// False once the hotDelay timer has fired. While false, the next meteor landing on a hot level
	/// tries to turn meteor1 red.
	/// </summary>
	private bool			colorDone		= true;
	/// <summary>
	/// Name of the object under the previous press in phase 2. doDoubleClick compares against it so
	/// both taps must hit the same object.
	/// </summary>
	private string 			lastName		= string.Empty;
	/// <summary>
	/// Swipe start and latest touch positions in screen pixels. Their x difference decides whether
	/// a phase 3 swipe counts.
	/// </summary>
	private Vector3			fp 				= new Vector3(0.0f,0.0f,0.0f);
	private Vector3 		lp 				= new Vector3(0.0f,0.0f,0.0f);
	private Vector3 		swipeStartPos 	= new Vector3(0.0f,0.0f,0.0f);
	private Vector3 		swipeUpdatePos 	= new Vector3(0.0f,0.0f,0.0f);
	private int				soundID;
	private int				soundID1;
	private int				soundID2;
	private AudioSource		bombSource;

	void Start()
	{
		// Loads three native sounds into a one-stream pool; the returned IDs are passed to
		// AndroidNativeAudio.play. Ground impacts use this object's AudioSource instead.
		AndroidNativeAudio.makePool(1);
		bombSource = gameObject.GetComponent<AudioSource>();
		soundID = AndroidNativeAudio.load("GunFire.wav");	
		soundID1 = AndroidNativeAudio.load("comedy_spring.wav");		
		soundID2 = AndroidNativeAudio.load("laser_gun.wav");

		startAnim = startObj.GetComponent<Animator>();
		metAnim = scoreLbl.GetComponent<Animator>();
		sheepAnim = sheepLbl.GetComponent<Animator>();

		
		// Challenge mode hides the normal score sprite and shows the challenge one.
		if(gameSettings.challengeLevel)
		{
			UISprite mylabel = scoreLbl.GetComponent<UISprite>() as UISprite;
			mylabel.enabled = false;
			UISprite mylabel1 = scoreChLbl.GetComponent<UISprite>() as UISprite;
			mylabel1.enabled = true;
		}
		// Copies the start animation's flag so a level entered with the animation already started
		// begins at once.
		gameSettings.startLevel = startAnim.GetBool("started");

		// Challenge mode counts up from 0, with 100 used only as the reference in the speed
		// formula. Normal mode counts down from the inspector value, which is also the maximum.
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
		
		
		// Each slot's offset is a multiple of the gap, so the five meteors start evenly stacked
		// above the screen.
		meteorOffset1 	= (Screen.height*heightOffset)*-1.0f;
		meteorOffset2 	= (Screen.height*(heightOffset*2.0f))*-1.0f;
		meteorOffset3 	= (Screen.height*(heightOffset*3.0f))*-1.0f;
		meteorOffset4 	= (Screen.height*(heightOffset*4.0f))*-1.0f;
		meteorOffset5 	= (Screen.height*(heightOffset*5.0f))*-1.0f;
		
		meteorOffsetBig1 	= (Screen.height*bigHeightOffset)*-1.0f;
		meteorOffsetBig2 	= (Screen.height*(bigHeightOffset*2.0f))*-1.0f;
		meteorOffsetBig3 	= (Screen.height*(bigHeightOffset*3.0f))*-1.0f;
		
		meteorOffsetIcicle1 	= (Screen.height*icicleHeightOffset)*-1.0f;
		meteorOffsetIcicle2 	= (Screen.height*(icicleHeightOffset*2.0f))*-1.0f;
		meteorOffsetIcicle3 	= (Screen.height*(icicleHeightOffset*3.0f))*-1.0f;
		meteorOffsetIcicle4 	= (Screen.height*(icicleHeightOffset*4.0f))*-1.0f;
		
		meteorMove1 	= meteorOffset1;
		meteorMove2 	= meteorOffset2;
		meteorMove3 	= meteorOffset3;
		meteorMove4 	= meteorOffset4;
		meteorMove5 	= meteorOffset5;
		
		meteorMoveBig1 	= meteorOffsetBig1;
		meteorMoveBig2 	= meteorOffsetBig2;
		meteorMoveBig3 	= meteorOffsetBig3;
		
		meteorMoveIcicle1 	= meteorOffsetIcicle1;
		meteorMoveIcicle2 	= meteorOffsetIcicle2;
		meteorMoveIcicle3 	= meteorOffsetIcicle3;
		meteorMoveIcicle4 	= meteorOffsetIcicle4;
		
		// Play column is 9:16 of the screen height, centred horizontally. On a 1440x1920 screen it
		// is 1080 wide, with screenLeft at 180 and screenRight at 1260.
		screenWidth 	= (Screen.height*9.0f)/16.0f;
		screenLeft 		= (Screen.width - screenWidth)/2.0f;
		screenRight		= screenLeft+screenWidth;
		
		if(gameSettings.sideMove)
		{
			// With sideMove on, the small-meteor lanes are shifted by screenWidth/6.5 before the
			// leftward drift.
			globalXOffset		= screenWidth/6.5f;	
		}
		
		// Small meteors pick one of four lanes at 1/5 to 4/5 of the column width. With a width of
		// 1080 and a left edge of 180, lane 2 is 180 + 2*216 = 612.
		xOffset1		= (screenLeft + (genRnd() * screenWidth/5.0f))-globalXOffset;
		xOffset2		= (screenLeft + (genRnd() * screenWidth/5.0f))-globalXOffset;
		xOffset3		= (screenLeft + (genRnd() * screenWidth/5.0f))-globalXOffset;
		xOffset4		= (screenLeft + (genRnd() * screenWidth/5.0f))-globalXOffset;
		xOffset5		= (screenLeft + (genRnd() * screenWidth/5.0f))-globalXOffset;
		
		// Big meteors use lanes at 1/3 and 2/3 of the column width.
		xOffsetBig1		= (screenLeft + (genRndBig() * screenWidth/3.0f));
		xOffsetBig2		= (screenLeft + (genRndBig() * screenWidth/3.0f));
		xOffsetBig3		= (screenLeft + (genRndBig() * screenWidth/3.0f));
		
		// Icicles use lanes at 1/4, 2/4 and 3/4 of the column width.
		xOffsetIcicle1		= (screenLeft + (genRndIce() * screenWidth/4.0f));
		xOffsetIcicle2		= (screenLeft + (genRndIce() * screenWidth/4.0f));
		xOffsetIcicle3		= (screenLeft + (genRndIce() * screenWidth/4.0f));
		xOffsetIcicle4		= (screenLeft + (genRndIce() * screenWidth/4.0f));
		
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
		
		// Seeds the sideways accumulators with the lane x. The first sideMove frame therefore
		// places the meteor at Screen.width minus (lane + moveX).
		meteorMove1x 	= screenPos1.x;
		meteorMove2x 	= screenPos2.x;
		meteorMove3x 	= screenPos3.x;
		meteorMove4x 	= screenPos4.x;
		meteorMove5x 	= screenPos5.x;
		
		meteorMoveBig1x 	= screenPosBig1.x;
		meteorMoveBig2x 	= screenPosBig2.x;
		meteorMoveBig3x 	= screenPosBig3.x;
		
		meteorMoveIcicle1x 	= screenPosIcicle1.x;
		meteorMoveIcicle2x 	= screenPosIcicle2.x;
		meteorMoveIcicle3x 	= screenPosIcicle3.x;
		meteorMoveIcicle4x 	= screenPosIcicle4.x;

		// Only level1 and level6 have visible sheep. GetComponentsInChildren also returns
		// sheepObject itself, so its own name is tested as well.
		if(Application.loadedLevelName == "level1" || Application.loadedLevelName == "level6")
		{
			Transform[] objs = sheepObject.transform.GetComponentsInChildren<Transform>();
            foreach(Transform obj in objs)
			{
				if(obj.gameObject.name.Contains("sheep"))
				{
					sheep.Add(obj.gameObject);
				}
			}
		}

		// Difficulty picks the base fall speed and how much the speed scale can add. Easy also
		// moves the small meteors' box collider centre to local y 0.6.
		if(gameSettings.difficultyLevel == "easy")
		{
			speed = 380.0f;
			speedRatio = 0.1f;
			BoxCollider2D mc1 = meteor1.GetComponent<BoxCollider2D>();
			mc1.center = new Vector3(mc1.center.x,0.6f,0.0f);
			BoxCollider2D mc2 = meteor2.GetComponent<BoxCollider2D>();
			mc2.center = new Vector3(mc2.center.x,0.6f,0.0f);
			BoxCollider2D mc3 = meteor3.GetComponent<BoxCollider2D>();
			mc3.center = new Vector3(mc3.center.x,0.6f,0.0f);
			BoxCollider2D mc4 = meteor4.GetComponent<BoxCollider2D>();
			mc4.center = new Vector3(mc4.center.x,0.6f,0.0f);
			BoxCollider2D mc5 = meteor5.GetComponent<BoxCollider2D>();
			mc5.center = new Vector3(mc5.center.x,0.6f,0.0f);
		}
		else if(gameSettings.difficultyLevel == "normal")
		{
			speed = 520.0f;
			speedRatio = 0.2f;
		}
		else if(gameSettings.difficultyLevel == "insane")
		{
			speed = 580.0f;
			speedRatio = 0.4f;
		}

		if(Application.loadedLevelName == "level2")
		{
			hotLevel = true;
		}

		// Hot levels schedule the first red-meteor timer.
		if(hotLevel)
		{
			checkHot();
		}
	}


	void Update()
	{
		if(checkStart())
		{
			// Publishes the count every frame for other scripts. Missiles keep moving in all
			// phases.
			gameSettings.scoreNum = scoreNum;
			checkMissiles();

			if(phase == 1)
			{
				// meteor1 inactive before the phase ends is taken as the whole set being inactive,
				// so all five are switched on together. touchRelease is reset so a touch held from the previous
				// phase counts as new.
				if(!meteor1.activeSelf && !normalPhaseEnded)
				{
					meteor1.SetActive(true);
					meteor2.SetActive(true);
					meteor3.SetActive(true);
					meteor4.SetActive(true);
					meteor5.SetActive(true);
					touchRelease = true;
				}

				if(normalPhaseEnded)
				{
					// A slot is switched off only after it has landed with the phase end raised,
					// so meteors still in flight are not cut off.
					if(phaseEnded1 && meteor1.activeSelf)
					{
						meteor1.SetActive(false);
					}
					if(phaseEnded2 && meteor2.activeSelf)
					{
						meteor2.SetActive(false);
					}
					if(phaseEnded3 && meteor3.activeSelf)
					{
						meteor3.SetActive(false);
					}
					if(phaseEnded4 && meteor4.activeSelf)
					{
						meteor4.SetActive(false);
					}
					if(phaseEnded5 && meteor5.activeSelf)
					{
						meteor5.SetActive(false);
					}
					// Phase 2 starts only when all five small slots have landed, which leaves the
					// screen empty between sets.
					if(phaseEnded1 && phaseEnded2 && phaseEnded3 && phaseEnded4 && phaseEnded5)
					{
						//start phase 2
						phase++;
						phaseEnded1 = false;
						phaseEnded2 = false;
						phaseEnded3 = false;
						phaseEnded4 = false;
						phaseEnded5 = false;
						normalPhaseEnded = false;
					}
				}
				checkHits();

				if(hotLevel)
				{
					// Whether the red meteor is live is read from meteor1's sprite colour each
					// frame. checkHits uses it to end the game on a tap.
					if(checkMeteorColor() == Color.red)
					{
						gameSettings.hotMeteor = true;
					}
					else
					{
						gameSettings.hotMeteor = false;
					}
				}
				float speedScale = 1.0f;

				// Clamps the count before it is used in the speed formula.
				if(scoreNum < 0)
				{
					scoreNum = 0;
				}

				// Normal mode speeds up as the count falls: max 100, count 40 and ratio 0.2 give 1
				// + 0.6*0.2 = 1.12. Challenge mode speeds up as the count rises: 150 with ratio
				// 0.4 gives 1.6.
				if(!gameSettings.challengeLevel)
				{
					if(scoreNum < maxScoreNum)
					{
						speedScale = 1.0f+(((float)maxScoreNum - scoreNum)/maxScoreNum)*speedRatio;
					}
				}
				else
				{
					speedScale = 1.0f+(((float)scoreNum)/maxScoreNum)*speedRatio;
				}

				// Pixels to move this frame, normalised to an 800-pixel-high screen. Speed 520,
				// scale 1.12, 0.016 s and height 1600 give about 18.6 pixels.
				float move 			= speed * speedScale * Time.deltaTime * (Screen.height/800.0f);
				// Landed slots stop accumulating, so they stay put once the phase has ended.
				if(!phaseEnded1)
					meteorMove1 += move;
				if(!phaseEnded2)
				meteorMove2 += move;
				if(!phaseEnded3)
					meteorMove3 += move;
				if(!phaseEnded4)
					meteorMove4 += move;
				if(!phaseEnded5)
					meteorMove5 += move;

				screenPos1.y = Screen.height - meteorMove1;
				screenPos2.y = Screen.height - meteorMove2;
				screenPos3.y = Screen.height - meteorMove3;
				screenPos4.y = Screen.height - meteorMove4;
				screenPos5.y = Screen.height - meteorMove5;

				// Horizontal speed is normalised to a 480-pixel-wide screen and uses the same
				// speed scale.
				if(gameSettings.sideMove)
				{
					float moveX			= speedX * speedScale * Time.deltaTime * (Screen.width/480.0f);
					meteorMove1x += moveX;
					meteorMove2x += moveX;
					meteorMove3x += moveX;
					meteorMove4x += moveX;
					meteorMove5x += moveX;
					
					screenPos1.x = Screen.width - meteorMove1x;
					screenPos2.x = Screen.width - meteorMove2x;
					screenPos3.x = Screen.width - meteorMove3x;
					screenPos4.x = Screen.width - meteorMove4x;
					screenPos5.x = Screen.width - meteorMove5x;
				}

				// The z from the conversion is discarded, so every meteor stays on the z = 0
				// plane.
				meteor1.transform.position = Camera.main.ScreenToWorldPoint(screenPos1);
				meteor1.transform.position = new Vector3(meteor1.transform.position.x,meteor1.transform.position.y,0.0f);
				
				meteor2.transform.position = Camera.main.ScreenToWorldPoint(screenPos2);
				meteor2.transform.position = new Vector3(meteor2.transform.position.x,meteor2.transform.position.y,0.0f);
				
				meteor3.transform.position = Camera.main.ScreenToWorldPoint(screenPos3);
				meteor3.transform.position = new Vector3(meteor3.transform.position.x,meteor3.transform.position.y,0.0f);
				
				meteor4.transform.position = Camera.main.ScreenToWorldPoint(screenPos4);
				meteor4.transform.position = new Vector3(meteor4.transform.position.x,meteor4.transform.position.y,0.0f);
				
				meteor5.transform.position = Camera.main.ScreenToWorldPoint(screenPos5);
				meteor5.transform.position = new Vector3(meteor5.transform.position.x,meteor5.transform.position.y,0.0f);
			}
			else if (phase == 2)
			{
				// Same activation rule as phase 1, keyed on bigMeteor1.
				if(!bigMeteor1.activeSelf && !bigPhaseEnded)
				{
					bigMeteor1.SetActive(true);
					bigMeteor2.SetActive(true);
					bigMeteor3.SetActive(true);
					touchRelease = true;
				}
				if(bigPhaseEnded)
				{
					if(phaseEnded1 && bigMeteor1.activeSelf)
					{
						bigMeteor1.SetActive(false);
					}
					if(phaseEnded2 && bigMeteor2.activeSelf)
					{
						bigMeteor2.SetActive(false);
					}
					if(phaseEnded3 && bigMeteor3.activeSelf)
					{
						bigMeteor3.SetActive(false);
					}
					// All three big slots are also switched off explicitly when the set ends,
					// including any that were still active.
					if(phaseEnded1 && phaseEnded2 && phaseEnded3)
					{
						//start phase 3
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
				checkBigHits();

				float speedScale = 1.0f;
				
				if(scoreNum < 0)
				{
					scoreNum = 0;
				}
				
				if(!gameSettings.challengeLevel)
				{
					if(scoreNum < maxScoreNum)
					{
						speedScale = 1.0f+(((float)maxScoreNum - scoreNum)/maxScoreNum)*speedRatio;
					}
				}
				else
				{
					speedScale = 1.0f+(((float)scoreNum)/maxScoreNum)*speedRatio;
				}
				float move 			= speed * speedScale * Time.deltaTime * (Screen.height/800.0f);
				if(!phaseEnded1)
					meteorMoveBig1 += move;
				if(!phaseEnded2)
					meteorMoveBig2 += move;
				if(!phaseEnded3)
					meteorMoveBig3 += move;
				screenPosBig1.y = Screen.height - meteorMoveBig1;
				screenPosBig2.y = Screen.height - meteorMoveBig2;
				screenPosBig3.y = Screen.height - meteorMoveBig3;
				
				bigMeteor1.transform.position = Camera.main.ScreenToWorldPoint(screenPosBig1);
				bigMeteor1.transform.position = new Vector3(bigMeteor1.transform.position.x,bigMeteor1.transform.position.y,0.0f);
				
				bigMeteor2.transform.position = Camera.main.ScreenToWorldPoint(screenPosBig2);
				bigMeteor2.transform.position = new Vector3(bigMeteor2.transform.position.x,bigMeteor2.transform.position.y,0.0f);
				
				bigMeteor3.transform.position = Camera.main.ScreenToWorldPoint(screenPosBig3);
				bigMeteor3.transform.position = new Vector3(bigMeteor3.transform.position.x,bigMeteor3.transform.position.y,0.0f);
			}
			else if (phase == 3)
			{
				if(!meteorIcicle1.activeSelf && !iciclePhaseEnded)
				{
					meteorIcicle1.SetActive(true);
					meteorIcicle2.SetActive(true);
					meteorIcicle3.SetActive(true);
					meteorIcicle4.SetActive(true);
					touchRelease = true;
				}

				// Only challenge mode ends the icicle set, so in normal mode phase 3 continues
				// until the game ends.
				if(iciclePhaseEnded && gameSettings.challengeLevel)
				{
					if(phaseEnded1 && meteorIcicle1.activeSelf)
					{
						meteorIcicle1.SetActive(false);
					}
					if(phaseEnded2 && meteorIcicle2.activeSelf)
					{
						meteorIcicle2.SetActive(false);
					}
					if(phaseEnded3 && meteorIcicle3.activeSelf)
					{
						meteorIcicle3.SetActive(false);
					}
					if(phaseEnded4 && meteorIcicle4.activeSelf)
					{
						meteorIcicle4.SetActive(false);
					}
					// resetPhase clears all three set-end flags and returns to phase 1 with a
					// higher phaseCount, which raises the challenge thresholds by 200.
					if(phaseEnded1 && phaseEnded2 && phaseEnded3 && phaseEnded4)
					{
						//start phase 1
						resetPhase();
						phaseEnded1 = false;
						phaseEnded2 = false;
						phaseEnded3 = false;
						phaseEnded4 = false;
					}
				}

				checkIcicleHits();

				float speedScale = 1.0f;
				
				if(scoreNum < 0)
				{
					scoreNum = 0;
				}
				
				if(!gameSettings.challengeLevel)
				{
					if(scoreNum < maxScoreNum)
					{
						speedScale = 1.0f+(((float)maxScoreNum - scoreNum)/maxScoreNum)*speedRatio;
					}
				}
				else
				{
					speedScale = 1.0f+(((float)scoreNum)/maxScoreNum)*speedRatio;
				}
				float move 			= speed * speedScale * Time.deltaTime * (Screen.height/800.0f);
				if(!phaseEnded1)
					meteorMoveIcicle1 += move;
				if(!phaseEnded2)
					meteorMoveIcicle2 += move;
				if(!phaseEnded3)
					meteorMoveIcicle3 += move;
				if(!phaseEnded4)
					meteorMoveIcicle4 += move;
				screenPosIcicle1.y = Screen.height - meteorMoveIcicle1;
				screenPosIcicle2.y = Screen.height - meteorMoveIcicle2;
				screenPosIcicle3.y = Screen.height - meteorMoveIcicle3;
				screenPosIcicle4.y = Screen.height - meteorMoveIcicle4;
				
				meteorIcicle1.transform.position = Camera.main.ScreenToWorldPoint(screenPosIcicle1);
				meteorIcicle1.transform.position = new Vector3(meteorIcicle1.transform.position.x,meteorIcicle1.transform.position.y,0.0f);
				
				meteorIcicle2.transform.position = Camera.main.ScreenToWorldPoint(screenPosIcicle2);
				meteorIcicle2.transform.position = new Vector3(meteorIcicle2.transform.position.x,meteorIcicle2.transform.position.y,0.0f);
				
				meteorIcicle3.transform.position = Camera.main.ScreenToWorldPoint(screenPosIcicle3);
				meteorIcicle3.transform.position = new Vector3(meteorIcicle3.transform.position.x,meteorIcicle3.transform.position.y,0.0f);
				
				meteorIcicle4.transform.position = Camera.main.ScreenToWorldPoint(screenPosIcicle4);
				meteorIcicle4.transform.position = new Vector3(meteorIcicle4.transform.position.x,meteorIcicle4.transform.position.y,0.0f);
			}
		}
	}

	/// <summary>
	/// Phase 3 input works by swipe. Began starts a trail, each Moved frame runs checkSwipe to
	/// latch a visible meteor under the finger, and Ended destroys the latched meteor only if the
	/// horizontal travel exceeded 60 pixels. A start at x 400 ending at x 320 gives 80, which
	/// counts.
	/// </summary>
	void checkIcicleHits()
	{
		if(!gameEnded)
		{
			
			if(Input.touchCount == 1)
			{
				Touch myTouch = Input.touches[0];
				
				if (myTouch.phase == TouchPhase.Began)
				{
					fp = myTouch.position;
					lp = myTouch.position;
					swipeStartPos = fp;
					fxHelper.Instance.doTrail(swipeStartPos);
				}
				if ( myTouch.phase == TouchPhase.Moved )
				{
					lp = myTouch.position;
					checkSwipe();
					swipeUpdatePos = lp;
					fxHelper.Instance.updateTrail(swipeUpdatePos);
				}
				if ( myTouch.phase == TouchPhase.Ended )
				{
					if(fp.x - lp.x > 60)
					{
						if(swipeHit)
						{
							doSwipeClick();
						}
					}
					else if (fp.x - lp.x < -60)
					{
						if(swipeHit)
						{
							doSwipeClick();
						}
					}
					swipeHit = false;
					fxHelper.Instance.destroyTrail();
				}
			}
		}
	}
	/// <summary>
	/// Clears tapping after tapTime seconds. While tapping is set, checkBigHits does not start
	/// another timer.
	/// </summary>
	IEnumerator SingleTap()
	{
		yield return new WaitForSeconds(tapTime);
		if(tapping)
		{
			tapping = false;
		}
	}
	void initBig(int num)
	{
		if(num == 1)
		{
		}
		else if (num == 2)
		{
		}
	}
	/// <summary>
	/// Picks a random wait between hotMin and hotMax seconds and starts it. When it expires, the
	/// next landing may turn meteor1 red.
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
	Color checkMeteorColor()
	{
		SpriteRenderer meteor = meteor1.GetComponent<SpriteRenderer>();
		return meteor.color;
	}
	/// <summary>
	/// Colours meteor1 red only while it is outside world y -7 to 8. If it is inside that range,
	/// nothing changes, yet the caller still resets the timer.
	/// </summary>
	void redMeteor()
	{
		if(meteor1.transform.position.y > 8.0f || meteor1.transform.position.y < -7.0f)
		{
			SpriteRenderer meteor = meteor1.GetComponent<SpriteRenderer>();
			meteor.color = Color.red;
		}
	}
	void whiteMeteor()
	{
		SpriteRenderer meteor = meteor1.GetComponent<SpriteRenderer>();
		meteor.color = Color.white;
	}
	/// <summary>
	/// Runs when an object enters this object's trigger. A visible non-missile arriving counts as a
	/// landing: it changes the count, plays the impact, and in normal mode either ends the level at
	/// zero or shows an explosion at world y -6 and removes a sheep. The object's name suffix then
	/// picks which slot of the current phase to recycle.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col) 
	{
		if (col.gameObject.renderer.enabled && !col.name.Contains("missile")) 
		{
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
			}

			if(gameSettings.sound == 1)
			{
				bombSource.Play();
			}

			if(scoreNum <= meteorWarning && !gameSettings.challengeLevel)
			{
				metAnim.SetBool("metWarning",true);
			}
			if(scoreNum <= 0 && !gameSettings.challengeLevel)
			{
				scoreNum = 0;
				score.text = scoreNum.ToString();
				gameSettings.levelSuccess = true;
				StartCoroutine(endGame());
			}
			else
			{
				score.text = scoreNum.ToString();
				fxHelper.Instance.gExplosion(new Vector3(col.gameObject.transform.position.x,-6.0f,0.0f));
				if(Application.loadedLevelName == "level1")
				{
					destroySheep();
				}
				else if (Application.loadedLevelName == "level6")
				{
					destroySheep();
				}
			}
		}
		
		if(phase == 1)
		{
			// The "_n" suffix of the collider name maps to slot n+1 of the current set. The first
			// matching suffix in the order listed wins.
			if (col.name.Contains("_0"))
			{
				meteorDestroy(ref screenPos1,ref meteorMove1,1,ref meteorMove1x);
			}
			else if (col.name.Contains("_1"))
			{
				meteorDestroy(ref screenPos2,ref meteorMove2,2,ref meteorMove2x);
			}
			else if (col.name.Contains("_2"))
			{
				meteorDestroy(ref screenPos3,ref meteorMove3,3,ref meteorMove3x);
			}
			else if (col.name.Contains("_3"))
			{
				meteorDestroy(ref screenPos4,ref meteorMove4,4,ref meteorMove4x);
			}
			else if (col.name.Contains("_4"))
			{
				meteorDestroy(ref screenPos5,ref meteorMove5,5,ref meteorMove5x);
			}
		}
		else if (phase == 2)
		{
			if (col.name.Contains("_0"))
			{
				meteorBigDestroy(ref screenPosBig1,ref meteorMoveBig1,1,ref meteorMoveBig1x);
			}
			else if (col.name.Contains("_1"))
			{
				meteorBigDestroy(ref screenPosBig2,ref meteorMoveBig2,2,ref meteorMoveBig2x);
			}
			else if (col.name.Contains("_2"))
			{
				meteorBigDestroy(ref screenPosBig3,ref meteorMoveBig3,3,ref meteorMoveBig3x);
			}
		}
		else if (phase == 3)
		{
			if (col.name.Contains("_0"))
			{
				meteorIcicleDestroy(ref screenPosIcicle1,ref meteorMoveIcicle1,1,ref meteorMoveIcicle1x);
			}
			else if (col.name.Contains("_1"))
			{
				meteorIcicleDestroy(ref screenPosIcicle2,ref meteorMoveIcicle2,2,ref meteorMoveIcicle2x);
			}
			else if (col.name.Contains("_2"))
			{
				meteorIcicleDestroy(ref screenPosIcicle3,ref meteorMoveIcicle3,3,ref meteorMoveIcicle3x);
			}
			else if (col.name.Contains("_3"))
			{
				meteorIcicleDestroy(ref screenPosIcicle4,ref meteorMoveIcicle4,4,ref meteorMoveIcicle4x);
			}
		}

		// Recycled meteors are shown again and emit particles, so one hidden by a shot reappears
		// at the top.
		if(col.gameObject.name.Contains("meteor") && !gameEnded)
		{
			col.gameObject.renderer.enabled = true;
			col.gameObject.particleSystem.enableEmission = true;
			// A pending hot colour is applied, and the next timer is started, in the same landing.
			// Otherwise a landing meteor1 is reset to white.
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
		}
		else if(col.gameObject.name.Contains("missile"))
		{
			// A missile reaching the ground is hidden and taken off the list.
			col.gameObject.renderer.enabled = false;
			if(fxHelper.Instance.missileList.Count > 0)
			{
				fxHelper.Instance.missileList.Remove(col.gameObject);
			}
		}

		// Normal mode ends small meteors at 120 left and big meteors at 80 left. Challenge mode
		// ends them once the count reaches 80, 120 and 200 plus 200 times phaseCount.
		if(!gameSettings.challengeLevel)
		{
			if(scoreNum <= phase3Num && phase == 2)
			{
				bigPhaseEnded = true;
			}
			else if(scoreNum <= phase2Num && phase == 1)
			{
				normalPhaseEnded = true;
			}
		}
		else
		{
			// Challenge checks go from the highest threshold down. With phaseCount 1, the
			// thresholds are 280 for small, 320 for big and 400 for icicles.
			if(scoreNum >= phaseCount*200+200 && phase == 3)
			{
				iciclePhaseEnded = true;
			}
			else if(scoreNum >= phaseCount*200+120 && phase == 2)
			{
				bigPhaseEnded = true;
			}
			else if(scoreNum >= phaseCount*200+80 && phase == 1)
			{
				normalPhaseEnded = true;
			}


		}
	}
	/// <summary>
	/// Clears every set-end flag before returning to phase 1, so the new loop starts with all three
	/// sets available.
	/// </summary>
	void resetPhase()
	{
		normalPhaseEnded = false;
		bigPhaseEnded = false;
		iciclePhaseEnded = false;
		phaseCount++;
		phase = 1;
	}
	/// <summary>
	/// gameEnded is set at once, which blocks further count changes and makes the destroy methods
	/// hide meteors instead of recycling them. After one second, a successful normal run saves the
	/// next level for the current difficulty. The !endLevel test stops a second queued endGame from
	/// saving again.
	/// </summary>
	IEnumerator endGame()
	{
        AndroidNativeAudio.releasePool();
		gameEnded = true;
		yield return new WaitForSeconds(1.0f);
		if(gameSettings.levelSuccess && !gameSettings.endLevel && !gameSettings.challengeLevel)
		{
			if(!gameSettings.quickLevel)
			{
				if(gameSettings.difficultyLevel == "normal")
				{
					// Unlocks only forward: with loaded level 4 and stored level 3 the stored
					// value becomes 5, while replaying level 2 keeps 5 and saves it unchanged.
					if(Application.loadedLevel >= gameSettings.currentLevel)
					{
						gameSettings.currentLevel = Application.loadedLevel+1;		
					}
					PlayerPrefs.SetInt("currentLevel",gameSettings.currentLevel);
				}
				else if(gameSettings.difficultyLevel == "easy")
				{
					if(Application.loadedLevel >= gameSettings.currentLevelEasy)
					{
						gameSettings.currentLevelEasy = Application.loadedLevel+1;		
					}
					PlayerPrefs.SetInt("currentLevelEasy",gameSettings.currentLevelEasy);
				}
				else if(gameSettings.difficultyLevel == "insane")
				{
					if(Application.loadedLevel >= gameSettings.currentLevelInsane)
					{
						gameSettings.currentLevelInsane = Application.loadedLevel+1;		
					}
					PlayerPrefs.SetInt("currentLevelInsane",gameSettings.currentLevelInsane);
				}
			}	
		}
		if(gameSettings.challengeLevel)
		{
			gameSettings.levelScore = scoreNum;
		}
		gameSettings.endLevel = true;
	}
	
	/// <summary>
	/// Removes the most recently listed sheep object and lowers the count. Reaching 0 ends the
	/// level without success. A call at 0 starts endGame again.
	/// </summary>
	public void destroySheep()
	{
		if(sheepNum >= 1)
		{
			if(Application.loadedLevelName == "level1" || Application.loadedLevelName == "level6")
			{
				if(sheep.Count >= 1)
				{
					Destroy(sheep[sheep.Count-1]);
					sheep.RemoveAt(sheep.Count-1);
				}
			}


			sheepNum--;
			sheepScore.text = sheepNum.ToString();
			if(sheepNum <= sheepWarning)
			{
				sheepAnim.SetBool("sheepWarning",true);
			}
			if(sheepNum == 0)
			{
				StartCoroutine(endGame());
			}
		}
		else
		{
			StartCoroutine(endGame());
		}
	}
	
	/// <summary>
	/// Moves each missile down by missileSpeed*deltaTime pixels in screen space. Missiles leave the
	/// list in OnTriggerEnter2D, not during this loop.
	/// </summary>
	void checkMissiles()
	{
		if(fxHelper.Instance.missileList.Count > 0)
		{
			foreach(GameObject missile in fxHelper.Instance.missileList)
			{
				if(missile != null)
				{
					missileMove 		= missileSpeed*Time.deltaTime; 
					Vector3 screenPos 	= Camera.main.WorldToScreenPoint(missile.transform.position);
					screenPosMissile = screenPos;
					screenPosMissile.y 	= screenPos.y-missileMove;
					missile.transform.position = Camera.main.ScreenToWorldPoint(screenPosMissile);
				}
			}
		}
	}
	/// <summary>
	/// Every frame that the start animation's flag is on queues another one-second delay. The first
	/// to finish sets startLevel, and the method returns that flag rather than the animation's.
	/// </summary>
	bool checkStart()
	{
		if(startAnim.GetBool("started"))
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
	/// <summary>
	/// Phase 2 uses double taps. Each new press is compared with the previous press time, so
	/// presses at 3.2 s and 3.9 s with tapTime 1.0 give 0.7 &lt; 1 and call doDoubleClick. The
	/// current press's name is recorded only after that call, so the comparison uses the previous
	/// press.
	/// </summary>
	void checkBigHits()
	{
		if(!gameEnded)
		{
			if(Input.touchCount == 1)
			{
				if(touchRelease)
				{
					if(!tapping)
					{
						tapping = true;
						StartCoroutine(SingleTap());
					}

					if(Time.time - lastTap < tapTime)
					{
						doDoubleClick();
						tapping = false;
					}
					lastTap = Time.time;
					getLastName();
				}
				touchRelease = false;
			}
			else
			{
				touchRelease = true;
			}
		}
	}
	void getLastName()
	{
		Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
		Vector2 touchPos2D = new Vector2(touchPos.x,touchPos.y);
		// Layer mask 1 limits the hit test to Unity's Default layer.
		Collider2D meteor = Physics2D.OverlapPoint(touchPos2D,1);
		if(meteor)
		{
			lastName = meteor.gameObject.name;
		}
	}
	/// <summary>
	/// Latches the first visible meteor the finger passes over. Later Moved frames keep that
	/// collider until the swipe ends.
	/// </summary>
	void checkSwipe()
	{
		if(!swipeHit)
		{
			Vector3 touchWorldPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			Vector2 checkTouchPos = new Vector2(touchWorldPos.x,touchWorldPos.y);
			swipeCollider = Physics2D.OverlapPoint(checkTouchPos,1);
			if(swipeCollider)
			{
				if(swipeCollider.gameObject.name.Contains("meteor"))
				{
					if(swipeCollider.gameObject.renderer.enabled)
					{
						swipeHit = true;
					}
				}
			}
		}
	}
	/// <summary>
	/// Hides the meteor latched during the swipe, not the one under the final touch, and scores it
	/// like a tap.
	/// </summary>
	void doSwipeClick()
	{
		swipeCollider.gameObject.renderer.enabled = false;
		swipeCollider.gameObject.particleSystem.enableEmission = false;
		
		fxHelper.Instance.explosion(swipeCollider.gameObject.transform.position);
		if(gameSettings.sound == 1)
		{
			AndroidNativeAudio.play(soundID2,1.0f,-1,1,0,1.0f);
		}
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
		}
		if(scoreNum <= meteorWarning && !gameSettings.challengeLevel)
		{
			metAnim.SetBool("metWarning",true);
		}
		if(scoreNum <= 0 && !gameSettings.challengeLevel)
		{
			scoreNum = 0;
			gameSettings.levelSuccess = true;
			StartCoroutine(endGame());
		}
		score.text = scoreNum.ToString();
	}
	void doDoubleClick()
	{
		Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
		Vector2 touchPos2D = new Vector2(touchPos.x,touchPos.y);
		Collider2D meteor = Physics2D.OverlapPoint(touchPos2D,1);

		if(meteor)
		{
			// The object under this press must be the one recorded at the previous press, so two
			// taps on different meteors do nothing.
			if(meteor.gameObject.name == lastName)
			{
				if(meteor.gameObject.name.Contains("meteor"))
				{
					if(meteor.gameObject.renderer.enabled)
					{
						meteor.gameObject.renderer.enabled = false;
						meteor.gameObject.particleSystem.enableEmission = false;
						
						fxHelper.Instance.explosion(touchPos);
						if(gameSettings.sound == 1)
						{
							AndroidNativeAudio.play(soundID,1.0f,-1,1,0,1.0f);
						}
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
						}
						if(scoreNum <= meteorWarning && !gameSettings.challengeLevel)
						{
							metAnim.SetBool("metWarning",true);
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
			}
		}
	}
	
	/// <summary>
	/// Phase 1 single taps. A visible meteor under the first frame of a press is hidden and scored.
	/// A press on empty space plays a sound and launches a missile from the touch point.
	/// </summary>
	void checkHits()
	{
		if(!gameEnded)
		{
			if(Input.touchCount == 1)
			{
				if(touchRelease)
				{
					Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					Vector2 touchPos2D = new Vector2(touchPos.x,touchPos.y);
					Collider2D meteor = Physics2D.OverlapPoint(touchPos2D,1);
					if(meteor)
					{
						if(meteor.gameObject.name.Contains("meteor"))
						{
							if(meteor.gameObject.renderer.enabled)
							{
								if(gameSettings.sound == 1)
								{
									AndroidNativeAudio.play(soundID,1.0f,-1,1,0,1.0f);
								}
								// Tapping this meteor while the hot flag is set ends the game
								// without setting levelSuccess. The meteor is still hidden and
								// scored below.
								if(meteor.gameObject.name == "meteor grey1r_0")
								{
									if(gameSettings.hotMeteor)
									{
										fxHelper.Instance.whiteFlash();
										StartCoroutine(endGame());
									}
								}
								meteor.gameObject.renderer.enabled = false;
								meteor.gameObject.particleSystem.enableEmission = false;
								
								fxHelper.Instance.explosion(touchPos);
	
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
								}
								if(scoreNum <= meteorWarning && !gameSettings.challengeLevel)
								{
									metAnim.SetBool("metWarning",true);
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
					}
					else
					{
						if(gameSettings.sound == 1)
						{
							AndroidNativeAudio.play(soundID1,1.0f,-1,1,0,1.0f);
						}
						fxHelper.Instance.missile(touchPos);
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
	/// Returns a lane number from 1 to 4, each with about a quarter chance.
	/// </summary>
	int genRnd()
	{
		float num = Random.value;
		int rtnInt = 0;
		
		if(num <= 0.25)
		{
			rtnInt = 1;
		}
		else if(num <= 0.5)
		{
			rtnInt = 2;
		}
		else if(num <= 0.75)
		{
			rtnInt = 3;
		}
		else
		{
			rtnInt = 4;
		}
		
		return rtnInt;
	}
	
	/// <summary>
	/// Returns 1 to 3. The cut points 0.33 and 0.66 give lane 3 a slightly larger share (0.34).
	/// </summary>
	int genRndIce()
	{
		float num = Random.value;
		int rtnInt = 0;
		
		if(num <= 0.33)
		{
			rtnInt = 1;
		}
		else if(num <= 0.66)
		{
			rtnInt = 2;
		}
		else
		{
			rtnInt = 3;
		}
		
		return rtnInt;
	}
	
	int genRndBig()
	{
		float num = Random.value;
		int rtnInt = 0;
		
		if(num <= 0.5)
		{
			rtnInt = 1;
		}
		else
		{
			rtnInt = 2;
		}
		
		return rtnInt;
	}

	/// <summary>
	/// Respawns a landed small meteor one gap above the meteor recycled just before it: metMove = H
	/// + offset - lastY, so its new y is lastY + 0.2*H. At H 800 with the last meteor at y 500,
	/// metMove is 140 and the new y is 660. When the phase has ended, it flags the slot after
	/// lastMeteor. That slot is the landing one when meteors land in cyclic order.
	/// </summary>
	void meteorDestroy(ref Vector3 screenPos,ref float metMove,int metNum,ref float metMoveX)
	{
		if(!gameEnded)
		{
			if(lastMeteor == 1)
			{
				metMove = Screen.height+meteorOffset1-screenPos1.y;
				if(normalPhaseEnded)
					phaseEnded2 = true;
			}
			else if (lastMeteor == 2)
			{
				metMove = Screen.height+meteorOffset1-screenPos2.y;
				if(normalPhaseEnded)
					phaseEnded3 = true;
			}
			else if(lastMeteor == 3)
			{
				metMove = Screen.height+meteorOffset1-screenPos3.y;
				if(normalPhaseEnded)
					phaseEnded4 = true;
			}
			else if (lastMeteor == 4)
			{
				metMove = Screen.height+meteorOffset1-screenPos4.y;
				if(normalPhaseEnded)
					phaseEnded5 = true;
			}
			else if (lastMeteor == 5)
			{
				metMove = Screen.height+meteorOffset1-screenPos5.y;
				if(normalPhaseEnded)
					phaseEnded1 = true;
				
			}
			
			screenPos.x 	= screenLeft + (genRnd() * screenWidth/5.0f) - globalXOffset;
			metMoveX = screenPos.x;
			lastMeteor	= metNum;
		}
		else
		{
			// After the game has ended, landings hide the whole small set instead of respawning.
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
	/// Same respawn rule for the three big slots, with a gap of 0.3*H and lanes at thirds of the
	/// column.
	/// </summary>
	void meteorBigDestroy(ref Vector3 screenPos,ref float metMove,int metNum,ref float metMoveX)
	{
		if(!gameEnded)
		{
			if(lastMeteorBig == 1)
			{
				metMove = Screen.height+meteorOffsetBig1-screenPosBig1.y;
				if(bigPhaseEnded)
					phaseEnded2 = true;
			}
			else if (lastMeteorBig == 2)
			{
				metMove = Screen.height+meteorOffsetBig1-screenPosBig2.y;
				if(bigPhaseEnded)
					phaseEnded3 = true;
			}
			else if(lastMeteorBig == 3)
			{
				metMove = Screen.height+meteorOffsetBig1-screenPosBig3.y;
				if(bigPhaseEnded)
					phaseEnded1 = true;
			}
			
			screenPos.x 	= screenLeft + (genRndBig() * screenWidth/3.0f);
			metMoveX = screenPos.x;
			lastMeteorBig	= metNum;
		}
		else
		{
			bigMeteor1.renderer.enabled = false;
			bigMeteor1.particleSystem.enableEmission = false;
			bigMeteor2.renderer.enabled = false;
			bigMeteor2.particleSystem.enableEmission = false;
			bigMeteor3.renderer.enabled = false;
			bigMeteor3.particleSystem.enableEmission = false;
		}
		
	}
	

	/// <summary>
	/// Same respawn rule for the four icicle slots. Slot flags are set only in challenge mode,
	/// matching the only mode in which the icicle set ends.
	/// </summary>
	void meteorIcicleDestroy(ref Vector3 screenPos,ref float metMove,int metNum,ref float metMoveX)
	{
		if(!gameEnded)
		{
			if(lastMeteorIcicle == 1)
			{
				metMove = Screen.height+meteorOffsetIcicle1-screenPosIcicle1.y;
				if(iciclePhaseEnded && gameSettings.challengeLevel)
					phaseEnded2 = true;
			}
			else if (lastMeteorIcicle == 2)
			{
				metMove = Screen.height+meteorOffsetIcicle1-screenPosIcicle2.y;
				if(iciclePhaseEnded && gameSettings.challengeLevel)
					phaseEnded3 = true;
			}
			else if(lastMeteorIcicle == 3)
			{
				metMove = Screen.height+meteorOffsetIcicle1-screenPosIcicle3.y;
				if(iciclePhaseEnded && gameSettings.challengeLevel)
					phaseEnded4 = true;
			}
			else if(lastMeteorIcicle == 4)
			{
				metMove = Screen.height+meteorOffsetIcicle1-screenPosIcicle4.y;
				if(iciclePhaseEnded && gameSettings.challengeLevel)
					phaseEnded1 = true;
			}
			
			screenPos.x 	= screenLeft + (genRndIce() * screenWidth/4.0f);
			metMoveX = screenPos.x;
			lastMeteorIcicle	= metNum;
		}
		else
		{
			meteorIcicle1.renderer.enabled = false;
			meteorIcicle1.particleSystem.enableEmission = false;
			meteorIcicle2.renderer.enabled = false;
			meteorIcicle2.particleSystem.enableEmission = false;
			meteorIcicle3.renderer.enabled = false;
			meteorIcicle3.particleSystem.enableEmission = false;
			meteorIcicle4.renderer.enabled = false;
			meteorIcicle4.particleSystem.enableEmission = false;
		}
		
	}
}
