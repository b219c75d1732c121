// The game's scenes, built in code as the engine's editor would hold them: objects, components
// and their field values. Textures, clips and sounds are blank placeholders. The tests build
// their scenes with these builders too.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Builders for the scenes Host loads by name, and makers of the prefabs they use. Each builder
/// only creates objects and sets fields; Host runs Main and Awake on the new scripts after the
/// builder returns.
/// </summary>
public static class Scenes
{
	// The floor's layer: drops stop on it alone.
	public const int Ground = 8;

	/// <summary>
	/// Must run after Host.Reset, which empties the scene table, and before Host.LoadLevel or
	/// Application.LoadLevel names a scene. A name that was never added only logs an error and
	/// loads nothing.
	/// </summary>
	public static void Register()
	{
		// Application.dataPath returns this folder, which sits next to the built program.
		Host.PageFolder = Path.Combine(AppContext.BaseDirectory, "page");
		Host.AddScene("Intro", Intro);
		Host.AddScene("Zone0", Zone0);
		Host.AddScene("Zone1", Zone1);
		// Zone2 to Zone5 (i from 2 to 5) share the plain Zone builder, so those four scenes differ
		// only in their names. Zone1 adds its own controller and characters on top of the same
		// layout.
		for (int i = 2; i <= 5; i++) Host.AddScene("Zone" + i, Zone);
	}

	// ---- placeholders ----

	public static Texture2D Tex(string name, int width, int height)
	{
		Texture2D texture = new Texture2D(width, height);
		texture.name = name;
		return texture;
	}

	public static AudioClip Sound(string name) { return new AudioClip(name, 1); }

	public static Animation Clips(GameObject go, params string[] names)
	{
		// Reuses an Animation already on the object, so later calls add clips to the same
		// component rather than adding a second one. Each clip is stored under its own name.
		Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (string name in names) animation.AddClip(new AnimationClip(name, 1), name);
		return animation;
	}

	public static GameObject Make(string name, Vector3 position, GameObject parent)
	{
		GameObject go = new GameObject(name);
		// The position is set as a world position after parenting, so a child ends up where it is
		// placed whatever the parent's placement.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = position;
		return go;
	}

	public static GameObject Make(string name, Vector3 position) { return Make(name, position, null); }

	static T Trigger<T>(GameObject go) where T : Collider
	{
		// Reuses a collider of that type if one is already there, then marks it a trigger. Calling
		// this twice on one object still leaves one collider.
		T collider = go.GetComponent<T>() ?? go.AddComponent<T>();
		collider.isTrigger = true;
		return collider;
	}

	// ---- prefabs ----

	public static GameObject Effect(string name)
	{
		// Host prefabs take no messages and are not found by name; they serve only as originals
		// for Instantiate. The emitter starts switched off.
		GameObject prefab = Host.Prefab(name);
		prefab.AddComponent<ParticleEmitter>().emit = false;
		return prefab;
	}

	static GameObject Projectile(string name)
	{
		GameObject prefab = Host.Prefab(name);
		// Shared by all three bullets: no gravity, and a sphere of radius 0.2 that is not a
		// trigger.
		prefab.AddComponent<Rigidbody>().useGravity = false;
		prefab.AddComponent<SphereCollider>().radius = 0.2f;
		return prefab;
	}

	public static EnemyBullet EnemyBulletPrefab()
	{
		EnemyBullet bullet = Projectile("EnemyBullet").AddComponent<EnemyBullet>();
		// The splat effect is a separate prefab, not a child of the bullet, so Instantiate does
		// not remap it. Every copied bullet still points at this one prefab Transform.
		bullet.splatParticleEffect = Effect("EnemySplat").transform;
		return bullet;
	}

	public static Bullet BulletPrefab()
	{
		Bullet bullet = Projectile("WandBullet").AddComponent<Bullet>();
		bullet.splatParticleEffect = Effect("WandSplat").transform;
		return bullet;
	}

