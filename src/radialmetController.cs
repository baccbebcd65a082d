/*
 * Moves five meteors on fixed paths across the screen, turns taps into hits, misses and crosshair
 * strikes, and tracks the level's count, sheep and end state. Start picks speeds, start positions
 * and level-specific objects from the level name and difficulty, and starts random timers. Each
 * frame after the start delay, Update moves missiles, handles one tap, then moves every meteor by
 * an offset scaled to screen size and progress. Meteors reaching this object's trigger are
 * respawned off screen by meteorDestroy, and visible ones also change the count and cost a sheep.
 * Shared flags such as gameEnded, colorDone, spaceDone and crossDone link the timers, taps and
 * trigger events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class radialmetController : MonoBehaviour
{
  /// <summary>
  /// Paths, from Update: meteor1 crosses left to right at mid height, meteor5 right to left at mid
  /// height, meteor3 falls down the centre, meteor2 falls down and right, and meteor4 falls down
  /// and left.
  /// </summary>
  public GameObject meteor1;
  public GameObject meteor2;
  public GameObject meteor3;
  public GameObject meteor4;
  public GameObject meteor5;
  /// <summary>
  /// Vertical pixels per second on an 800-pixel-tall screen. Start overwrites it, and speedX, for
  /// the difficulty names "easy", "normal" and "insane". Any other name keeps the inspector values.
  /// </summary>
  public float speed;
  public float speedX = 120.0f;
  /// <summary>
  /// In normal levels this is the number of meteors left, and reaching 0 wins. In challenge levels
  /// Start resets it to 0 and each hit adds one.
  /// </summary>
  public int scoreNum = 100;
  /// <summary>
  /// Sheep left. destroySheep lowers it, and endGame starts when it reaches 0.
  /// </summary>
  public int sheepNum = 6;
  /// <summary>
  /// Warning animations turn on once the sheep count or meteor count is at or below these values.
  /// </summary>
  public int sheepWarning = 2;
  public int meteorWarning = 10;
  /// <summary>
  /// Bounds in seconds for the random delays of both the red-meteor timer and the crosshair timer.
  /// </summary>
  public float hotMin = 10f;
  public float hotMax = 20f;
  public UILabel score;
  public UILabel sheepScore;
  public GameObject scoreLbl;
  public GameObject sheepLbl;
  public GameObject scoreChLbl;
  public AudioSource levelUp;
  public GameObject sheepObject;
  /// <summary>
  /// Denominator of the speed scale in Update. It is the starting count in normal levels and a
  /// fixed target in challenge levels.
  /// </summary>
  private int maxScoreNum;
  private bool hotLevel;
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
  /// Distance in pixels that meteors 2 to 4 have fallen from the top. Negative values place them
  /// above the screen.
  /// </summary>
  private float meteorMove1;
  private float meteorMove2;
  private float meteorMove3;
  private float meteorMove4;
  private float meteorMove5;
  /// <summary>
  /// Horizontal distance travelled. Negative start values keep meteors off screen at first, at
  /// staggered distances.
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
  /// <summary>
  /// Step used on respawn. genRnd gives 1 to 5, so a meteor restarts 10% to 50% of a screen
  /// dimension beyond the edge.
  /// </summary>
  private const float heightOffset = 0.1f;
  private const float widthOffset = 0.1f;
  private float missileMove;
  private float hotTime;
  private float spaceTime;
  private float globalXOffset;
  /// <summary>
  /// Largest extra fraction of speed that the speed scale can add at full progress in normal
  /// levels.
  /// </summary>
  private float speedRatio = 1.0f;
  public GameObject startObj;
  private Animator startAnim;
  private Animator metAnim;
  private Animator sheepAnim;
  
  //level 5 objects
  private SpriteRenderer pink1;
  private SpriteRenderer pink2;
  private SpriteRenderer pink3;
  private SpriteRenderer pinkB1;
  private SpriteRenderer pinkB2;
  private SpriteRenderer pinkB3;
  private int spaceNum;
  private bool gameEnded;
  /// <summary>
  /// The first crosshair strike on a light turns it red. The second hides it and removes it from
  /// beamDone.
  /// </summary>
  private bool firstStrike1 = false;
  private bool firstStrike2 = false;
  private bool firstStrike3 = false;
  public GameObject crosshairSprite;
  public GameObject pinkLight1;
  public GameObject pinkLight2;
  public GameObject pinkLight3;
  public GameObject pinkBeam1;
  public GameObject pinkBeam2;
  public GameObject pinkBeam3;
  public GameObject bigBeam;
  /// <summary>
  /// Resting position of the crosshair, captured in Start and restored after a strike or a
  /// crossDelay timeout.
  /// </summary>
  private Vector3 crossPosition;
  /// <summary>
  /// False means a timer has run out and the next meteor entering the trigger should act. Acting
  /// sets it back to true.
  /// </summary>
  private bool colorDone = true;
  private bool spaceDone = true;
  private bool crossDone = true;
  private int soundID;
	private int soundID1;
  private AudioSource bombSource;
  
  //missiles
  public float missileSpeed = 400.0f;
  
  private int lastMeteor = 5;
  /// <summary>
  /// Only one action per touch. It is cleared on the frame that acts and set again once the touch
  /// count is not 1.
  /// </summary>
  private bool touchRelease = true;
  /// <summary>
  /// Filled only in level1. destroySheep removes entries from the end.
  /// </summary>
  private List<GameObject> sheep = new List<GameObject>() ;
  /// <summary>
  /// Lights still standing. spaceman falls back to the first entry, so order decides which light is
  /// picked next.
  /// </summary>
  private List<int> beamDone = new List<int> {1,2,3};
  
  
  // Use this for initialization
  void Start ()
  {
		
		AndroidNativeAudio.makePool(1);
    // Played when a visible meteor reaches the trigger without ending the level.
    bombSource = gameObject.GetComponent<AudioSource>();
    
    // These ids are used by checkHits: the first plays on a meteor hit, the second on a missed
    // tap.
    soundID = AndroidNativeAudio.load("GunFire.wav");
		soundID1 = AndroidNativeAudio.load("comedy_spring.wav");
    
    startAnim = startObj.GetComponent<Animator>();
    metAnim = scoreLbl.GetComponent<Animator>();
    sheepAnim = sheepLbl.GetComponent<Animator>();
    // Challenge levels hide the normal count sprite and show the challenge one.
    if (gameSettings.challengeLevel){
      UISprite metLbl = scoreLbl.GetComponent<UISprite>();
      metLbl.enabled = false;
      UISprite metChLbl = scoreChLbl.GetComponent<UISprite>();
      metChLbl.enabled = true;
    }
    // The pink renderers are assigned only in level5 and stay null elsewhere, so resetBeam and
    // doGravityBeam depend on this branch.
    if (Application.loadedLevelName == "level5"){
      //level 5 objs
      pink1 = pinkLight1.GetComponent<SpriteRenderer>();
      pink2 = pinkLight2.GetComponent<SpriteRenderer>();
      pink3 = pinkLight3.GetComponent<SpriteRenderer>();
      pinkB1 = pinkBeam1.GetComponent<SpriteRenderer>();
      pinkB2 = pinkBeam2.GetComponent<SpriteRenderer>();
      pinkB3 = pinkBeam3.GetComponent<SpriteRenderer>();
      crossPosition = crosshairSprite.transform.position;
    }
    // If the start animation has already started, gameplay can begin on the first frame.
    gameSettings.startLevel = startAnim.GetBool("started");
    // In normal levels, using the starting count as maxScoreNum makes the speed scale run from 1
    // up to 1 + speedRatio as the count reaches 0.
    if (gameSettings.challengeLevel){
      scoreNum = 0;
      if (Application.loadedLevelName == "level5")
      {
        maxScoreNum = 10;
      }else{
        maxScoreNum = 100;
      }
      score.text = scoreNum.ToString();
    }else{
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
    
    // Start offsets are negative so meteors begin off screen. For example, meteor4's x is
    // Screen.width minus -0.4W, which is 1.4W, to the right.
    meteorMove1x = -0.1f * Screen.width;
    meteorMove2x = -0.2f * Screen.width;
    meteorMove3x = 0.0f;
    meteorMove4x = -0.4f * Screen.width;
    meteorMove5x = -0.5f * Screen.width;
    
    meteorMove1 = 0f;
    meteorMove2 = -0.2f * Screen.height;
    meteorMove3 = -0.3f * Screen.height;
    meteorMove4 = -0.4f * Screen.height;
    meteorMove5 = 0f;
    
    worldPos1.y = 0f;
    worldPos2.y = 4f * Screen.height / 3f;
    worldPos3.y = 9f * Screen.height / 8f;
    worldPos4.y = 7f * Screen.height / 6f;
    worldPos5.y = 0;
    
    worldPos1.z = 0f;
    worldPos2.z = 0f;
    worldPos3.z = 0;
    worldPos4.z = 0;
    worldPos5.z = 0;
    
    // Fixed axes: meteors 1 and 5 stay at mid height, and meteor3 stays at centre width.
    screenPos1.y=Screen.height/2.0f;
    screenPos5.y=Screen.height/2.0f;
    
    screenPos3.x=Screen.width/2.0f;
    
    
    if (Application.loadedLevelName == "level1"){
      // The search is recursive and may include the root object. Any transform whose name contains
      // "sheep" is collected, in hierarchy order.
      Transform[] ts = sheepObject.transform.GetComponentsInChildren<Transform>();
      foreach (Transform c in ts) {
        if (c.gameObject.name.Contains("sheep")){
          sheep.Add(c.gameObject);
        }
      }
    }
    if (gameSettings.difficultyLevel == "easy"){
      speed = 150f;
      speedRatio = 0f;
      speedX = 80f;
    }
    else if (gameSettings.difficultyLevel == "normal"){
      if(Application.loadedLevelName == "level5"){
        speed = 220f;
      }else{
        speed = 220f;
      }
      speedRatio = 0.2f;
      speedX = 110f;
    }
    else if (gameSettings.difficultyLevel == "insane"){
      speed = 240f;
      speedRatio = 0.4f;
      speedX = 120f;
    }
    // The red-meteor timer runs only in level2.
    if (Application.loadedLevelName == "level2"){
      hotLevel = true;
    }
    if (hotLevel){
      checkHot();
    }
    // The crosshair timer runs in every level, but only level5 acts on it.
    checkSpaceman();
  }
  
  // Update is called once per frame
  private void Update ()
  {
    // Nothing moves or takes taps until checkStart reports started.
    if (checkStart()){
      gameSettings.scoreNum = scoreNum;
      checkMissiles();
      checkHits();
      if (hotLevel){
        // The hot flag follows meteor1's current color, and checkHits reads it when meteor1 is
        // tapped.
        if (checkMeteorColor() == Color.red){
          gameSettings.hotMeteor = true;
        }else{
          gameSettings.hotMeteor = false;
        }
      }
      float speedScale = 1.0f;
      if (scoreNum < 0){
        scoreNum = 0;
      }
      if (!gameSettings.challengeLevel){
        if (scoreNum < maxScoreNum){
          // In normal levels the meteors speed up as the count falls toward zero. For example,
          // with maxScoreNum 100, scoreNum 40 and speedRatio 0.2, the scale is 1 + 60/100*0.2 =
          // 1.12. On easy, speedRatio is 0, so the scale stays at 1.
          speedScale = 1.0f + (float)(maxScoreNum-scoreNum)/maxScoreNum*speedRatio;
        }
      }else {
        // In challenge mode the count rises with each hit, so speed grows with it. For example,
        // level5 with maxScoreNum 10, scoreNum 5 and speedRatio 0.4 gives 1.2. Past maxScoreNum
        // the scale keeps growing without bound.
        speedScale = 1.0f + (float)scoreNum/maxScoreNum*speedRatio;
      }
      if (scoreNum <= 0 && !gameSettings.challengeLevel){
        scoreNum = 0;
        gameSettings.levelSuccess = true;
      }
      // Meteor speed scales with screen height, relative to an 800-pixel-tall screen, so crossing
      // time is the same on any device. For example, at speed 220, speedScale 1.1 and
      // Screen.height 1600, a meteor moves 484 pixels per second.
      float moveOffset = speed * speedScale * Time.deltaTime * ((float)Screen.height/800);
      meteorMove2 += moveOffset;
      meteorMove3 += moveOffset;
      meteorMove4 += moveOffset;
      
      // Screen y runs upward, so a growing meteorMove lowers the meteor from the top edge.
      screenPos2.y = Screen.height - meteorMove2;
      screenPos3.y = Screen.height - meteorMove3;
      screenPos4.y = Screen.height - meteorMove4;
      
      // Horizontal speed is scaled to a 480-pixel-wide screen, in the same way as the vertical
      // speed.
      float moveOffsetX = speedX * speedScale * Time.deltaTime * ((float)Screen.width/480);
      meteorMove1x += moveOffsetX;
      meteorMove2x += moveOffsetX;
      meteorMove4x += moveOffsetX;
      meteorMove5x += moveOffsetX;
      
      screenPos1.x = meteorMove1x;
      screenPos2.x = meteorMove2x;
      // Meteors 4 and 5 are mirrored from the right edge, so a growing offset moves them left.
      screenPos4.x = Screen.width-meteorMove4x;
      screenPos5.x = Screen.width-meteorMove5x;
      
      // Screen z is 0 here, and z is reset to 0 after the conversion so every meteor stays on the
      // 2D plane.
      meteor1.transform.position = Camera.main.ScreenToWorldPoint(screenPos1);
      meteor1.transform.position = new Vector3(meteor1.transform.position.x,meteor1.transform.position.y,0);   
      
      meteor2.transform.position = Camera.main.ScreenToWorldPoint(screenPos2);
      meteor2.transform.position = new Vector3(meteor2.transform.position.x,meteor2.transform.position.y,0);
      
      meteor3.transform.position = Camera.main.ScreenToWorldPoint(screenPos3);
      meteor3.transform.position = new Vector3(meteor3.transform.position.x,meteor3.transform.position.y,0);
      
      meteor4.transform.position = Camera.main.ScreenToWorldPoint(screenPos4);
      meteor4.transform.position = new Vector3(meteor4.transform.position.x,meteor4.transform.position.y,0);
      
      meteor5.transform.position = Camera.main.ScreenToWorldPoint(screenPos5);
      meteor5.transform.position = new Vector3(meteor5.transform.position.x,meteor5.transform.position.y,0);
    }
  }
  
  /// <summary>
  /// Picks a fresh random delay. When it elapses spaceDone goes false, and the next meteor entering
  /// the trigger in level5 moves the crosshair.
  /// </summary>
  private void checkSpaceman(){
    spaceTime = Random.Range(hotMin, hotMax);
    StartCoroutine(spaceDelay());
  }
  
  IEnumerator spaceDelay() {
      yield return new WaitForSeconds(spaceTime);
      spaceDone = false;
  }
  
  /// <summary>
  /// Two seconds after the crosshair moves, crossDone goes false, and the next meteor entering the
  /// trigger returns the crosshair to rest.
  /// </summary>
  IEnumerator crossDelay() {
      yield return new WaitForSeconds(2);
      crossDone = false;
  }
  
  /// <summary>
  /// Moves the crosshair onto light ind. If that light was already removed, it uses beamDone[0] and
  /// stores it in spaceNum for doGravityBeam. For example, with beamDone {2,3} and ind 1, the
  /// crosshair goes to light 2. In challenge levels an empty list is refilled. Otherwise the
  /// crosshair stays put.
  /// </summary>
  private void spaceman(int ind){
    if (gameSettings.challengeLevel && beamDone.Count == 0){
      resetBeam();
    }
    if (beamDone.Count == 0){
      return;
    }
    bool doBeam = false;
    if (!beamDone.Contains(ind)){
      doBeam = true;
    }
    if (doBeam){
      spaceNum = beamDone[0];
      ind = spaceNum;
    }
    if (ind == 1){
      crosshairSprite.transform.position = pinkLight1.transform.position;
    }else if (ind == 2){
      crosshairSprite.transform.position = pinkLight2.transform.position;
    }else if (ind == 3){
      crosshairSprite.transform.position = pinkLight3.transform.position;
    }
  }
  
  
  
  /// <summary>
  /// Restarts the red-meteor timer with a new random delay. hotDelay then clears colorDone.
  /// </summary>
  private void checkHot(){
    hotTime = Random.Range(hotMin, hotMax);
    StartCoroutine(hotDelay());
  }
  
  IEnumerator hotDelay() {
      yield return new WaitForSeconds(hotTime);
      colorDone = false;
  }
  
  private Color checkMeteorColor(){
    SpriteRenderer spriteRenderer = meteor1.GetComponent<SpriteRenderer>();
    return spriteRenderer.color;
  }
  
  /// <summary>
  /// The color changes only while meteor1 is off the left of the screen, since it travels sideways
  /// at mid height, so the player never sees it switch.
  /// </summary>
  private void redMeteor(){
    // The color changes only while the meteor is off the left of the screen (it travels sideways
    // at mid height), so the player never sees it switch.
    if (Camera.main.WorldToScreenPoint(meteor1.transform.position).x < 0){
      SpriteRenderer spriteRenderer = meteor1.GetComponent<SpriteRenderer>();
      spriteRenderer.color =  Color.red;
    }
  }
  
  /// <summary>
  /// Runs when meteor1 respawns with no pending red, so a red meteor1 lasts a single crossing.
  /// </summary>
  private void whiteMeteor(){
    SpriteRenderer spriteRenderer = meteor1.GetComponent<SpriteRenderer>();
    spriteRenderer.color =  Color.white;
  }
  
  /// <summary>
  /// Fires for anything entering this object's trigger. Missiles and hidden, already tapped meteors
  /// skip the count, sheep and explosion handling, but every meteor is still respawned below.
  /// </summary>
  private void OnTriggerEnter2D(Collider2D col)
   {
    if (col.gameObject.renderer.enabled && !col.name.Contains("missile")){
      // In level5 a meteor reaching the trigger leaves the count unchanged, since only crosshair
      // strikes change it.
      if (Application.loadedLevelName != "level5"){
	      if (!gameEnded){
	        if (!gameSettings.challengeLevel){
	          scoreNum--;
	        }else {
	          scoreNum++;
	        }
	      }
	      score.text = scoreNum.ToString();
      }
      if ((scoreNum <= meteorWarning) && !gameSettings.challengeLevel){
        metAnim.SetBool("metWarning",true);
      }
      // A count of 0 in normal levels wins, and the last meteor costs no sheep.
      if (scoreNum <= 0 && !gameSettings.challengeLevel){
        scoreNum = 0;
        gameSettings.levelSuccess = true;
        StartCoroutine(endGame());
      }else{
        
        if (gameSettings.sound == 1){
          bombSource.Play();
        }
        score.text = scoreNum.ToString();
        fxHelper.Instance.gExplosion(new Vector3(col.gameObject.transform.position.x,col.gameObject.transform.position.y,0));
        // The fire stage comes from the sheep count before this hit's sheep is removed. For
        // example, 6 gives 0, 5 gives 1, 3 gives 2 and 2 gives 3.
        if (Application.loadedLevelName == "level3"){
          if (sheepNum == 6){
            fxHelper.Instance.fireDamage(0);
          }else if (sheepNum > 4){
            fxHelper.Instance.fireDamage(1);
          }else if (sheepNum > 2){
            fxHelper.Instance.fireDamage(2);
          }else{
            fxHelper.Instance.fireDamage(3);
          }
        }
        destroySheep();
        if (Application.loadedLevelName == "level5"){
          if (!fxHelper.Instance.flashStarted){
            fxHelper.Instance.whiteFlash();
          }
        }
      }
    }
    // The name suffix picks which meteor's fields meteorDestroy resets through its ref parameters.
    if (col.name.Contains("_0")){
      meteorDestroy(ref screenPos1,ref meteorMove1,1,ref meteorMove1x);
	  }else if (col.name.Contains("_1")){
      meteorDestroy(ref screenPos2,ref meteorMove2,2,ref meteorMove2x);
	  }else if (col.name.Contains("_2")){
      meteorDestroy(ref screenPos3,ref meteorMove3,3,ref meteorMove3x);
	  }else if (col.name.Contains("_3")){
      meteorDestroy(ref screenPos4,ref meteorMove4,4,ref meteorMove4x);
	  }else if (col.name.Contains("_4")){
      meteorDestroy(ref screenPos5,ref meteorMove5,5,ref meteorMove5x);
	  }
    // Showing the meteor again makes a tapped, hidden meteor reappear after it respawns.
    if (col.gameObject.name.Contains("meteor") && !gameEnded){
      col.gameObject.renderer.enabled = true;
      if (col.gameObject.particleSystem != null){
        col.gameObject.particleSystem.enableEmission = true;
      }
      // Once the hot timer has fired, the next meteor to arrive makes redMeteor try to recolor
      // meteor1, whichever meteor arrived, and the timer restarts.
      if (hotLevel && !colorDone){
        redMeteor();
        checkHot();
        colorDone = true;
      }else if (col.gameObject == meteor1){
        whiteMeteor();
      }
      if (Application.loadedLevelName == "level5"){
        if (!spaceDone){
          spaceNum = gen3Rnd();
          spaceman(spaceNum);
          checkSpaceman();
          spaceDone = true;
          StartCoroutine(crossDelay());
        }
      }
      if (Application.loadedLevelName == "level5"){
        if (!crossDone){
          crosshairSprite.transform.position = crossPosition;
          crossDone = true;
        }
      }
    }else if (col.gameObject.name.Contains("missile")){
      col.gameObject.renderer.enabled = false;
      if (fxHelper.Instance.missileList.Count > 0)
      {
        // A missile that hits is hidden and taken off the list.
        fxHelper.Instance.missileList.Remove(col.gameObject);
      }
    }
  }
  
  /// <summary>
  /// Setting gameEnded stops the count changes, the taps and the respawns. From then on,
  /// meteorDestroy hides meteors instead.
  /// </summary>
  IEnumerator endGame() {
		AndroidNativeAudio.releasePool();
    gameEnded = true;
    if (Application.loadedLevelName == "level5" && gameSettings.levelSuccess){
      if (bigBeam.activeSelf){
        bigBeam.SetActive(false);
      }
    }
    yield return new WaitForSeconds(1);
    // Raises the saved level for the current difficulty only if this level is at or past it. For
    // example, with loadedLevel 3 and currentLevel 3, the saved value becomes 4. With currentLevel
    // 5 it stays 5.
    if (gameSettings.levelSuccess && !gameSettings.endLevel && !gameSettings.challengeLevel && !gameSettings.quickLevel){
      //Unlock next level
	    if (gameSettings.difficultyLevel == "normal"){	
	      if (Application.loadedLevel >= gameSettings.currentLevel){
	        gameSettings.currentLevel = Application.loadedLevel + 1;
	        }
	      PlayerPrefs.SetInt("currentLevel",gameSettings.currentLevel);
	    }else if (gameSettings.difficultyLevel == "easy"){	
	      if (Application.loadedLevel >= gameSettings.currentLevelEasy){
	        gameSettings.currentLevelEasy = Application.loadedLevel + 1;
	        }
	      PlayerPrefs.SetInt("currentLevelEasy",gameSettings.currentLevelEasy);
	    }else if (gameSettings.difficultyLevel == "insane"){
	      if (Application.loadedLevel >= gameSettings.currentLevelInsane){
	        gameSettings.currentLevelInsane = Application.loadedLevel + 1;
	        }
	      PlayerPrefs.SetInt("currentLevelInsane",gameSettings.currentLevelInsane);
	    }
    }
    if (gameSettings.challengeLevel){
      gameSettings.levelScore = scoreNum;
    }
    // Because endLevel is checked above, a later endGame run in the same scene skips the unlock.
    gameSettings.endLevel = true;
  }
  
  /// <summary>
  /// Removes one sheep, and the last object in the level1 list along with it. The game ends when
  /// the count reaches 0, and each further call with none left starts endGame again.
  /// </summary>
  public void destroySheep(){
    if (sheepNum >= 1){
    	if (Application.loadedLevelName == "level1" && sheep.Count >= 1){
    	  Destroy(sheep[sheep.Count-1]);
    	  sheep.RemoveAt(sheep.Count-1);
    	}
      sheepNum--;
      sheepScore.text = sheepNum.ToString();
      if (sheepNum <= sheepWarning){
        sheepAnim.SetBool("sheepWarning",true);
      }
      if (sheepNum == 0){
        StartCoroutine(endGame());
      }
    }else{
      StartCoroutine(endGame());
    }
  }
  
  /// <summary>
  /// Moves each listed missile down the screen in screen space, missileSpeed pixels per second.
  /// Null entries are skipped.
  /// </summary>
  private void checkMissiles(){
    if (fxHelper.Instance.missileList.Count > 0)
      {
        foreach (GameObject missile in fxHelper.Instance.missileList){
          if (missile != null){
            missileMove = missileSpeed * Time.deltaTime;
            Vector3 p = Camera.main.WorldToScreenPoint(missile.transform.position);
            screenPosMissile = p;
            screenPosMissile.y = p.y - missileMove;
            missile.transform.position = Camera.main.ScreenToWorldPoint(screenPosMissile);
          }
        }
      }
  }
  
  /// <summary>
  /// Once the start animator's flag is on, a coroutine sets startLevel one second later. Until then
  /// the stored flag, false at first, is returned.
  /// </summary>
  private bool checkStart(){
    if (startAnim.GetBool("started")){
      StartCoroutine(DoDelay());
    }
    return gameSettings.startLevel;
  }
  
   IEnumerator DoDelay() {
      yield return new WaitForSeconds(1);
      gameSettings.startLevel = true;
  }
  
  /// <summary>
  /// Acts only on a single touch, once per press. Layer mask 1 limits the overlap test to the
  /// Default layer.
  /// </summary>
  private void checkHits(){
    if (!gameEnded){
	    if(Input.touchCount == 1){
	      if (touchRelease){
	        Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
	        Vector2 touchPos = new Vector2(wp.x,wp.y);
	        Collider2D hitObject = Physics2D.OverlapPoint(touchPos, 1);
	        if (hitObject){
	          
	          if (hitObject.gameObject.name.Contains("meteor")){
	            // Hiding a meteor makes it a kill. It keeps moving invisibly until the trigger
	            // respawns it.
	            if (hitObject.gameObject.renderer.enabled){
                if (gameSettings.sound == 1){
                  AndroidNativeAudio.play(soundID,1f,-1f,1,0,1f);
                }
                // While meteor1 is red, tapping the meteor with this exact name flashes the screen
                // and ends the game.
                if (hitObject.gameObject.name == "meteor grey1r_0" && gameSettings.hotMeteor){
                  fxHelper.Instance.whiteFlash();
                  StartCoroutine(endGame());
                }
                hitObject.gameObject.renderer.enabled = false;
                hitObject.gameObject.particleSystem.enableEmission = false;
                fxHelper.Instance.explosion(wp);
                if (Application.loadedLevelName != "level5"){
				          if (!gameEnded){
				            if (!gameSettings.challengeLevel){
				              scoreNum--;
				            }else {
				              scoreNum++;
				            }
				          }
				        }
                if ((scoreNum <= meteorWarning)  & !gameSettings.challengeLevel){
                  metAnim.SetBool("metWarning",true);
                }
                if (scoreNum <= 0  & !gameSettings.challengeLevel){
                  scoreNum = 0;
                  gameSettings.levelSuccess = true;
                  StartCoroutine(endGame());
                }
                score.text = scoreNum.ToString();
	            }
	          }
	          // A crosshair strike returns the crosshair and advances the light's state. The count
	          // drops but never below 0 here, and in challenge levels it rises.
	          if(hitObject.gameObject.name == "crosshair"){
              fxHelper.Instance.explosion(wp);
              crosshairSprite.transform.position = crossPosition;
              doGravityBeam();
              if (!gameEnded){
	              if (scoreNum > 0 && !gameSettings.challengeLevel){
	                scoreNum--;
	              }else if (gameSettings.challengeLevel){
	                scoreNum++;
	              }
	            }
              score.text = scoreNum.ToString();
	          }
	        }else{
	          // A tap on empty space plays the miss sound and launches a missile at the tapped
	          // world point.
	          if (gameSettings.sound == 1){
	            AndroidNativeAudio.play(soundID1,1f,-1f,1,0,1f);
	          }
	          fxHelper.Instance.missile(wp);
	        }
	        touchRelease = false;
	      }
	    }else{
	      touchRelease = true;
	    }
    }
  }
  
  /// <summary>
  /// Restores all three lights and beams to visible and white, clears the strike flags and refills
  /// beamDone.
  /// </summary>
  private void resetBeam(){
    firstStrike1 = false;
    firstStrike2 = false;
    firstStrike3 = false;
    beamDone = new List<int> {1,2,3};
    pink1.enabled = true;
    pinkB1.enabled = true;
    pink1.color = Color.white;
    pinkB1.color = Color.white;
    pink2.enabled = true;
    pinkB2.enabled = true;
    pink2.color = Color.white;
    pinkB2.color = Color.white;
    pink3.enabled = true;
    pinkB3.enabled = true;
    pinkB3.color = Color.white;
    pink3.color = Color.white;
  }
  
  /// <summary>
  /// Acts on spaceNum, the light the crosshair was last placed on. For example, two strikes on
  /// light 2 turn it red and then hide it, leaving beamDone {1,3}.
  /// </summary>
  private void doGravityBeam(){
    if (gameSettings.sound == 1){
      levelUp.Play();
    }
    if (spaceNum == 1){
      pink1.color = Color.red;
      pinkB1.color = Color.red;
      if (firstStrike1){
        pink1.enabled = false;
        pinkB1.enabled = false;
        if (beamDone.Contains(1)){
          beamDone.Remove(1);
        }
      }
      firstStrike1 = true;
    }else if (spaceNum == 2){
      pink2.color = Color.red;
      pinkB2.color = Color.red;
      if (firstStrike2){
        pink2.enabled = false;
        pinkB2.enabled = false;
        if (beamDone.Contains(2)){
          beamDone.Remove(2);
        }
      }
      firstStrike2 = true;
    }else if (spaceNum == 3){
      pink3.color = Color.red;
      pinkB3.color = Color.red;
      if (firstStrike3){
        pink3.enabled = false;
        pinkB3.enabled = false;
        if (beamDone.Contains(3)){
          beamDone.Remove(3);
        }
      }
      firstStrike3 = true;
    }
  }
  
  /// <summary>
  /// Random.value covers 0 to 1 inclusive, so the result is 1 up to 0.33, 2 up to 0.66 and 3 above
  /// that.
  /// </summary>
  private int gen3Rnd(){
    float rnd = Random.value;
    int rndNum = 0;
    if (rnd <= 0.33){
      rndNum = 1;
    }else if (rnd <= 0.66){
      rndNum = 2;
    }else{
      rndNum = 3;
    }
    return rndNum;
  }
  
  /// <summary>
  /// Splits Random.value into fifths, giving 1 to 5.
  /// </summary>
  private int genRnd(){
    float rnd = Random.value;
    int rndNum = 0;
    if (rnd <= 0.2){
      rndNum = 1;
    }else if (rnd <= 0.4){
      rndNum = 2;
    }else if (rnd <= 0.6){
      rndNum = 3;
    }else if (rnd <= 0.8){
      rndNum = 4;
    }else{
      rndNum = 5;
    }
    return rndNum;
  }
  
  /// <summary>
  /// The ref parameters write back into the chosen meteor's fields. For example, meteor2 with
  /// genRnd 3 on a 1080x1920 screen gets metMoveX -324 and metMove -576, so it restarts at x -324
  /// and y 2496. Sharing one number keeps the diagonal path on its line.
  /// </summary>
  private void meteorDestroy(ref Vector3 screenPos, ref float metMove, int metNum,ref float metMoveX){
    if (!gameEnded){
	    if (metNum == 1){
	      metMoveX = -(genRnd() * widthOffset) * Screen.width;
	      metMove = 0f;
	    }else if (metNum == 2){
	      int genNum = genRnd();
	      metMoveX = -(genNum * widthOffset) * Screen.width;
	      metMove = -(genNum * heightOffset) * Screen.height;
	    }else if (metNum == 3){
	      metMoveX = 0f;
	      metMove = -(genRnd() * heightOffset) * Screen.height;
	    }else if (metNum == 4){
	      int genNum = genRnd();
	      metMoveX = -(genNum * widthOffset) * Screen.width;
	      metMove = -(genNum * heightOffset) * Screen.height;
	    }else if (metNum == 5){
	      metMoveX = -(genRnd() * widthOffset) * Screen.width;
	      metMove = 0f;
	    }
	    lastMeteor = metNum;
    }else{
      // After the game ends, any meteor reaching the trigger hides all five meteors and stops
      // their emission.
      meteor1.renderer.enabled = false;
      if (meteor1.particleSystem != null){
        meteor1.particleSystem.enableEmission = false;
      }
      meteor2.renderer.enabled = false;
      if (meteor2.particleSystem != null){
        meteor2.particleSystem.enableEmission = false;
      }
      meteor3.renderer.enabled = false;
      if (meteor3.particleSystem != null){
        meteor3.particleSystem.enableEmission = false;
      }
      meteor4.renderer.enabled = false;
      if (meteor4.particleSystem != null){
        meteor4.particleSystem.enableEmission = false;
      }
      meteor5.renderer.enabled = false;
      if (meteor5.particleSystem != null){
        meteor5.particleSystem.enableEmission = false;
      }
    }
  }
}
