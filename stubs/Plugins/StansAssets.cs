// Stand-in for Stan's Assets mobile plugins: the game-service sign-in, leaderboards and
// achievements (UM_GameServiceManager, GooglePlayManager and their templates), the ad manager,
// sharing, immersive mode and the Windows Phone helpers. Sign-in, ad and store services are not
// rebuilt: a local player signs in on the next frame, scores and achievements are kept in memory,
// and what would be shown is written to the log. Leaderboards come from
// Resources/UltimateMobileSettings.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using UnionAssets.FLE;

/// <summary>The one object of T, created on first use and kept across scene loads.</summary>
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}
}

public class ISN_Result
{
	public bool IsSucceeded;

	public ISN_Result(bool IsResultSucceeded) { IsSucceeded = IsResultSucceeded; }
}

public class UM_Leaderboard
{
	public string Id;
	public string AndroidId;
}

public class UltimateMobileSettings
{
	static UltimateMobileSettings _instance;

	public List<UM_Leaderboard> Leaderboards = new List<UM_Leaderboard>();

	/// <summary>The settings file's leaderboards: a list of {id, androidId}.</summary>
	public static UltimateMobileSettings Instance
	{
		get
		{
			if (_instance != null) return _instance;
			_instance = new UltimateMobileSettings();
			TextAsset file = (TextAsset)Resources.Load("UltimateMobileSettings.json");
			if (file != null)
				foreach (JsonElement e in JsonDocument.Parse(file.text).RootElement.GetProperty("leaderboards").EnumerateArray())
				{
					UM_Leaderboard board = new UM_Leaderboard();
					board.Id = e.GetProperty("id").GetString();
					board.AndroidId = e.GetProperty("androidId").GetString();
					_instance.Leaderboards.Add(board);
				}
			return _instance;
		}
	}

	public UM_Leaderboard GetLeaderboardById(string id) { return Leaderboards.Find(l => l.Id == id); }
}

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;

	internal static bool signedIn;
	/// <summary>The best score kept per leaderboard (by its store id), and the achievements unlocked.</summary>
	public static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
	public static readonly List<string> unlockedAchievements = new List<string>();

	static UM_GameServiceManager()
	{
		Engine.Reset += () => {
			OnPlayerConnected = null;
			OnPlayerDisconnected = null;
			signedIn = false;
			bestScores.Clear();
			unlockedAchievements.Clear();
		};
	}

	public UM_ConnectionState ConnectionSate { get { return signedIn ? UM_ConnectionState.CONNECTED : UM_ConnectionState.DISCONNECTED; } }

	/// <summary>Signs the local player in; the service answers on the next frame, not inside the call.</summary>
	public void Connect() { StartCoroutine(SignIn()); }

	IEnumerator SignIn()
	{
		yield return null;
		signedIn = true;
		Debug.Log("Game services: signed in");
		if (OnPlayerConnected != null) OnPlayerConnected();
	}

	public void Disconnect()
	{
		signedIn = false;
		Debug.Log("Game services: signed out");
		if (OnPlayerDisconnected != null) OnPlayerDisconnected();
	}

	public void SubmitScore(UM_Leaderboard leaderboard, long score)
	{
		long best;
		if (!bestScores.TryGetValue(leaderboard.AndroidId, out best) || score > best) bestScores[leaderboard.AndroidId] = score;
		Debug.Log("Game services: score " + score + " submitted to " + leaderboard.Id);
	}

	public void UnlockAchievement(string id)
	{
		if (!unlockedAchievements.Contains(id)) unlockedAchievements.Add(id);
		Debug.Log("Game services: achievement " + id + " unlocked");
	}

	public void ShowLeaderBoardUI(UM_Leaderboard leaderboard)
	{
		long best;
		bestScores.TryGetValue(leaderboard.AndroidId, out best);
		Debug.Log("Game services: leaderboard " + leaderboard.Id + ", your best " + best);
	}

	public void ShowAchievementsUI()
	{
		Debug.Log("Game services: achievements [" + string.Join(", ", unlockedAchievements) + "]");
	}
}

public static class GooglePlayConnection
{
	public static bool CheckState() { return UM_GameServiceManager.signedIn; }
}

public class GameCenterPlayerTemplate
{
	public string playerId, alias, displayName;

	public GameCenterPlayerTemplate(string playerId, string alias, string displayName)
	{
		this.playerId = playerId;
		this.alias = alias;
		this.displayName = displayName;
	}
}

public class GooglePlayerTemplate
{
	public string playerId, name;
	public Texture2D icon;
	public bool hasHiResImage;

	public GooglePlayerTemplate(string id, string name, string iconImageUrl, string hiResImageUrl, string hasIconImage, string hasHiResImage)
	{
		playerId = id;
		this.name = name;
		this.hasHiResImage = hasHiResImage == "1";
	}