	public static FreezeBullet FreezeBulletPrefab()
	{
		FreezeBullet bullet = Projectile("FreezeBullet").AddComponent<FreezeBullet>();
		bullet.freezeBulletParticlePrefab = Effect("FreezeSplat").transform;
		return bullet;
	}

	// A drop that falls until it lands, then gives its health, money or the end-of-level gem.
	public static DroppableMover Drop(string name, PickupType type, int amount)
	{
		GameObject prefab = Host.Prefab(name);
		prefab.AddComponent<MeshRenderer>();
		Pickup pickup = prefab.AddComponent<Pickup>();
		pickup.pickupType = type;
		pickup.amount = amount;
		// Each drop's sound is named after the drop, so HealthDrop gets HealthDropSound.
		pickup.sound = Sound(name + "Sound");
		Trigger<SphereCollider>(prefab).radius = 0.75f;
		DroppableMover mover = prefab.AddComponent<DroppableMover>();
		// 1 << 8 is 256, a mask that matches layer 8 only. In the zones, only the Terrain is put
		// on that layer.
		mover.collisionMask = 1 << Ground;
		return mover;
	}

	public static GameObject EnemyPrefab()
	{
		GameObject prefab = Host.Prefab("Enemy");
		Clips(prefab, "hoverfly", "throw", "struck", "immobilize", "licking");
		CharacterController body = prefab.AddComponent<CharacterController>();
		// With the center 1.5 up and a height of 3, the capsule spans from the object's origin at
		// y 0 up to y 3.
		body.center = new Vector3(0, 1.5f, 0);
		body.height = 3;
		GameObject model = Make("EnemyModel", Vector3.zero, prefab);
		model.AddComponent<SkinnedMeshRenderer>();
		// HoneyBlob is a child of the prefab, so Instantiate remaps ai.honeyBlob to the copy's own
		// blob rather than the prefab's.
		GameObject blob = Make("HoneyBlob", Vector3.zero, prefab);
		SmartEnemyAI ai = prefab.AddComponent<SmartEnemyAI>();
		ai.honeyBlob = blob;
		ai.regTexture = Tex("enemyTexture", 64, 64);
		ai.frozenTexture = Tex("enemyFrozenTexture", 64, 64);
		ai.bulletSound = Sound("enemyShot");
		EnemyDamage damage = prefab.AddComponent<EnemyDamage>();
		// Each call to Drop makes fresh prefabs, so every EnemyPrefab call gets its own health
		// drop (1 health) and money drop (5 money).
		damage.healthPrefab = Drop("HealthDrop", PickupType.Health, 1);
		damage.moneyPrefab = Drop("MoneyDrop", PickupType.Money, 5);
		damage.struckSound = Sound("enemyStruck");
		return prefab;
	}

	// ---- Intro ----

	static void Intro()
	{
		GameObject menu = Make("IntroMenu", Vector3.zero);
		IntroMenu intro = menu.AddComponent<IntroMenu>();
		intro.guiSkin = new GUISkin();
		intro.backImg = Tex("backImg", 1000, 600);
		intro.dialogueImage = Tex("dialogueImage", 500, 320);
		intro.helpImages = new Texture2D[6];
		for (int i = 0; i < 6; i++) intro.helpImages[i] = Tex("help" + (i + 1), 800, 500);
		intro.helpImage = intro.helpImages[0];
		intro.backStyle = new GUIStyle("back");
		intro.nextStyle = new GUIStyle("next");
		intro.loadingStyle = new GUIStyle("loading");
		// A prefab, not a scene object: it gets no Update or OnGUI until something instantiates
		// it.
		intro.game = GameControllerPrefab();
		Make("IntroFade", Vector3.zero).AddComponent<IntroFade>().fadeOutTexture = Tex("introFadeTexture", 64, 64);
		GameObject camera = Make("Main Camera", Vector3.zero);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
	}

