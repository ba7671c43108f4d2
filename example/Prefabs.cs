/*
 * Builds, once at startup, every template object the game spawns from, and hands them to a
 * PrefabFactory through its arrays and fields. Create first makes the inactive Templates holder
 * that Template parents everything under, so it must run before any other method here. It then
 * builds the obstacles and the slice templates recorded through the add lambda, then the logs,
 * pickups and the three enemies, and last the heroes, which take their start power-ups from the
 * pickup array made just before. Enemy<T> and PowerUp set shared stats that Create then changes
 * per type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The prefabs, as blank placeholders carrying the game's components: kept under an inactive holder
/// of the PrefabFactory (which keeps itself across loads), the slices by the ids the map asks
/// for, obstacles, logs, cars, herders, enemies and their projectiles, and one hero per
/// character registered under Prefabs/Heroes/&lt;name&gt; with its start power-up. Everything on a
/// lane is smaller than a lane, so that only what shares a cell touches.
/// </summary>
static class Prefabs
{
	/// <summary>
	/// Masks are built from these as 1 &lt;&lt; layer, for example 1 &lt;&lt; 8 = 256 for the
	/// player.
	/// </summary>
	public const int PlayerLayer = 8, EnemyLayer = 9, ObstacleLayer = 10;

	/// <summary>
	/// Create sets this holder. Until it does, Template leaves its objects with a null parent.
	/// </summary>
	static Transform holder;

	/// <summary>
	/// Every template goes under the inactive holder, so none of its components run while it only
	/// serves as a template.
	/// </summary>
	static GameObject Template(string name, int layer = 0)
	{
		GameObject go = Build.Object(name, holder);
		go.layer = layer;
		return go;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// A cell box is a 0.8 cube centred 0.5 above the pivot, so it spans heights 0.1 to 0.9.
	/// </summary>
	static readonly Vector3 cell = new Vector3(0.8f, 0.8f, 0.8f), raised = new Vector3(0, 0.5f, 0);

	/// <summary>
	/// Obstacles get a solid, non-trigger box on the obstacle layer, health 2 and wood piercing;
	/// only the breakable flag differs between them.
	/// </summary>
	static GameObject Obstacle(string name, bool breakable)
	{
		GameObject go = Template(name, ObstacleLayer);
		Box(go, cell, raised, false);
		Obstacle o = go.AddComponent<Obstacle>();
		o.breakable = breakable;
		o.health = 2;
		o.piercing = Piercing.Wood;
		return go;
	}

	public static void Create()
	{
		GameObject factoryObject = new GameObject("PrefabFactory");
		PrefabFactory factory = factoryObject.AddComponent<PrefabFactory>();
		holder = Build.Object("Templates", factoryObject.transform).transform;
		// The holder is switched off before any template is created under it.
		holder.gameObject.SetActive(false);

		GameObject tree = Obstacle("Tree", true), rock = Obstacle("Rock", false), fence = Obstacle("Fence", false);
		GameObject barrel = Template("Barrel", ObstacleLayer);
		Box(barrel, cell, raised, false);
		ExplodingBarrel exploding = barrel.AddComponent<ExplodingBarrel>();
		exploding.breakable = true;
		exploding.health = 1;
		Build.Clip(barrel.AddComponent<Animation>(), "explode", 1, 0.2f, "Explode");
		GameObject blast = Template("Explosion");
		Explosion explosion = blast.AddComponent<Explosion>();
		// The mask is 256 | 512 | 1024 = 1792, so the blast covers the player, enemy and obstacle
		// layers.
		explosion.layers = 1 << PlayerLayer | 1 << EnemyLayer | 1 << ObstacleLayer;
		explosion.range = 1;
		explosion.damage = 2;
		explosion.impactStrength = ImpactStrength.High;
		explosion.duration = 1;
		exploding.explosionObject = blast;
		// The inner prefabs carry relative weights of 3, 2 and 1 for tree, rock and barrel.
		ProbabilisticPrefab[] inner = {
			new ProbabilisticPrefab { prefab = tree, weight = 3 },
			new ProbabilisticPrefab { prefab = rock, weight = 2 },
			new ProbabilisticPrefab { prefab = barrel, weight = 1 } };
		ProbabilisticPrefab[] outer = { new ProbabilisticPrefab { prefab = tree, weight = 1 } };
		// The same fence template fills all five fence slots.
		Object[] fences = { fence, fence, fence, fence, fence };
		GameObject hut = Template("TikiHut", ObstacleLayer);
		Box(hut, cell, raised, false);
		TikiHut tiki = hut.AddComponent<TikiHut>();
		tiki.breakable = true;
		tiki.health = 3;
		GameObject poisonPlant = Template("PoisonPlant");
		Box(poisonPlant, cell, raised, true);
		poisonPlant.AddComponent<PlayerHarmingVolume>().damage = 1;
		GameObject rainStart = RainTrigger(true), rainStop = RainTrigger(false);
		Object[] specials = { hut, fence, fence, fence };

		List<SlicePrefab> slices = new List<SlicePrefab>();
		// Every slice gets these same four shared arrays; add then records the id together with
		// the slice's object.
		Action<string, Slice> add = (id, s) => {
			s.fencePrefabs = fences;
			s.innerPrefabs = inner;
			s.outerPrefabs = outer;
			s.specialPrefabs = specials;
			slices.Add(new SlicePrefab { id = id, prefab = s.gameObject });
		};
		Jungle jungle = Template("Jungle").AddComponent<Jungle>();
		add("jungle", jungle);
		// This must come after add(), because add overwrites specialPrefabs with the shared array.
		jungle.specialPrefabs = new Object[] { poisonPlant, rainStart, rainStop };
		add("clearing", Template("Clearing").AddComponent<Clearing>());
		add("field", Template("Field").AddComponent<Field>());
		add("pen", Template("Pen").AddComponent<Pen>());
		add("ride", Template("Ride").AddComponent<Ride>());
		add("fieldride", Template("FieldRide").AddComponent<Ride>());
		GameObject herder = Template("Herder");
		herder.AddComponent<Herder>();
		herder.AddComponent<Squasher>();
		Box(herder, cell, raised, true);
		// Both herd slices share one herder template and the same speed and spacing ranges.
		foreach (string id in new[] { "jungleherd", "fieldherd" })
		{
			Herd herd = Template(id).AddComponent<Herd>();
			herd.herderPrefab = herder;
			herd.minSpeed = 1;
			herd.maxSpeed = 2;
			herd.minSpacing = 3;
			herd.maxSpacing = 6;
			herd.preWarm = true;
			add(id, herd);
		}
		GameObject car = Template("Car");
		// The car's box is 1.8 long on z, against 0.8 for a cell.
		Box(car, new Vector3(0.8f, 0.8f, 1.8f), raised, true);
		car.AddComponent<Rigidbody>().isKinematic = true;
		car.AddComponent<AudioSource>();
		car.AddComponent<RegularCar>();
		// The four road slices share one car template and the same speed and cool-down ranges.
		foreach (string id in new[] { "mudroad", "dustroad", "track", "fieldtrack" })
		{
			Road road = Template(id).AddComponent<Road>();
			road.carPrefab = car;
			road.minSpeed = 3;
			road.maxSpeed = 5;
			road.minCoolDown = 1;
			road.maxCoolDown = 3;
			add(id, road);
		}
		add("water", Template("Water").AddComponent<Water>());
		Tutorial tutorial = Template("Tutorial").AddComponent<Tutorial>();
		// The first trigger slot is left null; the others each hold a trigger of one type.
		tutorial.triggers = new Object[] { null, TutorialTrigger(TutorialTriggerType.TurnRight), TutorialTrigger(TutorialTriggerType.ShootUp),
			TutorialTrigger(TutorialTriggerType.ShootLeft), TutorialTrigger(TutorialTriggerType.TurnLeft), TutorialTrigger(TutorialTriggerType.Clear) };
		add("tutorial", tutorial);
		factory.slicePrefabs = slices.ToArray();

		factory.logPrefabs = new Object[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject log = Template("Log" + (i + 1));
			// The scale on x is i + 1, so the three logs are 1, 2 and 3 units long.
			log.transform.localScale = new Vector3(i + 1, 0.3f, 0.8f);
			log.AddComponent<Log>();
			factory.logPrefabs[i] = log;
		}

		GameObject coin = Template("Coin");
		Box(coin, new Vector3(0.5f, 0.5f, 0.5f), raised, true);
		coin.AddComponent<Pickup>().pickupType = PickupType.Coin;
		// The order is coin at index 0, then Magnet, Shield and Speed at 1 to 3. Heroes picks
		// start power-ups by these indices.
		factory.pickupPrefabs = new Object[] { coin, PowerUp(PickupType.Magnet, UpgradeItemType.MAGNET), PowerUp(PickupType.Shield, UpgradeItemType.MAGNET), PowerUp(PickupType.Speed, UpgradeItemType.MAGNET) };

		factory.raptorPrefab = Enemy<Raptor>("Raptor").gameObject;
		Dilophosaurus dilophosaurus = Enemy<Dilophosaurus>("Dilophosaurus");
		dilophosaurus.mouthTransform = Build.Object("Mouth", dilophosaurus.transform).transform;
		dilophosaurus.mouthTransform.localPosition = new Vector3(0, 0.5f, 0.6f);
		GameObject spit = Template("Spit");
		// Unlike a hero's bullet, the spit has a solid box and a non-kinematic Rigidbody.
		Box(spit, new Vector3(0.2f, 0.2f, 0.2f), Vector3.zero, false);
		spit.AddComponent<Rigidbody>();
		DilophosaurusSpit projectile = spit.AddComponent<DilophosaurusSpit>();
		projectile.speed = 4;
		projectile.damage = 1;
		dilophosaurus.spitProjectile = spit;
		// The spit range of 1.5 to 4 meets the close-attack range of 0.5 to 1.5 at 1.5.
		dilophosaurus.maxPrimaryAttackRange = 4;
		dilophosaurus.minPrimaryAttackRange = 1.5f;
		dilophosaurus.hasSecondaryAttack = true;
		dilophosaurus.minSecondaryAttackRange = 0.5f;
		dilophosaurus.maxSecondaryAttackRange = 1.5f;
		dilophosaurus.secondaryAttackDamage = 1;
		dilophosaurus.minSecondaryAttackPeriod = 1;
		dilophosaurus.maxSecondaryAttackPeriod = 2;
		dilophosaurus.secondaryAttackWarningPeriod = 0.5f;
		factory.dilophosaurusPrefab = dilophosaurus.gameObject;
		Rex rex = Enemy<Rex>("Rex");
		// These override Enemy<T>'s defaults of health 2 and damage 1.
		rex.ignoreClaims = true;
		rex.health = 20;
		rex.primaryAttackDamage = 4;
		rex.shortAttackAnim = "BiteShort";
		rex.longAttackAnim = "BiteLong";
		// The clips go on the Animation component that Enemy<T> added before the Rex component.
		Build.Clip(rex.animation, "BiteShort", 1, 0.3f, "EnableBiting", 0.7f, "DisableBiting");
		Build.Clip(rex.animation, "BiteLong", 1.5f, 0.5f, "EnableBiting", 1.1f, "DisableBiting");
		GameObject jaws = Build.Object("Jaws", rex.transform);
		// The jaws box is centred 1.5 ahead with a depth of 2.4, so it reaches from z 0.3 to z 2.7
		// in front of the Rex.
		rex.damageCollider = Box(jaws, new Vector3(0.8f, 0.8f, 2.4f), new Vector3(0, 0.5f, 1.5f), true);
		jaws.AddComponent<PlayerHarmingVolume>().damage = 4;
		factory.rexPrefab = rex.gameObject;

		// This runs after factory.pickupPrefabs is filled, because Heroes indexes into that array.
		Heroes(factory.pickupPrefabs);
		Build.Placeholders(factoryObject);
	}

	static GameObject RainTrigger(bool start)
	{
		GameObject go = Template(start ? "RainStart" : "RainStop");
		// A box 10 wide centred at x 4.5 spans x from -0.5 to 9.5 as a trigger.
		Box(go, new Vector3(10, 0.8f, 0.8f), new Vector3(4.5f, 0.5f, 0), true);
		go.AddComponent<RainTrigger>().startRain = start;
		return go;
	}

	static GameObject TutorialTrigger(TutorialTriggerType type)
	{
		// The name joins "Tutorial" with the enum name, for example "TutorialClear".
		GameObject go = Template("Tutorial" + type);
		Box(go, cell, raised, true);
		go.AddComponent<TutorialTrigger>().triggerType = type;
		return go;
	}

	static GameObject PowerUp(PickupType type, UpgradeItemType upgrade)
	{
		GameObject go = Template(type.ToString());
		Box(go, new Vector3(0.5f, 0.5f, 0.5f), raised, true);
		Pickup p = go.AddComponent<Pickup>();
		p.pickupType = type;
		p.upgradeItemType = upgrade;
		// Every power-up template gets the same timer, increase per upgrade and multiplier.
		p.timer = 10;
		p.increasePerUpgrade = 2;
		p.multiplier = 1.5f;
		return go;
	}

	/// <summary>
	/// Every enemy gets a trigger cell box on the enemy layer, an Animation and an AudioSource, and
	/// the default stats below, which callers may change.
	/// </summary>
	static T Enemy<T>(string name) where T : Enemy
	{
		GameObject go = Template(name, EnemyLayer);
		Box(go, cell, raised, true);
		go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		T e = go.AddComponent<T>();
		e.health = 2;
		e.activationRange = 8;
		e.hopSpeed = 4;
		e.turnSpeed = 10;
		e.minHopPeriod = 0.5f;
		e.maxHopPeriod = 1.5f;
		e.primaryAttackDamage = 1;
		e.primaryAttackDuration = 0.5f;
		e.minPrimaryAttackPeriod = 1;
		e.maxPrimaryAttackPeriod = 2;
		e.minPrimaryAttackRange = 0.5f;
		e.maxPrimaryAttackRange = 1.5f;
		e.primaryAttackWarningPeriod = 0.5f;
		e.hopHeightMultiplier = 1;
		return e;
	}

	/// <summary>The characters' names, in CharacterType order: their heroes' prefab names and the menus' names.</summary>
	public static readonly string[] heroNames = { "Grant", "Ellie", "Chaotician", "Hammond", "Sam", "Lawyer", "Nedry", "Pratt", "Merc", "Muldoon", "Geneticist" };

	/// <summary>One hero per character: a melee, beam or projectile attacker, starting with a power-up
	/// of the pickups (Grant the shield, the others the magnet or the speed-up).</summary>
	static void Heroes(Object[] pickups)
	{
		// The slash, beam and bullet templates are made once and shared by every hero of the
		// matching kind.
		GameObject slash = Template("Slash");
		slash.AddComponent<DestroyAfter>().time = 0.3f;
		GameObject beam = Template("Beam");
		Beam.BeamLine line = new Beam.BeamLine();
		line.lineRenderer = Build.Add<LineRenderer>("Line", beam.transform);
		line.maxLevel = 99;
		line.numPoints = 2;
		line.fadeDuration = 0.3f;
		line.startColor = line.endColor = Color.white;
		beam.AddComponent<Beam>().beamLines = new[] { line };
		GameObject bullet = Template("Bullet");
		Box(bullet, new Vector3(0.2f, 0.2f, 0.2f), Vector3.zero, true);
		bullet.AddComponent<Rigidbody>().isKinematic = true;
		Projectile shot = bullet.AddComponent<Projectile>();
		shot.speed = 10;
		shot.timeToLive = 1;

		for (int i = 0; i < heroNames.Length; i++)
		{
			GameObject go = Template(heroNames[i]);
			go.AddComponent<AudioSource>();
			go.AddComponent<Animation>();
			Hero hero;
			// The kind cycles with i % 3: 0 melee, 1 projectile, 2 beam. For example, i = 10 gives
			// 1, a projectile hero.
			switch (i % 3)
			{
				case 0:
					MeleeHero melee = go.AddComponent<MeleeHero>();
					melee.primaryAttackEffects = new[] { slash };
					melee.primaryAttackRange = 1.5f;
					hero = melee;
					break;
				case 1:
					ProjectileHero shooter = go.AddComponent<ProjectileHero>();
					shooter.primaryAttackEffect = bullet;
					// Each projectile hero gets its own Muzzle, 0.5 up and 0.8 ahead, where its
					// shots start.
					Transform muzzle = Build.Object("Muzzle", go.transform).transform;
					muzzle.localPosition = new Vector3(0, 0.5f, 0.8f);
					shooter.primaryAttackTransforms = new[] { muzzle };
					hero = shooter;
					break;
				default:
					BeamHero beamer = go.AddComponent<BeamHero>();
					beamer.primaryAttackEffect = beam;
					beamer.primaryAttackPiercing = Piercing.Flesh;
					beamer.primaryAttackRange = 6;
					hero = beamer;
					break;
			}
			hero.primaryAttackDamage = 2;
			hero.primaryAttackPeriod = 0.3f;
			hero.primaryAttackImpactStrength = ImpactStrength.Medium;
			// The index is 2 (Shield) for i = 0, 1 (Magnet) for odd i and 3 (Speed) for other even
			// i; for example, i = 4 gives 3.
			hero.startPickups = new[] { pickups[i == 0 ? 2 : i % 2 == 1 ? 1 : 3] };
			Resources.Register("Prefabs/Heroes/" + heroNames[i], go);
		}
	}
}
