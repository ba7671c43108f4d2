using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

/// <summary>
/// Scene controller that shows one menu at a time by deactivating the others, tracks the current
/// and previous menu for the back key, and sends run and death analytics.
/// </summary>
public class GameController : MonoBehaviour {
  
  public static GameController gc;
  
  // Menus
  public FadeUIImage titleBG;
  public StartMenuController startMenu;
  public CharacterMenuController characterMenu;
  public WeaponMenuController weaponMenu;
  public LootBoxMenuController lootBoxMenu;
  public CoinsMenuController coinsMenu;
  public DeathMenuController deathMenu;
  public SettingsMenuController settingsMenu;
  public ControlsMenuController controlsMenu;
  
  // GameplayUI
  public GameObject gameplayUI;
  public GameObject pauseButton;
  public GameObject unpauseButton;
  public CountDown countDown;
  
  // DEBUG
  public GameObject button;
  
  // Title Background
  public GameObject initialBackground;
  
  // Last Menu Opened
  public static MenuType curMenuType;
  public static MenuType lastMenuType;
  
  private bool wasDeath = false;
  
  /// <summary>
  /// Default used when the device reports no dpi.
  /// </summary>
  public static int stationarySensitivity = 15;
  
  private static bool isGCSet = false;
  
  /// <summary>
  /// Only the first controller to call this becomes gc; later Awake calls leave it unchanged.
  /// </summary>
  private static void SetGC(GameController gameCont)
  {
    if (!isGCSet)
    {
      gc = gameCont;
      isGCSet = true;
    }
  }
  
  /// <summary>
  /// Logs and returns null when no controller has run Awake yet.
  /// </summary>
  public static GameController GetGameController()
  {
    if (isGCSet)
    {
      return gc;
    }
    
    Debug.Log("WIZZ: Game controller is not set. Cannot call GetGameController!");
    return null;
  }
  
  // Use this for initialization
  void Awake()
  {
    SetGC(this);
    GameData.gameState = GameState.MENUS;
  }
  
  private bool started = false;
  
  private int numRuns = 0;
  
  private static int notificationID = 0;
  