	public static GameController GameControllerPrefab()
	{
		// Built as a prefab. The fields set below travel with each Instantiate, because public
		// script fields are copied.
		GameController game = Host.Prefab("GameController").AddComponent<GameController>();
		game.guiSkin = new GUISkin();
		game.loadingStyle = new GUIStyle("loading");
		game.progressStyle = new GUIStyle("progress");
		game.zone1Splash = Tex("zone1Splash", 1000, 640);
		game.zone2Splash = Tex("zone2Splash", 1000, 640);
		game.zone3Splash = Tex("zone3Splash", 1000, 640);
		game.zone4Splash = Tex("zone4Splash", 1000, 640);
		game.zone5Splash = Tex("zone5Splash", 1000, 640);
		game.beeHere = Tex("beeHere", 40, 40);
		game.beeThere = Tex("beeThere", 40, 40);
		game.beeHereDownloading = Tex("beeHereDownloading", 40, 40);
		game.progressBack = Tex("progressBack", 178, 23);
		game.progressFront = Tex("progressFront", 174, 19);
		game.projectile = EnemyBulletPrefab();
		game.gemPrefabs = new DroppableMover[5];
		// Index i holds the gem for zone i+1: i 0 gives Zone1GemDrop and i 4 gives Zone5GemDrop.
		// Each is an EndLevelGem worth 1.
		for (int i = 0; i < 5; i++) game.gemPrefabs[i] = Drop("Zone" + (i + 1) + "GemDrop", PickupType.EndLevelGem, 1);
		return game;
	}

	// ---- the flying game ----

	static void Zone0()
	{
		GameObject buzz = Make("Buzz", new Vector3(0, 5, 0));
		buzz.tag = "Player";
		Clips(buzz, "idle", "hoverfly", "fast-fly", "fast-fly-left", "fast-fly-right", "startfly", "land", "jump", "energize", "bling", "struck", "defeat");
		FlyingController flyer = buzz.AddComponent<FlyingController>();
		flyer.objectiveImage = Tex("honeyMoney", 40, 40);
		GameObject model = Make("rootJoint", buzz.transform.position, buzz);
		model.AddComponent<SkinnedMeshRenderer>();
		buzz.AddComponent<PlayerFlyingAnimation>().buzz = model.transform;
		buzz.AddComponent<PlayerStatus>().buzz = model.transform;
		// TransformPoint(0, 2, -6) means 2 up and 6 behind in Buzz's own frame. With Buzz
		// unrotated at (0, 5, 0), the camera lands at (0, 7, -6).
		GameObject camera = Make("Camera", buzz.transform.TransformPoint(0, 2, -6), buzz);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();

		// A coin prefab for the spawner to copy: gravity off, a trigger sphere of radius 1, and
		// worth 1 money.
		GameObject coin = Host.Prefab("Coin");
		coin.AddComponent<Rigidbody>().useGravity = false;
		Trigger<SphereCollider>(coin).radius = 1;
		Pickup pickup = coin.AddComponent<Pickup>();
		pickup.pickupType = PickupType.Money;
		pickup.amount = 1;
		GameObject spawner = Make("CoinSpawner", new Vector3(0, 0, 0));
		spawner.AddComponent<GenerateCoins>().collectItem = coin;
		// A wide, thin trigger wall, 100 by 100 and 2 deep, placed 20 units behind Buzz's start on
		// z.
		GameObject behind = Make("DestroyCollider", new Vector3(0, 5, -20));
		Trigger<BoxCollider>(behind).size = new Vector3(100, 100, 2);
		behind.AddComponent<DestroyCollider>();

		MakeHUD();
		MakeFade();
	}

	// ---- the zones ----

	static void Zone() { ZoneLayout(); }

