/*
 * Holds the player's progress and settings in static fields shared by the whole game. The first
 * instance to start loads them from PlayerPrefs, and Save writes them back on pause, on quit, on a
 * new top score and on a character unlock. XP is kept as one running total. Level, XP needed and
 * XP remaining are derived by walking the cumulative levelUpValues steps, and unlocking combines
 * that level with the per-character counts. Awake must run before any XP or unlock query, because
 * it fills the two tables those queries read.
 */
using UnityEngine;
using System;

public class GameData : MonoBehaviour {

	/// <summary>
	/// Trophy targets per weapon. GetPickupLevel, GetWeaponTrophiesNeeded and
	/// IsDoneCollectingWeaponTrophy each test these case by case, so a new weapon needs a case in
	/// all three.
	/// </summary>
	private const int pistolTrophiesNeeded = 5;
	private const int m16TrophiesNeeded = 8;
	private const int shotgunTrophiesNeeded = 10;
	private const int laserTrophiesNeeded = 14;
	private const int rocketTrophiesNeeded = 20;
	private const int lightningTrophiesNeeded = 16;
	private const int grannyTrophiesNeeded = 4;
	private const int hazmatTrophiesNeeded = 6;
	private const int firemanTrophiesNeeded = 6;
	private const int indyTrophiesNeeded = 8;
	private const int mountieTrophiesNeeded = 8;
	private const int wizTrophiesNeeded = 10;
	private const int pizzaTrophiesNeeded = 10;
	private const int badgerKillsAchievementGoal = 100;
	private const int hulkKillsAchievementGoal = 100;
	private const int patriotKillsAchievementGoal = 100;
	/// <summary>
	/// Thresholds are in megabytes, the unit SystemInfo reports. A device below either one starts
	/// in low quality mode when no saved choice exists.
	/// </summary>
	private const int minimumGraphicsMemory = 213;
	private const int minimumSystemMemory = 2048;

	public static string userID;
	public static GameState gameState;
	public static string promoLink;
	/// <summary>
	/// XP cost of each level, filled in Awake. Level N ends once the running total of entries 0 to
	/// N exceeds the player's XP.
	/// </summary>
	private static int[] levelUpValues;
	/// <summary>
	/// XP level at which each character becomes available without being owned, indexed by
	/// CharacterType.
	/// </summary>
	private static int[] characterUnlockLevels;
	public static int playerHealth;
	public static Platform platform;

	private static int numCoins = 0;
	/// <summary>
	/// Count per UpgradeItemType, indexed by the enum value. Changes stay in memory until the next
	/// Save.
	/// </summary>
	private static int[] itemLevel = new int[10];
	/// <summary>
	/// Count per character. Any value above zero marks the character as owned, whatever the XP
	/// level.
	/// </summary>
	private static int[] characters = new int[(int)CharacterType.COUNT];
	public static int curCharacter = 0;
	public static int firstCrateDone = 0;
	private static int tutorialDone = 0;
	private static int topScore = 0;
	private static int currentScore = 0;
	public static int hasDoneTutorial = 0;
	public static int numSessions = 0;
	public static int tappedRateUs = 0;
	public static int tappedLikeUs = 0;
	public static int tappedTweetUs = 0;
	public static int numLootBoxesOpened = 0;
	public static int soundOff = 0;
	public static int lowQualityMode = 0;
	private static int hawkKills = 0;
	private static int elleKills = 0;
	private static int lawyerKills = 0;
	private static int nedKills = 0;
	private static int richGuyKills = 0;
	private static int chaosKills = 0;
	private static int emmetKills = 0;
	private static int mercKills = 0;
	private static int samKills = 0;
	private static int geneKills = 0;
	/// <summary>
	/// Total XP earned, not a level; GetPlayerXPLevel converts it.
	/// </summary>
	private static int xpLevel = 0;
	/// <summary>
	/// Static guard so that only the first GameData to reach Start loads prefs and counts a
	/// session.
	/// </summary>
	private static bool beenStarted = false;
	public static int newCharacterAvailable = 0;
	public static int promoPressed = 0;

