/*
 * Builds the play scene's objects in code and wires each new component to the others through its
 * public fields. Create makes the map, then the player with its child magnet field, the main and
 * death cameras, and the sun and rain. It then points the EasyTouch left from the title scene at
 * the player and finally builds the play UI, handing its parts to MainPlayer, the tutorial and the
 * power-up components. Hint, Flasher and Meter each build one small UI part and return its
 * component. Create looks the EasyTouch up rather than making one, so the title scene's kept
 * objects must already be loaded.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "Play" scene: the player with its magnet, the map, the cameras, sun and rain, and the
/// in-game UI that MainPlayer drives (tutorial hints, power-up meters, attack controls). The
/// services, prefabs and menus come from the first scene, which is kept.
/// </summary>
static class PlayScene
{
	public const string Name = "Play";

	public static void Create()
	{
		Build.Object("Map", null).AddComponent<MapGenerator>();

		// The player starts at (5, 1, 0), and the main camera is placed at (5, 10, -5): 9 units
		// above the player's start and 5 behind it on z.
		GameObject player = Build.Object("Player", null);
		player.layer = Prefabs.PlayerLayer;
		player.transform.position = new Vector3(5, 1, 0);
		CapsuleCollider body = player.AddComponent<CapsuleCollider>();
		body.radius = 0.35f;
		body.height = 1;
		player.AddComponent<Rigidbody>().isKinematic = true;
		player.AddComponent<AudioSource>();
		MainPlayer mp = player.AddComponent<MainPlayer>();
		// 1 << 10 is 1024, a mask with only the obstacle layer set, so MainPlayer's capsule casts
		// can only hit objects on that layer.
		mp.capsuleCastMask = 1 << Prefabs.ObstacleLayer;
		GameObject magnet = Build.Object("Magnet", player.transform);
		// The magnet's reach is this trigger sphere of radius 6 around the player, since the
		// Magnet object sits at the player's origin.
		SphereCollider field = magnet.AddComponent<SphereCollider>();
		field.radius = 6;
		field.isTrigger = true;
		// Giving the field its own kinematic Rigidbody makes it a body of its own rather than part
		// of the player's capsule collider.
		magnet.AddComponent<Rigidbody>().isKinematic = true;
		mp.magnet = magnet.AddComponent<Magnet>();

		GameObject main = Build.Object("Main Camera", null, typeof(Camera));
		main.tag = "MainCamera";
		main.transform.position = new Vector3(5, 10, -5);
		main.AddComponent<CameraFollow>();
		main.AddComponent<GameCamera>();
		GameObject deathCamera = Build.Object("DeathCamera", null, typeof(Camera));
		// The death camera draws into a 256 by 256 texture with a 16-bit depth buffer instead of
		// the screen, and it follows the player through its target.
		deathCamera.GetComponent<Camera>().targetTexture = new RenderTexture(256, 256, 16);
		mp.deathCamera = deathCamera.AddComponent<DeathCamera>();
		mp.deathCamera.target = player.transform;

		GameObject sun = Build.Object("Sun", null, typeof(Light));
		Sun s = sun.AddComponent<Sun>();
		s.sunnyState = new SunState { color = Color.white, intensity = 1 };
		s.rainyState = new SunState { color = new Color(0.6f, 0.6f, 0.7f), intensity = 0.5f };
		s.nightState = new SunState { color = new Color(0.3f, 0.3f, 0.5f), intensity = 0.2f };
		GameObject rain = Build.Object("Rain", null, typeof(AudioSource), typeof(ParticleSystem));
		RainEffect effect = rain.AddComponent<RainEffect>();
		effect.dropTTL = 0.5f;
		effect.dropsPerSecond = 20;
		effect.range = new Vector3(10, 0, 10);
		effect.dropPrefab = Build.Object("Drop", rain.transform, typeof(LineRenderer));
		// The drop object is a template the rain effect copies, so it is switched off to keep the
		// original itself from showing.
		effect.dropPrefab.SetActive(false);

		// FindObjectOfType returns null when no EasyTouch is loaded, and touch.receivers would
		// then throw. Clearing the list first leaves the player as the only receiver, whatever an
		// earlier scene registered.
		EasyTouch touch = Object.FindObjectOfType<EasyTouch>();
		touch.receivers.Clear();
		touch.receivers.Add(player);
		GameObject fixer = Build.Object("EasyTouchFixer", null);
		// This sets the private easyTouch field by reflection. If that field is renamed, GetField
		// returns null and the SetValue call throws.
		typeof(EasyTouchFixer).GetField("easyTouch", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(fixer.AddComponent<EasyTouchFixer>(), touch);

		Transform ui = Build.Ui("PlayUI", null).transform;
		mp.gameplayUI = ui.gameObject;
		TutorialController tutorial = Build.Ui("Tutorial", ui).AddComponent<TutorialController>();
		tutorial.hopGUI = Hint("TapToHop", tutorial.transform);
		tutorial.turnLeftGUI = Hint("SwipeLeft", tutorial.transform);
		tutorial.turnRightGUI = Hint("SwipeRight", tutorial.transform);
		tutorial.shootLeftFlasher = Flasher("ShootLeftHint", tutorial.transform);
		tutorial.shootUpFlasher = Flasher("ShootUpHint", tutorial.transform);

		PowerupsGUI powerups = Build.Ui("Powerups", ui).AddComponent<PowerupsGUI>();
		powerups.speedupItem = Meter("Speed", powerups.transform);
		powerups.shieldItem = Meter("Shield", powerups.transform);
		powerups.magnetItem = Meter("Magnet", powerups.transform);

		SlideInGUIControls controls = Build.Ui("AttackControls", ui).AddComponent<SlideInGUIControls>();
		mp.attackControlsContainer = controls;
		mp.shootControlsLeft = Build.Ui("Shoot", controls.transform);
		Transform shoot = mp.shootControlsLeft.transform;
		// Each direction button gets a pair of MainPlayer handlers: one for when it is pressed and
		// one for when it is released.
		Build.HoldButton("N", shoot, mp.NDown, mp.NUp);
		Build.HoldButton("NE", shoot, mp.NEDown, mp.NEUp);
		Build.HoldButton("E", shoot, mp.EDown, mp.EUp);
		Build.HoldButton("SE", shoot, mp.SEDown, mp.SEUp);
		Build.HoldButton("S", shoot, mp.SDown, mp.SUp);
		Build.HoldButton("SW", shoot, mp.SWDown, mp.SWUp);
		Build.HoldButton("W", shoot, mp.WDown, mp.WUp);
		Build.HoldButton("NW", shoot, mp.NWDown, mp.NWUp);
		mp.meleeControlsLeft = Build.Ui("Melee", controls.transform);
		Build.HoldButton("Melee", mp.meleeControlsLeft.transform, mp.MeleeDown, mp.MeleeUp);
		// The attack controls are built fully but start hidden.
		controls.gameObject.SetActive(false);

		// Build.Placeholders runs only after every component above has been added, both on the
		// player tree and on the UI tree.
		Build.Placeholders(player);
		Build.Placeholders(ui.gameObject);
	}

	static TutorialGUI Hint(string name, Transform parent)
	{
		Text text = Build.Text(name, parent);
		// Each hint's text is its own name, such as "TapToHop".
		text.text = name;
		return text.gameObject.AddComponent<TutorialGUI>();
	}

	static UIFlasher Flasher(string name, Transform parent)
	{
		UIFlasher flasher = Build.Ui(name, parent).AddComponent<UIFlasher>();
		flasher.img = flasher.gameObject.AddComponent<Image>();
		return flasher;
	}

	static PowerupGUIItem Meter(string name, Transform parent)
	{
		PowerupGUIItem item = Build.Ui(name, parent).AddComponent<PowerupGUIItem>();
		// The meter's fill image is a child named Fill, not the meter object itself.
		item.meterFill = Build.Ui("Fill", item.transform).AddComponent<Image>();
		return item;
	}
}