	/// <summary>
	/// The layout every zone shares. Zone1 calls it first and then looks up Buzz and QuestGiver1 by
	/// name, so those names must stay as they are.
	/// </summary>
	public static void ZoneLayout()
	{
		// The only object put on the Ground layer, so the drops' collision mask stops them on this
		// terrain alone.
		Make("Terrain", Vector3.zero).AddComponent<TerrainCollider>().gameObject.layer = Ground;
		MakePlayer(Vector3.zero);
		MakeHUD();
		MakeFade();
		Make("SceneController", Vector3.zero).AddComponent<SceneController>();

		GameObject items = Make("Quest1Items", new Vector3(0, 0, 0));
		for (int i = 0; i < 3; i++)
		{
			// x = -8 + 3i places the three honeycombs at x -8, -5 and -2, in a row at z -6, all
			// under Quest1Items.
			GameObject item = Make("Honeycomb" + (i + 1), new Vector3(-8 + i * 3, 0.5f, -6), items);
			item.AddComponent<MeshRenderer>();
			Make("Sparkle", item.transform.position, item).AddComponent<ParticleEmitter>().emit = false;
			Trigger<SphereCollider>(item).radius = 0.7f;
			item.AddComponent<QuestPickup>().pickUpName = "Honeycomb";
		}
		Quest quest = QuestGiver("QuestGiver1", "1", new Vector3(0, 0, 12));
		quest.questType = QuestType.Collection;
		// collectionType takes the parent object of the honeycombs, and amount 3 equals the number
		// of honeycombs made above.
		quest.collectionType = items;
		quest.amount = 3;
		quest.activations = new GameObject[0];

		Make("Money", new Vector3(8, 0.5f, 0)).AddComponent<MeshRenderer>();
		// Found again by name instead of kept from Make, so this relies on no other scene object
		// being called Money at this point.
		Pickup money = GameObject.Find("Money").AddComponent<Pickup>();
		money.pickupType = PickupType.Money;
		money.amount = 10;
		Trigger<SphereCollider>(money.gameObject).radius = 0.75f;
		Pickup gem = Make("LevelGem", new Vector3(-12, 0.5f, 0)).AddComponent<Pickup>();
		gem.pickupType = PickupType.EndLevelGem;
		Trigger<SphereCollider>(gem.gameObject).radius = 0.75f;
	}

	/// <summary>
	/// Returns the PlayerController. Zone1 does not use the return value and finds Buzz by name
	/// instead.
	/// </summary>
	public static PlayerController MakePlayer(Vector3 position)
	{
		GameObject buzz = Make("Buzz", position);
		buzz.tag = "Player";
		Clips(buzz, "idle", "hoverfly", "backward-higher", "hoverfly-left", "hoverfly-right", "startfly", "land", "jump", "energize", "bling", "shootA", "shootB", "struck", "defeat");
		buzz.AddComponent<AudioSource>().clip = Sound("flySound");
		PlayerController controller = buzz.AddComponent<PlayerController>();
		GameObject model = Make("BuzzModel", position, buzz);
		model.AddComponent<SkinnedMeshRenderer>();
		// OrbitCamera reads transform.parent, so this camera must stay a child of Buzz. Its Awake
		// stores this local offset, (0, 3, -6), as the orbit's start, and ResetAngles returns to
		// it.
		GameObject camera = Make("Camera", buzz.transform.TransformPoint(0, 3, -6), buzz);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<OrbitCamera>();
		camera.AddComponent<AudioListener>();
		controller.nearCamera = camera.transform;
		controller.sensitivityX = 1;

		PlayerStatus status = buzz.AddComponent<PlayerStatus>();
		status.buzz = model.transform;
		status.aliveParticleEffect = Effect("Sparkles").transform;
		status.lowHealthSound = Sound("lowHealth");
		PlayerAnimation animation = buzz.AddComponent<PlayerAnimation>();
		animation.buzz = model.transform;
		animation.buzzWand = Tex("buzzWand", 64, 64);
		animation.buzzBowl = Tex("buzzBowl", 64, 64);
		animation.blingSound = Sound("blingSound");
		PlayerAttack attack = buzz.AddComponent<PlayerAttack>();
		// Both bullets are prefabs made afresh for this player, each with its own splat effect
		// prefab.
		attack.bullet = BulletPrefab();
		attack.freezeBullet = FreezeBulletPrefab();
		return controller;
	}