	void Awake() {
        
        Application.targetFrameRate = 60;
        
		// Keeps this object alive across scene loads, so its pause and quit handlers keep saving.
		DontDestroyOnLoad (gameObject);

		platform = Platform.GOOGLE;

		// Thirty-eight steps that sum to 71300 XP. A player at or above that total reports level
		// 38.
		levelUpValues = new int[38];
		levelUpValues[0] = 100;
		levelUpValues[1] = 200;
		levelUpValues[2] = 300;
		levelUpValues[3] = 400;
		levelUpValues[4] = 500;
		levelUpValues[5] = 600;
		levelUpValues[6] = 700;
		levelUpValues[7] = 800;
		levelUpValues[8] = 900;
		levelUpValues[9] = 1000;
		levelUpValues[10] = 1000;
		levelUpValues[11] = 1100;
		levelUpValues[12] = 1200;
		levelUpValues[13] = 1300;
		levelUpValues[14] = 1400;
		levelUpValues[15] = 1500;
		levelUpValues[16] = 1600;
		levelUpValues[17] = 1700;
		levelUpValues[18] = 1800;
		levelUpValues[19] = 1900;
		levelUpValues[20] = 2000;
		levelUpValues[21] = 2100;
		levelUpValues[22] = 2200;
		levelUpValues[23] = 2300;
		levelUpValues[24] = 2400;
		levelUpValues[25] = 2500;
		levelUpValues[26] = 2600;
		levelUpValues[27] = 2700;
		levelUpValues[28] = 2800;
		levelUpValues[29] = 2900;
		levelUpValues[30] = 3000;
		levelUpValues[31] = 3100;
		levelUpValues[32] = 3200;
		levelUpValues[33] = 3300;
		levelUpValues[34] = 3400;
		levelUpValues[35] = 3500;
		levelUpValues[36] = 3600;
		levelUpValues[37] = 3700;

		characterUnlockLevels = new int[(int)CharacterType.COUNT];
		characterUnlockLevels[(int)CharacterType.AL] = 0;
		characterUnlockLevels[(int)CharacterType.ELLE] = 1;
		characterUnlockLevels[(int)CharacterType.ROB] = 4;
		characterUnlockLevels[(int)CharacterType.EMMET] = 8;
		characterUnlockLevels[(int)CharacterType.SAM] = 13;
		characterUnlockLevels[(int)CharacterType.LAWYER] = 18;
		characterUnlockLevels[(int)CharacterType.NED] = 23;
		characterUnlockLevels[(int)CharacterType.RICH] = 28;
		characterUnlockLevels[(int)CharacterType.MERCENARY] = 33;
		characterUnlockLevels[(int)CharacterType.CHAOTICIAN] = 38;
		// GetPlayerXPLevel never returns more than 38, so this character is unlocked only when its
		// count in characters is above zero.
		characterUnlockLevels[(int)CharacterType.GENETICIST] = 999999999;
	}
	
	// Use this for initialization
	void Start () {
		if(!beenStarted) {
			beenStarted = true;

			// Set before loading so the first character is owned on a fresh install; a saved value
			// for it replaces this.
			characters[(int)CharacterType.AL] = 1;
	
			LoadGameData();
			
			// The new count reaches PlayerPrefs only on the next Save.
			++numSessions;
		}
	}

	public static int GetScore() {
		return currentScore;
	}

	public static void SetScore(int score) {
		currentScore = score;
	}

	public static int GetTopScore() {
		return topScore;
	}

	/// <summary>
	/// Only a strictly higher score replaces the record. It is then saved at once and posted to the
	/// game service, and the return value tells the caller whether that happened.
	/// </summary>
	public static bool SubmitScore(int score) {
		bool scoreSubmitted = false;
		if (score > topScore) {
	
			topScore = score;
			scoreSubmitted = true;
			Save ();
			GameServiceManager.Instance.PostTopScore(topScore, false);
		}
		return scoreSubmitted;
	}

	public static bool IsTutorialDone() {
		return tutorialDone == 1;
	}

	public static void SetTutorialDone() {
		tutorialDone = 1;
	}

	/// <summary>
	/// Owned characters count as unlocked; otherwise the XP level must reach the table entry.
	/// Example: ELLE needs level 1, which GetPlayerXPLevel gives from 100 XP.
	/// </summary>
	public static bool IsCharacterUnlocked(CharacterType type){
		bool result = false;
		if (characters[(int)type] > 0) {
			result = true;
		} else {
			result = (GetPlayerXPLevel() >= characterUnlockLevels[(int)type]);
		}
		return result;
	}
	
