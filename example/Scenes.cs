// The scenes, built in code as the editor would have saved them: objects with the game's scripts
// and their inspector values, blank placeholder textures, silent clips. 0 main menu, 1 map, 2 to 9
// the levels, 10 the outro.
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// Each scene is a builder that Engine.LoadLevel calls to create its objects. Scenes 2 to 9
	/// share one builder that is told its scene number.
	/// </summary>
	public static void register() {
		Engine.RegisterScene(0, mainMenu);
		Engine.RegisterScene(1, map);
		for (int scene = 2; scene <= 9; scene++) {
			// The loop variable is copied so that each lambda captures its own number. A lambda
			// capturing the for variable itself would see its value after the loop ends, 10, for
			// every scene.
			int levelScene = scene;
			Engine.RegisterScene(scene, () => level(levelScene));
		}
		Engine.RegisterScene(10, outro);
	}

	/// <summary>
	/// localPosition is an offset from the parent's world position, applied after parenting; the
	/// parent's rotation and scale are not applied. Offsets add up down the tree: a zombie root at
	/// (3, 0, 12) puts its FirstZombie at (3, 0, 12) and the Head at (3, 1.7, 12).
	/// </summary>
	static GameObject make(string name, Transform parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent;
		}
		go.transform.position = parent == null ? localPosition : parent.position + localPosition;
		return go;
	}

	static Texture2D texture(string name, int width, int height) {
		Texture2D t = new Texture2D(width, height);
		t.name = name;
		return t;
	}

	static AudioClip clip(string name) {
		AudioClip c = new AudioClip();
		c.name = name;
		return c;
	}

	/// <summary>
	/// Physics.Step and Physics.Raycast use this radius scaled by the largest axis of the object's
	/// world scale.
	/// </summary>
	static SphereCollider sphere(GameObject go, float radius, bool trigger) {
		SphereCollider s = go.AddComponent<SphereCollider>();
		s.radius = radius;
		s.isTrigger = trigger;
		return s;
	}

	static Rigidbody body(GameObject go, bool kinematic) {
		Rigidbody r = go.AddComponent<Rigidbody>();
		r.isKinematic = kinematic;
		return r;
	}

	// ---- prefabs, built once and kept across level loads ----

	static GameObject gameManagerPrefab;
	/// <summary>
	/// This is filled only inside gameManager() and read by level() to give each level its two
	/// trophies. gameManager() must therefore run before that lookup, which level() ensures by
	/// calling it on its first line.
	/// </summary>
	static TrofeumData[] trophies;
	static Transform enemiesPrefab;

	public static Transform gameManager() {
		// The manager and everything it refers to are built on the first call; later calls return
		// the same object. The test uses Unity's Object truth value, which is false for null and
		// for a destroyed object, so a destroyed manager is built again.
		if (gameManagerPrefab) {
			return gameManagerPrefab.transform;
		}
		GameObject gm = new GameObject("GameManagerPrefab");
		gm.AddComponent<AudioSource>();
		GameManagerScript g = gm.AddComponent<GameManagerScript>();
		GameObject explosion = prefab("Explosion");
		explosion.AddComponent<ParticleEmitter>();
		GameObject hurt = prefab("HurtParticles");
		hurt.AddComponent<ParticleEmitter>();
		g.hurtParticleEmiterPrefab = hurt;
		// Each weapon's id matches its place in this array: Pistol 0, Shotgun 1, Bazooka 2.
		g.allWeapons = new Transform[] {
			weapon(0, "Pistol", 500, 0, 5, 1, 0.3f, explosion, null),
			weapon(1, "Shotgun", 0, 40, 20, 2, 0.8f, explosion, null),
			weapon(2, "Bazooka", 3, 300, 150, 4, 1.5f, explosion, missile(explosion))
		};
		// There are sixteen trophies, two for each of the eight level scenes; even ids are girls
		// and odd ids are boys.
		trophies = new TrofeumData[16];
		for (int i = 0; i < trophies.Length; i++) {
			trophies[i] = trophy(i);
		}
		g.allTrofeums = trophies;
		g.hurtSounds = new AudioClip[] { clip("Hurt") };
		g.levelsMusic = new LevelMusicData[] { music(0, "MenuMusic"), music(1, "MapMusic"), music(2, "LevelMusic") };
		g.loadingLabelSkin = new GUISkin();
		g.preloadingSkin = new GUISkin();
		g.newLevelGainedSkin = new GUISkin();
		// Only the weapon pickup passes a weapon value, 2, which is the Bazooka's id and place in
		// allWeapons, plus 2 bullets. The other two pass -1 and 0.
		g.znajdzkiArray = new GameObject[] { pickup("EnergyPickup", 20, 0, -1, 0), pickup("MoneyPickup", 0, 50, -1, 0), pickup("WeaponPickup", 0, 0, 2, 2) };
		enemiesPrefab = enemies();
		// The same enemy group prefab serves all eight levels.
		g.enemiesGroupsForLevelsArray = new Transform[] { enemiesPrefab, enemiesPrefab, enemiesPrefab, enemiesPrefab, enemiesPrefab, enemiesPrefab, enemiesPrefab, enemiesPrefab };
		// The field is set only after the whole manager is built. If building fails partway, it
		// stays null and the next call starts over.
		gameManagerPrefab = gm;
		Engine.MakePrefab(gm);
		return gm.transform;
	}

	static GameObject prefab(string name) {
		GameObject go = new GameObject(name);
		Engine.MakePrefab(go);
		return go;
	}

	/// <summary>
	/// force 2000, ymodifier 30 and an explosion emit time of 3 are shared by every weapon. The
	/// per-weapon numbers come from the arguments, in the order used in gameManager().
	/// </summary>
	static Transform weapon(int id, string name, int bullets, int price, int priceFor10, float hitPoints, float timeout, GameObject explosion, Transform missle) {
		Weapon w = prefab(name).AddComponent<Weapon>();
		w.id = id;
		w.weaponName = name;
		w.initBulletsNumber = bullets;
		w.price = price;
		w.priceFor10Bullets = priceFor10;
		w.force = 2000;
		w.ymodifier = 30;
		w.hitPoints = hitPoints;
		w.shotTimeout = timeout;
		w.guiWeaponTexture = texture(name + "Icon", 96, 48);
		w.description = name + ": a weapon against zombies.";
		w.shotCLip = clip(name + "Shot");
		w.explosionPrefab = explosion;
		w.explosionEmitTime = 3;
		// Only a weapon given a missile prefab, here only the Bazooka, has missle set.
		w.missle = missle != null;
		w.misslePrefab = missle;
		return w.transform;
	}

	static Transform missile(GameObject explosion) {
		// The missile is a root with a kinematic rigidbody and two trigger children. Being
		// kinematic, Physics.Step leaves it where it is, and BazookaMissleScript moves it itself.
		// Both triggers attach to that one rigidbody, so they never exchange trigger messages with
		// each other.
		GameObject root = prefab("Missile");
		body(root, true);
		BazookaMissleScript script = root.AddComponent<BazookaMissleScript>();
		script.explosionPrefab = explosion;
		GameObject head = make("MissileTrigger", root.transform, Vector3.zero);
		sphere(head, 0.3f, true);
		head.AddComponent<MissleColliderScript>();
		GameObject blast = make("Blast", root.transform, Vector3.zero);
		// The 3-unit blast sphere starts disabled, so the physics step and raycasts ignore it
		// until BazookaMissleScript.emitExplosion enables it.
		sphere(blast, 3f, true).enabled = false;
		blast.AddComponent<MissleHurtColliderScript>();
		return root.transform;
	}

	static TrofeumData trophy(int id) {
		// Ids 0 and 1 belong to location 1, ids 2 and 3 to location 2, and so on. For example, id
		// 5 becomes "Boy 3" with icon TrophyIcon5.
		string who = id % 2 == 0 ? "Girl" : "Boy";
		TrofeumData t = prefab(who + "Trophy" + id).AddComponent<TrofeumData>();
		t.id = id;
		t.trophieName = who + " " + (id / 2 + 1);
		t.description = "You rescued the " + who.ToLower() + " of location " + (id / 2 + 1) + ".";
		t.experiencePoints = 300;
		t.money = 100;
		t.trophieGUITextture = texture("TrophyIcon" + id, 64, 64);
		t.trophieGUIFinalImage = texture("TrophyImage" + id, 160, 120);
		t.trofeumGUIDescription = "The " + who.ToLower() + " is safe now.";
		return t;
	}

	static LevelMusicData music(int levelId, string name) {
		LevelMusicData m = prefab(name).AddComponent<LevelMusicData>();
		m.levelId = levelId;
		m.clip = clip(name);
		return m;
	}

	static GameObject pickup(string name, int energy, int money, int weapon, int bullets) {
		GameObject root = prefab(name);
		// Both the root and its trigger child carry the tag. A raycast reports the root, which
		// holds the rigidbody, while a trigger message names the trigger child, so the tag test
		// matches either way.
		root.tag = "ZnajdzkaCollider";
		// This is a dynamic body with gravity, so Physics.Step moves it every frame; the trigger
		// child attaches to it.
		body(root, false);
		root.AddComponent<ZnajdzkaScript>();
		ZnajdzkaDataScript data = root.AddComponent<ZnajdzkaDataScript>();
		data.energyModifier = energy;
		data.moneyModifier = money;
		data.weaponIndexModifier = weapon;
		data.weaponBulletsModifier = bullets;
		GameObject trigger = make("PickupTrigger", root.transform, Vector3.zero);
		trigger.tag = "ZnajdzkaCollider";
		sphere(trigger, 0.5f, true);
		return root;
	}

	/// <summary>A zombie: root, then FirstZombie with MonsterAttributes, then its six parts.</summary>
	static GameObject zombie(string name, Transform parent, Vector3 position) {
		// The part spheres are solid and have no rigidbody, so raycasts report the part itself.
		// Each part's EnemyCollider trigger shares its centre: at radius 0.25 it encloses the 0.2
		// spheres, so a ray reaching such a part meets the trigger first. The 0.3 Body sphere
		// encloses its trigger and is met first.
		GameObject root = make(name, parent, position);
		GameObject first = make("FirstZombie", root.transform, Vector3.zero);
		first.AddComponent<AudioSource>();
		MonsterAttributes m = first.AddComponent<MonsterAttributes>();
		m.audioOnePartHit = clip("ZombieHit");
		m.audioDeath = clip("ZombieDeath");
		string[] names = { "Head", "Body", "Leg1", "Leg2", "Hand1", "Hand2" };
		Vector3[] places = { new Vector3(0, 1.7f, 0), new Vector3(0, 1.2f, 0), new Vector3(-0.2f, 0.5f, 0), new Vector3(0.2f, 0.5f, 0), new Vector3(-0.5f, 1.3f, 0), new Vector3(0.5f, 1.3f, 0) };
		m.zombieParts = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) {
			GameObject part = make(names[i], first.transform, places[i]);
			sphere(part, names[i] == "Body" ? 0.3f : 0.2f, false);
			part.AddComponent<Animation>();
			GameObject trigger = make("EnemyCollider", part.transform, Vector3.zero);
			trigger.tag = "EnemyCollider";
			sphere(trigger, 0.25f, true);
			// zombieParts keeps the order of names, from Head at 0 to Hand2 at 5.
			m.zombieParts[i] = part;
		}
		return root;
	}

	/// <summary>
	/// The enemies of a level: a zombie beside the path, a static zombie further on, and a vehicle
	/// that drives up when the player comes near and drops a seeker and a second vehicle's group.
	/// </summary>
	static Transform enemies() {
		GameObject root = prefab("EnemiesPrefab");
		// Positions are offsets from the enemies root. Zombie stands at x 3, and StaticZombie at x
		// -4 and z 40, beyond the last level waypoint at z 30.
		zombie("Zombie", root.transform, new Vector3(3, 0, 12));
		zombie("StaticZombie", root.transform, new Vector3(-4, 0, 40)).AddComponent<StaticZombieAnimationStarter>();

		GameObject vehiclePath = make("VehiclePath", root.transform, Vector3.zero);
		make("VP0", vehiclePath.transform, new Vector3(14, 0, 20));
		make("VP1", vehiclePath.transform, new Vector3(4, 0, 20));
		// The vehicle starts on its first waypoint, VP0 at (14, 0, 20); VP1 lies 10 units closer
		// to x 0.
		GameObject vehicle = make("Vehicle", root.transform, new Vector3(14, 0, 20));
		vehicle.AddComponent<AudioSource>().clip = clip("Engine");
		vehicle.AddComponent<PathScript>().waypointContainer = vehiclePath;
		VehicleMoveScript move = vehicle.AddComponent<VehicleMoveScript>();
		move.moveForwardSpeed = 5;
		move.startingDistance = 15;
		GameObject car = make("Car", vehicle.transform, Vector3.zero);
		GameObject chassis = make("Chassis", car.transform, Vector3.zero);
		GameObject hit = make("EnemyCollider", chassis.transform, Vector3.zero);
		hit.tag = "EnemyCollider";
		sphere(hit, 1.2f, true);
		// The seeker rides as a child of the vehicle, one unit above it. Its DemoSeeker looks up
		// First Person Controller/ZombieTarget in Start, and that object exists only in the level
		// scenes.
		GameObject seeker = zombie("Seeker", vehicle.transform, new Vector3(0, 1, 0));
		DemoSeeker demoSeeker = seeker.AddComponent<DemoSeeker>();
		demoSeeker.walkSpeed = 6;

		GameObject groupPath = make("GroupPath", root.transform, Vector3.zero);
		make("GP0", groupPath.transform, new Vector3(20, 0, 30));
		make("GP1", groupPath.transform, new Vector3(8, 0, 30));
		GameObject group = make("Group", root.transform, new Vector3(20, 1, 30));
		group.AddComponent<PathStarter>();
		GameObject moving = make("PathObjectMoving", group.transform, Vector3.zero);
		moving.AddComponent<PathScript>().waypointContainer = groupPath;
		// Unlike the vehicle's mover, this one has autoStart off.
		moving.AddComponent<VehicleMoveScript>().autoStart = false;
		// This is assigned last because the array refers to both the seeker and the group.
		move.teamPacked = new Transform[] { seeker.transform, group.transform };
		return root.transform;
	}

	// ---- 0 main menu ----

	static void mainMenu() {
		GameObject letters = make("Letters", null, new Vector3(0, 0.1f, 10));
		string word = "ZOMBIES";
		GameObject lookAt = make("LookAtTarget", null, new Vector3(0, 0.1f, 10));
		// Seven letters are spaced 1.5 apart and centred on x 0: i from 0 to 6 gives offsets -4.5
		// to 4.5, added to the Letters root's position.
		for (int i = 0; i < word.Length; i++) {
			GameObject letter = make("Letter" + word[i] + i, letters.transform, new Vector3(1.5f * (i - 3), 0, 0));
			letter.transform.eulerAngles = new Vector3(90, 0, 0);
			letter.tag = "LetterCollider";
			sphere(letter, 0.6f, false);
			body(letter, true);
			letter.AddComponent<LetterRotation>().rotationCenterObject = letter.transform;
		}

		// Options sits at y -3, so each option, offset by y -2.5, ends at world y -5.5; for
		// example, AOptionQuit is at (3, -5.5, 10).
		GameObject options = make("Options", null, new Vector3(0, -3, 0));
		options.AddComponent<OptionsButtonsScript>();
		// levelIndex 1 is the map scene and 2 is the first level scene; no scene 100 is
		// registered.
		option(options, "AOptionNewGame", 1, -3);
		option(options, "AOptionContinue", 2, 0);
		option(options, "AOptionQuit", 100, 3);

		GameObject logo = make("Logo", null, new Vector3(0, 30, 7));

		GameObject camera = make("Main Camera", null, new Vector3(0.3f, 1.3f, 0.07f));
		camera.transform.eulerAngles = new Vector3(6.8f, 358, 0);
		// This tag is what Camera.main looks for.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		LetterShootScript shoot = camera.AddComponent<LetterShootScript>();
		// On a start from scene 0, this is the first call to gameManager(), so the manager is
		// built here and reused by later scenes.
		shoot.prefabGameManager = gameManager();
		shoot.soundMenu = clip("MenuShot");
		CameraScript cameraScript = camera.AddComponent<CameraScript>();
		cameraScript.logoObject = logo.transform;
		cameraScript.lookAtTransform = lookAt.transform;
	}

	static void option(GameObject options, string name, int levelIndex, float x) {
		GameObject o = make(name, options.transform, new Vector3(x, -2.5f, 10));
		o.tag = "OptionsCollider";
		sphere(o, 0.8f, false);
		body(o, true);
		o.AddComponent<IntroOptionScript>().levelIndex = levelIndex;
	}

	// ---- 1 map ----

	static void map() {
		// The arguments after the name are linkType, destination level, required level,
		// xPercentage and yPercentage. The markers form two rows, at 0.2 and 0.6.
		MapLocationScript[] locations = {
			location("Hospital", 0, 0, 1, 0.1f, 0.2f),
			location("Airport", 0, 7, 2, 0.3f, 0.2f),
			location("Shop", 1, 0, 0, 0.5f, 0.2f),
			location("Stats", 2, 0, 0, 0.7f, 0.2f),
			location("Trophies", 3, 0, 0, 0.1f, 0.6f),
			location("MainMenu", 4, 0, 0, 0.3f, 0.6f)
		};
		GameObject item = prefab("MoreGames");
		ShopItem shopItem = item.AddComponent<ShopItem>();
		// This is a shop entry beyond the three weapons, given id 100.
		shopItem.id = 100;
		shopItem.weaponName = "More games";
		shopItem.description = "More games from us.";
		shopItem.guiWeaponTexture = texture("MoreGamesIcon", 96, 48);
		shopItem.targetUrl = "https://example.com/more-games";

		MapMenuScript menu = new GameObject("Map").AddComponent<MapMenuScript>();
		menu.prefabGameManager = gameManager();
		menu.locationsArray = locations;
		menu.additionalShopItems = new Transform[] { item.transform };
		menu.mapTexture = texture("Map", 800, 480);
		menu.backgroundTxt = texture("PanelBackground", 800, 480);
		menu.beginMisionGirl = texture("RescueGirl", 120, 40);
		menu.beginMisionBoy = texture("RescueBoy", 120, 40);
		menu.visitedTxt = texture("Visited", 64, 64);
		menu.arrowTexture = texture("Arrow", 48, 48);
		menu.buyWeaponTexture = texture("BuyWeapon", 96, 48);
		menu.buyAmmoTexture = texture("BuyAmmo", 96, 48);
		menu.shopTexture = texture("ShopTitle", 128, 48);
		menu.dollarTexture = texture("Dollar", 24, 24);
		menu.statsIconTexture = texture("StatsTitle", 128, 48);
		menu.trophiesIconTexture = texture("TrophiesTitle", 128, 48);
		menu.emptyFieldTexture = texture("EmptyField", 64, 64);
		menu.descriptionLocationGreyLabelSkin = new GUISkin();
		menu.descriptionLocationBlackLabelSkin = new GUISkin();
		menu.moneyLabelSkin = new GUISkin();
		menu.bulletsLabelSkin = new GUISkin();
		menu.priceLabelSkin = new GUISkin();
		menu.trophieTitleSkin = new GUISkin();
		menu.menuLabelSkin = new GUISkin();
	}

	static MapLocationScript location(string name, int linkType, int destination, int requiredLevel, float x, float y) {
		MapLocationScript l = new GameObject(name).AddComponent<MapLocationScript>();
		l.locationName = name;
		l.linkType = linkType;
		l.destinationLevelNumber = destination;
		l.requiredLevel = requiredLevel;
		l.xPercentage = x;
		l.yPercentage = y;
		// Every location starts in state 2.
		l.state = 2;
		l.locationTexture = texture(name + "Marker", 64, 64);
		l.locationPhoto = texture(name + "Photo", 200, 120);
		l.description = name + ": people are trapped here.";
		return l;
	}

	// ---- 2 to 9 the levels ----

	static void level(int scene) {
		// This is called first so that the trophies array is filled before the lookup below.
		Transform gm = gameManager();
		GameObject waypoints = make("Waypoints", null, Vector3.zero);
		// Four waypoints run straight ahead along z, at 0, 10, 20 and 30.
		for (int i = 0; i < 4; i++) {
			make("WP" + i, waypoints.transform, new Vector3(0, 0, 10 * i));
		}

		GameObject player = make("First Person Controller", null, Vector3.zero);
		player.AddComponent<AudioSource>();
		PathScript path = player.AddComponent<PathScript>();
		path.waypointContainer = waypoints;
		MainPlayerScript main = player.AddComponent<MainPlayerScript>();
		main.currentLevelIndex = scene - 2;
		main.prefabGameManager = gm;
		main.bloodSplatterFrontPrefab = prefab("BloodSplatter").transform;
		main.znajdzkaClip = clip("Pickup");
		GUIPlaymodeScript gui = player.AddComponent<GUIPlaymodeScript>();
		gui.heartTexture = texture("Heart", 32, 32);
		gui.dollarTexture = texture("Dollar", 24, 24);
		gui.moveCrosshairTexture = texture("AimPad", 64, 64);
		gui.fireTexture = texture("FirePad", 64, 64);
		gui.crosshairTexture = texture("Crosshair", 32, 32);
		gui.messageBackgroundTexture = texture("MessageBackground", 800, 140);
		gui.levelLabelSkin = new GUISkin();
		gui.energyLabelSkin = new GUISkin();
		gui.moneyLabelSkin = new GUISkin();
		gui.bulletsLabelSkin = new GUISkin();
		gui.menuLabelSkin = new GUISkin();
		gui.blackLabelTextSkin = new GUISkin();
		player.AddComponent<PlayerShootScript>();

		GameObject camera = make("Main Camera", player.transform, new Vector3(0, 1.6f, 0));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// DemoSeeker finds ZombieTarget by the path First Person Controller/ZombieTarget, so these
		// two names must not change.
		make("ZombieTarget", player.transform, new Vector3(0, 0, 1)).AddComponent<AudioSource>();
		make("ZombieLookTarget", player.transform, new Vector3(0, 1.6f, 0)).AddComponent<AudioSource>();
		GameObject trigger = make("PlayerTrigger", player.transform, Vector3.zero);
		trigger.tag = "PlayerCollider";
		// On layer 31, a raycast whose mask lacks bit 31 skips the player trigger; the default
		// mask drops only layer 2, so it still hits it. The camera at height 1.6 sits just outside
		// the 1.5 radius, so its rays do not start inside the trigger.
		trigger.layer = 31;
		sphere(trigger, 1.5f, true);
		trigger.AddComponent<PlayerColliderScript>();

		// The trophy stands at z 31, one unit past the last waypoint.
		GameObject trophy = make("Trophy", null, new Vector3(0, 0, 31));
		int levelIndex = scene - 2;
		// Scene 2 is level index 0, so scene 3 takes trophies 2 and 3, Girl 2 and Boy 2.
		trophy.AddComponent<TrofeumScript>().characterLevelPrafabs = new Transform[] { trophies[2 * levelIndex].transform, trophies[2 * levelIndex + 1].transform };
		make("Character", trophy.transform, Vector3.zero);
		GameObject trophyTrigger = make("TrophyTrigger", trophy.transform, Vector3.zero);
		sphere(trophyTrigger, 0.5f, true);
		trophyTrigger.AddComponent<TrofeumColliderScript>();

		GameObject grenade = make("Grenade", null, new Vector3(-2, 3, 8));
		// This is a dynamic body with gravity, so Physics.Step makes it fall from y 3.
		body(grenade, false);
		grenade.AddComponent<GranadeThrowScript>();

		GameObject barrel = make("Barrel", null, new Vector3(-2, 0.5f, 10));
		barrel.tag = "WystrzeliwanyCollider";
		sphere(barrel, 0.5f, false);
		// Gravity is off, so the barrel stays put until its velocity is changed.
		body(barrel, false).useGravity = false;

		// A large solid sphere with no rigidbody sits at camera height, straight ahead at z 50.
		sphere(make("Rock", null, new Vector3(0, 1.6f, 50)), 4f, false);
	}

	// ---- 10 outro ----

	static void outro() {
		EIGGuiAnimation animation = new GameObject("Outro").AddComponent<EIGGuiAnimation>();
		// The outro calls gameManager() too, so the manager also exists when scene 10 is loaded
		// directly.
		animation.prefabGameManager = gameManager();
		animation.animationFrames = new Texture2D[] { texture("OutroFrame1", 800, 480), texture("OutroFrame2", 800, 480), texture("OutroFrame3", 800, 480), texture("OutroFrame4", 800, 480) };
		animation.framesPerSecond = 0.5f;
	}
}