	public static HUD MakeHUD()
	{
		// A scene object, unlike the prefabs, so it gets Awake at load and Start on the next
		// frame.
		HUD hud = Make("HUD", Vector3.zero).AddComponent<HUD>();
		hud.guiSkin = new GUISkin();
		hud.objectiveStyle = new GUIStyle("objective");
		hud.questStyle = new GUIStyle("quest");
		hud.moneyStyle = new GUIStyle("money");
		hud.buttonStyle = new GUIStyle("button");
		hud.zonebuttonStyle = new GUIStyle("zonebutton");
		hud.CharNameStyle = new GUIStyle("charName");
		hud.WandStyle = new GUIStyle("wand");
		hud.leftImage = Tex("leftImage", 300, 120);
		hud.rightImage = Tex("rightImage", 300, 120);
		hud.dialogueImage = Tex("dialogueImage", 500, 320);
		hud.objectiveEmpty = Tex("objectiveEmpty", 30, 30);
		hud.objectiveFull = Tex("objectiveFull", 30, 30);
		hud.healthBarImage = Tex("healthBar", 16, 17);
		hud.healthBarImageBG = Tex("healthBarBG", 95, 17);
		hud.wand1BarImage = Tex("wand1Bar", 30, 10);
		hud.wand2BarImage = Tex("wand2Bar", 30, 10);
		hud.level1Gem = Tex("level1Gem", 26, 31);
		hud.level2Gem = Tex("level2Gem", 26, 31);
		hud.level3Gem = Tex("level3Gem", 26, 31);
		hud.level4Gem = Tex("level4Gem", 26, 31);
		hud.level5Gem = Tex("level5Gem", 26, 31);
		hud.wandUpgrades = new Texture2D[4];
		for (int i = 0; i < 4; i++) hud.wandUpgrades[i] = Tex("wandUpgrade" + (i + 1), 649, 158);
		hud.invisibleButton = Tex("invisibleButton", 100, 30);
		hud.helpImage = Tex("helpImage", 800, 500);
		hud.foundSecretZoneImage = Tex("foundSecretZone", 660, 130);
		hud.questCompletedImage = Tex("questCompleted", 660, 130);
		hud.collectTheGemImage = Tex("collectTheGem", 660, 130);
		hud.healthLowImage = Tex("healthLow", 280, 80);
		hud.healthBarOffset = new Vector2(20, 60);
		hud.moneyCountOffset = new Vector2(60, 100);
		hud.objectiveOffset = new Vector2(250, 100);
		hud.objectiveCountOffset = new Vector2(200, 40);
		hud.objectiveImageOffset = new Vector2(20, 60);
		hud.gemOffset = new Vector2(20, 20);
		hud.wandLevel = 0;
		hud.foundSecretZoneTime = -1;
		hud.questCompletedTime = -1;
		hud.collectTheGemTime = -1;
		hud.healthLowTime = -1;
		hud.wand1Time = -1;
		return hud;
	}

	public static Fade MakeFade()
	{
		Fade fade = Make("Fade", Vector3.zero).AddComponent<Fade>();
		fade.guiSkin = new GUISkin();
		fade.fadeOutTexture = Tex("fadeOutTexture", 64, 64);
		return fade;
	}

	// A character: the NPC body that hovers, lands and talks.
	public static GameObject NPC(string name, Vector3 position)
	{
		// Every NPC gets the same seven clip names and a CharacterController of default size.
		GameObject npc = Make(name, position);
		Clips(npc, "hoverfly", "talk", "land", "startfly", "bowlfly", "presentbowlfly", "energize");
		npc.AddComponent<CharacterController>();
		Make(name + "Model", position, npc).AddComponent<SkinnedMeshRenderer>();
		GenericNPCController controller = npc.AddComponent<GenericNPCController>();
		// Texture names come from the NPC's name, so each character's placeholders read
		// differently when drawn.
		controller.regTexture = Tex(name + "Texture", 64, 64);
		controller.bowlTexture = Tex(name + "BowlTexture", 64, 64);
		return npc;
	}