	/// <summary>
	/// Sets the flag only when the current level exactly equals some character's unlock level and
	/// that character's count is zero, so it fits a call made right after XP changes. This method
	/// never clears the flag.
	/// </summary>
	public static void CheckIfNewCharacterUnlocked () {
		int i = 0;
		while (i < characterUnlockLevels.Length) {
			if (GetPlayerXPLevel() == characterUnlockLevels[i]
			    && characters[i] == 0) {
				GameData.newCharacterAvailable = 1;
				break;
			}
			i++;
		}
	}

	public static int GetCharacterUnlockLevel (CharacterType type) {
		return characterUnlockLevels[(int)type];
	}
	
	public static int GetNumCharactersUnlocked () {
		int total = 0;
		// Counts enum values from AL up to, but not including, COUNT.
		for (CharacterType i = CharacterType.AL; i != CharacterType.COUNT; ++i) {
			if (IsCharacterUnlocked(i)) {
				++total;
			}
		}
		return total;
	}
	
	/// <summary>
	/// Adding one makes IsCharacterUnlocked true from then on, and the change is saved immediately.
	/// </summary>
	public static void UnlockCharacter(CharacterType type){
		characters[(int)type]++;
		Save ();
	}

	public static int GetCharacterTrophiesCollected(CharacterType type){
		return characters[(int)type];
	}

	public static int GetCharacterTrophiesNeeded(CharacterType type){
		return -1; 
	}


	// IF YOU ADD A NEW WEAPON TYPE, YOU MUST UPDATE THREE FUNCTIONS HERE
	public static int GetPickupLevel(UpgradeItemType type){
			// Is this a weapon that requires a set number of collections?
			switch (type) {
				// For the six weapons the result is 1 only when the count equals the target
				// exactly, and 0 below or above it; other items return their raw count. Example: a
				// pistol at 5 gives 1, and at 4 or 6 gives 0.
				case UpgradeItemType.PISTOL:
					if (itemLevel[(int)type] == pistolTrophiesNeeded) { return 1;}
					else { return 0;}
				case UpgradeItemType.M16:
					if (itemLevel[(int)type] == m16TrophiesNeeded) { return 1;}
					else { return 0;}
				case UpgradeItemType.SHOTGUN:
					if (itemLevel[(int)type] == shotgunTrophiesNeeded) { return 1;}
					else { return 0;}
				case UpgradeItemType.LASER:
					if (itemLevel[(int)type] == laserTrophiesNeeded) { return 1;}
					else { return 0;}
				case UpgradeItemType.ROCKET:
					if (itemLevel[(int)type] == rocketTrophiesNeeded) { return 1;}
					else { return 0;}
				case UpgradeItemType.LIGHTNING:
					if (itemLevel[(int)type] == lightningTrophiesNeeded) { return 1;}
					else { return 0;}
				default:
					return itemLevel[(int)type];
			}
	}

	public static int GetWeaponTrophiesCollected(UpgradeItemType type){
		return itemLevel[(int)type];
	}

	// IF YOU ADD A NEW WEAPON TYPE, YOU MUST UPDATE THREE FUNCTIONS HERE
	public static int GetWeaponTrophiesNeeded(UpgradeItemType type){
		// Non-weapon types fall through to the log and return -1.
		if (type == UpgradeItemType.PISTOL) {
			return pistolTrophiesNeeded;
		}
		if (type == UpgradeItemType.M16) {
			return m16TrophiesNeeded;
		}
		if (type == UpgradeItemType.SHOTGUN) {
			return shotgunTrophiesNeeded;
		}
		if (type == UpgradeItemType.LASER) {
			return laserTrophiesNeeded;
		}
		if (type == UpgradeItemType.ROCKET) {
			return rocketTrophiesNeeded;
		}
		if (type == UpgradeItemType.LIGHTNING) {
			return lightningTrophiesNeeded;
		}
		Debug.Log ("WIZZZZ: Wrong type for this funciton");
		return -1;
	}

