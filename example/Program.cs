// The start: does Unity's part for the game. It builds the two scenes in code from the game's own
// components, runs the frame loop, feeds the input lines it reads (standard input, or the file
// named on the command line) and prints what the player would see.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Program
{
	static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Session session = new Session();
		string line;
		while ((line = input.ReadLine()) != null)
			if (!session.Run(line)) return 0;
		session.Run("quit");
		return 0;
	}
}

/// <summary>
/// One run of the game: the scenes, the clock, and the player's hands. The save file is the
/// PLAYERPREFS_PATH setting and the random seed the RANDOM_SEED setting.
/// </summary>
public class Session
{
	public const float Frame = 1 / 30f;
	static readonly Vector2 centre = new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);

	public Session()
	{
		string seed = Environment.GetEnvironmentVariable("RANDOM_SEED");
		UnityEngine.Random.seed = seed != null ? int.Parse(seed) : Environment.TickCount;
		Debug.Log("Save: " + PlayerPrefs.path + ", seed " + UnityEngine.Random.seed);
		Host.RegisterScene(TitleScene.Name, TitleScene.Create);
		Host.RegisterScene(PlayScene.Name, PlayScene.Create);
		Host.LoadScene(TitleScene.Name);
		Step();
	}

	public void Step() { Host.Step(Frame); }

	public void Wait(float seconds) { Host.Run(seconds, Frame); }

	/// <summary>Carries out one input line; false once the game has quit.</summary>
	public bool Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		Console.WriteLine("> " + line.Trim());
		try { return Do(words[0], words.Length > 1 ? words[1] : "", words); }
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
		{
			Console.WriteLine("cannot: " + e.Message);
			return true;
		}
	}

	bool Do(string command, string arg, string[] words)
	{
		switch (command)
		{
			case "wait": Wait(float.Parse(arg)); break;
			case "tap": Touch(centre, centre); break;
			case "swipe": Touch(centre, centre + Direction(arg) * 200); break;
			case "click": Click(arg); break;
			case "press": Hold(arg).down(); Step(); break;
			case "release": Hold(arg).up(); Step(); break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); Step(); break;
			case "scroll": Scroll(float.Parse(arg)); break;
			case "drag": Drag(float.Parse(arg), float.Parse(words[2])); break;
			case "pad": Pad(arg, words.Length > 2 ? words[2] : "up"); break;
			case "pause": Host.ApplicationPause(true); break;
			case "resume": Host.ApplicationPause(false); Step(); break;
			case "screen": Console.Write(Screen()); break;
			case "quit": Host.ApplicationQuit(); return false;
			default: Console.WriteLine("unknown: " + command + " (wait, tap, swipe, click, press, release, key, scroll, drag, pad, pause, resume, screen, quit)"); break;
		}
		return true;
	}

	static Vector2 Direction(string name)
	{
		switch (name)
		{
			case "up": return Vector2.up;
			case "down": return -Vector2.up;
			case "left": return -Vector2.right;
			case "right": return Vector2.right;
			default: throw new ArgumentException("swipe up, down, left or right");
		}
	}

	/// <summary>A finger down at one point, moved to another, and lifted: a frame each.</summary>
	void Touch(Vector2 from, Vector2 to)
	{
		Input.touches = new[] { new Touch { position = from, phase = TouchPhase.Began } };
		Step();
		if (to != from)
		{
			Input.touches = new[] { new Touch { position = to, phase = TouchPhase.Moved } };
			Step();
		}
		Input.touches = new[] { new Touch { position = to, phase = TouchPhase.Ended } };
		Step();
		Input.touches = new Touch[0];
	}

	static IEnumerable<T> Shown<T>() where T : Component
	{
		return Host.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>());
	}

	static GameObject Find<T>(string name) where T : Component
	{
		T found = Shown<T>().FirstOrDefault(c => c.gameObject.name == name);
		if (found == null) throw new ArgumentException("no " + name + " on the screen");
		return found.gameObject;
	}

	void Click(string name)
	{
		ExecuteEvents.Execute(Find<Button>(name), new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
		Step();
	}

	static Hold Hold(string name) { return Find<Hold>(name).GetComponent<Hold>(); }

	void Scroll(float position)
	{
		ScrollRect list = Shown<ScrollRect>().FirstOrDefault();
		if (list == null) throw new ArgumentException("no list on the screen");
		list.normalizedPosition = new Vector2(position, 0);
		Step();
	}

	/// <summary>Drags the controls editor's image to a screen point (its drag event calls OnDrag).</summary>
	void Drag(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		ControlsEditor editor = Shown<ControlsEditor>().FirstOrDefault();
		if (editor == null) throw new ArgumentException("no controls editor on the screen");
		editor.OnDrag();
		Step();
	}

	/// <summary>Attaches the gamepad and presses a button, or pushes a stick, for one frame.</summary>
	void Pad(string control, string direction)
	{
		InputDevice pad = InputManager.ActiveDevice;
		pad.IsAttached = true;
		object c = typeof(InputDevice).GetField(control).GetValue(pad);
		TwoAxisInputControl stick = c as TwoAxisInputControl;
		if (stick != null) stick.Set(Direction(direction));
		else ((InputControl)c).Set(true);
		Step();
		if (stick != null) stick.Set(Vector2.zero);
		else ((InputControl)c).Set(false);
		Step();
	}

	/// <summary>
	/// What the screen shows: the state and active menu, the panels, the buttons that can be
	/// clicked, the item the pad highlights, every text, the hearts, the power-up meters, and the map
	/// around the player.
	/// </summary>
	public string Screen()
	{
		System.Text.StringBuilder s = new System.Text.StringBuilder();
		s.AppendFormat("== {0:F1}s, scene {1}, {2}", Time.time, Application.loadedLevelName, GameData.gameState);
		if (GameData.gameState == GameState.MENUS) s.Append(", menu " + GameController.curMenuType);
		s.AppendLine();
		s.AppendLine("panels: " + string.Join(", ", Host.Objects.Where(go => go.activeInHierarchy && go.transform.parent != null
			&& (go.transform.parent.name == "Canvas" || go.transform.parent.name == "PlayUI")).Select(go => go.name)));
		s.AppendLine("buttons: " + string.Join(", ", Shown<Button>().Select(b => b.name).Distinct()));
		string lit = string.Join(", ", Shown<MenuSelectionItem>().Where(i => i.highlightObject.activeSelf).Select(i => i.name));
		if (lit != "") s.AppendLine("highlight: " + lit);
		foreach (Text t in Shown<Text>().Where(t => t.enabled && t.text != ""))
			s.AppendLine("  " + t.name + ": " + t.text.Replace(Environment.NewLine, " / "));
		HeartScript hearts = Shown<HeartScript>().FirstOrDefault();
		if (hearts != null)
			s.AppendLine("hearts: " + new[] { hearts.heart1, hearts.heart2, hearts.heart3, hearts.heart4 }.Count(h => h.activeSelf));
		string meters = string.Join(", ", Shown<PowerupGUIItem>().Select(m => m.name + " " + m.meterFill.fillAmount.ToString("F2")));
		if (meters != "") s.AppendLine("power-ups: " + meters);
		MainPlayer player = Application.loadedLevelName == PlayScene.Name ? MainPlayer.Instance : null;
		// The map rows once the player's Start has built the map.
		if (player != null && Object.FindObjectOfType<Slice>() != null) Map(s, player);
		return s.ToString();
	}

	/// <summary>
	/// Rows ahead of and behind the player, nearest last: @ the player, E an enemy, C a car, H a
	/// herder, = a log, p a harmful plant, # blocked, ~ deadly.
	/// </summary>
	static void Map(System.Text.StringBuilder s, MainPlayer player)
	{
		Vector3 at = player.GroundPosition();
		int lane = Mathf.RoundToInt(at.x), row = Mathf.RoundToInt(at.z);
		s.AppendFormat("player: lane {0}, row {1}, score {2}, top {3}{4}", lane, row, GameData.GetScore(), GameData.GetTopScore(), player.IsDead() ? ", dead" : "");
		s.AppendLine();
		List<Car> cars = Shown<Car>().ToList();
		List<Herder> herders = Shown<Herder>().ToList();
		List<PlayerHarmingVolume> plants = Shown<PlayerHarmingVolume>().Where(v => v.GetComponentInParent<Enemy>() == null).ToList();
		for (int z = row + 5; z >= row - 2; z--)
		{
			Slice slice = MapGenerator.Instance.SliceAt(z);
			if (slice == null) continue;
			char[] cells = new char[10];
			for (int x = 0; x < 10; x++)
			{
				char c = slice.DeathAt(x) ? '~' : slice.WalkableAt(x) ? '.' : '#';
				if (plants.Any(p => At(p, x, z, 0.5f))) c = 'p';
				if (slice.FloaterAt(x) != null) c = '=';
				if (slice.EnemyAt(x) != null) c = 'E';
				if (cars.Any(car => At(car, x, z, 1))) c = 'C';
				if (herders.Any(h => At(h, x, z, 0.5f))) c = 'H';
				if (z == row && x == lane) c = '@';
				cells[x] = c;
			}
			s.AppendFormat("{0,4} {1,-10} |{2}|", z, slice.GetType().Name, new string(cells));
			s.AppendLine();
		}
	}

	/// <summary>Whether the thing stands on the row (a herder between two rows stands on both) and within reach of the lane.</summary>
	static bool At(Component thing, int x, int z, float reach)
	{
		Vector3 p = thing.transform.position;
		return Mathf.Abs(p.z - z) <= 0.5f && Mathf.Abs(p.x - x) < reach;
	}
}