	// What a character says sits on a child at head height, with a renderer and a talk trigger
	// that reaches down to the ground.
	public static GameObject Talk(GameObject npc, string name, float radius)
	{
		// The child sits 3 above the NPC, and the capsule's center is 2 below the child, so a
		// height of 6 spans from 2 below the NPC's origin to 4 above it. For an NPC standing at y
		// 0, that is y -2 to 4.
		GameObject talk = Make(name, npc.transform.position + new Vector3(0, 3, 0), npc);
		talk.AddComponent<MeshRenderer>();
		CapsuleCollider trigger = Trigger<CapsuleCollider>(talk);
		trigger.radius = radius;
		trigger.height = 6;
		trigger.center = new Vector3(0, -2, 0);
		return talk;
	}

	// A quest giver: its quest sits on the talk child, with a light.
	public static Quest QuestGiver(string name, string questId, Vector3 position)
	{
		GameObject npc = NPC(name, position);
		// The talk child is named Quest plus the id, such as Quest1, and has a talk radius of 2.
		GameObject giver = Talk(npc, "Quest" + questId, 2);
		giver.AddComponent<Light>().enabled = false;
		Quest quest = giver.AddComponent<Quest>();
		quest.questID = questId;
		quest.charName = "Quest giver " + questId;
		quest.questText = "Quest " + questId + ": will you help?";
		quest.questInProgressText = "Quest " + questId + " is under way.";
		quest.questInProgressCompletedText = "Quest " + questId + " is done: come back to turn it in.";
		quest.questUnavailableText = "Quest " + questId + " is not open yet.";
		quest.questCompletedText = "Quest " + questId + " is complete. Thank you!";
		quest.objectiveText = "Objective " + questId;
		quest.objectiveText2 = "Objective " + questId + " met";
		quest.objectiveImage = Tex("objective" + questId, 40, 40);
		quest.objectiveImage2 = Tex("objective" + questId + "Met", 40, 40);
		quest.activations = new GameObject[0];
		giver.AddComponent<QuestController>();
		return quest;
	}

	public static void Zone1()
	{
		// ZoneLayout must come first, because the Find calls below need Buzz and QuestGiver1 to
		// exist already.
		ZoneLayout();
		// One sparkle prefab serves both as the gem effect and as Maddy's spawn effect.
		GameObject sparkles = Effect("GemSparkles");
		Zone1Controller zone = Make("Zone1Controller", Vector3.zero).AddComponent<Zone1Controller>();
		zone.buzz = GameObject.Find("Buzz").GetComponent<PlayerController>();
		zone.gemParticleEffect = sparkles.transform;
		zone.gemSound = Sound("gemSound");
		zone.gems = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// x = 14 + 2i places the five gems from x 14 to x 22, 3 up, at z 16.
			zone.gems[i] = Make("Gem" + (i + 1), new Vector3(14 + i * 2, 3, 16));
			zone.gems[i].AddComponent<MeshRenderer>();
			zone.gems[i].active = false;
		}
		zone.videoBack = Tex("videoBack", 1000, 640);
		zone.dialogueImage = Tex("dialogueImage", 500, 320);
		zone.objectiveText = "Destroy the switches!";
		zone.objectiveImage = Tex("switchObjective", 40, 40);
		zone.quest1Char = GameObject.Find("QuestGiver1");

		zone.mayor = NPC("Mayor", new Vector3(16, 0, 12));
		// The mayor's talk trigger is wider than a quest giver's: radius 3 against 2.
		LevelLoadNPC mayor = Talk(zone.mayor, "MayorTalk", 3).AddComponent<LevelLoadNPC>();
		mayor.noZoneComplete = "Welcome to Hive City! Where will you fly?";
		mayor.Zone1CompleteCopy = "You saved Hive City! Where to next?";
		mayor.Zone2CompleteCopy = "You saved Honey Falls! Where to next?";
		mayor.Zone3CompleteCopy = "You saved the Honey Refinery! Where to next?";
		mayor.Zone4CompleteCopy = "You saved Beegypt! Where to next?";
		mayor.Zone5CompleteCopy = "You saved the Wild West! Where to next?";

