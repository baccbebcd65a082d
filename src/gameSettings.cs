/*
 * Holds the game's settings and progress as static fields that the scripts and the host read and
 * write directly; Program sets difficultyLevel, challengeLevel and quickLevel from its arguments
 * before the level is built, and Level.show prints scoreNum, levelScore, endLevel and
 * levelSuccess. The saved fields are read from PlayerPrefs by their initializers, which run once,
 * when Program first touches the class, so a value saved later reaches these fields only if a
 * script also assigns it. A missing key gives 2 for the three currentLevel fields and 0 for all
 * others.
 */
using UnityEngine;

/// <summary>
/// Settings and progress shared by every scene. What the scripts save with PlayerPrefs is read back
/// from the same keys when this class is first used, so progress and best scores carry over runs.
/// </summary>
public class gameSettings {
	public static bool challengeLevel;
	public static bool quickLevel;
	public static bool startLevel;
	public static bool sideMove;
	public static bool hotMeteor;
	public static bool levelSuccess;
	public static bool endLevel;
	public static bool flashFail;
	public static bool endBossPhase;
	public static bool startBossLevel;

	/// <summary>
	/// Nothing in Level.load resets these, so a score carries into a scene loaded later in the same
	/// run unless a script clears it.
	/// </summary>
	public static int scoreNum;
	public static int levelScore;
	public static int sound = 1;
	public static int adReceived;
	public static int storyLevel;
	public static int storyPage;
	/// <summary>
	/// Program replaces this default with any third argument.
	/// </summary>
	public static string difficultyLevel = "normal";

	// Progress is the scene index of the next level to play; scene 2 is the first level.
	public static int currentLevel = PlayerPrefs.GetInt("currentLevel", 2);
	/// <summary>
	/// Progress per difficulty; with no key saved each starts at 2, which Level.sceneName names
	/// level1.
	/// </summary>
	public static int currentLevelEasy = PlayerPrefs.GetInt("currentLevelEasy", 2);
	public static int currentLevelInsane = PlayerPrefs.GetInt("currentLevelInsane", 2);
	public static int level4Done = PlayerPrefs.GetInt("level4Done", 0);