  void Start ()
  {
    // Fires the debug button's submit handler once at start-up.
    ExecuteEvents.Execute<ISubmitHandler>(button, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
    
    // Schedule notification
    if (GameData.numSessions <= 1)
    {
      ScheduleNotification("Free Loot Box ready now!", 240);
      ScheduleNotification("Free apocalypse-survival Loot Crate!", 172800);      // 48 hrs in seconds
    }
    
    StartCoroutine(WaitAndOpenPlayMenu());
    FixStationarySensitivity();
  }
  
  private static void FixStationarySensitivity()
  {
    // Try to set pixels = 0.05 inches
    float dpi = Screen.dpi;
    // Screen.dpi is 0 when the device can't report it, so the default of 15 is kept.
    if (dpi <= 0)
    {
      // dpi is not supported on this device
      return;
    }
    
    // At 320 dpi this gives (int)(0.05 * 320) = 16 pixels; the cast truncates, so below 20 dpi the
    // result is 0.
    stationarySensitivity = (int)(0.05f * dpi);
    Debug.Log("WIZ: Setting stationary sensitivity to " + stationarySensitivity + "(0.05\" on a " + dpi + "dpi display)");
  }
  
  void Update()
  {
    // Check for back button press
    if (GameData.gameState == GameState.MENUS && Input.GetKeyDown(KeyCode.Escape))
    {
      // Escape is the mobile back key; it only acts while in menus, not during play or pause.
      OpenLastMenu();
    }
  }
  
  /// <summary>
  /// One-second delay before the start menu runs with its intro; the initial background stays up
  /// until the menu is open.
  /// </summary>
  private IEnumerator WaitAndOpenPlayMenu()
  {
    yield return new WaitForSeconds(1);
    OpenPlayMenu(true);
    
    // Remove initial background
    Destroy(initialBackground);
  }
  
  public void PlayerHasDied()
  {
    // Leave PLAYING first so the back-key check and the resume handling treat the game as in
    // menus.
    GameData.gameState = GameState.MENUS;
    GameData.SubmitScore(GameData.GetScore());
    // OpenPlayMenu reads this and plays the intro even when withIntro is false, then clears it.
    wasDeath = true;            // Flag a death for the ads
    curMenuType = MenuType.DEATH;   // Arrive at the death menu as a death, not from the menu the run started in
    deathMenu.didHopScoreXP = false;  // A new death: the death menu grants this run once
    
    // Analytics
    string analyticsString = "death";
    Dictionary<string, object> properties = new Dictionary<string, object>()
    {
      { "score", GameData.GetScore() },
      { "topScore", GameData.GetTopScore() },
      { "numRuns", numRuns }
    };
    UnityAnalytics.CustomEvent(analyticsString, properties); 
    
    OpenDeathMenu();
  }
  
  public void StartPlaying()
  {
    // Make sure it isn't actually just opening the play menu
    if (!started)
    {
      // The first call only sets the flag; every later call starts a run.
      started = true;
      return;
    }
    
    GameData.gameState = GameState.PLAYING;
    startMenu.Dismiss();
    
    // Disable pause button
    unpauseButton.SetActive(false);
    gameplayUI.SetActive(true);
    
    // Analytics
    numRuns++;
    // numRuns counts runs for this controller's lifetime only and is not saved here.
    string analyticsString = "newRun";
    Dictionary<string, object> properties = new Dictionary<string, object>()
    {
      { "numRuns", numRuns }
    };
    UnityAnalytics.CustomEvent(analyticsString, properties);
  }
  
  /// <summary>
  /// Recording is paused and resumed in step with the game state.
  /// </summary>
  public void Pause(bool pausing)
  {
    if (pausing)
    {
      GameData.gameState = GameState.PAUSED;
      pauseButton.SetActive(false);
      unpauseButton.SetActive(true);
      RecordingManager.Instance.PauseRecording();
    }
    else
    {
      GameData.gameState = GameState.PLAYING;
      
      unpauseButton.SetActive(false);
      pauseButton.SetActive(true);
      RecordingManager.Instance.ResumeRecording();
    }
  }
  
  public void RunPauseCountdown()
  {
    countDown.gameObject.SetActive(true);
    countDown.Go();
  }
  
  public void OpenPlayMenu(bool withIntro)
  {
    // Current moves to last before switching, so Back from a submenu can return here.
    lastMenuType = curMenuType;
    curMenuType = MenuType.START;
    startMenu.gameObject.SetActive(true);
    if (withIntro || wasDeath)
    {
      // Mutes all audio for the intro; nothing in this method restores the volume.
      AudioListener.volume = 0;
      titleBG.EnableImage();
      startMenu.RunWithIntro();
      wasDeath = false;
    }
    else
    {
      startMenu.Run();
    }
    weaponMenu.gameObject.SetActive(false);
    characterMenu.gameObject.SetActive(false);
    lootBoxMenu.gameObject.SetActive(false);
    coinsMenu.gameObject.SetActive(false);
    deathMenu.gameObject.SetActive(false);
    settingsMenu.gameObject.SetActive(false);
    controlsMenu.gameObject.SetActive(false);
    
    gameplayUI.SetActive(false);
  }
  
  /// <summary>
  /// Each Open method deactivates every other menu and the gameplay UI first, so only one menu is
  /// active at a time.
  /// </summary>
  public void OpenCharacterMenu()
  {
    startMenu.gameObject.SetActive(false);
    weaponMenu.gameObject.SetActive(false);
    lootBoxMenu.gameObject.SetActive(false);
    coinsMenu.gameObject.SetActive(false);
    deathMenu.gameObject.SetActive(false);
    settingsMenu.gameObject.SetActive(false);
    controlsMenu.gameObject.SetActive(false);
    
    gameplayUI.SetActive(false);
    
    lastMenuType = curMenuType;         // We don't special case this because if we're ever in this menu, we know we "came from" here
    curMenuType = MenuType.CHARACTERS;
    
    characterMenu.gameObject.SetActive(true);
    characterMenu.Open();
  }
  
  public void OpenWeaponsMenu()
  {
    startMenu.gameObject.SetActive(false);
    characterMenu.gameObject.SetActive(false);
    lootBoxMenu.gameObject.SetActive(false);
    coinsMenu.gameObject.SetActive(false);
    deathMenu.gameObject.SetActive(false);
    settingsMenu.gameObject.SetActive(false);
    controlsMenu.gameObject.SetActive(false);
    
    gameplayUI.SetActive(false);
    
    lastMenuType = curMenuType;         // We don't special case this because if we're ever in this menu, we know we "came from" here
    curMenuType = MenuType.WEAPONS;
    
    weaponMenu.gameObject.SetActive(true);
    weaponMenu.Open();
  }
  
  public void OpenLootBoxMenu()
  {
    startMenu.gameObject.SetActive(false);
    characterMenu.gameObject.SetActive(false);
    weaponMenu.gameObject.SetActive(false);
    coinsMenu.gameObject.SetActive(false);
    deathMenu.gameObject.SetActive(false);
    settingsMenu.gameObject.SetActive(false);
    controlsMenu.gameObject.SetActive(false);
    
    gameplayUI.SetActive(false);
    
    lastMenuType = curMenuType;         // We don't special case this because if we're ever in this menu, we know we "came from" here
    curMenuType = MenuType.LOOTBOX;
    
    lootBoxMenu.gameObject.SetActive(true);
    lootBoxMenu.Open();
  }
  
  public void OpenCoinsMenu()
  {
    startMenu.gameObject.SetActive(false);
    characterMenu.gameObject.SetActive(false);
    weaponMenu.gameObject.SetActive(false);
    lootBoxMenu.gameObject.SetActive(false);
    deathMenu.gameObject.SetActive(false);
    settingsMenu.gameObject.SetActive(false);
    controlsMenu.gameObject.SetActive(false);
    
    gameplayUI.SetActive(false);
    
    lastMenuType = curMenuType;         // We don't special case this because if we're ever in this menu, we know we "came from" here
    curMenuType = MenuType.COINS;
    
    coinsMenu.gameObject.SetActive(true);
    coinsMenu.Open();
  }
  
  public void OpenDeathMenu()
  {
    startMenu.gameObject.SetActive(false);
    characterMenu.gameObject.SetActive(false);
    weaponMenu.gameObject.SetActive(false);
    lootBoxMenu.gameObject.SetActive(false);
    coinsMenu.gameObject.SetActive(false);
    settingsMenu.gameObject.SetActive(false);
    controlsMenu.gameObject.SetActive(false);
    
    gameplayUI.SetActive(false);
    
    // deathMenu.Open receives the menu we came from; afterwards lastMenuType is set to DEATH, so
    // Back from here reopens the death menu.
    lastMenuType = curMenuType;         // We don't special case this because if we're ever in this menu, we know we "came from" here
    curMenuType = MenuType.DEATH;
    
    deathMenu.gameObject.SetActive(true);
    deathMenu.Open(lastMenuType);
    
    lastMenuType = curMenuType;
  }
  
  public void OpenSettingsMenu()
  {
    startMenu.gameObject.SetActive(false);
    characterMenu.gameObject.SetActive(false);
    weaponMenu.gameObject.SetActive(false);
    lootBoxMenu.gameObject.SetActive(false);
    coinsMenu.gameObject.SetActive(false);
    deathMenu.gameObject.SetActive(false);
    controlsMenu.gameObject.SetActive(false);
    
    gameplayUI.SetActive(false);
    
    lastMenuType = curMenuType;         // We don't special case this because if we're ever in this menu, we know we "came from" here
    curMenuType = MenuType.SETTINGS;
    
    settingsMenu.gameObject.SetActive(true);
    settingsMenu.Open();
  }
  
  public void OpenControlsMenu()
  {
    startMenu.gameObject.SetActive(false);
    characterMenu.gameObject.SetActive(false);
    weaponMenu.gameObject.SetActive(false);
    lootBoxMenu.gameObject.SetActive(false);
    coinsMenu.gameObject.SetActive(false);
    deathMenu.gameObject.SetActive(false);
    settingsMenu.gameObject.SetActive(false);
    
    gameplayUI.SetActive(false);
    
    lastMenuType = curMenuType;         // We don't special case this because if we're ever in this menu, we know we "came from" here
    curMenuType = MenuType.CONTROLS;
    
    controlsMenu.gameObject.SetActive(true);
    controlsMenu.Open();
  }
  
  /// <summary>
  /// Only CHARACTERS, WEAPONS, DEATH and START are handled. Back toggles between two menus: from
  /// CHARACTERS with last START, Back opens START and sets last to CHARACTERS.
  /// </summary>
  public void OpenLastMenu()
  {
    switch (lastMenuType)
    {
      case MenuType.CHARACTERS:
        OpenCharacterMenu();
        break;
      
      case MenuType.WEAPONS:
        OpenWeaponsMenu();
        break;
      
      case MenuType.DEATH:
        OpenDeathMenu();
        break;
      
      case MenuType.START:
        OpenPlayMenu(false);
        break;

      default:
        // This can happen after the play menu is opened on loading the game...
        break;
    }
  }
  
  void OnApplicationPause(bool paused)
  {
    // If we just came back from pause
    if (!paused && GameData.gameState == GameState.PLAYING)
    {
      // paused is false on return, so a run in progress is left paused instead of continuing at
      // once.
      Pause(true);
      
      // On Amazon TV, we want to run a countdown after they come back
      if (GameData.platform == Platform.AMAZON_TV)
      {
        RunPauseCountdown();
      }
    }
  }
  
  
  public void ShowSocialVideoUI()
  {
    Everyplay.ShowWithPath("/feed/game");
  }
  
  public void ShareLatestScreenshot()
  {
    RecordingManager.Instance.ShareScreenshot(ShareType.GENERAL);
  }
  
  public static void ScheduleNotification(string message, int seconds)
  {
  }
}