		zone.citizen = NPC("Citizen", new Vector3(-16, 0, 12));
		WaypointNPC walker = zone.citizen.AddComponent<WaypointNPC>();
		walker.WaypointsList = Make("CitizenWaypoints", new Vector3(-16, 0, 12));
		for (int i = 0; i < 2; i++)
		{
			// x = -16 - 6i gives two waypoints, at x -16 and x -22 on z 20, as children of the
			// list object.
			GameObject point = Make("CitizenWaypoint" + i, new Vector3(-16 - i * 6, 0, 20), walker.WaypointsList);
			Trigger<SphereCollider>(point);
			// Waypoint names are letters taken from i: 'a' + 0 gives "a" and 'a' + 1 gives "b".
			point.AddComponent<Waypoint>().wayPointName = "" + (char)('a' + i);
		}
		FinalBossNPC final = Talk(zone.citizen, "CitizenTalk", 3).AddComponent<FinalBossNPC>();
		final.dialogue = "Maddy is attacking the hive! Destroy her switches!";

		zone.maddy = Make("Maddy", new Vector3(-20, 0, 40));
		zone.maddy.AddComponent<AudioSource>();
		zone.maddy.AddComponent<WaypointNPC>();
		FinalMaddyAI maddy = zone.maddy.AddComponent<FinalMaddyAI>();
		// Each boss has its own camera as a child, placed 3 up and 10 lower on z than where the
		// boss stands.
		maddy.cam = Make("MaddyCamera", new Vector3(-20, 3, 30), zone.maddy).AddComponent<Camera>();
		maddy.henchmen = new GameObject[] { EnemyPrefab() };
		maddy.spawnEffect = sparkles.transform;
		maddy.tauntSounds = new AudioClip[] { Sound("taunt") };

		zone.beebot = Make("Beebot", new Vector3(20, 0, 40));
		Clips(zone.beebot, "walk", "throw", "death");
		zone.beebot.AddComponent<CharacterController>();
		FinalBossAI beebot = zone.beebot.AddComponent<FinalBossAI>();
		beebot.cam = Make("BeebotCamera", new Vector3(20, 3, 30), zone.beebot).AddComponent<Camera>();
		beebot.projectile = EnemyBulletPrefab();
		beebot.shootSpeed = 10;

		zone.antennas = Make("Antennas", new Vector3(0, 0, 40));
		// Makes as many switches as zone.switchCount holds when it is read here, after
		// AddComponent; nothing in this builder sets that value. The switches sit 4 apart,
		// starting from x -22 on z 40.
		for (int i = 0; i < zone.switchCount; i++)
		{
			GameObject antenna = Make("Switch" + (i + 1), new Vector3(-22 + i * 4, 0, 40), zone.antennas);
			antenna.AddComponent<MeshRenderer>();
			antenna.AddComponent<FinalBossDestructableDamage>().dieTexture = Tex("brokenSwitch", 64, 64);
			// Fetched, not added: a CapsuleCollider must already be on the switch once the
			// component above is in place, because this builder adds none.
			CapsuleCollider mast = antenna.GetComponent<CapsuleCollider>();
			// A height of 6 with the center 3 up makes the mast span from the switch's base at y 0
			// up to y 6.
			mast.height = 6;
			mast.center = new Vector3(0, 3, 0);
		}
		zone.sounds = Make("Sounds", Vector3.zero);
		zone.sounds.AddComponent<AudioSource>();
		// Switched off last, after all their children exist, so the whole trees are inactive.
		// Host's frame loop gives no Start, Update, LateUpdate or OnGUI to scripts on inactive
		// objects.
		zone.maddy.SetActiveRecursively(false);
		zone.beebot.SetActiveRecursively(false);
		zone.antennas.SetActiveRecursively(false);
	}
}
