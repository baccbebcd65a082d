/*
 * Runs one meteor-defence level. Meteors are moved down the screen in screen pixels each frame,
 * turned into world positions, and sent back above the top edge when they reach this object's
 * trigger. Play has three phases, chosen by how far the countdown scoreNum has dropped: five small
 * meteors cleared by single taps, then three big ones cleared by double taps, then four icicles
 * cleared by sideways swipes. Update does nothing until checkStart reports the level has started,
 * and in each phase it checks input before moving meteors. A meteor that is cleared or reaches the
 * trigger lowers scoreNum, and endGame, which saves level progress, is started when the count hits
 * zero, when no sheep are left, or when a red meteor is tapped on the hot level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class metControllerB : MonoBehaviour
{
    /// <summary>
    /// Vertical gap between small meteors as a fraction of Screen.height. Start stacks meteor k at
    /// k gaps above the top edge, and meteorDestroy places a recycled meteor one gap above the one
    /// recycled before it.
    /// </summary>
    private const float heightOffset = 0.2f;
    /// <summary>
    /// The same gap for the three big meteors and the four icicles. Because their destroy methods
    /// also add one gap, the meteors in these phases stay 0.3 screen heights apart.
    /// </summary>
    private const float bigHeightOffset = 0.3f;
    private const float icicleHeightOffset = 0.3f;
    /// <summary>
    /// Fall speed in pixels per second on an 800-pixel-tall screen. Start replaces it for each
    /// known difficulty.
    /// </summary>
    public float speed = 520f;
    /// <summary>
    /// Sideways speed, used only when gameSettings.sideMove is set, given for a 480-pixel-wide
    /// screen.
    /// </summary>
    public float speedX = 300f;
    /// <summary>
    /// Meteors still to clear. It counts down for each meteor cleared or reaching the trigger,
    /// decides the phase changes, and ends the level at zero. Start copies the starting value into
    /// maxScoreNum.
    /// </summary>
    public int scoreNum = 100;
    /// <summary>
    /// Sheep left. destroySheep removes one for each meteor that gets through on level1 and starts
    /// endGame when none remain. sheepWarning and meteorWarning are the counts at or below which
    /// the warning animations turn on.
    /// </summary>
    public int sheepNum = 6;
    public int sheepWarning = 2;
    public int meteorWarning = 10;
    /// <summary>
    /// Extra speed reached as scoreNum falls toward zero: speedSc = 1 + (max - score) / max *
    /// speedRatio. Easy sets 0, normal 0.2, insane 0.4.
    /// </summary>
    private float speedRatio = 1f;
    /// <summary>
    /// Limits, in seconds, of the random wait before a meteor may turn red on the hot level.
    /// </summary>
    public float hotMin = 10f;
    public float hotMax = 20f;
    /// <summary>
    /// Double-tap window in seconds. Two taps closer together than this count as a double tap in
    /// phase 2.
    /// </summary>
    public float tapTime = 1f;

    /// <summary>
    /// hotDelay clears this when its wait runs out. The next meteor to reach the trigger then tries
    /// to turn meteor1 red and sets the flag again, so there is one attempt per wait.
    /// </summary>
    private bool colorDone = true;

    /// <summary>
    /// Phase-1 meteors. OnTriggerEnter2D tells them apart by the name suffixes _0 to _4, so each
    /// must carry the suffix for its slot.
    /// </summary>
    public GameObject meteor1;
    public GameObject meteor2;
    public GameObject meteor3;
    public GameObject meteor4;
    public GameObject meteor5;
    /// <summary>
    /// Phase-2 meteors, told apart by the suffixes _0 to _2.
    /// </summary>
    public GameObject bigMeteor1;
    public GameObject bigMeteor2;
    public GameObject bigMeteor3;
    /// <summary>
    /// Phase-3 icicles, told apart by the suffixes _0 to _3.
    /// </summary>
    public GameObject meteorIcicle1;
    public GameObject meteorIcicle2;
    public GameObject meteorIcicle3;
    public GameObject meteorIcicle4;


    public UILabel score;
    public UILabel sheepScore;
    public GameObject scoreLbl;
    public GameObject sheepLbl;
    public GameObject sheepObject;
    /// <summary>
    /// Starting value of scoreNum, used as the base of the speed-up ratio.
    /// </summary>
    int maxScoreNum;
    /// <summary>
    /// Set only on level2. It turns on the random red meteor and the hotMeteor flag.
    /// </summary>
    bool hotLevel = false;
    /// <summary>
    /// Screen-pixel positions of the meteors. y is Screen.height minus the matching meteorMove
    /// counter, and Update converts each position with Camera.main.ScreenToWorldPoint every frame.
    /// </summary>
    Vector3 screenPos1;

    Vector3 screenPos2;
    Vector3 screenPos3;
    Vector3 screenPos4;
    Vector3 screenPos5;
	
    Vector3 screenPosBig1;
    Vector3 screenPosBig2;
    Vector3 screenPosBig3;

    Vector3 screenPosIcicle1;
    Vector3 screenPosIcicle2;
    Vector3 screenPosIcicle3;
    Vector3 screenPosIcicle4;
    /// <summary>
    /// Touch points handed to fxHelper to draw the swipe trail.
    /// </summary>
    Vector3 swipeStartPos = new Vector3(0f, 0f, 0f);
    Vector3 swipeUpdatePos = new Vector3(0f, 0f, 0f);
    Vector3 screenPosMissile;
    /// <summary>
    /// Width of a centred 9:16 play column and its left and right edges in pixels. Meteor columns
    /// are placed inside it.
    /// </summary>
    float screenWidth;
    float screenLeft;
    float screenRight;
    
    /// <summary>
    /// Negative starting values for the meteorMove counters. A negative fall distance puts a meteor
    /// above the top edge.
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
    /// Pixels each meteor has fallen since it was last placed. Update adds metMove every frame, and
    /// the destroy methods reset it when the meteor is recycled.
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
    /// Sideways counters. Each starts at its meteor's column x and grows by sideMove, and Update
    /// sets x to Screen.width minus the counter.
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
    /// Column x picked for each meteor in Start. For small meteors it includes the side-move shift.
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
    float missileMove;
    public float missileSpeed = 400f;
    float hotTime;
    /// <summary>
    /// Extra leftward shift applied only to small-meteor columns when side movement is on.
    /// </summary>
    float globalXOffset;



    /// <summary>
    /// Time.time of the last phase-2 tap, used to spot a second tap within tapTime.
    /// </summary>
    float lastTap = 0;
	
    /// <summary>
    /// Slot of the meteor placed most recently in each group. It starts at the highest slot (5, 3,
    /// 4), so the first recycled meteor lines up above the top of the starting stack.
    /// </summary>
    private int lastMeteor = 5;
    private int lastMeteorBig = 3;
    private int lastMeteorIcicle = 4;
    private int phase = 1;
    /// <summary>
    /// Phase 1 ends once scoreNum drops to 90 or below, and phase 2 at 80 or below. With the
    /// default scoreNum of 100, that is after 10 meteors and then 10 more.
    /// </summary>
    private int phase2Num = 90;
    private int phase3Num = 80;
    /// <summary>
    /// True while no single finger is down. Tap checks act only on the first frame of a touch, and
    /// this flag is reset at phase changes so a finger still down is treated as fresh.
    /// </summary>
    private bool touchRelease = true;

    /// <summary>
    /// Sheep objects found under sheepObject in Start. The last one in the list is destroyed first.
    /// </summary>
    List<GameObject> sheep = new List<GameObject>();
    public GameObject startObj;
    Animator startAnim;
    Animator metAnim;
    Animator sheepAnim;
    /// <summary>
    /// Name of the collider under the previous phase-2 tap. A double tap counts only when the
    /// second tap hits an object with the same name.
    /// </summary>
    private string lastName = string.Empty;

    /// <summary>
    /// Set by endGame. After that, hits no longer lower the score and recycled meteors are hidden.
    /// </summary>
    private bool gameEnded = false;

    /// <summary>
    /// First and latest touch positions of the current swipe.
    /// </summary>
    private Vector3 fp = new Vector3(0f, 0f, 0f);
    private Vector3 lp = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// tapping guards against starting SingleTap twice. swipeHit and swipeCollider record the first
	/// visible meteor a swipe passed over.
	/// </summary>
	private bool tapping;
	private bool swipeHit;
	private Collider2D swipeCollider;


	int soundID;
	int soundID1;
	int soundID2;
	AudioSource bombSource;
	

/// <summary>
/// Runs once before the first Update. It sets up sounds, animators, the starting positions of all
/// twelve meteors and the difficulty values.
/// </summary>
void Start () {

	// A pool of one player is made before the three clips are loaded. Their IDs are used by
	// AndroidNativeAudio.play later.
	AndroidNativeAudio.makePool(1);
	bombSource = gameObject.GetComponent<AudioSource>();
	soundID = AndroidNativeAudio.load("GunFire.wav");
	soundID1 = AndroidNativeAudio.load("comedy_spring.wav");
	soundID2 = AndroidNativeAudio.load("laser_gun.wav");

    startAnim = startObj.GetComponent<Animator>();
    metAnim = scoreLbl.GetComponent<Animator>();
    sheepAnim = sheepLbl.GetComponent<Animator>();

    // If the start animation already reports started, gameplay can begin on the first frame
    // without DoDelay's one-second wait.
    gameSettings.startLevel = startAnim.GetBool("started");

    gameSettings.scoreNum = scoreNum;
    maxScoreNum = scoreNum;

    // At Screen.height 800 the offsets run from -160 to -800, so meteor1 starts at y 960 and
    // meteor5 at 1600, all above the screen.
    meteorOffset1 = heightOffset * Screen.height * -1f;
    meteorOffset2 = heightOffset * 2f * Screen.height * -1f;
    meteorOffset3 = heightOffset * 3f * Screen.height * -1f;
    meteorOffset4 = heightOffset * 4f * Screen.height * -1f;
    meteorOffset5 = heightOffset * 5f * Screen.height * -1f;

    meteorOffsetBig1 = bigHeightOffset * Screen.height * -1f;
    meteorOffsetBig2 = bigHeightOffset * 2f * Screen.height * -1f;
    meteorOffsetBig3 = bigHeightOffset * 3f * Screen.height * -1f;
    
    meteorOffsetIcicle1 = icicleHeightOffset * Screen.height * -1f;
    meteorOffsetIcicle2 = icicleHeightOffset * 2f * Screen.height * -1f;
    meteorOffsetIcicle3 = icicleHeightOffset * 3f * Screen.height * -1f;
    meteorOffsetIcicle4 = icicleHeightOffset * 4f * Screen.height * -1f;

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

    // Play column for a 16:9 landscape screen of 1920x1080: screenWidth = 1080 * 9 / 16 = 607.5
    // and screenLeft = (1920 - 607.5) / 2 = 656.25.
    screenWidth = ((float)Screen.height * 9) / 16;
    screenLeft = (Screen.width - screenWidth) / 2;
    screenRight = screenLeft + screenWidth;

    if (gameSettings.sideMove == true)
    {
        globalXOffset = screenWidth / 6.5f;
    }

    // genRnd gives 1 to 4, so small meteors start in one of four columns at 1/5 to 4/5 of the play
    // width, minus globalXOffset.
    xOffset1 = screenLeft + (genRnd() * screenWidth / 5) - globalXOffset;
    xOffset2 = screenLeft + (genRnd() * screenWidth / 5) - globalXOffset;
    xOffset3 = screenLeft + (genRnd() * screenWidth / 5) - globalXOffset;
    xOffset4 = screenLeft + (genRnd() * screenWidth / 5) - globalXOffset;
    xOffset5 = screenLeft + (genRnd() * screenWidth / 5) - globalXOffset;

    // Big meteors use one of two columns (1/3 or 2/3 of the width), and icicles one of three (1/4,
    // 2/4, 3/4).
    xOffsetBig1 = screenLeft + (genRndBig() * screenWidth / 3);
    xOffsetBig2 = screenLeft + (genRndBig() * screenWidth / 3);
    xOffsetBig3 = screenLeft + (genRndBig() * screenWidth / 3);

    xOffsetIcicle1 = screenLeft + (genRndIce() * screenWidth / 4);
    xOffsetIcicle2 = screenLeft + (genRndIce() * screenWidth / 4);
    xOffsetIcicle3 = screenLeft + (genRndIce() * screenWidth / 4);
    xOffsetIcicle4 = screenLeft + (genRndIce() * screenWidth / 4);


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

    // The sideways counters start at the column x, which Update's side movement then adds to.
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

    // Only level1 and level6 show sheep. GetComponentsInChildren also returns sheepObject itself,
    // so it is added too if its name contains "sheep".
    if (Application.loadedLevelName == "level1" || Application.loadedLevelName == "level6")
    {
        Transform[] sheepChildren = sheepObject.transform.GetComponentsInChildren<Transform>();
        foreach (Transform child in sheepChildren)
        {   
            if ((child.gameObject.name).Contains("sheep"))
            {
                sheep.Add(child.gameObject);
            }
        }
    }

    // For a difficulty not listed here, speed keeps its inspector value and speedRatio stays 1.
    if (gameSettings.difficultyLevel == "easy")
    {
        speed = 480;
        speedRatio = 0f;

        // On easy, each small meteor's box collider centre is moved to local y 0.1.
        BoxCollider2D meteorCollider1 = meteor1.GetComponent<BoxCollider2D>();
        meteorCollider1.center = new Vector3(meteorCollider1.center.x, 0.1f, 0);
        BoxCollider2D meteorCollider2 = meteor2.GetComponent<BoxCollider2D>();
        meteorCollider2.center = new Vector3(meteorCollider2.center.x, 0.1f, 0);
        BoxCollider2D meteorCollider3 = meteor3.GetComponent<BoxCollider2D>();
        meteorCollider3.center = new Vector3(meteorCollider3.center.x, 0.1f, 0);
        BoxCollider2D meteorCollider4 = meteor4.GetComponent<BoxCollider2D>();
        meteorCollider4.center = new Vector3(meteorCollider4.center.x, 0.1f, 0);
        BoxCollider2D meteorCollider5 = meteor5.GetComponent<BoxCollider2D>();
        meteorCollider5.center = new Vector3(meteorCollider5.center.x, 0.1f, 0);
    }
    else if (gameSettings.difficultyLevel == "normal")
    {
        speed = 520;
        speedRatio = 0.2f;
    }
    else if (gameSettings.difficultyLevel == "insane")
    {
        speed = 580f;
        speedRatio = 0.4f;
    }

    if (Application.loadedLevelName == "level2")
    {
        hotLevel = true;
    }
    // On the hot level, the first red-meteor wait is started right away.
    if (hotLevel)
    {
        checkHot();
    }
}

/// <summary>
/// Runs every frame. It handles input, then advances only the meteors of the current phase.
/// </summary>
void Update()
{
    if (checkStart())
    {
        // Copies the count to shared settings every frame so other scripts can read it.
        gameSettings.scoreNum = scoreNum;
        checkMissiles();
        if (phase == 1)
        {
            checkHits();
            if (hotLevel)
            {
                // meteor1's sprite colour is the only sign of a hot meteor. checkHits reads the
                // flag set here.
                if (checkMeteorColor() == Color.red)
                {
                    gameSettings.hotMeteor = true;
                }
                else
                {
                    gameSettings.hotMeteor = false;
                }
            }
            float speedSc = 1f;
            // scoreNum is clamped before use so the speed factor cannot go above 1 + speedRatio.
            if (scoreNum < 0)
            {
                scoreNum = 0;
            }
            if (scoreNum < maxScoreNum)
            {
                // With maxScoreNum 100, scoreNum 60 and speedRatio 0.2: speedSc = 1 + 40 / 100 *
                // 0.2 = 1.08.
                speedSc = 1f + ((float)(maxScoreNum - scoreNum) / maxScoreNum) * speedRatio;
            }

            // Pixels to fall this frame, scaled to screen height. For example, 520 * 1 * (1/60) *
            // (1600 / 800) ≈ 17.3 px at 60 fps on a 1600-pixel-tall screen.
            float metMove = speed * speedSc * Time.deltaTime * (Screen.height / 800f);

            meteorMove1 = meteorMove1 + metMove;
            meteorMove2 = meteorMove2 + metMove;
            meteorMove3 = meteorMove3 + metMove;
            meteorMove4 = meteorMove4 + metMove;
            meteorMove5 = meteorMove5 + metMove;

            // Screen y counts up from the bottom, so subtracting the growing fall distance moves
            // the meteor down.
            screenPos1.y = Screen.height - meteorMove1;
            screenPos2.y = Screen.height - meteorMove2;
            screenPos3.y = Screen.height - meteorMove3;
            screenPos4.y = Screen.height - meteorMove4;
            screenPos5.y = Screen.height - meteorMove5;

            if (gameSettings.sideMove == true)
            {
                // Sideways movement uses the same speed-up factor and is scaled by Screen.width /
                // 480.
                float sideMove = speedX * speedSc * Time.deltaTime * (Screen.width / 480f);

                meteorMove1x = meteorMove1x + sideMove;
                meteorMove2x = meteorMove2x + sideMove;
                meteorMove3x = meteorMove3x + sideMove;
                meteorMove4x = meteorMove4x + sideMove;
                meteorMove5x = meteorMove5x + sideMove;

                // The counter keeps growing, so x = Screen.width - counter moves each meteor
                // steadily to the left.
                screenPos1.x = Screen.width - meteorMove1x;
                screenPos2.x = Screen.width - meteorMove2x;
                screenPos3.x = Screen.width - meteorMove3x;
                screenPos4.x = Screen.width - meteorMove4x;
                screenPos5.x = Screen.width - meteorMove5x;
            }

            // World z is forced to 0 after conversion so the sprites stay on the z = 0 plane.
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
        else if (phase == 2)
        {
            // Big meteors start inactive. The first phase-2 frame turns them on and resets
            // touchRelease so the next touch counts as a new tap.
            if (!bigMeteor1.activeSelf)
            {
                bigMeteor1.SetActive(true);
                bigMeteor2.SetActive(true);
                bigMeteor3.SetActive(true);
                touchRelease = true;
            }
            checkBigHits();
            float speedSc = 1f;
            if (scoreNum < 0)
            {
                scoreNum = 0;
            }
            if (scoreNum < maxScoreNum)
            {
                speedSc = 1f + ((float)(maxScoreNum - scoreNum) / maxScoreNum) * speedRatio;
            }

            // Big meteors only fall. There is no side movement in this phase.
            float metMove = speed * speedSc * Time.deltaTime * (Screen.height / 800f);

            meteorMoveBig1 = meteorMoveBig1 + metMove;
            meteorMoveBig2 = meteorMoveBig2 + metMove;
            meteorMoveBig3 = meteorMoveBig3 + metMove;

            screenPosBig1.y = Screen.height - meteorMoveBig1;
            screenPosBig2.y = Screen.height - meteorMoveBig2;
            screenPosBig3.y = Screen.height - meteorMoveBig3;

            bigMeteor1.transform.position = Camera.main.ScreenToWorldPoint(screenPosBig1);
            bigMeteor1.transform.position = new Vector3(bigMeteor1.transform.position.x, bigMeteor1.transform.position.y, 0f);
            bigMeteor2.transform.position = Camera.main.ScreenToWorldPoint(screenPosBig2);
            bigMeteor2.transform.position = new Vector3(bigMeteor2.transform.position.x, bigMeteor2.transform.position.y, 0f);
            bigMeteor3.transform.position = Camera.main.ScreenToWorldPoint(screenPosBig3);
            bigMeteor3.transform.position = new Vector3(bigMeteor3.transform.position.x, bigMeteor3.transform.position.y, 0f);
        }
        else if (phase == 3)
        {
            // First phase-3 frame: the icicles are turned on the same way the big meteors were.
            if (!meteorIcicle1.activeSelf)
            {
                meteorIcicle1.SetActive(true);
                meteorIcicle2.SetActive(true);
                meteorIcicle3.SetActive(true);
                meteorIcicle4.SetActive(true);
                touchRelease = true;
            }
            checkIcicleHits();
            float speedSc = 1f;
            if (scoreNum < 0)
            {
                scoreNum = 0;
            }
            if (scoreNum < maxScoreNum)
            {
                speedSc = 1f + ((float)(maxScoreNum - scoreNum) / maxScoreNum) * speedRatio;
            }

            float metMove = speed * speedSc * Time.deltaTime * (Screen.height / 800f);

            meteorMoveIcicle1 = meteorMoveIcicle1 + metMove;
            meteorMoveIcicle2 = meteorMoveIcicle2 + metMove;
            meteorMoveIcicle3 = meteorMoveIcicle3 + metMove;
            meteorMoveIcicle4 = meteorMoveIcicle4 + metMove;

            screenPosIcicle1.y = Screen.height - meteorMoveIcicle1;
            screenPosIcicle2.y = Screen.height - meteorMoveIcicle2;
            screenPosIcicle3.y = Screen.height - meteorMoveIcicle3;
            screenPosIcicle4.y = Screen.height - meteorMoveIcicle4;

            meteorIcicle1.transform.position = Camera.main.ScreenToWorldPoint(screenPosIcicle1);
            meteorIcicle1.transform.position = new Vector3(meteorIcicle1.transform.position.x, meteorIcicle1.transform.position.y, 0f);
            meteorIcicle2.transform.position = Camera.main.ScreenToWorldPoint(screenPosIcicle2);
            meteorIcicle2.transform.position = new Vector3(meteorIcicle2.transform.position.x, meteorIcicle2.transform.position.y, 0f);
            meteorIcicle3.transform.position = Camera.main.ScreenToWorldPoint(screenPosIcicle3);
            meteorIcicle3.transform.position = new Vector3(meteorIcicle3.transform.position.x, meteorIcicle3.transform.position.y, 0f);
            meteorIcicle4.transform.position = Camera.main.ScreenToWorldPoint(screenPosIcicle4);
            meteorIcicle4.transform.position = new Vector3(meteorIcicle4.transform.position.x, meteorIcicle4.transform.position.y, 0f);
        }
    }
}

/// <summary>
/// Phase-3 swipe input. During a one-finger touch it remembers the first visible meteor the finger
/// crosses, and on release it destroys that meteor if the finger moved more than 60 pixels
/// sideways.
/// </summary>
void checkIcicleHits()
{

    if (!gameEnded && Input.touchCount == 1)
    {
        Touch touch = Input.touches[0];

        if (touch.phase == TouchPhase.Began)
        {
            fp = touch.position;
            lp = touch.position;
            swipeStartPos = fp;
            // A trail effect starts at the touch-down point and follows the finger while it moves.
            fxHelper.Instance.doTrail(swipeStartPos);
        }

        if (touch.phase == TouchPhase.Moved)
        {
            lp = touch.position;
            // The meteor check runs on each move event, so only meteors under sampled finger
            // positions can be caught.
            checkSwipe();
            swipeUpdatePos = lp;
            fxHelper.Instance.updateTrail(swipeUpdatePos);
        }

        if (touch.phase == TouchPhase.Ended)
        {
            // Only horizontal distance counts. From x 300 to 220 gives 80, more than 60, so a
            // swipe that crossed a meteor destroys it, while a mostly vertical swipe never does.
            if ((fp.x - lp.x) > 60)
            {
                if (swipeHit)
                {
                    doSwipeClick();
                }
            }
            else if ((fp.x - lp.x) < -60)
            {
                if (swipeHit)
                {
                    doSwipeClick();
                }
            }
            // Swipe state is cleared on every release, whether or not the swipe counted.
            swipeHit = false;
            fxHelper.Instance.destroyTrail();
            
        }
    }

}

/// <summary>
/// Clears tapping tapTime seconds after the first tap, so the next tap can start a new timer.
/// </summary>
IEnumerator SingleTap()
{
    yield return new WaitForSeconds(tapTime);
    if (tapping)
    {
        tapping = false;
    }
}

void initBig(int num)
{
    if (num == 1)
    {
    }
    else if (num == 2)
    {
    }
}

/// <summary>
/// Picks a random wait between hotMin and hotMax and starts the coroutine that arms the next red
/// meteor.
/// </summary>
void checkHot()
{
    hotTime = UnityEngine.Random.Range(hotMin, hotMax);
    StartCoroutine(hotDelay());
}

IEnumerator hotDelay()
{
    yield return new WaitForSeconds(hotTime);
    // Arms the red meteor. OnTriggerEnter2D applies it the next time a meteor reaches the trigger.
    colorDone = false;
}

/// <summary>
/// meteor1's sprite colour is the only record of whether the hot meteor is active.
/// </summary>
Color checkMeteorColor()
{
    SpriteRenderer sr = meteor1.GetComponent<SpriteRenderer>();
    return sr.color;
}

/// <summary>
/// Turns meteor1 red only when its world y is above 8 or below -7. Otherwise its colour is left
/// alone, yet the caller still sets colorDone and starts a new wait.
/// </summary>
void redMeteor()
{
    if (meteor1.transform.position.y > 8f || meteor1.transform.position.y < -7f)
    {
        SpriteRenderer sr = meteor1.GetComponent<SpriteRenderer>();
        sr.color = Color.red;
    }
}
/// <summary>
/// Called when meteor1 itself is recycled and no red meteor is armed, so a red meteor turns white
/// again after one pass.
/// </summary>
void whiteMeteor()
{
    SpriteRenderer sr = meteor1.GetComponent<SpriteRenderer>();
    sr.color = Color.white;
}

/// <summary>
/// Called when a collider enters this object's trigger. It charges visible meteors against the
/// count, recycles the meteor into its phase's stack, hides missiles and switches phases.
/// </summary>
void OnTriggerEnter2D(Collider2D col)
{
    // Only visible, non-missile objects cost anything. A meteor hidden after being tapped keeps
    // falling unseen and is recycled here with no penalty.
    if (col.gameObject.GetComponent<Renderer>().enabled && !col.name.Contains("missile"))
    {
        if (!gameEnded)
        {
            scoreNum -= 1;
        }

        if (scoreNum <= meteorWarning)
        {
            metAnim.SetBool("metWarning", true);
        }

        if (gameSettings.sound == 1)
        {
            bombSource.Play();
        }

        // At zero the level counts as won. The label update and ground explosion happen only while
        // the count is still above zero.
        if (scoreNum <= 0)
        {
            scoreNum = 0;
            gameSettings.levelSuccess = true;
            StartCoroutine(endGame());
        }
        else
        {
            score.text = scoreNum.ToString();
            // The ground explosion appears at the meteor's x and at world y -6.
            fxHelper.Instance.gExplosion(new Vector3(col.gameObject.transform.position.x, -6f, 0));
            // Only level1 loses a sheep for each meteor that gets through.
            if (Application.loadedLevelName == "level1")
            {
                destroySheep();
            }
            else if (Application.loadedLevelName == "level3")
            {
            }
            else if (Application.loadedLevelName == "level6")
            {
            }
        }
    }

    // The name suffix decides which position and counters are reset. A name with none of the
    // suffixes is not recycled.
    if (phase == 1)
    {


        if (col.name.Contains("_0"))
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
    else if (phase == 2)
    {
        if (col.name.Contains("_0"))
        {
            meteorBigDestroy(ref screenPosBig1, ref meteorMoveBig1, 1, ref meteorMoveBig1x);
        }
        else if (col.name.Contains("_1"))
        {
            meteorBigDestroy(ref screenPosBig2, ref meteorMoveBig2, 2, ref meteorMoveBig2x);
        }
        else if (col.name.Contains("_2"))
        {
            meteorBigDestroy(ref screenPosBig3, ref meteorMoveBig3, 3, ref meteorMoveBig3x);
        }
    }
    else if (phase == 3)
    {
        if (col.name.Contains("_0"))
        {
            meteorIcicleDestroy(ref screenPosIcicle1, ref meteorMoveIcicle1, 1, ref meteorMoveIcicle1x);
        }
        else if (col.name.Contains("_1"))
        {
            meteorIcicleDestroy(ref screenPosIcicle2, ref meteorMoveIcicle2, 2, ref meteorMoveIcicle2x);
        }
        else if (col.name.Contains("_2"))
        {
            meteorIcicleDestroy(ref screenPosIcicle3, ref meteorMoveIcicle3, 3, ref meteorMoveIcicle3x);
        }
        else if (col.name.Contains("_3"))
        {
            meteorIcicleDestroy(ref screenPosIcicle4, ref meteorMoveIcicle4, 4, ref meteorMoveIcicle4x);
        }
    }
    // A meteor that comes back is visible and emitting again, even if it was tapped and hidden on
    // the way down.
    if (col.gameObject.name.Contains("meteor") && !gameEnded)
    {
        col.gameObject.GetComponent<Renderer>().enabled = true;
        col.gameObject.GetComponent<ParticleSystem>().enableEmission = true;
        // An armed red meteor takes priority over resetting meteor1 to white.
        if (hotLevel && !colorDone)
        {
            redMeteor();
            checkHot();
            colorDone = true;
        }
        else if (col.gameObject == meteor1)
        {
            whiteMeteor();
        }
    }
    else if (col.gameObject.name.Contains("missile"))
    {
        // A missile reaching the trigger is hidden and dropped from fxHelper's list, so
        // checkMissiles stops moving it.
        col.gameObject.GetComponent<Renderer>().enabled = false;
        // The missile that arrived is taken off the list.
        if (fxHelper.Instance.missileList.Count > 0)
            fxHelper.Instance.missileList.Remove(col.gameObject);
    }
    // Phase 2 is tested first, so a single trigger can advance at most one phase. Leaving a phase
    // deactivates that phase's meteors.
    if (scoreNum <= phase3Num && phase == 2)
    {
        phase = 3;
        bigMeteor1.SetActive(false);
        bigMeteor2.SetActive(false);
        bigMeteor3.SetActive(false);
    }
    else if (scoreNum <= phase2Num && phase == 1)
    {
        phase = 2;
        meteor1.SetActive(false);
        meteor2.SetActive(false);
        meteor3.SetActive(false);
        meteor4.SetActive(false);
        meteor5.SetActive(false);
    }
}

/// <summary>
/// Stops audio and blocks further scoring right away, then after one second records progress and
/// sets endLevel for other scripts.
/// </summary>
IEnumerator endGame()
{

	AndroidNativeAudio.releasePool();
    gameEnded = true;

    yield return new WaitForSeconds(1.0f);
    // Progress is saved only for a won normal level, not for end, challenge or quick levels.
    if (gameSettings.levelSuccess && !gameSettings.endLevel && !gameSettings.challengeLevel && !gameSettings.quickLevel)
    {
        if (gameSettings.difficultyLevel == "normal")
        {
            // The next level is unlocked only if this level is at or past the saved one, so
            // replaying an earlier level never lowers progress. Each difficulty keeps its own
            // PlayerPrefs key.
            if (Application.loadedLevel >= gameSettings.currentLevel)
            {
                gameSettings.currentLevel = Application.loadedLevel + 1;
            }
            PlayerPrefs.SetInt("currentLevel", gameSettings.currentLevel);
        }
        else if (gameSettings.difficultyLevel == "easy")
        {

            if (Application.loadedLevel >= gameSettings.currentLevelEasy)
            {
                gameSettings.currentLevelEasy = Application.loadedLevel + 1;
            }
            PlayerPrefs.SetInt("currentLevelEasy", gameSettings.currentLevelEasy);
        }
        else if (gameSettings.difficultyLevel == "insane")
        {

            if (Application.loadedLevel >= gameSettings.currentLevelInsane)
            {
                gameSettings.currentLevelInsane = Application.loadedLevel + 1;
            }
            PlayerPrefs.SetInt("currentLevelInsane", gameSettings.currentLevelInsane);
        }
    }
    if (gameSettings.challengeLevel)
    {
        // On a challenge level, the remaining count is stored as the level score.
        gameSettings.levelScore = scoreNum;
    }
    gameSettings.endLevel = true;

}

/// <summary>
/// Removes one sheep for a meteor that got through, updates the sheep label and warning, and starts
/// endGame when the count reaches zero or was already zero.
/// </summary>
public void destroySheep()
{
    if (sheepNum >= 1)
    {
        if (Application.loadedLevelName == "level1" || Application.loadedLevelName == "level6")
        {
            if (sheep.Count >= 1)
            {
                // Sheep are removed from the end of the list, in reverse of the order Start found
                // them.
                Destroy(sheep[sheep.Count - 1]);

                sheep.RemoveAt(sheep.Count - 1);
            }
        }
        // The count drops even when no sheep object is left to destroy.
        sheepNum--;
        sheepScore.text = sheepNum.ToString();

        if (sheepNum <= sheepWarning)
        {
            sheepAnim.SetBool("sheepWarning", true);
        }

        if (sheepNum == 0)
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
/// Each frame, every live missile in fxHelper's list moves down the screen by missileSpeed pixels
/// per second.
/// </summary>
void checkMissiles()
{

    if (fxHelper.Instance.missileList.Count > 0)
    {
        foreach (GameObject missileObj in fxHelper.Instance.missileList)
        {
            if (missileObj != null)
            {
                missileMove = missileSpeed * Time.deltaTime;
                // The missile is moved in screen space, then converted back, so its speed in
                // pixels does not depend on the camera.
                Vector3 pos = Camera.main.WorldToScreenPoint(missileObj.transform.position);
                screenPosMissile = pos;
                screenPosMissile.y = pos.y - missileMove;
                missileObj.transform.position = Camera.main.ScreenToWorldPoint(screenPosMissile);

            }
        }
    }

}

/// <summary>
/// While the start animator reports started, each call starts a new DoDelay. It returns the shared
/// start flag, which becomes true one second after the first such call.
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
    yield return new WaitForSeconds(1f);
    gameSettings.startLevel = true;
}

/// <summary>
/// Phase-2 tap input. On the first frame of a one-finger touch it starts the tap window, checks for
/// a double tap, and then records this tap's time and target.
/// </summary>
void checkBigHits()
{
    if (!gameEnded)
    {
        if (Input.touchCount == 1)
        {
            if (touchRelease)
            {
                if (!tapping)
                {
                    tapping = true;
                    StartCoroutine(SingleTap());
                }

                // This uses the previous tap's lastTap and lastName, because both are updated only
                // after the double-tap check.
                if (Time.time - lastTap < tapTime)
                {
                    doDoubleClick();
                    tapping = false;
                }

                lastTap = Time.time;
                getLastName();
            }
            // Further frames of the same touch are ignored until the finger is lifted, or a second
            // finger is added, which also resets touchRelease.
            touchRelease = false;
        }
        else
        {
            touchRelease = true;
        }
    }
}

/// <summary>
/// Records the name of the object under the current touch. If nothing is hit, the previous name is
/// kept.
/// </summary>
void getLastName()
{

    Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
    Vector2 touchPos = new Vector2(wp.x, wp.y);
    // Layer mask 1 selects only layer 0, so meteors must be on that layer to be hit.
    Collider2D hit = Physics2D.OverlapPoint(touchPos, 1);
    if (hit)
    {
        lastName = hit.gameObject.name;
    }
}

/// <summary>
/// Searches only until one visible meteor has been found. Later meteors in the same swipe are
/// ignored.
/// </summary>
void checkSwipe()
{
    if (!swipeHit)
    {
        Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
        Vector2 touchPos = new Vector2(wp.x, wp.y);
        swipeCollider = Physics2D.OverlapPoint(touchPos, 1);
        if (swipeCollider)
        {
            if ((swipeCollider.gameObject.name).Contains("meteor") && swipeCollider.gameObject.GetComponent<Renderer>().enabled)
            {
                swipeHit = true;
            }
        }
    }
}

/// <summary>
/// Destroys the meteor recorded by checkSwipe. It is hidden rather than moved and goes on falling
/// invisibly until the trigger recycles it.
/// </summary>
void doSwipeClick()
{


    swipeCollider.gameObject.GetComponent<Renderer>().enabled = false;
    swipeCollider.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
    fxHelper.Instance.explosion(swipeCollider.gameObject.transform.position);
    if (gameSettings.sound == 1)
    {
        AndroidNativeAudio.play(soundID2, 1.0f, -1.0f, 1, 0, 1.0f);
    }
    if (!gameEnded)
    {
        scoreNum -= 1;
    }

    if (scoreNum <= meteorWarning)
    {
        metAnim.SetBool("metWarning", true);
    }

    // At zero the level counts as won, and the label is still updated to show 0.
    if (scoreNum <= 0)
    {
        scoreNum = 0;
        gameSettings.levelSuccess = true;

        StartCoroutine(endGame());

    }
    score.text = scoreNum.ToString();
}

/// <summary>
/// Destroys the meteor under the second tap if it has the same name as the one under the first and
/// is still visible, then scores it like a single tap.
/// </summary>
void doDoubleClick()
{

    Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
    Vector2 touchPos = new Vector2(wp.x, wp.y);
    Collider2D hit = Physics2D.OverlapPoint(touchPos, 1);
    if (hit && hit.gameObject.name == lastName && (hit.gameObject.name).Contains("meteor") && hit.gameObject.GetComponent<Renderer>().enabled)
    {

        hit.gameObject.GetComponent<Renderer>().enabled = false;
        hit.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
        fxHelper.Instance.explosion(wp);
        if (gameSettings.sound == 1)
        {
            AndroidNativeAudio.play(soundID, 1.0f, -1.0f, 1, 0, 1.0f);
        }
        if (!gameEnded)
        {
            scoreNum -= 1;
        }

        if (scoreNum <= meteorWarning)
        {
            metAnim.SetBool("metWarning", true);
        }

        if (scoreNum <= 0)
        {
            scoreNum = 0;
            gameSettings.levelSuccess = true;

            StartCoroutine(endGame());

        }
        score.text = scoreNum.ToString();
    }
}

/// <summary>
/// Phase-1 tap input. A touch on a visible meteor destroys it, a touch on a hidden one does
/// nothing, and a touch on empty space fires a missile from that point.
/// </summary>
void checkHits()
{

    if (!gameEnded)
    {
        if (Input.touchCount == 1)
        {
            if (touchRelease)
            {

                Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                Vector2 touchPos = new Vector2(wp.x, wp.y);
                Collider2D hit = Physics2D.OverlapPoint(touchPos, 1);
                if (hit)
                {

                    if ((hit.gameObject.name).Contains("meteor") && hit.gameObject.GetComponent<Renderer>().enabled)
                    {
                        if (gameSettings.sound == 1)
                        {
							AndroidNativeAudio.play(soundID, 1.0f, -1.0f, 1, 0, 1.0f);
                        }
                        // Tapping meteor1 while it is red ends the level at once. levelSuccess is
                        // not set here, and the hit is still scored.
                        if (hit.gameObject.name == "meteor grey1r_0" && gameSettings.hotMeteor)
                        {
                            fxHelper.Instance.whiteFlash();
                            StartCoroutine(endGame());
                        }
                        hit.gameObject.GetComponent<Renderer>().enabled = false;
                        hit.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
                        fxHelper.Instance.explosion(wp);
                        if (!gameEnded)
                        {
                            scoreNum -= 1;
                        }

                        if (scoreNum <= meteorWarning)
                        {
                            metAnim.SetBool("metWarning", true);
                        }

                        if (scoreNum <= 0)
                        {
                            scoreNum = 0;
                            gameSettings.levelSuccess = true;

                            StartCoroutine(endGame());

                        }
                        score.text = scoreNum.ToString();
                    }
                }
                else {
                    // Missiles are created by fxHelper. checkMissiles moves them and
                    // OnTriggerEnter2D removes them.
                    fxHelper.Instance.missile(wp);
                    if (gameSettings.sound == 1)
                    {
                        AndroidNativeAudio.play(soundID1, 1.0f, -1.0f, 1, 0, 1.0f);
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
/// Returns a column index from 1 to 4, each chosen with about a one-in-four chance from
/// Random.value.
/// </summary>
int genRnd()
{
    float num = UnityEngine.Random.value;
    int retNum = 0;

    if (num <= 0.25)
    {
        retNum = 1;
    }
    else if (num <= 0.5)
    {
        retNum = 2;
    }
    else if (num <= 0.75)
    {
        retNum = 3;
    }
    else
    {
        retNum = 4;
    }
    return retNum;
}

/// <summary>
/// Returns 1, 2 or 3, each about a third of the time.
/// </summary>
int genRndIce()
{
    float num = UnityEngine.Random.value;
    int retNum = 0;

    if (num <= 0.33)
    {
        retNum = 1;
    }
    else if (num <= 0.66)
    {
        retNum = 2;
    }
    else
    {
        retNum = 3;
    }
    return retNum;
}

/// <summary>
/// Returns 1 or 2 with about equal chance.
/// </summary>
int genRndBig()
{
    float num = UnityEngine.Random.value;
    int retNum = 0;

    if (num <= 0.5)
    {
        retNum = 1;
    }
    else
    {
        retNum = 2;
    }
    return retNum;
}

/// <summary>
/// Recycles a small meteor through its ref counters. It is placed one heightOffset above the meteor
/// recycled before it, and given a new random column.
/// </summary>
void meteorDestroy(ref Vector3 screenPos, ref float metMove, int metNum, ref float metMoveX)
{
    if (!gameEnded)
    {
        if (lastMeteor == 1)
        {
            // metMove = H + offset - yLast makes the next y equal yLast + 0.2H. With H 800 and the
            // last meteor at y 600: metMove = 800 - 160 - 600 = 40, so y = 760.
            metMove = Screen.height + meteorOffset1 - screenPos1.y;
        }
        else if (lastMeteor == 2)
        {
            metMove = Screen.height + meteorOffset1 - screenPos2.y;
        }
        else if (lastMeteor == 3)
        {
            metMove = Screen.height + meteorOffset1 - screenPos3.y;
        }
        else if (lastMeteor == 4)
        {
            metMove = Screen.height + meteorOffset1 - screenPos4.y;
        }
        else if (lastMeteor == 5)
        {
            metMove = Screen.height + meteorOffset1 - screenPos5.y;
        }
        screenPos.x = screenLeft + (genRnd() * screenWidth / 5) - globalXOffset;
        // The sideways counter restarts at the new column, as in Start.
        metMoveX = screenPos.x;

        // This meteor becomes the one the next recycled meteor stacks above.
        lastMeteor = metNum;
    }
    else
    {
        // Once the game has ended, a recycled meteor hides all five small meteors instead of
        // placing one.
        meteor1.GetComponent<Renderer>().enabled = false;
        meteor1.GetComponent<ParticleSystem>().enableEmission = false;
        meteor2.GetComponent<Renderer>().enabled = false;
        meteor2.GetComponent<ParticleSystem>().enableEmission = false;
        meteor3.GetComponent<Renderer>().enabled = false;
        meteor3.GetComponent<ParticleSystem>().enableEmission = false;
        meteor4.GetComponent<Renderer>().enabled = false;
        meteor4.GetComponent<ParticleSystem>().enableEmission = false;
        meteor5.GetComponent<Renderer>().enabled = false;
        meteor5.GetComponent<ParticleSystem>().enableEmission = false;
    }
}

/// <summary>
/// Same stacking as meteorDestroy for the big meteors, using a 0.3-height gap and the two big
/// columns.
/// </summary>
void meteorBigDestroy(ref Vector3 screenPos, ref float metMove, int metNum, ref float metMoveX)
{
    if (!gameEnded)
    {
        if (lastMeteorBig == 1)
        {
            metMove = Screen.height + meteorOffsetBig1 - screenPosBig1.y;
        }
        else if (lastMeteorBig == 2)
        {
            metMove = Screen.height + meteorOffsetBig1 - screenPosBig2.y;
        }
        else if (lastMeteorBig == 3)
        {
            metMove = Screen.height + meteorOffsetBig1 - screenPosBig3.y;
        }
        screenPos.x = screenLeft + (genRndBig() * screenWidth / 3);
        metMoveX = screenPos.x;

        lastMeteorBig = metNum;
    }
    else
    {
        bigMeteor1.GetComponent<Renderer>().enabled = false;
        bigMeteor1.GetComponent<ParticleSystem>().enableEmission = false;
        bigMeteor2.GetComponent<Renderer>().enabled = false;
        bigMeteor2.GetComponent<ParticleSystem>().enableEmission = false;
        bigMeteor3.GetComponent<Renderer>().enabled = false;
        bigMeteor3.GetComponent<ParticleSystem>().enableEmission = false;
    }
}

/// <summary>
/// Same stacking for the icicles, using a 0.3-height gap and the three icicle columns.
/// </summary>
void meteorIcicleDestroy(ref Vector3 screenPos, ref float metMove, int metNum, ref float metMoveX)
{
    if (!gameEnded)
    {
        if (lastMeteorIcicle == 1)
        {
            metMove = Screen.height + meteorOffsetIcicle1 - screenPosIcicle1.y;
        }
        else if (lastMeteorIcicle == 2)
        {
            metMove = Screen.height + meteorOffsetIcicle1 - screenPosIcicle2.y;
        }
        else if (lastMeteorIcicle == 3)
        {
            metMove = Screen.height + meteorOffsetIcicle1 - screenPosIcicle3.y;
        }
        else if (lastMeteorIcicle == 4)
        {
            metMove = Screen.height + meteorOffsetIcicle1 - screenPosIcicle4.y;
        }
        screenPos.x = screenLeft + (genRndIce() * screenWidth / 4);
        metMoveX = screenPos.x;

        lastMeteorIcicle = metNum;
    }
    else
    {
        meteorIcicle1.GetComponent<Renderer>().enabled = false;
        meteorIcicle1.GetComponent<ParticleSystem>().enableEmission = false;
        meteorIcicle2.GetComponent<Renderer>().enabled = false;
        meteorIcicle2.GetComponent<ParticleSystem>().enableEmission = false;
        meteorIcicle3.GetComponent<Renderer>().enabled = false;
        meteorIcicle3.GetComponent<ParticleSystem>().enableEmission = false;
        meteorIcicle4.GetComponent<Renderer>().enabled = false;
        meteorIcicle4.GetComponent<ParticleSystem>().enableEmission = false;
    }
}

}
