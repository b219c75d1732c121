/*
 * Scenario tests that build a zone with StartIn or Host.LoadLevel, add extra objects through the
 * Scenes helpers, advance simulated time with Host.Wait and Host.Step, and then check health,
 * position, quest state, money, sounds, clips and drawn text. Each test builds the objects it
 * needs on top of a stock zone. Host.Errors is searched for a method name, so an error mentioning
 * that method fails the test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The calls that reached nothing, and the zone names: each through the job that runs it.
public class FixTests : World
{
	/// <summary>
	/// Spawns the controller's enemy projectile 4 units behind the origin, flying along +z at 20
	/// units a second, so it reaches the player standing at the origin within the following waits.
	/// The cast throws InvalidCastException if the prefab's clone is not an EnemyBullet.
	/// </summary>
	EnemyBullet Shoot(bool knockback)
	{
		EnemyBullet bullet = (EnemyBullet)Object.Instantiate(GameController.instance.projectile, new Vector3(0, 1, -4), Quaternion.identity);
		bullet.knockback = knockback;
		// shooterPos is set to the spawn point, so the bullet's origin is where it was created.
		bullet.shooterPos = bullet.transform.position;
		bullet.rigidbody.velocity = new Vector3(0, 0, 20);
		return bullet;
	}

	[Fact]
	public void J20_EnemyBulletWithKnockbackHurtsAndSlamsThePlayer()
	{
		StartIn("Zone2");
		Host.Wait(0.5f);
		Shoot(false);
		Host.Wait(0.5f);
		// From a full 6 health, one plain hit leaves 5, and x staying at 0 shows that no push
		// happened.
		Assert.Equal(5, Player.health);
		Assert.Equal(0, Buzz.position.x, 2);
		// Single throws unless exactly one emitter named EnemySplat exists, so the hit left one
		// splash, and that splash has already stopped emitting.
		ParticleEmitter splash = Object.FindObjectsOfType(typeof(ParticleEmitter)).Cast<ParticleEmitter>().Single(e => e.name == "EnemySplat");
		Assert.False(splash.emit);

		Shoot(true);
		Host.Wait(0.3f);
		// The knockback shot costs one more point, 5 to 4.
		Assert.Equal(4, Player.health);
		Assert.True(Buzz.position.y > 0.5f && Buzz.position.x > 0.5f, "pushed along (1,0,1) and off the ground: " + Buzz.position);
		Host.Wait(2);
		// Two seconds later the player has come back down to the ground at y 0.
		Assert.Equal(0, Buzz.position.y, 2);
		Assert.DoesNotContain(Host.Errors, e => e.Contains("Slam"));
	}

	[Fact]
	public void J27_TravelTriggerTakesControlAndFire1ConfirmsTheTravelQuest()
	{
		StartIn("Zone2");
		// The turn-in giver is placed 20 units away, out of the player's reach, so only the travel
		// point's code can change its colour and light.
		Quest turnIn = Scenes.QuestGiver("TurnIn", "2", new Vector3(20, 0, 0));
		GameObject point = Scenes.Make("TravelPoint", new Vector3(0, 1, 5));
		Quest travel = point.AddComponent<Quest>();
		travel.questID = "3";
		travel.questType = QuestType.Travel;
		travel.questFinish = turnIn;
		point.AddComponent<MeshRenderer>();
		point.AddComponent<Light>();
		// A trigger radius of 3 around z 5 spans z 2 to 8; one second of walking forward ends near
		// z 6, well inside it.
		SphereCollider area = point.AddComponent<SphereCollider>();
		area.isTrigger = true;
		area.radius = 3;
		QuestColliderTrigger trigger = point.AddComponent<QuestColliderTrigger>();
		trigger.player = Buzz;
		trigger.questCamera = Scenes.Make("QuestCamera", new Vector3(0, 5, 0));
		Host.Wait(0.5f);

		Walk("Vertical", 1, 1);
		// Entering the trigger removes control and activates the quest camera until Fire1 is
		// pressed.
		Assert.False(Controller.IsControllable());
		Assert.True(trigger.questCamera.active);

		Host.PressButton("Fire1");
		Host.Step();
		Assert.Equal(QuestStatus.RequirementsMet, travel.getQuestStatus());
		// Confirming the travel point recolours the turn-in giver to its requirementsMetColor and
		// turns on its light.
		Assert.Equal(turnIn.requirementsMetColor, turnIn.GetComponent<Renderer>().material.GetColor("_Color"));
		Assert.True(turnIn.GetComponent<Light>().enabled);
		Assert.True(Controller.IsControllable());
		Assert.False(trigger.questCamera.active);
		Assert.DoesNotContain(Host.Errors, e => e.Contains("CheckActivateForTravel"));
		// The wand shot fired by the same Fire1 flies through the point and changes nothing.
		Host.Wait(1);
		Assert.True(Controller.IsControllable());
		Assert.False(trigger.questCamera.active);
	}

	[Fact]
	public void J29_HoneyBlingPlaysTheBlingAndPaysFiveOnce()
	{
		StartIn("Zone2");
		// The NPC stands at z 8 with a feeding trigger of radius 3, so the one-second walk that
		// ends near z 6 enters it.
		GameObject npc = Scenes.NPC("Honey", new Vector3(0, 0, 8));
		npc.GetComponent<GenericNPCController>().blingOn = true;
		GameObject feeder = Scenes.Make("HoneyBling", npc.transform.position, npc);
		HoneyBlingNPC bling = feeder.AddComponent<HoneyBlingNPC>();
		feeder.GetComponent<CapsuleCollider>().isTrigger = true;
		feeder.GetComponent<CapsuleCollider>().radius = 3;
		bling.blingParticleEffect = Scenes.Effect("Bling").transform;
		Host.Wait(0.5f);

		Walk("Vertical", 1, 1);
		// Something else passes through the trigger while the feeding runs.
		GameObject pebble = Scenes.Make("Pebble", feeder.transform.position);
		pebble.AddComponent<SphereCollider>();
		pebble.AddComponent<Rigidbody>().useGravity = false;
		Host.Step(2);
		pebble.transform.position = new Vector3(20, 0, 20);
		Host.Wait(6);
		Assert.Contains("bling", PlayerClips.played);
		Assert.Contains("blingSound", Host.Sounds);
		// Starting from 0 money, the bling pays exactly 5.
		Assert.Equal(5, GameController.instance.money);
		Assert.True(Controller.IsControllable());

		// Walking back out and in again starts a second visit, and money staying at 5 shows that
		// the payment happens once.
		Walk("Vertical", -1, 1.5f);
		Walk("Vertical", 1, 1.5f);
		Host.Wait(6);
		Assert.Equal(5, GameController.instance.money);
	}

	[Fact]
	public void J32_TheGemOfTheZoneJustCompletedWaitsForTheMayor()
	{
		Object.Instantiate(Scenes.GameControllerPrefab());
		Host.Step();
		GameController.instance.zone1Complete = true;
		GameController.instance.zone2Complete = true;
		// With zones 1 and 2 complete and Zone2 recorded as the last completed zone, Zone1 shows
		// the first gem at once and holds the second one back.
		GameController.instance.SetLastCompletedZone("Zone2");
		Host.LoadLevel("Zone1");
		Host.Step();
		Zone1Controller zone = Zone1Controller.instance;
		Assert.True(zone.gems[0].active);
		Assert.False(zone.gems[1].active);

		// TransformPoint(0, 0, -3) is 3 units along the mayor's local -z axis; standing there for
		// 1.5 seconds reveals the waiting gem and shows the mayor's message.
		Buzz.position = zone.mayor.transform.TransformPoint(0, 0, -3);
		Host.Wait(1.5f);
		Assert.True(zone.gems[1].active);
		Assert.True(Host.Shows("You saved Honey Falls! Where to next?"));
	}
}