	/// <summary>The image would come from the network; there is none here.</summary>
	public void LoadImage() { Debug.Log("Game services: no image for " + name); }
}

public class GameServicePlayerTemplate
{
	readonly GameCenterPlayerTemplate gameCenter;
	readonly GooglePlayerTemplate googlePlay;

	public GameServicePlayerTemplate(GameCenterPlayerTemplate gameCenter, GooglePlayerTemplate googlePlay)
	{
		this.gameCenter = gameCenter;
		this.googlePlay = googlePlay;
	}

	public string Name { get { return googlePlay != null ? googlePlay.name : gameCenter.alias; } }
	public Texture2D Avatar { get { return googlePlay != null ? googlePlay.icon : null; } }
}

public enum GPBoardTimeSpan { ALL_TIME, WEEK, TODAY }
public enum GPCollectionType { GLOBAL, FRIENDS }

public class GPScore
{
	public long score;
	public int rank;
	public string playerId;
}

public class GPLeaderBoard
{
	public string id;
	public readonly List<GPScore> scores = new List<GPScore>();

	/// <summary>
	/// Both timeSpan and collection are ignored here, so the rank alone picks the score, where the
	/// plugin keeps separate scores for each time span and for global or friends collections.
	/// </summary>
	public GPScore GetScore(int rank, GPBoardTimeSpan timeSpan, GPCollectionType collection) { return scores.Find(s => s.rank == rank); }

	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection)
	{
		return scores.Find(s => s.playerId == GooglePlayManager.localPlayerId);
	}
}

public class GooglePlayManager : EventDispatcher
{
	internal const string localPlayerId = "local";
	readonly Dictionary<string, GPLeaderBoard> leaderboards = new Dictionary<string, GPLeaderBoard>();

	/// <summary>The signed-in player, or null.</summary>
	public GooglePlayerTemplate player
	{
		get { return UM_GameServiceManager.signedIn ? new GooglePlayerTemplate(localPlayerId, "Player", "", "", "0", "0") : null; }
	}

	public void addEventListener(string eventName, Action<ISN_Result> handler) { Listen(eventName, handler); }
	public void removeEventListener(string eventName, Action<ISN_Result> handler) { Unlisten(eventName, handler); }

	/// <summary>Fills the leaderboard from the kept scores (the player alone, rank 1), then reports.</summary>
	public void LoadPlayerCenteredScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
	{
		// The span, collection and maxResults are ignored here, and the "score_request_received"
		// event is dispatched inside this call, where the plugin requests that slice of the
		// service's leaderboard and reports only when the service answers.
		GPLeaderBoard board = new GPLeaderBoard();
		board.id = leaderboardId;
		long best;
		if (UM_GameServiceManager.signedIn && UM_GameServiceManager.bestScores.TryGetValue(leaderboardId, out best))
			board.scores.Add(new GPScore { score = best, rank = 1, playerId = localPlayerId });
		leaderboards[leaderboardId] = board;
		dispatch("score_request_received", new ISN_Result(true));
	}

	public GPLeaderBoard GetLeaderBoard(string leaderboardId)
	{
		GPLeaderBoard board;
		return leaderboards.TryGetValue(leaderboardId, out board) ? board : null;
	}

	public GooglePlayerTemplate GetPlayerById(string playerId) { return playerId == localPlayerId ? player : null; }
}

public class UM_AdManager : SA_Singleton<UM_AdManager>
{
	public void Init() { Debug.Log("Ads: initialised"); }

	public void StartInterstitialAd() { Debug.Log("Ads: interstitial shown"); }
}

public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
	public void EnableImmersiveMode() { Debug.Log("Immersive mode on"); }
}

public static class UM_ShareUtility
{
	static void Share(string to, string message, Texture2D texture)
	{
		string image = texture == null ? "no image" : "image " + texture.width + "x" + texture.height;
		Debug.Log("Share to " + to + ": " + message.Replace(Environment.NewLine, " ") + " (" + image + ")");
	}

	public static void ShareMedia(string caption, string message, Texture2D texture) { Share("any app [" + caption + "]", message, texture); }
	public static void FacebookShare(string message, Texture2D texture) { Share("Facebook", message, texture); }
	public static void TwitterShare(string message, Texture2D texture) { Share("Twitter", message, texture); }
}

namespace WP8PopUps
{
	public static class PopUp
	{
		public static void ShowPreLoader(int percent) { Debug.Log("Preloader shown"); }
		public static void HidePreLoader() { Debug.Log("Preloader hidden"); }
	}
}

public enum WP8PurchaseCodes { OK, FAILED }

public class WP8ProductTemplate
{
	public string ProductId;
}

public class WP8InAppPurchasesManager
{
	public static readonly WP8InAppPurchasesManager instance = new WP8InAppPurchasesManager();

	public List<WP8ProductTemplate> products = new List<WP8ProductTemplate>();
}

public class WPNFeaturePreview : MonoBehaviour
{
}