	/// <summary>
	/// Uses at-least rather than equals, so counts past the target still read as done. Non-weapon
	/// types log and return false.
	/// </summary>
	public static bool IsDoneCollectingWeaponTrophy(UpgradeItemType type){
			switch (type) {
			case UpgradeItemType.PISTOL:
				return (itemLevel [(int)type] >= pistolTrophiesNeeded);
			case UpgradeItemType.M16:
				return (itemLevel [(int)type] >= m16TrophiesNeeded);
			case UpgradeItemType.SHOTGUN:
				return (itemLevel [(int)type] >= shotgunTrophiesNeeded);
			case UpgradeItemType.LASER:
				return (itemLevel [(int)type] >= laserTrophiesNeeded);
			case UpgradeItemType.ROCKET:
				return (itemLevel [(int)type] >= rocketTrophiesNeeded);
			case UpgradeItemType.LIGHTNING:
				return (itemLevel [(int)type] >= lightningTrophiesNeeded);
			default:
				Debug.Log ("WIZZZZ: Wrong type for this funciton");
				return false;
			}
	}

	/// <summary>
	/// No upper bound and no save; the count persists on the next Save.
	/// </summary>
	public static void IncreasePickupLevel(UpgradeItemType type){ 
		itemLevel[(int)type]++;
	}

	public static int GetNumCoins() {
		return numCoins;
	}

	/// <summary>
	/// num is added as given, and the total reaches PlayerPrefs on the next Save.
	/// </summary>
	public static void AddCoins(int num) {
		numCoins += num;

	}

	public static void AddXP(int num){
		xpLevel += num;
	}

	/// <summary>
	/// Returns the first index whose running total exceeds the XP. Example: with 250 XP the totals
	/// are 100, then 300, and 300 &gt; 250, so the level is 1. With 71300 XP or more, every step is
	/// passed and the result is 38.
	/// </summary>
	public static int GetPlayerXPLevel(){
		int nextLevelAt = 0;
		for(int i = 0; i < levelUpValues.Length; i++){
			nextLevelAt += levelUpValues[i];
			if(nextLevelAt > xpLevel){
				return i;
			}
		}
		return levelUpValues.Length;
	}

	/// <summary>
	/// Same walk, but it returns the size of the step the player is in: 200 at 250 XP. Past the
	/// last step it logs and returns 0.
	/// </summary>
	public static int GetXPNeeded(){
		int nextLevelAt = 0;
		for(int i = 0; i < levelUpValues.Length; i++){
			nextLevelAt += levelUpValues[i];
			if(nextLevelAt > xpLevel){
				return levelUpValues[i];
			}
		}
		Debug.Log ("WIZARD: GetXPNeeded Error");
		return 0;
	}

	/// <summary>
	/// Returns the running total minus the XP: 300 - 250 = 50 at 250 XP, and 100 at 0 XP. Past the
	/// last step it logs and returns 0.
	/// </summary>
	public static int GetXPRemaining(){
		int nextLevelAt = 0;
		for(int i = 0; i < levelUpValues.Length; i++){
			nextLevelAt += levelUpValues[i];
			if(nextLevelAt > xpLevel){
				return nextLevelAt - xpLevel;
			}
		}
		Debug.Log ("WIZARD: GetXPRemaining Error");
		return 0;
	}

