using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The game as the start program runs it: its two scenes, the clock and the player's input lines,
/// with what it prints kept for the test.
/// </summary>
class Game
{
	public readonly Session session;
	readonly StringWriter log = new StringWriter();

	/// <summary>Starts the game from a clean save, or from the save the last run left.</summary>
	public Game(bool clean = true)
	{
		World.Restart(clean);
		Console.SetOut(log);
		session = new Session();
	}

	/// <summary>Starts and waits until the title has loaded the level behind the start menu.</summary>
	public static Game Title(bool clean = true)
	{
		Game game = new Game(clean);
		game.Do("wait 2");
		return game;
	}

	/// <summary>Starts from a save that holds one value, as an earlier session left it.</summary>
	public static Game TitleWithSave(string key, int value)
	{
		World.Clean();
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
		return Title(clean: false);
	}

	/// <summary>Starts a run, hops forward to the given score, and lets a raptor bite the player to death.</summary>
	public Game DieAtScore(int score)
	{
		Do("click Play", "wait 0.5");
		for (int i = 1; i < score; i++) Do("tap", "wait 0.5");
		Raptor.Create(MapGenerator.Instance.SliceAt(Row + 1), Lane);
		return Do("wait 20");
	}

	public Game Do(params string[] lines)
	{
		foreach (string line in lines) session.Run(line);
		return this;
	}

	public string Log { get { return log.ToString(); } }
	public string Screen { get { return session.Screen(); } }

	public string Text(string name)
	{
		Text text = Host.Objects.Where(go => go.activeInHierarchy && go.name == name).Select(go => go.GetComponent<Text>()).FirstOrDefault(t => t != null);
		return text == null ? null : text.text;
	}

	public MainPlayer Player { get { return MainPlayer.Instance; } }
	public int Row { get { return Mathf.RoundToInt(Player.GroundPosition().z); } }
	public int Lane { get { return Mathf.RoundToInt(Player.GroundPosition().x); } }

	/// <summary>Quits the way the player leaves the app (the game saves).</summary>
	public void Quit() { session.Run("quit"); }
}