	// Best challenge scores per level: easy, normal (N) and insane (I).
	public static int level1Save = PlayerPrefs.GetInt("level1EasyScore", 0);
	/// <summary>
	/// Keys are level, number, difficulty word and Score, while only the easy field lacks a letter
	/// suffix, so level1Save reads level1EasyScore; since this program's PlayerPrefs rereads its
	/// file on every GetInt, first use reads it 46 times.
	/// </summary>
	public static int level1SaveN = PlayerPrefs.GetInt("level1NormalScore", 0);
	public static int level1SaveI = PlayerPrefs.GetInt("level1InsaneScore", 0);
	public static int level2Save = PlayerPrefs.GetInt("level2EasyScore", 0);
	public static int level2SaveN = PlayerPrefs.GetInt("level2NormalScore", 0);
	public static int level2SaveI = PlayerPrefs.GetInt("level2InsaneScore", 0);
	public static int level3Save = PlayerPrefs.GetInt("level3EasyScore", 0);
	public static int level3SaveN = PlayerPrefs.GetInt("level3NormalScore", 0);
	public static int level3SaveI = PlayerPrefs.GetInt("level3InsaneScore", 0);
	public static int level4Save = PlayerPrefs.GetInt("level4EasyScore", 0);
	public static int level4SaveN = PlayerPrefs.GetInt("level4NormalScore", 0);
	public static int level4SaveI = PlayerPrefs.GetInt("level4InsaneScore", 0);
	public static int level5Save = PlayerPrefs.GetInt("level5EasyScore", 0);
	public static int level5SaveN = PlayerPrefs.GetInt("level5NormalScore", 0);
	public static int level5SaveI = PlayerPrefs.GetInt("level5InsaneScore", 0);
	public static int level6Save = PlayerPrefs.GetInt("level6EasyScore", 0);
	public static int level6SaveN = PlayerPrefs.GetInt("level6NormalScore", 0);
	public static int level6SaveI = PlayerPrefs.GetInt("level6InsaneScore", 0);
	public static int level7Save = PlayerPrefs.GetInt("level7EasyScore", 0);
	public static int level7SaveN = PlayerPrefs.GetInt("level7NormalScore", 0);
	public static int level7SaveI = PlayerPrefs.GetInt("level7InsaneScore", 0);
	public static int level8Save = PlayerPrefs.GetInt("level8EasyScore", 0);
	public static int level8SaveN = PlayerPrefs.GetInt("level8NormalScore", 0);
	public static int level8SaveI = PlayerPrefs.GetInt("level8InsaneScore", 0);
	public static int level9Save = PlayerPrefs.GetInt("level9EasyScore", 0);
	public static int level9SaveN = PlayerPrefs.GetInt("level9NormalScore", 0);
	public static int level9SaveI = PlayerPrefs.GetInt("level9InsaneScore", 0);
	public static int level10Save = PlayerPrefs.GetInt("level10EasyScore", 0);
	public static int level10SaveN = PlayerPrefs.GetInt("level10NormalScore", 0);
	public static int level10SaveI = PlayerPrefs.GetInt("level10InsaneScore", 0);
	public static int level11Save = PlayerPrefs.GetInt("level11EasyScore", 0);
	public static int level11SaveN = PlayerPrefs.GetInt("level11NormalScore", 0);
	public static int level11SaveI = PlayerPrefs.GetInt("level11InsaneScore", 0);
	public static int level12Save = PlayerPrefs.GetInt("level12EasyScore", 0);
	public static int level12SaveN = PlayerPrefs.GetInt("level12NormalScore", 0);
	public static int level12SaveI = PlayerPrefs.GetInt("level12InsaneScore", 0);
	public static int level13Save = PlayerPrefs.GetInt("level13EasyScore", 0);
	public static int level13SaveN = PlayerPrefs.GetInt("level13NormalScore", 0);
	public static int level13SaveI = PlayerPrefs.GetInt("level13InsaneScore", 0);
	public static int level14Save = PlayerPrefs.GetInt("level14EasyScore", 0);
	public static int level14SaveN = PlayerPrefs.GetInt("level14NormalScore", 0);
	public static int level14SaveI = PlayerPrefs.GetInt("level14InsaneScore", 0);

	// Level names used in the Facebook post.
	public static string level1Name = "Level 1";
	/// <summary>
	/// Level n has this name and endLevelStrings row n - 1; from a scene index s of Level the row
	/// is s - 2, so Episode1Boss, scene 8, takes row 6 and the Level 7 texts.
	/// </summary>
	public static string level2Name = "Level 2";
	public static string level3Name = "Level 3";
	public static string level4Name = "Level 4";
	public static string level5Name = "Level 5";
	public static string level6Name = "Level 6";
	public static string level7Name = "Level 7";
	public static string level8Name = "Level 8";
	public static string level9Name = "Level 9";
	public static string level10Name = "Level 10";
	public static string level11Name = "Level 11";
	public static string level12Name = "Level 12";
	public static string level13Name = "Level 13";
	public static string level14Name = "Level 14";

	// One row a level (row 6 is Episode1Boss, level 7): the win text, then the lose text.
	public static string[,] endLevelStrings = {
		{"Level 1\ncleared", "Level 1\nfailed"},
		{"Level 2\ncleared", "Level 2\nfailed"},
		{"Level 3\ncleared", "Level 3\nfailed"},
		{"Level 4\ncleared", "Level 4\nfailed"},
		{"Level 5\ncleared", "Level 5\nfailed"},
		{"Level 6\ncleared", "Level 6\nfailed"},
		{"Level 7\ncleared", "Level 7\nfailed"},
		{"Level 8\ncleared", "Level 8\nfailed"},
		{"Level 9\ncleared", "Level 9\nfailed"},
		{"Level 10\ncleared", "Level 10\nfailed"},
		{"Level 11\ncleared", "Level 11\nfailed"},
		{"Level 12\ncleared", "Level 12\nfailed"},
		{"Level 13\ncleared", "Level 13\nfailed"},
		{"Level 14\ncleared", "Level 14\nfailed"}
	};
}