	/// <summary>
	/// Each value is read only if its key exists, so on a fresh install the fields keep their
	/// initial values.
	/// </summary>
	private static void LoadGameData() {

		// Load settings from the Player Prefs
		for (UpgradeItemType i = UpgradeItemType.MAGNET; i != UpgradeItemType.COUNT; ++i) {
			// Keys are built from enum member names, such as puMAGNETLevel, so renaming a member
			// orphans its saved value. Only members from MAGNET up to COUNT are read.
			if (PlayerPrefs.HasKey ("pu" + i + "Level"))
				itemLevel[(int)i] = PlayerPrefs.GetInt("pu" + i + "Level");
		}
		
		for (CharacterType i = CharacterType.AL; i != CharacterType.COUNT; ++i) {
			if (PlayerPrefs.HasKey ("character" + i))
				characters[(int)i] = PlayerPrefs.GetInt("character" + i);
		}
		
		
		if (PlayerPrefs.HasKey ("curCharacter"))
			curCharacter = PlayerPrefs.GetInt("curCharacter");
		if (PlayerPrefs.HasKey ("numCoins"))
			numCoins = PlayerPrefs.GetInt("numCoins");
		if (PlayerPrefs.HasKey ("firstCrateDone"))
			firstCrateDone = PlayerPrefs.GetInt("firstCrateDone");
		if (PlayerPrefs.HasKey ("tutorialDone"))
			tutorialDone = PlayerPrefs.GetInt("tutorialDone");
		if (PlayerPrefs.HasKey ("topScore"))
			topScore = PlayerPrefs.GetInt("topScore");
		if (PlayerPrefs.HasKey ("hasDoneTutorial"))
			hasDoneTutorial = PlayerPrefs.GetInt("hasDoneTutorial");
		if (PlayerPrefs.HasKey ("numSessions"))
			numSessions = PlayerPrefs.GetInt("numSessions");
		if (PlayerPrefs.HasKey ("tappedRateUs"))
			tappedRateUs = PlayerPrefs.GetInt("tappedRateUs");
		if (PlayerPrefs.HasKey ("tappedLikeUs"))
			tappedLikeUs = PlayerPrefs.GetInt("tappedLikeUs");
		if (PlayerPrefs.HasKey ("tappedTweetUs"))
			tappedTweetUs = PlayerPrefs.GetInt("tappedTweetUs");
		if (PlayerPrefs.HasKey ("numLootBoxesOpened"))
			numLootBoxesOpened = PlayerPrefs.GetInt("numLootBoxesOpened");


		if (PlayerPrefs.HasKey ("soundOff"))
			soundOff = PlayerPrefs.GetInt("soundOff");

		// With no saved choice, the mode comes from the device's memory, and SaveGameData then
		// stores that result.
		if (PlayerPrefs.HasKey ("lowQualityMode"))
			lowQualityMode = PlayerPrefs.GetInt("lowQualityMode");
		else
			SetDefaultQualityMode();

		if (PlayerPrefs.HasKey ("hawkKills"))
			hawkKills = PlayerPrefs.GetInt ("hawkKills");
		if (PlayerPrefs.HasKey ("elleKills"))
			elleKills = PlayerPrefs.GetInt ("elleKills");
		if (PlayerPrefs.HasKey ("lawyerKills"))
			lawyerKills = PlayerPrefs.GetInt ("lawyerKills");
		if (PlayerPrefs.HasKey ("richGuyKills"))
			richGuyKills = PlayerPrefs.GetInt ("richGuyKills");
		if (PlayerPrefs.HasKey ("chaosKills"))
			chaosKills = PlayerPrefs.GetInt ("chaosKills");
		if (PlayerPrefs.HasKey ("emmetKills"))
			emmetKills = PlayerPrefs.GetInt ("emmetKills");
		if (PlayerPrefs.HasKey ("mercKills"))
			mercKills = PlayerPrefs.GetInt ("mercKills");
		if (PlayerPrefs.HasKey ("samKills"))
			samKills = PlayerPrefs.GetInt ("samKills");
		if (PlayerPrefs.HasKey ("nedKills"))
			nedKills = PlayerPrefs.GetInt ("nedKills");
		if (PlayerPrefs.HasKey ("geneKills"))
			geneKills = PlayerPrefs.GetInt ("geneKills");

		// A new GUID is made when none is stored. It is written back by the next Save.
		if (!PlayerPrefs.HasKey ("userID")) {
			GameData.userID = System.Guid.NewGuid().ToString();
		} else {
			GameData.userID = PlayerPrefs.GetString("userID");
		}

		if (PlayerPrefs.HasKey("xpLevel"))
			xpLevel = PlayerPrefs.GetInt("xpLevel");

		if (PlayerPrefs.HasKey("newCharacterAvailable"))
			newCharacterAvailable = PlayerPrefs.GetInt("newCharacterAvailable");

		if (PlayerPrefs.HasKey("promoPressed"))
			promoPressed = PlayerPrefs.GetInt("promoPressed");

		if (PlayerPrefs.HasKey("promoLink"))
			promoLink = PlayerPrefs.GetString("promoLink");
	}
	
