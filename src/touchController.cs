/*
 * Runs the in-level end menu for each game scene. It hides the menu on start, then watches the
 * shared gameSettings flags each frame; once gameSettings.endLevel is raised, it shows a win or
 * lose panel with level-specific text. In challenge mode it also records a new best score per
 * level and difficulty into gameSettings and PlayerPrefs, and offers score sharing and a Google
 * Play leaderboard. The remaining methods reload the scene, move to the next level or the story
 * scene, or return to scene 0, resetting the shared flags before each load. The endDone latch
 * pairs with gameSettings.endLevel so the panel is built once per ending, and setSaves must run
 * before the leaderboard path because it is what picks currentlevelBoard.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class touchController : MonoBehaviour {
	/// <summary>
	/// Scene objects and widgets assigned in the Inspector. Start and reloadLevel hide the end-menu
	/// sprites and checkIngame shows them, toggling each button's collider along with its
	/// visibility so a hidden button cannot be hit.
	/// </summary>
	public GameObject startObj;
	public GameObject butterfly1;
	public GameObject butterfly2;
	public GameObject crabOject;
	public UILabel ingameText;
	public UILabel menuScore;
	public UISprite backMenu;
	public UISprite redButton;
	public UISprite yellowButton1;
	public UISprite yellowButton2;
	public UISprite yesTxt;
	public UISprite noTxt;
	public UISprite sheepHead;
	public UISprite nextTxt;
	public UISprite againTxt;
	public UISprite exitText;
	public UISprite alienHead;
	public UISprite facebookBtn;
	public UISprite postBtn;
	public UISprite scoreHeader;
	public UISprite newRecord;
	public UISprite purchaseHeader;
	public UISprite greenButton;
	public UISprite buyText;
	/// <summary>
	/// wonSound, lostSound and endSound play only when gameSettings.sound is 1, while checkHits
	/// plays startSound without that check.
	/// </summary>
	public AudioSource startSound;
	public AudioSource wonSound;
	public AudioSource lostSound;
	public AudioSource endSound;
	private bool success;
	private List<object> friends;
	private Dictionary<string, string> profile;
	/// <summary>
	/// The AudioSource on this same GameObject, looked up in Start and used as background music.
	/// </summary>
	private AudioSource backSource;
	/// <summary>
	/// Both animators are fetched when first needed, in checkHits and checkIngame, not cached in
	/// Start.
	/// </summary>
	private Animator startAnim;
	private Animator inGameAnim;
	private bool gameStarted;
	/// <summary>
	/// Latch set once checkIngame has run for the current ending, so Update does not rebuild the
	/// panel every frame while gameSettings.endLevel stays true. reloadLevel and the story return
	/// in nextLevel clear it again.
	/// </summary>
	private bool endDone;
	private string meQueryString = "/v2.0/me?fields=id,first_name";
	/// <summary>
	/// Leaderboard IDs, one per level slot, with slot 7 belonging to the Episode1Boss scene.
	/// setSaves copies the one matching the loaded scene into currentlevelBoard.
	/// </summary>
	private string leaderBoardIDLevel1 = "YOUR_LEADERBOARD_ID_LEVEL1";
	private string leaderBoardIDLevel2 = "YOUR_LEADERBOARD_ID_LEVEL2";
	private string leaderBoardIDLevel3 = "YOUR_LEADERBOARD_ID_LEVEL3";
	private string leaderBoardIDLevel4 = "YOUR_LEADERBOARD_ID_LEVEL4";
	private string leaderBoardIDLevel5 = "YOUR_LEADERBOARD_ID_LEVEL5";
	private string leaderBoardIDLevel6 = "YOUR_LEADERBOARD_ID_LEVEL6";
	private string leaderBoardIDLevel7 = "YOUR_LEADERBOARD_ID_LEVEL7";
	private string leaderBoardIDLevel8 = "YOUR_LEADERBOARD_ID_LEVEL8";
	private string leaderBoardIDLevel9 = "YOUR_LEADERBOARD_ID_LEVEL9";
	private string leaderBoardIDLevel10 = "YOUR_LEADERBOARD_ID_LEVEL10";
	private string leaderBoardIDLevel11 = "YOUR_LEADERBOARD_ID_LEVEL11";
	private string leaderBoardIDLevel12 = "YOUR_LEADERBOARD_ID_LEVEL12";
	private string leaderBoardIDLevel13 = "YOUR_LEADERBOARD_ID_LEVEL13";
	private string leaderBoardIDLevel14 = "YOUR_LEADERBOARD_ID_LEVEL14";
	/// <summary>
	/// Leaderboard used by playLoggedIn. It is assigned only inside setSaves, so it holds the board
	/// of the last scene setSaves recognised, or keeps its initial value if none matched.
	/// </summary>
	private string currentlevelBoard = string.Empty;
	private string username = string.Empty;

	private bool touchRelease = true;

	// Use this for initialization
	void Awake () {
		// Awake runs before Start, so initComplete is passed to FB.Init before any other setup in
		// this component.
		FB.Init(initComplete);
	}

	void Start() {
		// The ad setup call runs only while gameSettings.adReceived is 0. The interstitial load
		// below runs in every scene, and nextLevel later shows it through RenderInterstitial.
		if (gameSettings.adReceived == 0) {
			MmediaAd.Instance().Init(string.Empty, string.Empty, string.Empty, "YOUR_MMEDIA_APP_ID", string.Empty);
		}
		MmediaAd.Instance().LoadInterstitialAd(true);
		// Hide every end-menu widget and disable its collider so nothing of the menu is visible or
		// tappable while the level plays; checkIngame turns them back on.
		backMenu.enabled = false;
		redButton.enabled = false;
		yellowButton1.enabled = false;
		yellowButton2.enabled = false;
		redButton.collider.enabled = false;
		yellowButton1.collider.enabled = false;
		yellowButton2.collider.enabled = false;
		greenButton.collider.enabled = false;
		greenButton.enabled = false;
		postBtn.collider.enabled = false;
		postBtn.enabled = false;
		facebookBtn.enabled = false;
		facebookBtn.collider.enabled = false;
		// gameSettings is accessed through its type, so its static flags survive scene loads. A
		// stale endLevel left over from the previous scene would make Update open the menu on the
		// first frame.
		gameSettings.endLevel = false;
		gameSettings.levelSuccess = false;

		// Activate the Google Play Game Platform
		GooglePlayGames.PlayGamesPlatform.Activate ();
		backSource = gameObject.GetComponent<AudioSource>();
		// Background music plays in every scene except level4.
		if (Application.loadedLevelName != "level4") {
			backSource.Play ();
		}


	}
	
	// Update is called once per frame
	void Update () {
		// Polls the shared end flag each frame. The endDone check makes checkIngame run once per
		// ending instead of on every frame.
		if (gameSettings.endLevel && !endDone) {
			checkIngame();
			endDone = true;		
		}
	}

	void RenderInterstitial() {
		MmediaAd.Instance().ShowInterstitialAd();
	}

	/// <summary>
	/// Starts the level by playing the start sound and setting the start object's Animator bool
	/// 'started'. level1 also destroys its two butterfly objects, and level14 raises both boss
	/// flags in gameSettings; other scenes do only the common part.
	/// </summary>
	void checkHits() {
		startSound.Play();
		startAnim = startObj.GetComponent<Animator>();
		startAnim.SetBool("started",true);
		if (Application.loadedLevelName == "level1") {
			Destroy(butterfly1);
			Destroy(butterfly2);
		} else if (Application.loadedLevelName == "level14") {
			gameSettings.endBossPhase = true;
			gameSettings.startBossLevel = true;
		}
	}

	/// <summary>
	/// Hides the end menu, clears the shared end flags and the endDone latch, then reloads the
	/// current scene by its index. Story mode hides the story widgets and challenge mode hides the
	/// score and sharing widgets, mirroring what checkIngame showed for each mode.
	/// </summary>
	void reloadLevel() {
		// flashFail replaces the lose text in checkIngame, so it is cleared before a retry.
		gameSettings.flashFail = false;
		backMenu.enabled = false;
		redButton.collider.enabled = false;
		redButton.enabled = false;
		yellowButton1.collider.enabled = false;
		yellowButton2.collider.enabled = false;
		yellowButton1.enabled = false;
		yellowButton2.enabled = false;
		greenButton.collider.enabled = false;
		greenButton.enabled = false;
		nextTxt.enabled = false;
		againTxt.enabled = false;
		exitText.enabled = false;
		buyText.enabled = false;
		if (!gameSettings.challengeLevel) {
			sheepHead.enabled = false;
			ingameText.enabled = false;
			yesTxt.enabled = false;
			noTxt.enabled = false;
		}else {
			facebookBtn.collider.enabled = false;
			facebookBtn.enabled = false;
			postBtn.collider.enabled = false;
			postBtn.enabled = false;
			purchaseHeader.enabled = false;
			scoreHeader.enabled = false;
			menuScore.enabled = false;
			newRecord.enabled = false;
		}
		gameSettings.endLevel = false;
		endDone = false;
		gameSettings.levelSuccess = false;
		int currentLevel = Application.loadedLevel;
		Application.LoadLevel (currentLevel);
	}

	void nextLevel() {
		// The interstitial is shown on every call, even when neither branch below does anything
		// else.
		RenderInterstitial();
		// Finishing level14 in story mode ends the game without loading a scene. The panel is
		// stripped down, the message names the difficulty (for example 'normal'), and the alien
		// head appears.
		if (Application.loadedLevelName == "level14" && gameSettings.levelSuccess && !gameSettings.challengeLevel && !gameSettings.quickLevel) {
			disableInGame();
			ingameText.text = "Congratulations\nYou have\nSaved the world\non " + gameSettings.difficultyLevel + "\n difficulty";
			alienHead.enabled = true;
			if (gameSettings.sound == 1) {
				endSound.Play ();
			}
		} else if (gameSettings.levelSuccess || gameSettings.challengeLevel || gameSettings.quickLevel || gameSettings.level4Done == 1) {
			int currentLevel =0;
			bool goBackToStory = false;
			// Pick the progress counter for the current difficulty. Any other difficulty string
			// leaves it at 0.
			if (gameSettings.difficultyLevel == "normal") {
				currentLevel = gameSettings.currentLevel;
			} else if (gameSettings.difficultyLevel == "easy") {
				currentLevel = gameSettings.currentLevelEasy;
			} else if (gameSettings.difficultyLevel == "insane") {
				currentLevel = gameSettings.currentLevelInsane;
			}

			// Story mode returns to the story scene only after a win. Challenge and quick mode
			// load the next scene index, but only while the progress counter is above the loaded
			// scene index. Scene index is the level number plus one (see OnLoggedIn), so in level3
			// at index 4 with a counter of 5, index 5 is loaded.
			if (!gameSettings.challengeLevel && !gameSettings.quickLevel) {
				if (gameSettings.levelSuccess) {
					goBackToStory = true;
				}
			} else if (currentLevel > Application.loadedLevel) {
				Application.LoadLevel(Application.loadedLevel + 1);
				// sideMove is true only when the progress counter is exactly 3.
				if (currentLevel == 3) {
					gameSettings.sideMove = true;
				}else {
					gameSettings.sideMove = false;
				}
			}

			// Resets the flags and the latch, sets the story page and level, then loads scene 1.
			// storyLevel is the counter minus 2, so a counter of 5 gives storyLevel 3.
			if (goBackToStory) {
				gameSettings.endLevel = false;
				endDone = false;
				gameSettings.levelSuccess = false;
				gameSettings.storyPage = 0;
				if (currentLevel == 3) {
					gameSettings.sideMove = true;
				}else {
					gameSettings.sideMove = false;
				}
				gameSettings.storyLevel = currentLevel -2;
				Application.LoadLevel(1);
			}
		}
	}

	/// <summary>
	/// Strips the end panel down for the closing message. backMenu, exitText, ingameText and the
	/// red button stay visible, and the red button is moved to z = -1 while keeping its x and y.
	/// </summary>
	void disableInGame() {
		yellowButton1.collider.enabled = false;
		yellowButton2.collider.enabled = false;
		yellowButton1.enabled = false;
		yellowButton2.enabled = false;
		nextTxt.enabled = false;
		againTxt.enabled = false;
		redButton.transform.position = new Vector3(redButton.transform.position.x,redButton.transform.position.y,-1f);
		if (!gameSettings.challengeLevel) {
			sheepHead.enabled = false;
			yesTxt.enabled = false;
			noTxt.enabled = false;
		} else{
			facebookBtn.enabled = false;
			facebookBtn.collider.enabled = false;
			postBtn.collider.enabled = false;
			postBtn.enabled = false;
			
			scoreHeader.enabled = false;
			menuScore.enabled = false;
			newRecord.enabled = false;
		}
	}

	/// <summary>
	/// Returns to scene 0. The two ad objects are looked up by name and destroyed at once when
	/// present; GameObject.Find returns null for an absent object, so the checks simply skip it.
	/// </summary>
	void loadMenu() {
		GameObject adAgent = GameObject.Find("MmediaAdAgent");
		if (adAgent) {
			DestroyImmediate(adAgent);
		}
		GameObject adListener = GameObject.Find("MmediaAdListener");
		if (adListener) {
			DestroyImmediate(adListener);
		}
		gameSettings.endLevel = false;
		gameSettings.levelSuccess = false;
		// Uses the same difficulty lookup as nextLevel. storyLevel becomes the counter minus 2 and
		// the page is reset to 0, so an easy counter of 9 gives storyLevel 7.
		int currentLevel = 0;
		if (gameSettings.difficultyLevel == "normal") {
			currentLevel = gameSettings.currentLevel;
		} else if (gameSettings.difficultyLevel == "easy") {
			currentLevel = gameSettings.currentLevelEasy;
		} else if (gameSettings.difficultyLevel == "insane") {
			currentLevel = gameSettings.currentLevelInsane;
		}

		gameSettings.storyLevel = currentLevel - 2;
		gameSettings.storyPage = 0;
		Application.LoadLevel (0);
	}

	/// <summary>
	/// Picks the leaderboard for the loaded scene and stores a new best score. Scene levelN uses
	/// slot N and Episode1Boss uses slot 7. Each slot keeps separate easy, normal and insane bests
	/// in gameSettings (Save, SaveN, SaveI) and in PlayerPrefs keys such as 'level3NormalScore'. It
	/// returns true only when levelScore is strictly greater than the stored best: 1200 over 1000
	/// saves and returns true, while 1000 against 1000 returns false.
	/// </summary>
	bool setSaves() {
		if (Application.loadedLevelName == "level1") {
			// The board is set before the score test, so playLoggedIn reports to this level's
			// leaderboard whether or not the score is a record.
			currentlevelBoard = leaderBoardIDLevel1;
			if (gameSettings.difficultyLevel == "easy") {
				if (gameSettings.levelScore > gameSettings.level1Save) {
					gameSettings.level1Save = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level1EasyScore",gameSettings.level1Save);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "normal") {
				if (gameSettings.levelScore > gameSettings.level1SaveN) {
					gameSettings.level1SaveN = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level1NormalScore",gameSettings.level1SaveN);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "insane") {
				if (gameSettings.levelScore > gameSettings.level1SaveI) {
					gameSettings.level1SaveI = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level1InsaneScore",gameSettings.level1SaveI);
					return true;
				}
			
			}
		} else if (Application.loadedLevelName == "level2") {
			currentlevelBoard = leaderBoardIDLevel2;
			if (gameSettings.difficultyLevel == "easy") {
				if (gameSettings.levelScore > gameSettings.level2Save) {
					gameSettings.level2Save = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level2EasyScore",gameSettings.level2Save);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "normal") {
				if (gameSettings.levelScore > gameSettings.level2SaveN) {
					gameSettings.level2SaveN = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level2NormalScore",gameSettings.level2SaveN);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "insane") {
				if (gameSettings.levelScore > gameSettings.level2SaveI) {
					gameSettings.level2SaveI = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level2InsaneScore",gameSettings.level2SaveI);
					return true;
				}
			}
		} else if (Application.loadedLevelName == "level3") {
			currentlevelBoard = leaderBoardIDLevel3;
			if (gameSettings.difficultyLevel == "easy") {
				if (gameSettings.levelScore > gameSettings.level3Save) {
					gameSettings.level3Save = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level3EasyScore",gameSettings.level3Save);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "normal") {
				if (gameSettings.levelScore > gameSettings.level3SaveN) {
					gameSettings.level3SaveN = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level3NormalScore",gameSettings.level3SaveN);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "insane") {
				if (gameSettings.levelScore > gameSettings.level3SaveI) {
					gameSettings.level3SaveI = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level3InsaneScore",gameSettings.level3SaveI);
					return true;
				}
			}
		} else if (Application.loadedLevelName == "level4") {
			currentlevelBoard = leaderBoardIDLevel4;
			if (gameSettings.difficultyLevel == "easy") {
				if (gameSettings.levelScore > gameSettings.level4Save) {
					gameSettings.level4Save = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level4EasyScore",gameSettings.level4Save);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "normal") {
				if (gameSettings.levelScore > gameSettings.level4SaveN) {
					gameSettings.level4SaveN = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level4NormalScore",gameSettings.level4SaveN);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "insane") {
				if (gameSettings.levelScore > gameSettings.level4SaveI) {
					gameSettings.level4SaveI = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level4InsaneScore",gameSettings.level4SaveI);
					return true;
				}
			}
		} else if (Application.loadedLevelName == "level5") {
			currentlevelBoard = leaderBoardIDLevel5;
			if (gameSettings.difficultyLevel == "easy") {
				if (gameSettings.levelScore > gameSettings.level5Save) {
					gameSettings.level5Save = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level5EasyScore",gameSettings.level5Save);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "normal") {
				if (gameSettings.levelScore > gameSettings.level5SaveN) {
					gameSettings.level5SaveN = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level5NormalScore",gameSettings.level5SaveN);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "insane") {
				if (gameSettings.levelScore > gameSettings.level5SaveI) {
					gameSettings.level5SaveI = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level5InsaneScore",gameSettings.level5SaveI);
					return true;
				}
			}
		} else if (Application.loadedLevelName == "level6") {
			currentlevelBoard = leaderBoardIDLevel6;
			if (gameSettings.difficultyLevel == "easy") {
				if (gameSettings.levelScore > gameSettings.level6Save) {
					gameSettings.level6Save = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level6EasyScore",gameSettings.level6Save);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "normal") {
				if (gameSettings.levelScore > gameSettings.level6SaveN) {
					gameSettings.level6SaveN = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level6NormalScore",gameSettings.level6SaveN);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "insane") {
				if (gameSettings.levelScore > gameSettings.level6SaveI) {
					gameSettings.level6SaveI = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level6InsaneScore",gameSettings.level6SaveI);
					return true;
				}
			}
		} else if (Application.loadedLevelName == "Episode1Boss") {
			// This boss scene occupies slot 7 in the board, the save fields and the PlayerPrefs
			// keys.
			currentlevelBoard = leaderBoardIDLevel7;
			if (gameSettings.difficultyLevel == "easy") {
				if (gameSettings.levelScore > gameSettings.level7Save) {
					gameSettings.level7Save = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level7EasyScore",gameSettings.level7Save);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "normal") {
				if (gameSettings.levelScore > gameSettings.level7SaveN) {
					gameSettings.level7SaveN = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level7NormalScore",gameSettings.level7SaveN);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "insane") {
				if (gameSettings.levelScore > gameSettings.level7SaveI) {
					gameSettings.level7SaveI = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level7InsaneScore",gameSettings.level7SaveI);
					return true;
				}
			}
		} else if (Application.loadedLevelName == "level8") {
			currentlevelBoard = leaderBoardIDLevel8;
			if (gameSettings.difficultyLevel == "easy") {
				if (gameSettings.levelScore > gameSettings.level8Save) {
					gameSettings.level8Save = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level8EasyScore",gameSettings.level8Save);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "normal") {
				if (gameSettings.levelScore > gameSettings.level8SaveN) {
					gameSettings.level8SaveN = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level8NormalScore",gameSettings.level8SaveN);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "insane") {
				if (gameSettings.levelScore > gameSettings.level8SaveI) {
					gameSettings.level8SaveI = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level8InsaneScore",gameSettings.level8SaveI);
					return true;
				}
			}
		} else if (Application.loadedLevelName == "level9") {
			currentlevelBoard = leaderBoardIDLevel9;
			if (gameSettings.difficultyLevel == "easy") {
				if (gameSettings.levelScore > gameSettings.level9Save) {
					gameSettings.level9Save = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level9EasyScore",gameSettings.level9Save);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "normal") {
				if (gameSettings.levelScore > gameSettings.level9SaveN) {
					gameSettings.level9SaveN = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level9NormalScore",gameSettings.level9SaveN);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "insane") {
				if (gameSettings.levelScore > gameSettings.level9SaveI) {
					gameSettings.level9SaveI = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level9InsaneScore",gameSettings.level9SaveI);
					return true;
				}
			}
		} else if (Application.loadedLevelName == "level10") {
			currentlevelBoard = leaderBoardIDLevel10;
			if (gameSettings.difficultyLevel == "easy") {
				if (gameSettings.levelScore > gameSettings.level10Save) {
					gameSettings.level10Save = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level10EasyScore",gameSettings.level10Save);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "normal") {
				if (gameSettings.levelScore > gameSettings.level10SaveN) {
					gameSettings.level10SaveN = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level10NormalScore",gameSettings.level10SaveN);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "insane") {
				if (gameSettings.levelScore > gameSettings.level10SaveI) {
					gameSettings.level10SaveI = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level10InsaneScore",gameSettings.level10SaveI);
					return true;
				}
			}
		} else if (Application.loadedLevelName == "level11") {
			currentlevelBoard = leaderBoardIDLevel11;
			if (gameSettings.difficultyLevel == "easy") {
				if (gameSettings.levelScore > gameSettings.level11Save) {
					gameSettings.level11Save = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level11EasyScore",gameSettings.level11Save);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "normal") {
				if (gameSettings.levelScore > gameSettings.level11SaveN) {
					gameSettings.level11SaveN = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level11NormalScore",gameSettings.level11SaveN);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "insane") {
				if (gameSettings.levelScore > gameSettings.level11SaveI) {
					gameSettings.level11SaveI = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level11InsaneScore",gameSettings.level11SaveI);
					return true;
				}
			}
		} else if (Application.loadedLevelName == "level12") {
			currentlevelBoard = leaderBoardIDLevel12;
			if (gameSettings.difficultyLevel == "easy") {
				if (gameSettings.levelScore > gameSettings.level12Save) {
					gameSettings.level12Save = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level12EasyScore",gameSettings.level12Save);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "normal") {
				if (gameSettings.levelScore > gameSettings.level12SaveN) {
					gameSettings.level12SaveN = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level12NormalScore",gameSettings.level12SaveN);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "insane") {
				if (gameSettings.levelScore > gameSettings.level12SaveI) {
					gameSettings.level12SaveI = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level12InsaneScore",gameSettings.level12SaveI);
					return true;
				}
			}
		} else if (Application.loadedLevelName == "level13") {
			currentlevelBoard = leaderBoardIDLevel13;
			if (gameSettings.difficultyLevel == "easy") {
				if (gameSettings.levelScore > gameSettings.level13Save) {
					gameSettings.level13Save = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level13EasyScore",gameSettings.level13Save);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "normal") {
				if (gameSettings.levelScore > gameSettings.level13SaveN) {
					gameSettings.level13SaveN = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level13NormalScore",gameSettings.level13SaveN);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "insane") {
				if (gameSettings.levelScore > gameSettings.level13SaveI) {
					gameSettings.level13SaveI = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level13InsaneScore",gameSettings.level13SaveI);
					return true;
				}
			}
		} else if (Application.loadedLevelName == "level14") {
			currentlevelBoard = leaderBoardIDLevel14;
			if (gameSettings.difficultyLevel == "easy") {
				if (gameSettings.levelScore > gameSettings.level14Save) {
					gameSettings.level14Save = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level14EasyScore",gameSettings.level14Save);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "normal") {
				if (gameSettings.levelScore > gameSettings.level14SaveN) {
					gameSettings.level14SaveN = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level14NormalScore",gameSettings.level14SaveN);
					return true;
				}
			} else if (gameSettings.difficultyLevel == "insane") {
				if (gameSettings.levelScore > gameSettings.level14SaveI) {
					gameSettings.level14SaveI = gameSettings.levelScore;
					PlayerPrefs.SetInt ("level14InsaneScore",gameSettings.level14SaveI);
					return true;
				}
			}
		}

		// Reached when there is no record, the difficulty is unknown or the scene is not listed;
		// in the last case currentlevelBoard keeps its earlier value.
		return false;
	}

	/// <summary>
	/// Requests the listed permissions through FB.Login with LoginCallback when FB.IsLoggedIn is
	/// false; otherwise goes straight to OnLoggedIn.
	/// </summary>
	void facebook() {
		if (!FB.IsLoggedIn) {
			FB.Login ("public_profile,publish_actions", LoginCallback);
		}else {
			OnLoggedIn();
		}
	}

	/// <summary>
	/// Authenticates through Unity's Social API, which Start activated as the Google Play Games
	/// platform. The score is reported only on success; a failed sign-in does nothing.
	/// </summary>
	void googlePlay() {

		Social.localUser.Authenticate((bool success) => {
			if (success) {
				playLoggedIn();
			}

		});
	}

	/// <summary>
	/// Reports levelScore to currentlevelBoard, then opens that board's leaderboard UI from the
	/// callback. The callback does not check its success flag, so the board opens whatever the
	/// report result.
	/// </summary>
	void playLoggedIn() {
		Social.ReportScore( gameSettings.levelScore, currentlevelBoard, (bool success) => {
			//Report Score Callback
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(currentlevelBoard);
		});
	}

	/// <summary>
	/// An error hides the next-text sprite. Without an error, OnLoggedIn runs only if FB.IsLoggedIn
	/// is now true, so nothing is posted otherwise.
	/// </summary>
	void LoginCallback(FBResult result)
	{
		if (result.Error != null) {
			nextTxt.enabled = false;
		}else {
			if (FB.IsLoggedIn)
			{
	    	  OnLoggedIn();
			}
		}
	}

	void APICallback (FBResult result)
	{
	}

	/// <summary>
	/// Builds the feed entry. The link name is the loaded level's name in single quotes, chosen by
	/// scene index: index 2 maps to level 1 and index 15 to level 14, and any other index leaves it
	/// empty. The description carries the score and difficulty, for example "I Scored 1500 -
	/// difficulty 'insane'".
	/// </summary>
	void OnLoggedIn()
	{
		string linkName = string.Empty;
		switch (Application.loadedLevel) {
			case 2:
			linkName = "'"+gameSettings.level1Name+"'";
			break;
			case 3:
			linkName = "'"+gameSettings.level2Name+"'";
			break;
			case 4:
			linkName = "'"+gameSettings.level3Name+"'";
			break;
			case 5:
			linkName = "'"+gameSettings.level4Name+"'";
			break;
			case 6:
			linkName = "'"+gameSettings.level5Name+"'";
			break;
			case 7:
			linkName = "'"+gameSettings.level6Name+"'";
			break;
			case 8:
			linkName = "'"+gameSettings.level7Name+"'";
			break;
			case 9:
			linkName = "'"+gameSettings.level8Name+"'";
			break;
			case 10:
			linkName = "'"+gameSettings.level9Name+"'";
			break;
			case 11:
			linkName = "'"+gameSettings.level10Name+"'";
			break;
			case 12:
			linkName = "'"+gameSettings.level11Name+"'";
			break;
			case 13:
			linkName = "'"+gameSettings.level12Name+"'";
			break;
			case 14:
			linkName = "'"+gameSettings.level13Name+"'";
			break;
			case 15:
			linkName = "'"+gameSettings.level14Name+"'";
			break;						
		}

		FB.Feed(
			"", // to
			"http://www.studio.example/download_smash.html", // link
			linkName, // link name
			"Beat This!", // caption
			"I Scored "+gameSettings.levelScore.ToString()+" - difficulty '"+gameSettings.difficultyLevel+"'", // description
			"http://www.studio.example/smashforce-logoSmall.png", // picture
			"", // mediasource
			"", // actionName
			"", // actionLink
			"" // reference
			);
	}

	void initComplete() {
		if (FB.IsLoggedIn) {
		}
	}

	/// <summary>
	/// Builds the end-of-level panel once per ending, guarded by endDone in Update. It shows the
	/// shared buttons and texts, then the mode-specific widgets. It then starts the 'inGameMenu'
	/// animation and sets the win or lose message from gameSettings.endLevelStrings.
	/// </summary>
	void checkIngame() {
		backMenu.enabled = true;
		redButton.enabled = true;
		yellowButton1.enabled = true;
		redButton.collider.enabled = true;
		yellowButton1.collider.enabled = true;
		yellowButton2.enabled = true;
		yellowButton2.collider.enabled = true;
		nextTxt.enabled = true;
		againTxt.enabled = true;
		exitText.enabled = true;
		if (!gameSettings.challengeLevel) {
			sheepHead.enabled = true;
			ingameText.enabled = true;
			// Yes and no stay hidden here; the win or lose branch below enables the right one in
			// story mode.
			yesTxt.enabled = false;
			noTxt.enabled = false;
		} else {
			facebookBtn.enabled = true;
			facebookBtn.collider.enabled = true;
			// The post button appears only on insane difficulty, while the share button appears on
			// every difficulty.
			if (gameSettings.difficultyLevel == "insane") {
				postBtn.collider.enabled = true;
				postBtn.enabled = true;
			}
			scoreHeader.enabled = true;
			menuScore.enabled = true;
			menuScore.text = gameSettings.levelScore.ToString();
			// setSaves also picks currentlevelBoard, so it must run before any leaderboard report.
			// On a record, the badge shows and the win sound plays.
			if (setSaves()) {
				newRecord.enabled = true;
				if (gameSettings.sound == 1) {
					wonSound.Play();
				}
			}
		}
		inGameAnim = backMenu.transform.gameObject.GetComponent<Animator>();
		inGameAnim.SetBool("inGameMenu",true);
		// The row is the level number minus one (Episode1Boss is row 6) and column 0 is the win
		// text, so level5 reads [4,0]. An unlisted scene keeps the label's previous text.
		if (gameSettings.levelSuccess) {
			if (gameSettings.sound == 1) {
				wonSound.Play();
			}
			//print here the stuff for win
			if (Application.loadedLevelName == "level1") {
				ingameText.text = gameSettings.endLevelStrings[0,0];
			} else if (Application.loadedLevelName == "level2") {
				ingameText.text = gameSettings.endLevelStrings[1,0];
			} else if (Application.loadedLevelName == "level3") {
				ingameText.text = gameSettings.endLevelStrings[2,0];
			} else if (Application.loadedLevelName == "level4") {
				ingameText.text = gameSettings.endLevelStrings[3,0];
			} else if (Application.loadedLevelName == "level5") {
				ingameText.text = gameSettings.endLevelStrings[4,0];
			} else if (Application.loadedLevelName == "level6") {
				ingameText.text = gameSettings.endLevelStrings[5,0];
			} else if (Application.loadedLevelName == "Episode1Boss") {
				ingameText.text = gameSettings.endLevelStrings[6,0];
			} else if (Application.loadedLevelName == "level8") {
				ingameText.text = gameSettings.endLevelStrings[7,0];
			} else if (Application.loadedLevelName == "level9") {
				ingameText.text = gameSettings.endLevelStrings[8,0];
			}else if (Application.loadedLevelName == "level10") {
				ingameText.text = gameSettings.endLevelStrings[9,0];
			} else if (Application.loadedLevelName == "level11") {
				ingameText.text = gameSettings.endLevelStrings[10,0];
			} else if (Application.loadedLevelName == "level12") {
				ingameText.text = gameSettings.endLevelStrings[11,0];
			} else if (Application.loadedLevelName == "level13") {
				ingameText.text = gameSettings.endLevelStrings[12,0];
			} else if (Application.loadedLevelName == "level14") {
				ingameText.text = gameSettings.endLevelStrings[13,0];
			}
			if (!gameSettings.challengeLevel) {
				yesTxt.enabled = true;
			}
		} else {
			// The lose sound is skipped while the record badge is showing, so a challenge record
			// does not play the loss sound.
			if (gameSettings.sound == 1 && !newRecord.enabled) {
				lostSound.Play();
			}
			// Column 1 holds the lose text for the same rows as the win branch.
			if (Application.loadedLevelName == "level1") {
				ingameText.text = gameSettings.endLevelStrings[0,1];
			} else if (Application.loadedLevelName == "level2") {
				ingameText.text = gameSettings.endLevelStrings[1,1];
			} else if (Application.loadedLevelName == "level3") {
				ingameText.text = gameSettings.endLevelStrings[2,1];
			} else if (Application.loadedLevelName == "level4") {
				ingameText.text = gameSettings.endLevelStrings[3,1];
			} else if (Application.loadedLevelName == "level5") {
				ingameText.text = gameSettings.endLevelStrings[4,1];
			} else if (Application.loadedLevelName == "level6") {
				ingameText.text = gameSettings.endLevelStrings[5,1];
			} else if (Application.loadedLevelName == "Episode1Boss") {
				ingameText.text = gameSettings.endLevelStrings[6,1];
			} else if (Application.loadedLevelName == "level8") {
				ingameText.text = gameSettings.endLevelStrings[7,1];
			} else if (Application.loadedLevelName == "level9") {
				ingameText.text = gameSettings.endLevelStrings[8,1];
			}else if (Application.loadedLevelName == "level10") {
				ingameText.text = gameSettings.endLevelStrings[9,1];
			} else if (Application.loadedLevelName == "level11") {
				ingameText.text = gameSettings.endLevelStrings[10,1];
			} else if (Application.loadedLevelName == "level12") {
				ingameText.text = gameSettings.endLevelStrings[11,1];
			} else if (Application.loadedLevelName == "level13") {
				ingameText.text = gameSettings.endLevelStrings[12,1];
			} else if (Application.loadedLevelName == "level14") {
				ingameText.text = gameSettings.endLevelStrings[13,1];
			}
			// flashFail overrides whichever level text was chosen above.
			if (gameSettings.flashFail) {
				ingameText.text = "You hit the\nAstronaut";
			}
			// Only story mode shows the no-text sprite; challenge mode relies on its score panel
			// instead.
			if (!gameSettings.challengeLevel) {
				noTxt.enabled = true;
			}
		}
	}
}
