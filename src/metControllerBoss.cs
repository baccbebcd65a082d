/*
 * Runs a two-phase tap game from one GameObject. In phase 1, five meteor objects fall from above
 * the screen; in phase 2, five fire objects rise from below. The active set is placed every frame
 * by turning a scrolling screen-space position into a world position. Update waits for the start
 * animation, then moves missiles, handles single taps through checkHits and scrolls the active
 * set. OnTriggerEnter2D, on this object's two box colliders, scores objects that arrive untapped,
 * removes sheep, flips the phase after EnergyGain entries and respawns arriving objects by their
 * name suffix. scoreNum is shared by taps and trigger entries and copied to gameSettings each
 * frame; endGame sets gameEnded, which stops scoring and makes the respawn routines hide their
 * set, then records level progress after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class metControllerBoss : MonoBehaviour
{   
    /// <summary>
    /// Vertical speed in screen pixels per second at a reference height of 800 pixels. Update
    /// scales it by Screen.height/800, so on a 1600-pixel screen meteors cover twice as many pixels
    /// per second. Start overwrites it for the easy, normal and insane difficulties.
    /// </summary>
    public float speed = 520;
    /// <summary>
    /// Sideways speed, used only when gameSettings.sideMove is set, scaled by Screen.width/480 in
    /// the same way.
    /// </summary>
    public float speedX = 300;

    /// <summary>
    /// Vertical gap between consecutive slots as a fraction of screen height. Start multiplies it
    /// by 1 to 5 for the starting offsets, and both respawn routines keep the same 0.2 × height
    /// spacing.
    /// </summary>
    private const float heightOffset = 0.2f;

    public GameObject meteor1; // prefab for the fireball instantiation
    public GameObject meteor2; // prefab for the fireball instantiation
    public GameObject meteor3; // prefab for the fireball instantiation
    public GameObject meteor4; // prefab for the fireball instantiation
    public GameObject meteor5; // prefab for the fireball instantiation

    public GameObject meteorFire1; // prefab for the fireball instantiation
    public GameObject meteorFire2; // prefab for the fireball instantiation
    public GameObject meteorFire3; // prefab for the fireball instantiation
    public GameObject meteorFire4; // prefab for the fireball instantiation
    public GameObject meteorFire5; // prefab for the fireball instantiation

    public UILabel score; // Fireball Counter - aka shots left
    public UILabel sheepScore; 

    public GameObject scoreLbl; // UI element used to shake
    public GameObject sheepLbl; // UI element used to shake
    public GameObject scoreChLbl; // UI element used to shake
    public GameObject sheepObject; // Sheep object used for counting #of sheep left

    /// <summary>
    /// In normal play, taps and phase-2 arrivals subtract one and reaching zero wins. In challenge
    /// mode Start resets it to 0 and taps add one.
    /// </summary>
    public int scoreNum = 200; // Fireball/shot counter
    /// <summary>
    /// Sheep lives shown by sheepScore; destroySheep decrements it and ends the game when it
    /// reaches zero.
    /// </summary>
    public int sheepNum = 6;
    public int sheepWarning = 2;
    public int meteorWarning = 10;
    /// <summary>
    /// Number of trigger entries on this object before the phase flips between 1 and 2; phaseCount
    /// counts them and is reset at each flip.
    /// </summary>
    public int EnergyGain = 100;

    public int phase = 1;
    public int phaseCount = 0;

    /// <summary>
    /// Reference count for the speed-up: the starting scoreNum in normal play, 100 in challenge
    /// mode.
    /// </summary>
    private int maxScoreNum = 0;


    public GameObject startObj; // "Start" text obj
    private Animator startAnim;
    private Animator metAnim;   // "shake" animator, used for making the UILabel shake

    private Animator sheepAnim; // "shake" animator, used for making the UILabel shake
    /// <summary>
    /// Once endGame sets this, taps stop scoring, trigger entries stop re-enabling meteors and the
    /// respawn routines hide their whole set.
    /// </summary>
    private bool gameEnded = false; // quick check to see if the level has been won or lost

    /// <summary>
    /// Screen-space positions of the five slots, shared by the falling set in phase 1 and the
    /// rising set in phase 2; z is never assigned and stays 0.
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

    private float screenLeft = 0;   //Center Screen Left Edge
    private float screenRight = 0;  //Center Screen Right Edge
    private float screenWidth = 0;  //This is based on 9:16 screen aspect ratio

    /// <summary>
    /// Starting vertical travel for each slot: -0.2, -0.4 and so on up to -1.0 times screen height.
    /// On an 800-pixel screen the slots start 160, 320, 480, 640 and 800 pixels beyond the edge
    /// they enter from.
    /// </summary>
    private float meteorOffset1 = 0;
    private float meteorOffset2 = 0;
    private float meteorOffset3 = 0;
    private float meteorOffset4 = 0;
    private float meteorOffset5 = 0;

    /// <summary>
    /// Accumulated vertical travel per slot in pixels; phase 1 draws a slot at Screen.height minus
    /// this value, phase 2 at the value itself.
    /// </summary>
    private float meteorMove1 = 0;
    private float meteorMove2 = 0;
    private float meteorMove3 = 0;
    private float meteorMove4 = 0;
    private float meteorMove5 = 0;

    /// <summary>
    /// Accumulated horizontal travel per slot, turned into positions only when sideMove is set in
    /// phase 1.
    /// </summary>
    private float meteorMove1x = 0;
    private float meteorMove2x = 0;
    private float meteorMove3x = 0;
    private float meteorMove4x = 0;
    private float meteorMove5x = 0;

    /// <summary>
    /// Column chosen in Start for each slot, restored whenever a phase activates its set; respawns
    /// pick a new column without changing these.
    /// </summary>
    private float xOffset1 = 0;
    private float xOffset2 = 0;
    private float xOffset3 = 0;
    private float xOffset4 = 0;
    private float xOffset5 = 0;

    private float missileMove = 0;

    public float missileSpeed = 400;

    public AudioSource AlienExplosion; 

    private BoxCollider2D tCollider;
    private BoxCollider2D bCollider;

    private List<GameObject> sheep = new List<GameObject>(); // List of sheep array (for level1)

    /// <summary>
    /// Fraction by which speed can grow as the count changes; keeps the value 1 if difficultyLevel
    /// matches none of the three names in Start.
    /// </summary>
    private float speedRatio = 1;

    /// <summary>
    /// Slot number, 1 to 5, of the most recently respawned object, shared by both phases; each
    /// respawn is placed relative to that slot's current y. Starts at 5, the slot that starts
    /// farthest off screen.
    /// </summary>
    private int lastMeteor = 5;

    /// <summary>
    /// True while no single touch is held; makes each touch score at most one hit, on its first
    /// frame.
    /// </summary>
    private bool touchRelease = true;

    private int soundID;
    private int soundID1;
    private AudioSource bombSource;


    public float hotMin = 10;
    public float hotMax = 20;
    /// <summary>
    /// Random delay in seconds, between hotMin and hotMax, before the next red meteor on the hot
    /// level.
    /// </summary>
    private float hotTime = 0;

    private bool hotLevel = false;
    /// <summary>
    /// Cleared by hotDelay when the delay elapses; the next meteor respawn consumes it, tries to
    /// turn meteor1 red and restarts the timer.
    /// </summary>
    private bool colorDone = true;

    /// <summary>
    /// Leftward shift of all columns when sideMove is set, one 6.5th of the 9:16 band.
    /// </summary>
    private float globalXOffset = 0f;

    /// <summary>
    /// Caches components and splits this object's colliders. Sets up the counter for normal or
    /// challenge mode and computes the 9:16 play band and starting slots. Then collects sheep,
    /// applies the difficulty and starts the red-meteor timer on level2.
    /// </summary>
    void Start()
    {

        // Creates a native audio pool of one stream and loads the tap sound clips by file name.
        AndroidNativeAudio.makePool(1);
        bombSource = gameObject.GetComponent<AudioSource>();

        soundID = AndroidNativeAudio.load("GunFire.wav");
        soundID1 = AndroidNativeAudio.load("comedy_spring.wav");

        startAnim = startObj.GetComponent<Animator>(); //Get  Animator component
        metAnim = scoreLbl.GetComponent<Animator>(); //Get Animator component
        sheepAnim = sheepLbl.GetComponent<Animator>();

        // In challenge mode the counter's regular sprite is hidden and the challenge sprite shown
        // instead.
        if(gameSettings.challengeLevel)
        {
                UISprite metLbl = scoreLbl.GetComponent<UISprite>();
                metLbl.enabled = false;

                UISprite metChLbl = scoreChLbl.GetComponent<UISprite>();
                metChLbl.enabled = true;

        }
        // The collider whose center lies above the origin becomes tCollider, enabled in phase 2;
        // any other becomes bCollider, enabled in phase 1. With more than two colliders, the last
        // one of each kind is kept.
        BoxCollider2D [] bCol = gameObject.GetComponents<BoxCollider2D>();

        foreach(BoxCollider2D col in bCol)
        {
            if(col.center.y > 0)
                tCollider = col;
            else
                bCollider = col;
        }


        

        // Seeds the start flag from the start animator, so Update runs at once if the animation
        // already reports started.
        gameSettings.startLevel = startAnim.GetBool("started");
        // Challenge mode counts hits up from 0 and uses 100 as the speed-up reference. Otherwise
        // the starting count set on the component is the reference.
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

        // Negative offsets place every slot off screen at start, with slot 1 nearest the edge so
        // it enters first.
        meteorOffset1 = -heightOffset * Screen.height;
        meteorOffset2 = -2 * heightOffset * Screen.height;
        meteorOffset3 = -3 * heightOffset * Screen.height;
        meteorOffset4 = -4 * heightOffset * Screen.height;
        meteorOffset5 = -5 * heightOffset * Screen.height;

        meteorMove1 = meteorOffset1;
        meteorMove2 = meteorOffset2;
        meteorMove3 = meteorOffset3;
        meteorMove4 = meteorOffset4;
        meteorMove5 = meteorOffset5;

        // Assumes a centred 9:16 portrait band. For a 1280-high, 1080-wide screen the band is 720
        // wide and starts at x = (1080 − 720) / 2 = 180.
        screenWidth = Screen.height * 9f /16f;
        screenLeft = (Screen.width - screenWidth) / 2;
        screenRight = screenLeft + screenWidth;

        // With sideMove, every column starts one 6.5th of the band further left; for a 720 band
        // that is about 110.8 pixels.
        if(gameSettings.sideMove)
            globalXOffset = screenWidth / 6.5f;



        // Each slot takes one of four columns at 1/5 to 4/5 of the band. With a 720 band starting
        // at 180, genRnd returning 3 gives 180 + 3 × 144 = 612. Several slots may share a column.
        xOffset1 = screenLeft + genRnd()*screenWidth/5-globalXOffset;
        xOffset2 = screenLeft + genRnd()*screenWidth/5-globalXOffset;
        xOffset3 = screenLeft + genRnd()*screenWidth/5-globalXOffset;
        xOffset4 = screenLeft + genRnd()*screenWidth/5-globalXOffset;
        xOffset5 = screenLeft + genRnd()*screenWidth/5-globalXOffset;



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

        // Sheep objects are gathered only on level1 and level6. GetComponentsInChildren also
        // returns the parent itself, which is kept if its own name contains "sheep". destroySheep
        // removes from the end of this list.
        if(Application.loadedLevelName == "level1" || Application.loadedLevelName == "level6")
        {
            Transform[] allChildren = sheepObject.transform.GetComponentsInChildren<Transform>(); // Retrieve all sheep objects in level

            foreach(Transform t in allChildren)
            {
                if(t.gameObject.name.Contains("sheep"))
                    sheep.Add(t.gameObject);
            }
        }

        // Easy mode slows meteors and moves the BoxCollider2D centers of both sets in local y,
        // shifting where they meet this object's triggers.
        if(gameSettings.difficultyLevel == "easy")
        {
            speed = 380;
            speedRatio = 0.1f;

            BoxCollider2D col = meteor1.GetComponent<BoxCollider2D>();
            col.center = new Vector3(col.center.x, 0.1f, 0);

            col = meteor2.GetComponent<BoxCollider2D>();
            col.center = new Vector3(col.center.x, 0.1f, 0);

            col = meteor3.GetComponent<BoxCollider2D>();
            col.center = new Vector3(col.center.x, 0.1f, 0);

            col = meteor4.GetComponent<BoxCollider2D>();
            col.center = new Vector3(col.center.x, 0.1f, 0);

            col = meteor5.GetComponent<BoxCollider2D>();
            col.center = new Vector3(col.center.x, 0.1f, 0);

            col = meteorFire1.GetComponent<BoxCollider2D>();
            col.center = new Vector3(col.center.x, -0.6f, 0);

            col = meteorFire2.GetComponent<BoxCollider2D>();
            col.center = new Vector3(col.center.x, -0.6f, 0);

            col = meteorFire3.GetComponent<BoxCollider2D>();
            col.center = new Vector3(col.center.x, -0.6f, 0);

            col = meteorFire4.GetComponent<BoxCollider2D>();
            col.center = new Vector3(col.center.x, -0.6f, 0);

            col = meteorFire5.GetComponent<BoxCollider2D>();
            col.center = new Vector3(col.center.x, -0.6f, 0);

        }
        else if(gameSettings.difficultyLevel == "normal")
        {
            speed = 520;
            speedRatio = 0.2f;

        }
        else if(gameSettings.difficultyLevel == "insane")
        {
            speed = 580;
            speedRatio = 0.4f;
        }

        // level2 is the hot level, where a red meteor1 becomes a tap hazard.
        if(Application.loadedLevelName == "level2")
        {
            hotLevel = true;
        }

        if(hotLevel)
            checkHot();

    }

    /// <summary>
    /// Nothing moves until checkStart returns true. After that, each frame publishes the count,
    /// moves missiles, processes a tap and refreshes the hot flag. It then scrolls the set that
    /// belongs to the current phase.
    /// </summary>
    void Update()
    {
        if(checkStart())
        {
            gameSettings.scoreNum = scoreNum;

            checkMissiles();
            checkHits();

            if(hotLevel)
            {
                // hotMeteor is read by checkHits to decide whether tapping the object named meteor
                // grey1r_0 ends the game.
                if(checkMeteorColor() == Color.red)
                    gameSettings.hotMeteor = true;
                else
                    gameSettings.hotMeteor = false;
            }

            alienColor();

            float speedScale = 1;

            // Clamped so the normal-play speed-up fraction below never exceeds speedRatio.
            if(scoreNum < 0)
                scoreNum = 0;

            // Normal play speeds up as the count falls: max 200, count 150 and speedRatio 0.2 give
            // 1 + 50/200 × 0.2 = 1.05, reaching 1.2 at zero. In challenge mode the scale grows
            // with hits and has no cap: 150 hits at ratio 0.2 give 1.3.
            if(!gameSettings.challengeLevel)
            {
                if(scoreNum < maxScoreNum)
                    speedScale = 1 + ((float)(maxScoreNum - scoreNum)/maxScoreNum) * speedRatio;
            }
            else
            {
                speedScale = 1 + ((float)scoreNum/maxScoreNum) * speedRatio;
            }


            // Pixels to move this frame: speed 520, scale 1 and a 0.02 s frame on an 800-high
            // screen give 10.4 pixels. All five slots advance by the same amount, so their spacing
            // holds between respawns.
            float metSpeed = speed*speedScale*Time.deltaTime * (Screen.height/800.0f);

            meteorMove1 = meteorMove1 + metSpeed;
            meteorMove2 = meteorMove2 + metSpeed;
            meteorMove3 = meteorMove3 + metSpeed;
            meteorMove4 = meteorMove4 + metSpeed;
            meteorMove5 = meteorMove5 + metSpeed;



            // meteor1's active state stands for the whole falling set. On the first frame of phase
            // 1 it activates the set, resets every slot to its starting offset and column, and
            // hands the trigger to the bottom collider.
            if(phase == 1)
            {

                if(!meteor1.activeSelf)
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

                    bCollider.enabled = true;
                    tCollider.enabled = false;
                }
                
                // Hides the rising set left over from phase 2.
                if(meteorFire1.activeSelf)
                {
                    meteorFire1.SetActive(false);
                    meteorFire2.SetActive(false);
                    meteorFire3.SetActive(false);
                    meteorFire4.SetActive(false);
                    meteorFire5.SetActive(false);
                }


                // Falling: y counts down from the top. On an 800 screen slot 1 starts at 800 + 160
                // = 960 and reaches y 0 after 960 pixels of travel.
                screenPos1.y = Screen.height - meteorMove1;
                screenPos2.y = Screen.height - meteorMove2;
                screenPos3.y = Screen.height - meteorMove3;
                screenPos4.y = Screen.height - meteorMove4;
                screenPos5.y = Screen.height - meteorMove5;

                // Side drift places x at Screen.width minus the growing travel, so it is measured
                // from the right edge. Each frame the slot moves toward smaller x by metSpeedX,
                // e.g. 300 × 0.02 s on a 480-wide screen gives 6 pixels.
                if(gameSettings.sideMove)
                {
                    float metSpeedX = speedX*speedScale*Time.deltaTime * (Screen.width/(480.0f));

                    meteorMove1x = meteorMove1x + metSpeedX;
                    meteorMove2x = meteorMove2x + metSpeedX;
                    meteorMove3x = meteorMove3x + metSpeedX;
                    meteorMove4x = meteorMove4x + metSpeedX;
                    meteorMove5x = meteorMove5x + metSpeedX;

                    screenPos1.x = Screen.width - meteorMove1x;
                    screenPos2.x = Screen.width - meteorMove2x;
                    screenPos3.x = Screen.width - meteorMove3x;
                    screenPos4.x = Screen.width - meteorMove4x;
                    screenPos5.x = Screen.width - meteorMove5x;
                }



                // Screen z is 0, so ScreenToWorldPoint returns a point at the camera's own depth;
                // the second line puts the object back on z = 0.
                meteor1.transform.position = Camera.main.ScreenToWorldPoint(screenPos1);
                meteor1.transform.position = new Vector3(meteor1.transform.position.x, meteor1.transform.position.y, 0);

                meteor2.transform.position = Camera.main.ScreenToWorldPoint(screenPos2);
                meteor2.transform.position = new Vector3(meteor2.transform.position.x, meteor2.transform.position.y, 0);

                meteor3.transform.position = Camera.main.ScreenToWorldPoint(screenPos3);
                meteor3.transform.position = new Vector3(meteor3.transform.position.x, meteor3.transform.position.y, 0);
                
                meteor4.transform.position = Camera.main.ScreenToWorldPoint(screenPos4);
                meteor4.transform.position = new Vector3(meteor4.transform.position.x, meteor4.transform.position.y, 0);

                meteor5.transform.position = Camera.main.ScreenToWorldPoint(screenPos5);
                meteor5.transform.position = new Vector3(meteor5.transform.position.x, meteor5.transform.position.y, 0);
            }
            else if(phase == 2)
            {
                // Phase 2 mirrors phase 1 with the fire set. On the first frame, meteor1's active
                // state triggers the switch, the slots reset to their starting offsets and
                // columns, and the top collider takes over.
                if(meteor1.activeSelf)
                {
                    meteor1.SetActive(false);
                    meteor2.SetActive(false);
                    meteor3.SetActive(false);
                    meteor4.SetActive(false);
                    meteor5.SetActive(false);
                }

                if(!meteorFire1.activeSelf)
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

                    bCollider.enabled = false;
                    tCollider.enabled = true;
                }

                // Rising: y equals the travel itself, so slot 1 starts 0.2 × height below the
                // bottom edge and climbs. sideMove is not applied in this phase.
                screenPos1.y = meteorMove1;
                screenPos2.y = meteorMove2;
                screenPos3.y = meteorMove3;
                screenPos4.y = meteorMove4;
                screenPos5.y = meteorMove5;

                meteorFire1.transform.position = Camera.main.ScreenToWorldPoint(screenPos1);
                meteorFire1.transform.position = new Vector3(meteorFire1.transform.position.x, meteorFire1.transform.position.y, 0);

                meteorFire2.transform.position = Camera.main.ScreenToWorldPoint(screenPos2);
                meteorFire2.transform.position = new Vector3(meteorFire2.transform.position.x, meteorFire2.transform.position.y, 0);

                meteorFire3.transform.position = Camera.main.ScreenToWorldPoint(screenPos3);
                meteorFire3.transform.position = new Vector3(meteorFire3.transform.position.x, meteorFire3.transform.position.y, 0);
                
                meteorFire4.transform.position = Camera.main.ScreenToWorldPoint(screenPos4);
                meteorFire4.transform.position = new Vector3(meteorFire4.transform.position.x, meteorFire4.transform.position.y, 0);

                meteorFire5.transform.position = Camera.main.ScreenToWorldPoint(screenPos5);
                meteorFire5.transform.position = new Vector3(meteorFire5.transform.position.x, meteorFire5.transform.position.y, 0);
            }

        }


    }
    void alienColor()
    {       
        
    }

    /// <summary>
    /// Picks a random delay in the range hotMin to hotMax seconds and starts hotDelay, which clears
    /// colorDone once the delay elapses.
    /// </summary>
    void checkHot()
    {
        hotTime = Random.Range(hotMin, hotMax);
        StartCoroutine (hotDelay ());
    }
    
    IEnumerator hotDelay()
    {
        yield return new WaitForSeconds (hotTime);
        colorDone = false;
    }

    /// <summary>
    /// Only meteor1's sprite color is checked; Update maps red to gameSettings.hotMeteor.
    /// </summary>
    Color checkMeteorColor()
    {
        SpriteRenderer sr = meteor1.GetComponent<SpriteRenderer>();
        return sr.color;
    }

    /// <summary>
    /// Colours meteor1 red only when its world y is above 8 or below -7, so the change happens
    /// outside that band. Otherwise nothing changes, yet the caller still restarts the timer and
    /// sets colorDone.
    /// </summary>
    void redMeteor()
    {
        if(meteor1.transform.position.y > 8 || meteor1.transform.position.y < -7)
        {
            SpriteRenderer sr = meteor1.GetComponent<SpriteRenderer>();
            sr.color = Color.red;
        }
    }
    void whiteMeteor()
    {
        SpriteRenderer sr = meteor1.GetComponent<SpriteRenderer>();
        sr.color = Color.white;
    }


    //Moveable Targets' Scripting
    void OnTriggerEnter2D(Collider2D col)
    {
        //Decrease Fireball Counter
        if(col.gameObject.renderer.enabled == true)
        {

            // Reached only when the arriving object is still visible, that is, not tapped. Normal
            // play, phase 1: +20 capped at 999, then the shared −1 below, a net +19 (50 becomes
            // 69). Normal play, phase 2: −1. Challenge: −1 until the game ends.
            if(!gameSettings.challengeLevel)
            {
                if(phase == 1)
                {
                    scoreNum += 20;

                    if(scoreNum >= 999)
                        scoreNum = 999;

                    if(gameSettings.sound == 1)
                        AlienExplosion.Play();
                }
                scoreNum--;
            }
            else
            {
                if(!gameEnded)
                {
                    scoreNum--;
                    if(gameSettings.sound == 1)
                        AlienExplosion.Play();
                }
            }

            if(gameSettings.sound == 1 && phase == 2)
                bombSource.Play();

            if(scoreNum < 0)
                scoreNum = 0;
			
			// At or below meteorWarning the counter starts shaking. At zero, normal play is won
			// and endGame starts, and that path does not refresh the label.
			if(scoreNum <= meteorWarning && !gameSettings.challengeLevel)
                metAnim.SetBool("metWarning",true);
			
			if (scoreNum<=0 && !gameSettings.challengeLevel)
			{
                scoreNum = 0;
                gameSettings.levelSuccess = true;
				StartCoroutine(endGame());  //Game End Checker

			}
            else
            {
                score.text = scoreNum.ToString();
                // Phase 1 shows an explosion at the object's x and a fixed world y of -5; phase 2
                // flashes the screen instead.
                int expPos = -5;
                if(phase == 2)
                    fxHelper.Instance.whiteFlash();
                else if(phase == 1)
                    fxHelper.Instance.gExplosion(new Vector3(col.gameObject.transform.position.x,expPos,0));

                // Sheep loss per level: level1 and level6 on every such entry, Episode1Boss only
                // in phase 2, level3 and any other level never.
                if(Application.loadedLevelName == "level1") //remove a sheep on a target hit - specific to "level1"
                    destroySheep();
                else if(Application.loadedLevelName == "level3") //no sheep are removed on "level3"
                {
                }
                else if(Application.loadedLevelName == "level6") //remove a sheep on a target hit
                    destroySheep();
                else if(Application.loadedLevelName == "Episode1Boss") //remove a sheep on a target hit during the fire phase
                {
                    if(phase == 2)
                        destroySheep();
                }
            }
        }

        // Every trigger entry counts, tapped or not; after EnergyGain entries (100 by default) the
        // phase flips. The flip happens before the respawn below, so the entry that flips it is
        // respawned by the new phase's routine.
        phaseCount++;
        if(phaseCount >= EnergyGain)
        {
            phaseCount = 0;
            if(phase == 1)
                phase = 2;
            else if(phase == 2)
                phase = 1;
        }

        // The name suffix _0 to _4 picks slot 1 to 5, and the first matching suffix wins; objects
        // matching none are not respawned.
        if(phase == 1)
        {
            //Respawn the target from the top of the screen
            if(col.name.Contains("_0"))
            {
                meteorDestroy(ref screenPos1,ref meteorMove1,1,ref meteorMove1x);
            }
            else if(col.name.Contains("_1"))
            {
                meteorDestroy(ref screenPos2,ref meteorMove2,2,ref meteorMove2x);
            }
            else if(col.name.Contains("_2"))
            {
                meteorDestroy(ref screenPos3,ref meteorMove3,3,ref meteorMove3x);
            }
            else if(col.name.Contains("_3"))
            {
                meteorDestroy(ref screenPos4,ref meteorMove4,4,ref meteorMove4x);
            }
            else if(col.name.Contains("_4"))
            {
                meteorDestroy(ref screenPos5,ref meteorMove5,5,ref meteorMove5x);
            }
        }
        else if(phase == 2)
        {
            //Respawn the target from the bottom of the screen
            if(col.name.Contains("_0"))
            {
                meteorDestroyBoss(ref screenPos1,ref meteorMove1,1,ref meteorMove1x);
            }
            else if(col.name.Contains("_1"))
            {
                meteorDestroyBoss(ref screenPos2,ref meteorMove2,2,ref meteorMove2x);
            }
            else if(col.name.Contains("_2"))
            {
                meteorDestroyBoss(ref screenPos3,ref meteorMove3,3,ref meteorMove3x);
            }
            else if(col.name.Contains("_3"))
            {
                meteorDestroyBoss(ref screenPos4,ref meteorMove4,4,ref meteorMove4x);
            }
            else if(col.name.Contains("_4"))
            {
                meteorDestroyBoss(ref screenPos5,ref meteorMove5,5,ref meteorMove5x);
            }
            
        }

        // Respawned meteors are made visible and emitting again, so they can be tapped and scored
        // once more. This is skipped after the game ends, leaving the objects the respawn routines
        // hid.
        if(col.gameObject.name.Contains("meteor") && !gameEnded)
        {//Sets the Trigger Target as active
            col.gameObject.renderer.enabled = true;
            col.gameObject.particleSystem.enableEmission = true;

            // On the hot level, after the random delay, the next meteor respawn turns meteor1 red
            // (when it is outside the y band) and schedules the next delay. Otherwise meteor1's own
            // respawn turns it white again.
            if(hotLevel && !colorDone)
            {
                redMeteor();
                checkHot();
                colorDone = true;
            }
            else if(col.gameObject == meteor1)
                whiteMeteor();
        }
        else if(col.gameObject.name.Contains("missile")) //Deletes the missile after impact on the meteor
        {
            // Hides the missile and drops the entry at index 0 of fxHelper's shared list, which
            // checkMissiles walks every frame.
            col.gameObject.renderer.enabled = false;

            if(fxHelper.Instance.missileList.Count > 0)
                fxHelper.Instance.missileList.RemoveAt(0);
        }
    }
    
    /// <summary>
    /// Sets gameEnded at once, so taps and trigger entries stop scoring during the one-second wait.
    /// On a win outside end, challenge and quick levels, it raises the unlock index for the current
    /// difficulty to the next scene index. Loaded scene 4 with stored 4 saves 5, while stored 7
    /// stays 7 and is saved again. Challenge mode stores scoreNum as the result. Several runs can
    /// overlap; once the first sets endLevel, later ones skip the unlock.
    /// </summary>
    IEnumerator endGame()
    {
        gameEnded = true;

        yield return new WaitForSeconds(1);

        if(gameSettings.levelSuccess && !gameSettings.endLevel && !gameSettings.challengeLevel && !gameSettings.quickLevel)
        {
            if(gameSettings.difficultyLevel == "normal")
            {
                if(Application.loadedLevel >= gameSettings.currentLevel)
                {
                    gameSettings.currentLevel = Application.loadedLevel + 1;
                }
                PlayerPrefs.SetInt("currentLevel" , gameSettings.currentLevel);
            }
            else if(gameSettings.difficultyLevel == "easy")
            {
                if(Application.loadedLevel >= gameSettings.currentLevelEasy)
                {
                    gameSettings.currentLevelEasy = Application.loadedLevel + 1;
                }
                PlayerPrefs.SetInt("currentLevelEasy" , gameSettings.currentLevelEasy);
            }
            else if(gameSettings.difficultyLevel == "insane")
            {
                if(Application.loadedLevel >= gameSettings.currentLevelInsane)
                {
                    gameSettings.currentLevelInsane = Application.loadedLevel + 1;
                }
                PlayerPrefs.SetInt("currentLevelInsane" , gameSettings.currentLevelInsane);
            }
        }

        if(gameSettings.challengeLevel)
            gameSettings.levelScore = scoreNum;


        gameSettings.endLevel = true;
    }

    /// <summary>
    /// Removes one sheep life, and on level1 and level6 also destroys the last collected sheep
    /// object. Reaching zero starts endGame without setting levelSuccess here; a call with no lives
    /// left starts endGame again.
    /// </summary>
    public void destroySheep()
    {
        if(sheepNum >= 1)
        {
            if(Application.loadedLevelName == "level1" || Application.loadedLevelName == "level6") //destroy the array & sheep GameObject on hit
            {
                if(sheep.Count >= 1)
                {
                    Destroy(sheep[sheep.Count-1]);
                    sheep.RemoveAt(sheep.Count-1);
                }
            }
            
            sheepNum--;
            sheepScore.text = sheepNum.ToString();

            if(sheepNum <= sheepWarning) //trigger shake animation on UILabel
                sheepAnim.SetBool("sheepWarning", true);

            if(sheepNum == 0) //level shoot fail check
                StartCoroutine(endGame()); 
            
        }
        else
            StartCoroutine(endGame()); 
        
    }


    /// <summary>
    /// Moves each missile in fxHelper's list down the screen by missileSpeed pixels per second (400
    /// × 0.02 s = 8 pixels) through a round trip to screen space. The z from WorldToScreenPoint
    /// keeps the missile at its depth. Null entries are skipped, not removed.
    /// </summary>
    private void checkMissiles()
    {
        if(fxHelper.Instance.missileList.Count > 0)
        {
            foreach(GameObject missile in fxHelper.Instance.missileList)
            {
                if(missile != null)
                {
                    missileMove = missileSpeed*Time.deltaTime;
                    Vector3 tempScreen = Camera.main.WorldToScreenPoint(missile.transform.position);
                    screenPosMissile = tempScreen;
                    screenPosMissile.y = tempScreen.y - missileMove;

                    missile.transform.position = Camera.main.ScreenToWorldPoint(screenPosMissile);
                }
            }
        }
    }

    /// <summary>
    /// While the start animator reports started, this starts a new DoDelay every frame. The first
    /// one to finish sets gameSettings.startLevel one second later, and Update runs only once that
    /// flag is true.
    /// </summary>
    private bool checkStart()
    {
        
        if (startAnim.GetBool("started"))
        {
            StartCoroutine(DoDelay());
        }

        return gameSettings.startLevel;
    }

    IEnumerator DoDelay()
    {
        yield return new WaitForSeconds(1);
        gameSettings.startLevel = true;
    }

    /// <summary>
    /// Handles at most one hit per touch: only the first frame of a single-finger touch tests for a
    /// collider. touchRelease then stays false until the finger count changes; two or more fingers
    /// count as released.
    /// </summary>
    private void checkHits()
    {

        if(!gameEnded)
        {
            if(Input.touchCount == 1)
            { //If a touch is active

                if(touchRelease)
                {
                    Vector3 pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                    Vector2 pos2 = new Vector2(pos.x,pos.y);
                    // Layer mask 1 selects only layer 0, the Default layer.
                    Collider2D col = Physics2D.OverlapPoint(pos2, 1);    //Will return touched object's collider

                    if(col)
                    {
                        // Only visible meteors count; the renderer flag doubles as the tapped
                        // state that OnTriggerEnter2D reads to skip scoring.
                        if(col.gameObject.name.Contains("meteor") && col.gameObject.renderer.enabled)
                        {
                            if(gameSettings.sound == 1)
                            	AndroidNativeAudio.play (soundID, 1.0f, -1.0f, 1, 0, 1.0f);
                            // On the hot level, tapping this object while meteor1 is red ends the
                            // game without setting levelSuccess. endGame sets gameEnded before its
                            // first wait, so the scoring below is skipped in this same frame.
                            if(col.gameObject.name == "meteor grey1r_0" && gameSettings.hotMeteor)
                            {
                                fxHelper.Instance.whiteFlash();
                                StartCoroutine(endGame());  //Game End Checker

                            }

                            // Hidden, not deactivated, so the object keeps moving and is respawned
                            // when it reaches the trigger.
                            col.gameObject.renderer.enabled = false;

                            // Particles stop only for the falling set; tapped fire objects keep
                            // emitting.
                            if(phase == 1)
                                col.gameObject.particleSystem.enableEmission = false;

                            fxHelper.Instance.explosion(pos);

                            // Normal play subtracts one per hit, challenge adds one.
                            if(!gameEnded)
                            {
                                if(!gameSettings.challengeLevel)
                                    scoreNum--;
                                else
                                    scoreNum++;
                            }


                            if(scoreNum < 0)
                                scoreNum = 0;
							
							if(scoreNum <= meteorWarning && !gameSettings.challengeLevel)
								metAnim.SetBool("metWarning",true);
							
							if (scoreNum<=0 && !gameSettings.challengeLevel)
							{
                                scoreNum = 0;
                                gameSettings.levelSuccess = true;
								StartCoroutine(endGame());  //Game End Checker

							}
							score.text = scoreNum.ToString();
							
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
    /// Uses the same single-touch logic as checkHits, but particle emission is the tappable flag.
    /// It leaves the renderer visible, plays no sound and has no hot-meteor rule.
    /// </summary>
    private void checkBossHits()
    {

        if(!gameEnded)
        {
            if(Input.touchCount == 1)
            { //If a touch is active
                
                if(touchRelease)
                {
                    Vector3 pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                    Vector2 pos2 = new Vector2(pos.x,pos.y);
                    Collider2D col = Physics2D.OverlapPoint(pos2, 1);    //Will return touched object's collider
                    if(col)
                    {
                        if(col.gameObject.name.Contains("meteor") && col.gameObject.particleSystem.enableEmission)
                        {

                            col.gameObject.particleSystem.enableEmission = false;


                            fxHelper.Instance.explosion(pos);

                            if(!gameEnded)
                            {
                                if(!gameSettings.challengeLevel)
                                    scoreNum--;
                                else
                                    scoreNum++;
                            }

                            if(scoreNum < 0)
                                scoreNum = 0;

                            if(scoreNum <= meteorWarning && !gameSettings.challengeLevel)
                                metAnim.SetBool("metWarning",true);

                            if (scoreNum<=0 && !gameSettings.challengeLevel)
                            {
                                scoreNum = 0;
                                gameSettings.levelSuccess = true;
                        
                                StartCoroutine(endGame());  //Game End Checker
                            }
                            score.text = scoreNum.ToString();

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
    /// Maps Random.value to a column index from 1 to 4 in equal quarters. Boundaries go to the
    /// lower index, so exactly 0.25 gives 1.
    /// </summary>
    private int genRnd()
    {
        float rnd = Random.value;
        int pos = 0;

        if(rnd <= 0.25)
            pos = 1;
        else if(rnd <= 0.5)
            pos = 2;
        else if(rnd <= 0.75)
            pos = 3;
        else
            pos = 4;

        return pos;
    }

    /// <summary>
    /// Respawns a falling slot 0.2 × height above the last respawned slot, whose y comes from the
    /// previous frame. On an 800 screen with that slot at y 700, travel becomes 800 − 160 − 700 =
    /// −60, drawn at y 860 before this frame's movement. It also picks a new column and becomes
    /// lastMeteor. After the game ends it hides the whole falling set instead.
    /// </summary>
    private void meteorDestroy(ref Vector3 screenPos, ref float metMove, int metNum, ref float metMoveX)
    {
        
        if(!gameEnded)
        {
            if(lastMeteor == 1)
            {
                metMove = Screen.height+meteorOffset1 - screenPos1.y;

            }
            else if(lastMeteor == 2)
            {
                metMove = Screen.height+meteorOffset1 - screenPos2.y;
            }
            else if(lastMeteor == 3)
            {
                metMove = Screen.height+meteorOffset1 - screenPos3.y;

            }
            else if(lastMeteor == 4)
            {
                metMove = Screen.height+meteorOffset1 - screenPos4.y;

            }
            else if(lastMeteor == 5)
            {
                metMove = Screen.height+meteorOffset1 - screenPos5.y;

            }

            screenPos.x = screenLeft + genRnd()*screenWidth/5-globalXOffset;

            metMoveX = screenPos.x;

            lastMeteor = metNum;
        }
        else
        {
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
    /// Mirrors meteorDestroy for the rising set: travel becomes the last slot's y minus 0.2 ×
    /// height, so the slot reappears that far below it. With y 300 on an 800 screen that is 140.
    /// Column choice, lastMeteor and the hide-all branch work as in meteorDestroy.
    /// </summary>
    private void meteorDestroyBoss(ref Vector3 screenPos, ref float metMove, int metNum, ref float metMoveX)
    {
        
        if(!gameEnded)
        {
            if(lastMeteor == 1)
            {
                metMove = meteorOffset1 + screenPos1.y;

            }
            else if(lastMeteor == 2)
            {
                metMove = meteorOffset1 + screenPos2.y;
            }
            else if(lastMeteor == 3)
            {
                metMove = meteorOffset1 + screenPos3.y;

            }
            else if(lastMeteor == 4)
            {
                metMove = meteorOffset1 + screenPos4.y;

            }
            else if(lastMeteor == 5)
            {
                metMove = meteorOffset1 + screenPos5.y;

            }

            screenPos.x = screenLeft + genRnd()*screenWidth/5-globalXOffset;

            metMoveX = screenPos.x;

            lastMeteor = metNum;
        }
        else
        {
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
