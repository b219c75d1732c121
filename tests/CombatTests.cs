/*
 * xUnit play-through tests that run whole game scenarios on the stub engine. Each test starts from
 * a scene, through the World base class's StartIn or through a GameController prefab and
 * Host.LoadLevel. It then adds objects with Scenes, advances time with Host.Wait or Host.Step, and
 * asserts on game state, sounds and drawn text. Player input is simulated by pressing buttons and
 * setting axes on Host. Shoot, Face and GoTo combine these so a test can aim, move and fire in one
 * call. Lookups go through FindObjectsOfType, so they only see components on active GameObjects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : World
{
	/// <summary>
	/// Every T on an active GameObject, in the host's scene order. Cast cannot fail here, because
	/// FindObjectsOfType already filtered by typeof(T).
	/// </summary>
	static T[] All<T>() where T : Component { return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

	/// <summary>
	/// One press followed by 0.6 seconds of play, so each call covers a whole shot and its outcome
	/// before the next shot or assert. The hit loops in J23 and J24 count on this.
	/// </summary>
	static void Shoot(string button)
	{
		Host.PressButton(button);
		Host.Wait(0.6f);
	}

	// Turns the player to face a point, by the mouse.
	static void Face(Vector3 point)
	{
		// The point is taken into the player's local frame, where Atan2(x, z) is the signed yaw
		// from the player's forward to the point. For example, local (1, 0, 1) gives 45 degrees
		// and local (-1, 0, 0) gives -90.
		Vector3 local = Buzz.InverseTransformPoint(point);
		Turn(Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg);
	}

	static void GoTo(Vector3 point)
	{
		Host.SetAxis("Vertical", 1);
		// Forward is held while the player is re-aimed on each pass until it is within 0.5 units
		// of the point. The 1000-pass cap ends the loop on an unreachable point, and the axis is
		// released afterwards so the player stops.
		for (int step = 0; step < 1000 && Vector3.Distance(Buzz.position, point) > 0.5f; step++) Face(point);
		Host.SetAxis("Vertical", 0);
	}

	/// <summary>
	/// A spawner at the position, under parent when one is given, using the enemy prefab. J20
	/// parents it under the removal quest's collection object, and J21 gives null.
	/// </summary>
	static EnemyRespawn Spawner(Vector3 position, float range, GameObject parent)
	{
		EnemyRespawn spawner = Scenes.Make("Spawner", position, parent).AddComponent<EnemyRespawn>();
		spawner.enemyPrefab = Scenes.EnemyPrefab();
		spawner.spawnRange = range;
		return spawner;
	}

	[Fact]
	public void J20_EnemiesChaseShootFreezeAndDieForTheirRemovalQuest()
	{
		StartIn("Zone2");
		// The spawner sits under spawners, which becomes the quest's collectionType. So the one
		// kill this Removal quest needs is of that spawner's enemy, as amountComplete 1 confirms
		// at the end.
		GameObject spawners = Scenes.Make("Spawners", Vector3.zero);
		Spawner(new Vector3(14, 0, 0), 20, spawners);
		Quest quest = Find<Quest>("Quest1");
		quest.questType = QuestType.Removal;
		quest.collectionType = spawners;
		quest.amount = 1;
		quest.InitializeQuest();
		Player.SetCurrentQuest(quest);
		Host.Wait(1.2f);
		SmartEnemyAI enemy = All<SmartEnemyAI>().Single();
		Host.Wait(3.5f);
		// After 3.5 more seconds the enemy holds about 5 units (4.7 to 5.3) from the player. It
		// has also fired, as the lowered health and the enemyShot sound show.
		Assert.InRange(Vector3.Distance(enemy.transform.position, Buzz.position), 4.7f, 5.3f);
		Assert.True(Player.health < 6);
		Assert.Contains("enemyShot", Host.Sounds);

		// Health is reset to 6 before each phase so that damage taken earlier cannot decide a
		// later outcome.
		Player.health = 6;
		Turn(90);
		Shoot("Fire2");
		// Fire2 freezes rather than hurts: frozen state, honey blob, frozen texture and licking
		// clip just after the shot, and back to the normal texture 3 seconds later.
		Assert.True(enemy.IsFrozen());
		Assert.True(enemy.honeyBlob.active);
		Assert.Equal("enemyFrozenTexture", enemy.GetComponentInChildren<Renderer>().material.GetTexture("_MainTex").name);
		Assert.Contains("licking", enemy.animation.played);
		Host.Wait(3);
		Assert.False(enemy.IsFrozen());
		Assert.Equal("enemyTexture", enemy.GetComponentInChildren<Renderer>().material.GetTexture("_MainTex").name);

		Player.health = 6;
		Shoot("Fire1");
		// The enemy survives one Fire1 shot and is destroyed by the second. Assert.False works
		// because a destroyed Object reads as false.
		Assert.True(enemy);
		Shoot("Fire1");
		Assert.False(enemy);
		Assert.Single(All<DroppableMover>());
		Assert.Equal(1, quest.amountComplete);
		Assert.Equal(QuestStatus.RequirementsMet, quest.getQuestStatus());
	}

	[Fact]
	public void J21_SpawnerWaitsForThePlayerAndAfterAKill()
	{
		StartIn("Zone2");
		EnemyRespawn spawner = Spawner(new Vector3(0, 0, -20), 10, null);
		Host.Wait(2);
		// The spawner is at z = -20 with range 10. With the player at the origin (20 away) nothing
		// spawns, and at z = -12 (8 away) one enemy appears within 0.5 s.
		Assert.Empty(All<SmartEnemyAI>());
		Buzz.position = new Vector3(0, 0, -12);
		Host.Wait(0.5f);
		Assert.Single(All<SmartEnemyAI>());
		Buzz.position = Vector3.zero;
		Host.Wait(0.5f);
		Assert.Empty(All<SmartEnemyAI>());

		// Back in range for a moment during the walk home, then out again: one walk at one speed.
		Buzz.position = new Vector3(0, 0, -12);
		Host.Wait(1.5f);
		Buzz.position = Vector3.zero;
		Host.Step(5);
		Buzz.position = new Vector3(0, 0, -12);
		Host.Step();
		Buzz.position = Vector3.zero;
		Host.Step();
		Transform walker = All<SmartEnemyAI>().Single().transform;
		float from = walker.position.z;
		Host.Wait(0.2f);
		// In 0.2 s the walker covers 0.8 to 1.2 units toward -z, about 5 units per second. A
		// second walk overlapping the first would show a different distance.
		Assert.InRange(from - walker.position.z, 0.8f, 1.2f);
		Host.Wait(1);
		Assert.Empty(All<SmartEnemyAI>());

		// With respawnWaitTime 40, the killed enemy is still absent at 35 s and back by 41 s after
		// the kill.
		spawner.respawnWaitTime = 40;
		Buzz.position = new Vector3(0, 0, -12);
		Host.Wait(0.5f);
		All<EnemyDamage>().Single().ApplyDamage(2);
		Host.Wait(35);
		Assert.Empty(All<SmartEnemyAI>());
		Host.Wait(6);
		Assert.Single(All<SmartEnemyAI>());
	}

	[Fact]
	public void J22_DropsFallThenGiveTheirHealthOnce()
	{
		StartIn("Zone2");
		Host.Wait(0.5f);
		Player.health = 3;
		// A Health drop of amount 1 made at 2 units up and bounced upward at 4 units per second.
		DroppableMover drop = (DroppableMover)Object.Instantiate(Scenes.Drop("HealthDrop", PickupType.Health, 1), new Vector3(0, 2, 0), Quaternion.identity);
		drop.Bounce(Vector3.up * 4);
		Host.Wait(0.3f);
		// At 0.3 s it is still moving and above y = 3. Two seconds later it rests, disabled, at y
		// 0.75 (checked to one decimal), and it has not touched the player's health.
		Assert.True(drop.enabled && drop.transform.position.y > 3);
		Host.Wait(2);
		Assert.False(drop.enabled);
		Assert.Equal(0.75f, drop.transform.position.y, 1);
		Assert.Equal(3, Player.health);

		// Backing off and walking forward again brings the player over the drop. Health goes from
		// 3 to 4 and the drop is destroyed, so the repeat walk leaves health at 4.
		Walk("Vertical", -1, 0.5f);
		Walk("Vertical", 1, 0.6f);
		Host.Step(2);
		Assert.Equal(4, Player.health);
		Assert.False(drop);
		Walk("Vertical", -1, 0.5f);
		Walk("Vertical", 1, 0.6f);
		Assert.Equal(4, Player.health);
	}

	[Fact]
	public void J22_TheEndOfLevelGemCompletesTheZone()
	{
		StartIn("Zone2");
		// Level 2 is set first. Reaching the gem after the turn and the 2-second walk completes
		// Zone2, loads Zone0 and leaves Zone1 as levelLoad.
		GameController.instance.SetCurrentLevel(2);
		Host.Wait(0.5f);
		Turn(-90);
		Walk("Vertical", 1, 2);
		Host.Wait(1.2f);
		Assert.True(GameController.instance.zone2Complete);
		Assert.Equal("Zone2", GameController.instance.GetLastCompletedZone());
		Assert.Equal("Zone0", Host.LoadedLevel);
		Assert.Equal("Zone1", GameController.instance.levelLoad);
	}

	/// <summary>
	/// A boss prefab with the clips BossAI plays, a CharacterController and a child camera at (0,
	/// 2, 10). The throw and hit sound arrays are empty on purpose: J23 checks that the boss keeps
	/// throwing with no sounds and logs no errors.
	/// </summary>
	static GameObject BossPrefab()
	{
		GameObject prefab = Host.Prefab("Boss");
		Scenes.Clips(prefab, "hoverfly", "throw", "immobilize", "defeated", "tantrum", "talk");
		prefab.AddComponent<CharacterController>();
		BossAI boss = prefab.AddComponent<BossAI>();
		boss.cam = Scenes.Make("BossCamera", new Vector3(0, 2, 10), prefab).AddComponent<Camera>();
		boss.startSound = new AudioClip("bossStart", 2);
		boss.gemNum = 1;
		boss.attackDistance = 8;
		boss.throwSounds = new AudioClip[0];
		boss.gotHitSounds = new AudioClip[0];
		return prefab;
	}

	[Fact]
	public void J23_BossFight()
	{
		StartIn("Zone2");
		GameObject props = Scenes.Make("Props", Vector3.zero);
		// Two props at z 5 and z 8. Each capsule is 6 tall and centred 3 up, so it spans y 0 to 6,
		// and each glow emitter starts off.
		for (int i = 0; i < 2; i++)
		{
			GameObject prop = Scenes.Make("Prop" + i, new Vector3(0, 0, 5 + 3 * i), props);
			CapsuleCollider shape = prop.AddComponent<BossDestructibleDamage>().GetComponent<CapsuleCollider>();
			shape.height = 6;
			shape.center = new Vector3(0, 3, 0);
			prop.GetComponent<BossDestructibleDamage>().glowEffect = Scenes.Make("Glow", prop.transform.position, prop);
			prop.GetComponent<BossDestructibleDamage>().glowEffect.AddComponent<ParticleEmitter>().emit = false;
		}
		BossRespawn respawn = Scenes.Make("BossSpawn", new Vector3(15, 0, 0)).AddComponent<BossRespawn>();
		respawn.enemyPrefab = BossPrefab();
		respawn.henchmen = new GameObject[] { Scenes.Make("Henchman", new Vector3(15, 0, 5)) };
		respawn.destroyObjects = new GameObject[] { Scenes.Make("Barrier", new Vector3(15, 0, -5)) };
		Quest quest = Find<Quest>("Quest1");
		quest.questType = QuestType.BossFight;
		quest.collectionType = props;
		quest.amount = 2;
		quest.boss = respawn;
		Host.Wait(0.5f);
		// The henchman is hidden before the quest begins. Starting the BossFight quest spawns one
		// boss, turns on every prop glow and shows the henchman about 2 s later.
		Assert.False(respawn.henchmen[0].active);

		quest.InitializeQuest();
		Player.SetCurrentQuest(quest);
		Host.Step();
		Assert.Single(All<BossAI>());
		Assert.True(props.GetComponentsInChildren(typeof(ParticleEmitter)).All(e => ((ParticleEmitter)e).emit));
		Host.Wait(2.1f);
		Assert.True(respawn.henchmen[0].active);

		// Beside the boss, which has no throw sounds: it keeps throwing.
		Buzz.position = new Vector3(15, 0, -6);
		Host.Wait(4.5f);
		Assert.True(Player.health < 6);
		Assert.Empty(Host.Errors);
		Player.health = 6;
		Buzz.position = Vector3.zero;
		Host.Wait(1);
		// Six shots from the origin bring amountComplete to the needed 2. Half a second later the
		// henchman and barrier are destroyed and the boss plays defeated, and 8 s after that the
		// Zone2 gem drop exists.
		for (int i = 0; i < 6; i++) Shoot("Fire1");
		Assert.Equal(2, quest.amountComplete);
		Assert.Equal(QuestStatus.RequirementsMet, quest.getQuestStatus());
		Host.Wait(0.5f);
		Assert.False(respawn.henchmen[0]);
		Assert.False(respawn.destroyObjects[0]);
		Assert.Contains("defeated", All<BossAI>().Single().animation.played);
		Host.Wait(8);
		Assert.Single(All<DroppableMover>(), d => d.name == "Zone2GemDrop");
		Assert.True(ShownWithin("collectTheGem", 0.5f));
	}

	[Fact]
	public void J24_FinalBattle()
	{
		// There is no StartIn here. The controller is made first, all five zones are marked
		// complete, and money is set to 250, which falls in the 201 to 300 band that CombatRules
		// maps to HONEY NUT HERO, the title checked at the end.
		Object.Instantiate(Scenes.GameControllerPrefab());
		Host.Step();
		GameController game = GameController.instance;
		game.zone1Complete = game.zone2Complete = game.zone3Complete = game.zone4Complete = game.zone5Complete = true;
		game.money = 250;
		Host.LoadLevel("Zone1");
		Host.Step();
		Zone1Controller zone = Zone1Controller.instance;
		Assert.True(zone.citizen.active);
		Assert.False(zone.mayor.active);
		Assert.False(zone.quest1Char.active);

		// The player is placed 2.5 units along the citizen's local -z to trigger its talk.
		Buzz.position = zone.citizen.transform.TransformPoint(0, 0, -2.5f);
		Host.Wait(2.5f);
		Assert.True(Host.Shows("Maddy is attacking the hive! Destroy her switches!"));
		Click("OK");
		Host.Wait(1.2f);
		Assert.True(zone.maddy.active && zone.beebot.active && zone.antennas.active);
		Assert.True(Controller.IsControllable());
		Assert.True(Host.Shows("Destroy the switches!"));

		// Each switch from six units in front, Fire1 until it breaks; Maddy's baddies join in.
		int baddies = 0;
		// The switches are ordered by x so they are visited in the same order on every run. Each
		// is approached from 6 units toward -z.
		foreach (FinalBossDestructableDamage antenna in All<FinalBossDestructableDamage>().OrderBy(a => a.transform.position.x))
		{
			GoTo(antenna.transform.position + new Vector3(0, 0, -6));
			// The loop stops when hitPoints reach 0, and the assert fails the test if a switch
			// needs a fifth shot.
			for (int shot = 0; antenna.hitPoints > 0; shot++)
			{
				Assert.True(shot < 5, antenna.name + " still stands");
				Face(antenna.transform.position);
				Shoot("Fire1");
			}
			// This keeps the largest enemy count seen after any switch, which must be above zero,
			// while all enemies must be gone 6 s after the last switch.
			baddies = System.Math.Max(baddies, All<SmartEnemyAI>().Length);
		}
		Assert.True(baddies > 0);
		Host.Wait(6);
		Assert.Empty(All<SmartEnemyAI>());
		Assert.True(Player.health > 0);
		Assert.NotNull(Drawn("outro.ogv"));
		Assert.False(Controller.IsControllable());
		Host.Wait(Host.FilmSeconds);
		Assert.True(Host.Shows("BUZZ OUR HERO!"));
		Assert.Contains(Host.Drawn, d => d.Text != null && d.Text.EndsWith("We award you the title: \nHONEY NUT HERO"));
		// Cookies are set just before the final OK. After it, Intro is loaded and the cookie
		// string is empty.
		WebPage.Cookies = "CurrentQuest=5; CurrentLevel=1";
		Click("OK");
		Host.Wait(0.5f);
		Assert.Equal("Intro", Host.LoadedLevel);
		Assert.Equal("", WebPage.Cookies);
	}

	[Fact]
	public void CombatRules_TurnsTitlesDropsAndTargets()
	{
		StartIn("Zone2");
		SmartEnemyAI enemy = ((GameObject)Object.Instantiate(Scenes.EnemyPrefab(), new Vector3(0, 0, -10), Quaternion.identity)).GetComponent<SmartEnemyAI>();
		Host.Step();
		// The target is 5 units to the enemy's local right, so the returned angle is 90 degrees.
		// The enemy's yaw after this one call is about 2.4 degrees.
		float angle = enemy.RotateTowardsPosition(enemy.transform.TransformPoint(5, 0, 0), 120);
		Assert.Equal(90, angle, 1);
		Assert.Equal(2.4f, Mathf.Atan2(enemy.transform.forward.x, enemy.transform.forward.z) * Mathf.Rad2Deg, 1);

		Zone1Controller zone = Scenes.Make("Zone1Controller", Vector3.zero).AddComponent<Zone1Controller>();
		// Each pair is a band edge and the value one above it. 100 is LOVER and 101 SQUIRE, 200
		// SQUIRE and 201 NUT HERO, 300 NUT HERO and 301 WARRIOR, 400 WARRIOR and 401 DEFENDER, so
		// each edge value keeps the lower title.
		int[] money = { 100, 101, 200, 201, 300, 301, 400, 401 };
		string[] titles = { "HONEY LOVER", "HONEY SQUIRE", "HONEY SQUIRE", "HONEY NUT HERO", "HONEY NUT HERO", "HONEY WARRIOR", "HONEY WARRIOR", "HONEY DEFENDER" };
		for (int i = 0; i < money.Length; i++)
		{
			GameController.instance.money = money[i];
			Assert.Equal(titles[i], zone.WinTitle());
		}

		EnemyDamage damage = enemy.GetComponent<EnemyDamage>();
		damage.dropMin = 3;
		damage.dropMax = 5;
		// One damage leaves the enemy alive with no drop. A further 5 kills it and leaves exactly
		// one DroppableMover.
		damage.ApplyDamage(1);
		Host.Step();
		Assert.Empty(All<DroppableMover>());
		damage.ApplyDamage(5);
		Host.Step();
		Assert.Single(All<DroppableMover>());
		Assert.False(enemy);

		// A wall stops a wand bullet; the floor and the player let it fly on.
		Scenes.Make("Wall", new Vector3(0, 1, 8)).AddComponent<BoxCollider>();
		Bullet down = (Bullet)Object.Instantiate(Find<PlayerAttack>("Buzz").bullet, new Vector3(3, 0.5f, 0), Quaternion.identity);
		down.shooterPos = down.transform.position;
		down.rigidbody.velocity = new Vector3(0, -5, 0);
		Bullet through = (Bullet)Object.Instantiate(Find<PlayerAttack>("Buzz").bullet, new Vector3(0, 1, -1.5f), Quaternion.identity);
		through.shooterPos = through.transform.position;
		through.rigidbody.velocity = new Vector3(0, 0, 5);
		Host.Wait(0.8f);
		Assert.True(down);
		Assert.True(through);
		Host.Wait(1.2f);
		Assert.False(through);

		// Layer 13 lets a bullet through to the switch behind it, which takes the damage.
		GameObject glass = Scenes.Make("Glass", new Vector3(-4, 1, 0));
		glass.AddComponent<BoxCollider>();
		glass.layer = 13;
		FinalBossDestructableDamage target = Scenes.Make("Switch", new Vector3(-4, 0, 3)).AddComponent<FinalBossDestructableDamage>();
		Bullet hit = (Bullet)Object.Instantiate(Find<PlayerAttack>("Buzz").bullet, new Vector3(-4, 1, -3), Quaternion.identity);
		hit.shooterPos = hit.transform.position;
		hit.rigidbody.velocity = new Vector3(0, 0, 10);
		Host.Wait(0.45f);
		Assert.True(hit);
		Assert.Equal(3, target.hitPoints);
		Host.Wait(0.3f);
		Assert.False(hit);
		Assert.Equal(2, target.hitPoints);
	}
}
