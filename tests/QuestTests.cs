/*
 * Drives the quest, dialogue, energy station, unlocker quiz and mayor scripts through scripted
 * play in a simulated world. Each test enters a zone with StartIn, adds extra objects through
 * Scenes, advances time with Host.Wait or Host.Step, and moves Buzz either by setting its position
 * or by walking with an input axis. Dialogues are answered with Click. The tests then check quest
 * status, giver colours, drawn pictures and text, sounds and web page calls. SecondGiver needs
 * Quest1 to exist already, so it is only called after StartIn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests : World
{
	/// <summary>
	/// Adds a second giver at (-10, 0, 20), makes Quest1 its current quest, and makes it Quest1's
	/// questFinish, so finishing Quest1 is handed in at this giver.
	/// </summary>
	static Quest SecondGiver()
	{
		Quest quest2 = Scenes.QuestGiver("QuestGiver2", "2", new Vector3(-10, 0, 20));
		quest2.GetComponent<QuestController>().currentQuest = Find<Quest>("Quest1");
		Find<Quest>("Quest1").questFinish = quest2;
		return quest2;
	}

	/// <summary>
	/// Reads the "_Color" property of the giver's material; the tests compare it with the quest's
	/// colour fields to see which state a giver shows.
	/// </summary>
	static Color Colour(Quest quest) { return quest.GetComponent<Renderer>().material.GetColor("_Color"); }

	[Fact]
	public void J25_QuestGiversOfferStartAndHandOn()
	{
		StartIn("Zone2");
		Quest quest1 = Find<Quest>("Quest1");
		Quest quest2 = SecondGiver();
		Host.Wait(0.5f);
		// Walking forward for two seconds must move the near camera, so the camera follows the
		// player.
		Vector3 camera = Controller.nearCamera.position;
		Walk("Vertical", 1, 2);
		Assert.NotEqual(camera, Controller.nearCamera.position);
		Host.Wait(3);
		Assert.True(Host.Shows("Quest 1: will you help?"));
		// While the offer dialogue is open, the player cannot move.
		Assert.False(Controller.IsControllable());
		Click("OK");
		Host.Wait(1);
		Assert.True(Controller.IsControllable());
		Assert.Equal(QuestStatus.RequirementsNotMet, quest1.getQuestStatus());
		Assert.Same(quest1, Player.GetCurrentQuest());
		Assert.True(Host.Shows("Objective 1"));
		// Three empty objective pictures are drawn, which matches the three addAmount calls
		// further down that meet the requirements.
		Assert.Equal(3, Host.Drawn.Count(d => d.Text == "objectiveEmpty"));
		Assert.Equal(quest1.activeColor, Colour(quest1));
		// While Quest1 is unfinished, giver 2 shows requirementsNotMetColor and its light stays
		// off.
		Assert.Equal(quest1.requirementsNotMetColor, Colour(quest2));
		Assert.False(quest2.GetComponent<Light>().enabled);

		// Places Buzz 4 units south of giver 2 and steps once so the new position takes effect
		// before the short walk towards it.
		Buzz.position = new Vector3(-10, 0, 16);
		Host.Step();
		Walk("Vertical", 1, 0.5f);
		Host.Wait(3);
		Assert.True(Host.Shows("Quest 2 is not open yet."));
		Click("OK");
		// Visiting giver 2 early only shows the refusal and leaves Quest2 Inactive.
		Assert.Equal(QuestStatus.Inactive, quest2.getQuestStatus());

		// Three counts meet Quest1's requirements, and giver 2 at once switches to
		// requirementsMetColor and turns its light on.
		for (int i = 0; i < 3; i++) quest1.addAmount();
		Assert.Equal(quest1.requirementsMetColor, Colour(quest2));
		Assert.True(quest2.GetComponent<Light>().enabled);
		Host.Wait(1);
		// Buzz stays 6 units away for 3.5 seconds before the second approach, so that approach
		// starts from outside the giver's reach.
		Buzz.position = new Vector3(-10, 0, 14);
		Host.Wait(3.5f);
		Buzz.position = new Vector3(-10, 0, 16);
		Host.Step();
		Walk("Vertical", 1, 0.5f);
		Host.Wait(3);
		Assert.True(Host.Shows("Quest 2: will you help?"));
		Click("OK");
		// Accepting hands Quest1 in as Complete; Quest2 becomes current with RequirementsMet
		// status rather than Active.
		Assert.Equal(QuestStatus.Complete, quest1.getQuestStatus());
		Assert.Equal(QuestStatus.RequirementsMet, quest2.getQuestStatus());
		Assert.Same(quest2, Player.GetCurrentQuest());
		Assert.Equal(quest1.completeColor, Colour(quest1));
	}

	[Fact]
	public void J26_CollectionQuestsCountTheirOwnItemsOnce()
	{
		StartIn("Zone2");
		Quest quest = Find<Quest>("Quest1");
		quest.completeSound = Scenes.Sound("questDone");
		GameObject falls = Scenes.Make("Falls", new Vector3(20, 0, 0));
		// The falls start silent; after all items are collected their volume is expected to be
		// 0.4.
		falls.AddComponent<AudioSource>().volume = 0;
		Z2waterfall[] waterfalls = new Z2waterfall[2];
		for (int i = 0; i < 2; i++)
		{
			waterfalls[i] = Scenes.Make("Waterfall" + i, falls.transform.position, falls).AddComponent<Z2waterfall>();
			waterfalls[i].gameObject.AddComponent<ParticleEmitter>().emit = false;
		}
		// The two waterfalls are the quest's activations, with emitters off. The loop below
		// expects the first to start after one item and both after two.
		quest.activations = new GameObject[] { waterfalls[0].gameObject, waterfalls[1].gameObject };
		GameObject stray = Scenes.Make("Stray", new Vector3(10, 0.5f, -6));
		// The stray pickup is not a child of Quest1Items, so touching it must not count.
		stray.AddComponent<QuestPickup>().GetComponent<SphereCollider>().isTrigger = true;
		Host.Wait(0.5f);
		Transform[] items = GameObject.Find("Quest1Items").transform.Cast<Transform>().ToArray();

		// Before the quest is initialized, touching an item counts nothing.
		Buzz.position = items[0].position - new Vector3(0, 0.5f, 0);
		Host.Wait(0.2f);
		Assert.Equal(0, quest.amountComplete);
		Buzz.position = Vector3.zero;
		// Moving away and stepping lets each later touch start as a new trigger entry.
		Host.Step();

		quest.InitializeQuest();
		Player.SetCurrentQuest(quest);
		// Initializing and setting the quest makes the items' emitters start.
		Assert.True(items[0].GetComponentInChildren<ParticleEmitter>().emit);
		Buzz.position = stray.transform.position - new Vector3(0, 0.5f, 0);
		Host.Wait(0.2f);
		Assert.Equal(0, quest.amountComplete);
		// Trace: i = 0 gives amount 1, RequirementsNotMet and emitters [true, false]; i = 1 gives
		// 2 and [true, true]; i = 2 gives 3 and RequirementsMet.
		for (int i = 0; i < 3; i++)
		{
			Buzz.position = items[i].position - new Vector3(0, 0.5f, 0);
			Host.Wait(0.2f);
			Assert.Equal(i + 1, quest.amountComplete);
			Assert.Equal(i < 2 ? QuestStatus.RequirementsNotMet : QuestStatus.RequirementsMet, quest.getQuestStatus());
			if (i < 2) Assert.Equal(new[] { true, i == 1 }, waterfalls.Select(w => w.GetComponent<ParticleEmitter>().emit).ToArray());
			Buzz.position = Vector3.zero;
			Host.Step();
		}
		Assert.Equal(0.4f, falls.GetComponent<AudioSource>().volume, 3);
		Assert.Contains("questDone", Host.Sounds);
		Assert.True(ShownWithin("questCompleted", 0.5f));
		Assert.True(Host.Shows("Objective 1 met"));
		// Collecting the quest's own items leaves money at 0.
		Assert.Equal(0, GameController.instance.money);
	}

	[Fact]
	public void J28_DialogueStopsTheWalkerWhoWalksOnAfterwards()
	{
		StartIn("Zone2");
		GameObject npc = Scenes.NPC("Walker", new Vector3(0, 0, -10));
		GameObject path = Scenes.Make("WalkerPath", Vector3.zero);
		string[] names = { "c", "a", "b" };
		// Points c, a and b lie at x 40, 0 and 20. The walker starts at x 0, and after two seconds
		// it is past x 2, heading for b.
		float[] xs = { 40, 0, 20 };
		for (int i = 0; i < 3; i++)
		{
			GameObject point = Scenes.Make("Point" + names[i], new Vector3(xs[i], 0, -10), path);
			point.AddComponent<Waypoint>().wayPointName = names[i];
			point.GetComponent<SphereCollider>().isTrigger = true;
		}
		WaypointNPC walker = npc.AddComponent<WaypointNPC>();
		walker.waypointOn = true;
		walker.WaypointsList = path;
		GameObject talk = Scenes.Make("WalkerTalk", npc.transform.position, npc);
		talk.AddComponent<MeshRenderer>();
		DialogueNPC dialogue = talk.AddComponent<DialogueNPC>();
		dialogue.dialogue = "Lovely day for honey!";
		talk.GetComponent<CapsuleCollider>().isTrigger = true;
		// The talk trigger is a child capsule of radius 2 around the walker.
		talk.GetComponent<CapsuleCollider>().radius = 2;
		Host.Wait(2);
		Assert.True(npc.transform.position.x > 2, "walks towards b: " + npc.transform.position);

		// Placing Buzz 2.4 units south of the walker starts the dialogue, and the walker must then
		// hold its x to two decimals for 2.5 seconds.
		Buzz.position = npc.transform.position + new Vector3(0, 0, -2.4f);
		Host.Wait(0.2f);
		Vector3 stopped = npc.transform.position;
		Host.Wait(2.5f);
		Assert.Equal(stopped.x, npc.transform.position.x, 2);
		Assert.True(Host.Shows("Lovely day for honey!"));
		Click("OK");
		Host.Wait(1.2f);
		Assert.True(Controller.IsControllable());
		Buzz.position = new Vector3(-20, 0, 0);
		Host.Wait(3);
		// Once Buzz is far away after the dialogue, the walker's x moves again.
		Assert.NotEqual(stopped.x, npc.transform.position.x, 1);

		// With killObject set on point c, the walker no longer exists after 20 seconds, as Unity's
		// boolean test of a destroyed object is false.
		path.transform.Find("Pointc").GetComponent<Waypoint>().killObject = true;
		Host.Wait(20);
		Assert.False(npc);
	}

	[Fact]
	public void J30_EnergyStationRefillsHealth()
	{
		StartIn("Zone2");
		GameObject station = Scenes.Make("EnergyStation", new Vector3(0, 0, -4));
		station.AddComponent<EnergyStation>().bowl = Scenes.Make("Bowl", station.transform.position, station);
		station.GetComponent<SphereCollider>().isTrigger = true;
		station.GetComponent<SphereCollider>().radius = 1.5f;
		Host.Wait(0.5f);
		// Health starts at 2. Backing 0.5 seconds into the station's 1.5 radius trigger locks
		// controls, plays "energize", and then leaves health at 6.
		Player.health = 2;
		Walk("Vertical", -1, 0.5f);
		Host.Wait(1.5f);
		Assert.False(Controller.IsControllable());
		Assert.Contains("energize", PlayerClips.played);
		Host.Wait(1.5f);
		Assert.Equal(6, Player.health);
		Assert.True(GameObject.Find("Bowl").active);
		Assert.True(Controller.IsControllable());
	}

	[Fact]
	public void J31_UnlockerQuizAndTeleporters()
	{
		StartIn("Zone2");
		// Teleporter.busy is static, so it is reset here rather than kept from an earlier test.
		Teleporter.busy = false;
		GameObject npc = Scenes.NPC("Arthur", new Vector3(0, 0, -10));
		GameObject quiz = Scenes.Make("Quiz", npc.transform.position, npc);
		quiz.AddComponent<MeshRenderer>();
		TeleporterNPC unlocker = quiz.AddComponent<TeleporterNPC>();
		quiz.GetComponent<CapsuleCollider>().isTrigger = true;
		quiz.GetComponent<CapsuleCollider>().radius = 2;
		unlocker.dialogue = "Answer me this:";
		unlocker.questions = new[] { "Bees make honey?", "Bees are fish?", "Honey is sweet?" };
		// An answer of 1 means TRUE and 0 means FALSE, as the Click choices below show.
		unlocker.answers = new[] { 1, 0, 1 };
		GameObject end = Scenes.Make("EndPad", new Vector3(30, 0, 30));
		end.AddComponent<Teleporter>().GetComponent<CapsuleCollider>().isTrigger = true;
		unlocker.endTeleportPad = end.GetComponent<Teleporter>();
		GameObject padPrefab = Host.Prefab("Pad");
		padPrefab.AddComponent<Teleporter>().particleEffect = Scenes.Effect("TeleportEffect").transform;
		padPrefab.GetComponent<CapsuleCollider>().isTrigger = true;
		// The unlocker spawns its pad from this prefab, and the end pad shares its particle
		// effect.
		unlocker.prefabTeleportPad = padPrefab.GetComponent<Teleporter>();
		end.GetComponent<Teleporter>().particleEffect = padPrefab.GetComponent<Teleporter>().particleEffect;
		Host.Wait(0.5f);

		Buzz.position = new Vector3(0, 0, -8);
		Host.Wait(3);
		// The test does not pick the question; it finds whichever one is shown after the intro
		// text.
		string question = unlocker.questions.First(q => Host.Shows("Answer me this:\n\n " + q));
		int index = System.Array.IndexOf(unlocker.questions, question);
		// Gives the wrong answer on purpose so that the UnlockerIncorrect tracking call is logged
		// with that question.
		Click(unlocker.answers[index] == 1 ? "FALSE" : "TRUE");
		Assert.Contains("unlockerTracking(UnlockerIncorrect, Zone1_UnlockerIncorrect, " + question + ", 0)", WebPage.Calls);
		Host.Wait(1.2f);
		Buzz.position = new Vector3(0, 0, -4);
		Host.Wait(1.5f);
		Buzz.position = new Vector3(0, 0, -8);
		Host.Wait(3);
		// The next visit asks the following question in order, wrapping around; for example, index
		// 2 gives question 0.
		string next = unlocker.questions[(index + 1) % 3];
		Assert.True(Host.Shows(next));
		Click(unlocker.answers[(index + 1) % 3] == 1 ? "TRUE" : "FALSE");
		Host.Step(2);
		Assert.Contains("unlockerTracking(UnlockerCorrect, Zone1_UnlockerCorrect, " + next + ", 0)", WebPage.Calls);
		// Exactly one spawned Teleporter is named "Pad", and it and the end pad point at each
		// other.
		Teleporter pad = Object.FindObjectsOfType(typeof(Teleporter)).Cast<Teleporter>().Single(t => t.name == "Pad");
		Assert.Same(end.GetComponent<Teleporter>(), pad.teleportDestination);
		Assert.Same(pad, end.GetComponent<Teleporter>().teleportDestination);

		Host.Wait(1.5f);
		Buzz.position = pad.transform.position;
		Host.Wait(0.5f);
		// Stepping on the pad sends Buzz to the end pad at x 30. A second later Buzz is still
		// there, so arriving on the end pad does not send it back.
		Assert.Equal(30, Buzz.position.x, 1);
		Assert.True(ShownWithin("foundSecretZone", 0.5f));
		Host.Wait(1);
		Assert.Equal(30, Buzz.position.x, 1);
	}

	[Fact]
	public void J32_TheMayorAndZoneTravel()
	{
		StartIn("Zone1");
		Zone1Controller zone = Zone1Controller.instance;
		Host.Wait(0.5f);
		// Turning 90 degrees left and flying forward for two seconds reaches the mayor.
		Turn(-90);
		Walk("Vertical", 1, 2);
		Host.Wait(4);
		Assert.True(GameController.instance.zone1Complete);
		Assert.True(Host.Shows("You saved Hive City! Where to next?"));
		Assert.True(zone.gems[0].active);
		// The travel menu lists the four other zones but not Hive City.
		Assert.False(Host.Shows("Hive City"));
		foreach (string zoneName in new[] { "Honey Falls", "Honey Refinery", "Beegypt", "Wild West" }) Assert.True(Host.Shows(zoneName), zoneName);
		Click("Honey Falls");
		Host.Wait(1.2f);
		Assert.Equal("Zone0", Host.LoadedLevel);
		// Choosing Honey Falls first loads Zone0 with Zone2 stored in levelLoad, and Zone2 is
		// loaded after 11 more seconds.
		Assert.Equal("Zone2", GameController.instance.levelLoad);
		Host.Wait(11);
		Assert.Equal("Zone2", Host.LoadedLevel);
	}

	[Fact]
	public void J32_HiveCitySendsThePlayerBackToTheFirstQuestGiver()
	{
		StartIn("Zone1");
		Host.Wait(0.5f);
		// Places Buzz 3 units behind the mayor in the mayor's own frame.
		Buzz.position = Zone1Controller.instance.mayor.transform.TransformPoint(0, 0, -3);
		Host.Wait(0.5f);
		Assert.True(Host.Shows("Welcome to Hive City! Where will you fly?"));
		Click("Hive City");
		Host.Wait(3.5f);
		Assert.False(Zone1Controller.instance.mayor.active);
		// Choosing Hive City hides the mayor and puts Buzz at the z of Quest1's local point (0,
		// -3, 1.9), where Quest1's offer then appears.
		Assert.Equal(Find<Quest>("Quest1").transform.TransformPoint(0, -3, 1.9f).z, Buzz.position.z, 1);
		Host.Wait(3);
		Assert.True(Host.Shows("Quest 1: will you help?"));
		Assert.Null(GameObject.Find("Sparkles"));
	}

	[Fact]
	public void QuestRules_CountsColoursWaypointsLookupsAndQuestions()
	{
		StartIn("Zone2");
		Quest quest = Find<Quest>("Quest1");
		Quest other = SecondGiver();
		Host.Step();
		quest.InitializeQuest();
		// Five counts on a freshly initialized quest leave money at 3 and the status at
		// RequirementsMet.
		for (int i = 0; i < 5; i++) quest.addAmount();
		Assert.Equal(3, GameController.instance.money);
		Assert.Equal(QuestStatus.RequirementsMet, quest.getQuestStatus());

		// Colour table, quest and then giver 2: Active gives active and questTurnIn;
		// RequirementsMet gives active and requirementsMet; Complete gives complete and active.
		quest.setQuestStatus(QuestStatus.Active);
		Assert.Equal(quest.activeColor, Colour(quest));
		Assert.Equal(quest.questTurnInColor, Colour(other));
		quest.setQuestStatus(QuestStatus.RequirementsMet);
		Assert.Equal(quest.activeColor, Colour(quest));
		Assert.Equal(quest.requirementsMetColor, Colour(other));
		quest.setQuestStatus(QuestStatus.Complete);
		Assert.Equal(quest.completeColor, Colour(quest));
		Assert.Equal(quest.activeColor, Colour(other));
		// Passing a string throws InvalidCastException, so the status argument is cast to
		// QuestStatus inside the method.
		Assert.Throws<System.InvalidCastException>(() => quest.setQuestStatus("Complete"));

		// Reloading Zone2 with givers 2 and 3 shows that Quest1 Complete and Quest2
		// RequirementsMet hold across the load, and that GetQuestById returns null for an id that
		// has no giver.
		Host.AddScene("Zone2", () => { Scenes.ZoneLayout(); Scenes.QuestGiver("QuestGiver2", "2", new Vector3(-10, 0, 20)); Scenes.QuestGiver("QuestGiver3", "3", new Vector3(10, 0, 20)); });
		Host.LoadLevel("Zone2");
		Host.Step();
		Quest found = SceneController.instance.GetQuestById("3");
		Assert.Same(Find<Quest>("Quest3"), found);
		Assert.Equal(QuestStatus.Complete, Find<Quest>("Quest1").getQuestStatus());
		Assert.Equal(QuestStatus.RequirementsMet, Find<Quest>("Quest2").getQuestStatus());
		Assert.Null(SceneController.instance.GetQuestById("9"));

		WaypointNPC walker = Scenes.Make("Walker", Vector3.zero).AddComponent<WaypointNPC>();
		walker.WaypointsList = Scenes.Make("Path", Vector3.zero);
		foreach (string name in new[] { "b", "c", "a" }) Scenes.Make(name, Vector3.zero, walker.WaypointsList).AddComponent<Waypoint>().wayPointName = name;
		// Points are created as b, c, a; the expected order shows they are arranged a, b, c.
		walker.BuildWaypointsArray();
		string order = "";
		for (int i = 0; i < 6; i++) order += walker.GetNextWayPoint().GetComponent<Waypoint>().wayPointName;
		// Trace from the first point: b, c, back to b and a, then up through b and c again, giving
		// "bcbabc".
		Assert.Equal("bcbabc", order);
	}
}