	/// <summary>
	/// Writes every field under the same keys LoadGameData reads. Save follows this with
	/// PlayerPrefs.Save to write them to storage.
	/// </summary>
	private static void SaveGameData() {
		
		// Save settings to PlayerPrefs
		for (UpgradeItemType i = UpgradeItemType.MAGNET; i != UpgradeItemType.COUNT; ++i) {
			PlayerPrefs.SetInt("pu" + i + "Level", itemLevel[(int)i]);
		}

		for (CharacterType i = CharacterType.AL; i != CharacterType.COUNT; ++i) {
			PlayerPrefs.SetInt("character" + i, characters[(int)i]);
		}

		PlayerPrefs.SetInt("curCharacter", curCharacter);
		PlayerPrefs.SetInt("numCoins", numCoins);
		PlayerPrefs.SetInt("firstCrateDone", firstCrateDone);
		PlayerPrefs.SetInt("tutorialDone", tutorialDone);
		PlayerPrefs.SetInt("topScore", topScore);
		PlayerPrefs.SetInt ("hasDoneTutorial", hasDoneTutorial);
		PlayerPrefs.SetInt ("numSessions", numSessions);
		PlayerPrefs.SetInt ("tappedRateUs", tappedRateUs);
		PlayerPrefs.SetInt ("tappedLikeUs", tappedLikeUs);
		PlayerPrefs.SetInt ("tappedTweetUs", tappedTweetUs);
		PlayerPrefs.SetInt ("numLootBoxesOpened", numLootBoxesOpened);

		PlayerPrefs.SetInt ("soundOff", soundOff);
		PlayerPrefs.SetInt ("lowQualityMode", lowQualityMode);
	
		PlayerPrefs.SetInt ("hawkKills", hawkKills);
		PlayerPrefs.SetInt ("elleKills", elleKills);
		PlayerPrefs.SetInt ("lawyerKills", lawyerKills);
		PlayerPrefs.SetInt ("nedKills", nedKills);
		PlayerPrefs.SetInt ("chaosKills", chaosKills);
		PlayerPrefs.SetInt ("richGuyKills", richGuyKills);
		PlayerPrefs.SetInt ("emmetKills", emmetKills);
		PlayerPrefs.SetInt ("mercKills", mercKills);
		PlayerPrefs.SetInt ("samKills", samKills);
		PlayerPrefs.SetInt ("geneKills", geneKills);

		PlayerPrefs.SetString ("userID", userID);

		PlayerPrefs.SetInt ("xpLevel", xpLevel);

		PlayerPrefs.SetInt("newCharacterAvailable", newCharacterAvailable);

		PlayerPrefs.SetInt("promoPressed", promoPressed);
		PlayerPrefs.SetString("promoLink", promoLink);
	}

	/// <summary>
	/// Adds one to the counter of the character that curCharacter selects once cast to
	/// CharacterType. Values outside the listed cases change nothing.
	/// </summary>
	public static void IncrementKills() {
		switch ((CharacterType)curCharacter) {
		case CharacterType.ELLE:
			++elleKills;
			break;
		case CharacterType.CHAOTICIAN:
			++chaosKills;
			break;
		case CharacterType.RICH:
			++richGuyKills;
			break;
		case CharacterType.AL:
			++hawkKills;
			break;
		case CharacterType.SAM:
			++samKills;
			break;
		case CharacterType.LAWYER:
			++lawyerKills;
			break;
		case CharacterType.NED:
			++nedKills;
			break;
		case CharacterType.EMMET:
			++emmetKills;
			break;
		case CharacterType.MERCENARY:
			++mercKills;
			break;
		case CharacterType.ROB:
			++geneKills;
			break;
		case CharacterType.GENETICIST:
			++geneKills;
			break;
		}
	}
	
	void OnApplicationQuit() {
		Save ();
    }
	void OnApplicationPause(bool isPaused) {
		// Saves only after Start has loaded prefs, so default field values are not written over
		// stored progress.
		if(isPaused && beenStarted){
			Save();
		}
	}

	/// <summary>
	/// Example: a device with 1536 MB of system memory is below 2048, so it starts in low quality
	/// even with ample graphics memory.
	/// </summary>
	private static void SetDefaultQualityMode() {
		int graphicsMemoryMB = SystemInfo.graphicsMemorySize;
		int systemMemoryMB = SystemInfo.systemMemorySize;

		if(graphicsMemoryMB < minimumGraphicsMemory || systemMemoryMB < minimumSystemMemory)
			lowQualityMode = 1;
		else
			lowQualityMode = 0;
		Debug.Log("Default graphics quality set to " + (lowQualityMode == 0 ? "high" : "low") + " for Android device");
	}

	/// <summary>
	/// SaveGameData only stages values in PlayerPrefs; PlayerPrefs.Save then writes them out.
	/// </summary>
	public static void Save() {
		SaveGameData();
		PlayerPrefs.Save ();
	}
}
