/*
 * Runs the end-of-run menu. On the first arrival after a death it may show an interstitial ad,
 * counts the run's score into the XP bar, and then either offers one of the rate, like or tweet
 * prompts or slides up the share panel. Button handlers record tapped prompts in GameData, grant
 * coins after a rewarded video, open the loot box menu, and route leaderboard and achievement
 * requests through a sign-in panel when the game service is not connected. didHopScoreXP gates the
 * once-per-death work; this class only ever sets it. Custom analytics events carry running offer
 * and completion counters kept in this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;
using System;

public class DeathMenuController : MonoBehaviour {

	public Animation bottomButtonsAnim;
	public CoinText coinText;
	

	public RectTransform offerL;
	public Text offerLText;
	public Animation offerLAnim;

	public RectTransform offerR;
	public Text offerRText;
	public Animation offerRAnim;

	public RectTransform offerCenter;
	public Text offerCenterName;
	public Text offerCenterDescription;
	public Text offerCenterPrice;
	public Animation offerCenterAnim;
	
	//rating sharing objects
	public GameObject lootBoxButton;
	public GameObject rateUsButton;
	public GameObject likeUsButton;
	public GameObject tweetUsButton;
	public GameObject videoButton;

	public GameObject sharingButton;
	
	//rewarded
	public SampleTimerWiz rewardTimer;
	public AdsManager adManager;

	//premium characters
	public GameObject[] characters;
	public CharacterType[] characterTypes;
	public GameObject charPlayButton;
	public GameObject charPayButton;
	public UnibillWiz unibill;
	
	//sharing objects
	public Animation shareVideoAnim;
	public Animation shareImageAnim;
	public Animation shareOffersAnim;
	public GameObject screenshotThumbnailQuad;
	
	//sign-in stuff
	public GameObject signInPanel;
	
	//XP stuff
	public LevelBar levelXPBar;
	public Text xpHopScoreText;
	public Text xpEnemiesText;
	public Animation xpBarAnim;

	Vector3 initialPos;
	/// <summary>
	/// Time.time of the last interstitial shown from Open. Together with adOfferedInARow it limits
	/// ads after the first to one per 120 seconds.
	/// </summary>
	float lastAdTime;
	CharacterType activeChar;
	
	/// <summary>
	/// True while the right-hand offer shows a countdown instead of the loot button. OnEnable and
	/// OnApplicationPause refresh that text only while it is set.
	/// </summary>
	bool isShowingTImer;
	
	bool sharingIsOpen;

	/// <summary>
	/// While this is 0 the first death opening shows an ad whatever lastAdTime says. This class
	/// only ever increments it.
	/// </summary>
	int adOfferedInARow;
	
	internal bool didHopScoreXP;
	
	enum SignInAction
	{
		NONE, LEADERBOARD, ACHIEVEMENTS
	}
	
	/// <summary>
	/// What DoSignIn should open once the sign-in panel is accepted; NONE means a plain connect.
	/// </summary>
	private SignInAction deferredSignInAction;


	/// <summary>
	/// Counters for this component's lifetime, sent with analytics events; this class does not
	/// persist them.
	/// </summary>
	int numLootboxOffers, numVidOffers, numVidWatched, numLootboxOpened;
	
	// Use this for initialization
	void Start () {
		initialPos = offerL.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}
	
	/// <summary>
	/// Toggles the share panel. Opening hides both share options, shows the video option only if a
	/// new recording exists, and always shows the image option. Closing plays out animations only
	/// on active options, so a video option that was never shown is not animated.
	/// </summary>
	public void OpenShareMenu()
	{
		if (!sharingIsOpen)
		{
			shareVideoAnim.gameObject.SetActive(false);
			shareImageAnim.gameObject.SetActive(false);
			if (RecordingManager.Instance.HasNewRecording())
			{
				shareVideoAnim.gameObject.SetActive(true);
				shareVideoAnim.Play("shareVidAnim");
			}
			shareImageAnim.gameObject.SetActive(true);
			shareImageAnim.Play("shareImageAnim");
			
			sharingIsOpen = true;
			shareOffersAnim.Play("offersUpAnim");
		}
		else
		{
			sharingIsOpen = false;
			if (shareImageAnim.gameObject.activeSelf)shareImageAnim.Play("shareImageAnimOut");
			if (shareVideoAnim.gameObject.activeSelf)shareVideoAnim.Play("shareVidAnimOut");
			shareOffersAnim.Play("offersDownAnim");

		}
	}
	
	/// <summary>
	/// Only the first DEATH arrival after a death runs the ad, XP and offer logic (the back key
	/// reopens it as DEATH); arriving from LOOTBOX just resets the share panel.
	/// </summary>
	public void Open(MenuType lastMenuType)
	{
		
		// Toggling the sharing button and hiding both share options makes every visit start with
		// the share panel in its closed pose.
		sharingButton.SetActive(false);
		shareVideoAnim.gameObject.SetActive(false);
		shareImageAnim.gameObject.SetActive(false);
		sharingButton.SetActive(true);
		shareOffersAnim.Play("offersResetAnim");
		sharingIsOpen = false;
		
		isShowingTImer = false;
		
		if (lastMenuType == MenuType.DEATH && !didHopScoreXP)
		{
			didHopScoreXP = true;
			
			// The first eligible opening shows an ad, and later ones show one only after more than
			// 120 s. E.g. with an ad at 50 s, a death at 140 s (90 s later) skips it and one at
			// 180 s (130 s later) shows it.
			if (Time.time - lastAdTime > 120 || adOfferedInARow == 0)
			{
				adManager.ShowAd();
				lastAdTime = Time.time;
			}
			
			adOfferedInARow++;
	
	
			// The label starts at the full score. LevelBar counts it down as XP is applied after
			// DoXPLeveling's delay.
			xpHopScoreText.text = "+" + GameData.GetScore() + " XP";
		
		
			xpBarAnim.Play("XPBarIn");
			StartCoroutine(DoXPLeveling());
		
			isShowingTImer = false;
		
			bottomButtonsAnim.Play();
		
			// All three offer panels are hidden first, so at most the one chosen below appears.
			offerL.gameObject.SetActive (false);
			offerR.gameObject.SetActive (false);
			offerCenter.gameObject.SetActive(false);
			
		
			// On one coin flip a social prompt may appear; otherwise the share panel opens after
			// 0.8 s. A prompt also needs an untapped prompt, more than two sessions and a second
			// flip, so about a quarter of eligible deaths show one.
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				if (GameData.tappedRateUs == 0 || GameData.tappedLikeUs == 0 || GameData.tappedTweetUs == 0)
				{
					if (GameData.numSessions > 2 && UnityEngine.Random.Range(0, 2) == 0)
					{
						// Redraws at random until it hits an untapped prompt. The enclosing check
						// ensures at least one is untapped, so the loop ends.
						while (true)
						{
							int rand = UnityEngine.Random.Range(0, 3);
							if (rand == 0 && GameData.tappedRateUs == 0)
							{
								ShowRateUsOffer();
								break;
							}
							else if (rand == 1 && GameData.tappedLikeUs == 0)
							{
								ShowLikeUsOffer();
								break;
							}
							else if (rand == 2 && GameData.tappedTweetUs == 0)
							{
								ShowTweetUsOffer();
								break;	
							}
						}
						
					}
	
				}
			}
			else
			{
				StartCoroutine(ShowShareMenuOffer());
			}
		}
		
		else if (lastMenuType == MenuType.LOOTBOX)
		{
		}

	}
	
	IEnumerator ShowShareMenuOffer()
	{
		yield return new WaitForSeconds(0.8f);
		OpenShareMenu();
	}
	
	
	/// <summary>
	/// Starts LevelBar's count 0.7 s after XPBarIn begins, passing the label it should update.
	/// </summary>
	IEnumerator DoXPLeveling()
	{
		yield return new WaitForSeconds(0.7f);
		levelXPBar.GrowXPBar(GameData.GetScore(), xpHopScoreText);
	}
	
	/// <summary>
	/// Has no caller in this class. SendMessage, as LevelBar uses for doneXPMessage, finds methods
	/// by name, so renaming this can silently break such a link.
	/// </summary>
	void DoneXPLeveling()
	{
		xpBarAnim.Play("XPBarOut");
	}
	
	/// <summary>
	/// Activates only the model at indx and hides every other one, then fills the center panel.
	/// Indexes 0 to 5 use unibill inventory indexes 4 to 9. Any other indx in range leaves the
	/// previous texts, though the animation still plays.
	/// </summary>
	void ShowCharacterOffer(int indx)
	{
		for (int i = 0; i < characters.Length; i++)
		{
			if (i == indx)
			{
				offerCenter.gameObject.SetActive(true);
				charPayButton.SetActive(true);
				charPlayButton.SetActive(false);
				characters[indx].SetActive(true);
				if (indx == 0)
				{
					offerCenterName.text = "Mr. Money Bags";
					offerCenterDescription.text = "Doubles value of coins picked up by ALL characters.";
					offerCenterPrice.text = unibill.GetLocalizedPrice(4);
				}
				else if (indx == 1)
				{
					offerCenterName.text = "Rocky";
					offerCenterDescription.text = "Starts with the M16." + Environment.NewLine + "+10 M16 ammo for ALL characters.";
					offerCenterPrice.text = unibill.GetLocalizedPrice(5);
				}
				else if (indx == 2)
				{
					offerCenterName.text = "Hockey Fan";
					offerCenterDescription.text = "Starts with Chainsaw." + Environment.NewLine + "+8 sec chainsaw for ALL characters.";
					offerCenterPrice.text = unibill.GetLocalizedPrice(6);
				}
				else if (indx == 3)
				{
					offerCenterName.text = "Bob the Defender";
					offerCenterDescription.text = "Starts with Shotgun." + Environment.NewLine + "+4 Shotgun ammo for ALL characters.";
					offerCenterPrice.text = unibill.GetLocalizedPrice(7);
				}
				else if (indx == 4)
				{
					offerCenterName.text = "Kryton";
					offerCenterDescription.text = "Starts with Laser Gun." + Environment.NewLine + "+5 Laser ammo for ALL characters.";
					offerCenterPrice.text = unibill.GetLocalizedPrice(8);
				}
				else if (indx == 5)
				{
					offerCenterName.text = "Tesla";
					offerCenterDescription.text = "Starts with Lightning Gun." + Environment.NewLine + "+4 Lightning ammo for ALL characters.";
					offerCenterPrice.text = unibill.GetLocalizedPrice(9);
				}
			}
			else
			{
				characters[i].SetActive(false);
			}
			
		}
		
		
		offerCenterAnim.Play ();
	}
	
	/// <summary>
	/// Each call raises numLootboxOffers, which the openedLootBox event reports next to
	/// numLootboxOpened.
	/// </summary>
	void ShowLootBoxOffer()
	{
		offerR.gameObject.SetActive(true);
		lootBoxButton.SetActive(true);
		offerRText.text = "FREE" + Environment.NewLine + "LOOT";
		offerRAnim.Play ();
		numLootboxOffers ++;
		UnityAnalytics.CustomEvent("offeredLootBox");
	}
	
	/// <summary>
	/// Hides the loot button behind a countdown. The flag lets OnEnable and OnApplicationPause turn
	/// it into a claimable offer once the timer reports END.
	/// </summary>
	void ShowLootBoxTimer()
	{
		isShowingTImer = true;
		offerR.gameObject.SetActive(true);
		lootBoxButton.SetActive(false);
		
		offerRText.text = "FREE" + Environment.NewLine + "LOOT" + Environment.NewLine + "IN" + Environment.NewLine + 
			rewardTimer.GetTimeLeftString();
		offerRAnim.Play ();
		
	}
	
	
	/// <summary>
	/// The four left-panel offers share one panel and differ only in the active button and label.
	/// Each waits 0.4 s in PlayLAnimLate before the panel appears.
	/// </summary>
	void ShowRewardedAdOffer()
	{
		rateUsButton.SetActive(false);
		likeUsButton.SetActive(false);
		tweetUsButton.SetActive(false);
		videoButton.SetActive(true);
		offerLText.text = "EARN" + Environment.NewLine + "$$";
		StartCoroutine(PlayLAnimLate());
		numVidOffers ++;
		UnityAnalytics.CustomEvent("offeredVidAd");
	}
	void ShowRateUsOffer()
	{
		rateUsButton.SetActive(true);
		likeUsButton.SetActive(false);
		tweetUsButton.SetActive(false);
		videoButton.SetActive(false);
		offerLText.text = "RATE" + Environment.NewLine + "US";
		StartCoroutine(PlayLAnimLate());
	}
	void ShowLikeUsOffer()
	{
		rateUsButton.SetActive(false);
		likeUsButton.SetActive(true);
		tweetUsButton.SetActive(false);
		videoButton.SetActive(false);
		offerLText.text = "SHARE";
		StartCoroutine(PlayLAnimLate());
	}
	void ShowTweetUsOffer()
	{
		rateUsButton.SetActive(false);
		likeUsButton.SetActive(false);
		tweetUsButton.SetActive(true);
		videoButton.SetActive(false);
		offerLText.text = "TWEET";
		StartCoroutine(PlayLAnimLate());
	}
	
	IEnumerator PlayLAnimLate()
	{
		yield return new WaitForSeconds(0.4f);
		offerL.gameObject.SetActive(true);
		offerLAnim.Play ();
	}
	
	IEnumerator PlayRAnimLate()
	{
		yield return new WaitForSeconds(0.2f);
		offerR.gameObject.SetActive(true);
		offerRAnim.Play ();
	}
	
	/// <summary>
	/// Hiding the left offer first removes the video button while the ad plays.
	/// </summary>
	public void ShowAd()
	{
		offerL.gameObject.SetActive(false);
		adManager.ShowAd();
	}

	public void OnAdDone()
	{
		// CoinText gets the balance from before AddCoins plus the 20 being added.
		coinText.GetCoins(GameData.GetNumCoins (), 20);
		GameData.AddCoins (20);
		numVidWatched ++;
		UnityAnalytics.CustomEvent("watchedVidAd", new Dictionary<string, object>
		{
			{"numVidOffers", numVidOffers},
			{"numVidWatched", numVidWatched}
		});
	}
	
	public void OpenLootBox()
	{
		numLootboxOpened ++;
		UnityAnalytics.CustomEvent("openedLootBox", new Dictionary<string, object>
		{
			{"numLootboxOffers", numLootboxOffers},
			{"numLootboxOpened", numLootboxOpened}
		});
		// Analytics are sent before switching menus, with the counters already including this
		// opening.
		GameController.GetGameController().OpenLootBoxMenu();
	}
	
	public void RateUsPressed()
	{
		// A tapped flag of 1 removes this prompt from the picks in Open. GoToAppUrl must be
		// handled by a component on this same GameObject, because SendMessage only searches here.
		GameData.tappedRateUs = 1;
		SendMessage("GoToAppUrl");
		offerL.gameObject.SetActive (false);
		UnityAnalytics.CustomEvent("pressedRateUs");
	}
	
	public void LikeUsPressed()
	{
		GameData.tappedLikeUs = 1;
		RecordingManager.Instance.ShareScreenshot(ShareType.FACEBOOK);
		offerL.gameObject.SetActive (false);
	}
	
	public void TweetUsPressed()
	{
		GameData.tappedTweetUs = 1;
		RecordingManager.Instance.ShareScreenshot(ShareType.TWITTER);
		offerL.gameObject.SetActive (false);
	}
	
	public void BuyCharacterPressed()
	{
	}
	
	/// <summary>
	/// Unlocks activeChar, makes it the current character and swaps the pay button for play.
	/// </summary>
	public void PurchaseSucceeded()
	{
		
		GameData.UnlockCharacter(activeChar);
		GameData.curCharacter = (int)activeChar;
		charPayButton.SetActive(false);
		charPlayButton.SetActive(true);
	}
		
		
		
	/// <summary>
	/// If a countdown was showing when the menu reappears, a timer at END turns it into a claimable
	/// loot offer counted as offered. Otherwise the remaining time is refreshed.
	/// </summary>
	void OnEnable()
	{
		if (isShowingTImer)
		{
			if (rewardTimer.GetTimeLeftString() == "END")
			{
				
				lootBoxButton.SetActive(true);
				offerRText.text = "FREE" + Environment.NewLine + "LOOT";
				numLootboxOffers ++;
				UnityAnalytics.CustomEvent("offeredLootBox");
			}
			else
			{
		
				offerRText.text = "FREE" + Environment.NewLine + "LOOT" + Environment.NewLine + "IN" + Environment.NewLine + 
				rewardTimer.GetTimeLeftString();
			}
		}
	}
	
	/// <summary>
	/// Repeats the OnEnable refresh when the app resumes (pauseStatus false), since the timer keeps
	/// running while it is in the background.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
        if(!pauseStatus)
        {
           if (isShowingTImer)
			{
				if (rewardTimer.GetTimeLeftString() == "END")
				{
					
					lootBoxButton.SetActive(true);
					offerRText.text = "FREE" + Environment.NewLine + "LOOT";
					numLootboxOffers ++;
					UnityAnalytics.CustomEvent("offeredLootBox");
				}
				else
				{
			
					offerRText.text = "FREE" + Environment.NewLine + "LOOT" + Environment.NewLine + "IN" + Environment.NewLine + 
					rewardTimer.GetTimeLeftString();
				}
			}
        }
    }
	
	
	/// <summary>
	/// When not connected, the request is parked in deferredSignInAction and the sign-in panel is
	/// shown instead.
	/// </summary>
	public void ShowLeaderboard ()
	{
		if (!GameServiceManager.Instance.IsConnected ())
		{
			ShowSignInPopUp(SignInAction.LEADERBOARD);
		}
		else
		{
			GameServiceManager.Instance.ShowTopScores ();
		}
	}
	
	public void ShowAchievements()
	{
		if (!GameServiceManager.Instance.IsConnected ())
		{
			ShowSignInPopUp(SignInAction.ACHIEVEMENTS);
		}
		else
		{
			GameServiceManager.Instance.ShowAchievements ();
		}
	}

	public void ShowRecordingUI()
	{
		Everyplay.ShowSharingModal();
	}

	private void ShowSignInPopUp(SignInAction signInAction)
	{
		signInPanel.SetActive(true);
		deferredSignInAction = signInAction;
	}

	private void HideSignInPopUp()
	{
		signInPanel.SetActive(false);
		deferredSignInAction = SignInAction.NONE;
	}
	
	/// <summary>
	/// Runs the parked action, or Connect when none was parked. Hiding the panel afterwards also
	/// resets the action to NONE, so a later accept cannot replay it.
	/// </summary>
	public void DoSignIn()
	{
		switch (deferredSignInAction)
		{
		case SignInAction.LEADERBOARD:
			GameServiceManager.Instance.ShowTopScores ();
			break;
		case SignInAction.ACHIEVEMENTS:
			GameServiceManager.Instance.ShowAchievements ();
			break;
		default:
			GameServiceManager.Instance.Connect ();
			break;
		}
		
		HideSignInPopUp();
	}
	
	public void CancelSignIn()
	{
		HideSignInPopUp();
	}
	
	
}
