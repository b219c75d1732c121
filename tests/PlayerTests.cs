/*
 * Tests of the player's movement, camera, animation, shooting, health, death and jump pad, each
 * run in a fresh Zone2 through the simulated host. Axis and button input go through Host.SetAxis,
 * Host.PressButton and Walk. Time advances with Host.Wait and Host.Step, after which the tests
 * read Buzz's transform, the clips played, the bullets found in the scene and the page calls. The
 * final test calls ClampAngle directly on a player made by Scenes.MakePlayer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : World
{
	[Fact]
	public void J15_WalkStrafeJumpLookAndControl()
	{
		StartIn("Zone2");
		Host.Wait(0.5f);
		Walk("Vertical", 1, 1);
		// One second walking forward ends near z 6, about six units a second with its start-up.
		Assert.InRange(Buzz.position.z, 5.5f, 6.1f);
		Walk("Horizontal", -1, 0.5f);
		Assert.InRange(Buzz.position.x, -3.1f, -2.5f);

		Host.PressButton("Jump");
		Host.Wait(0.3f);
		Assert.True(Buzz.position.y > 1);
		Host.Wait(1);
		// A jump rises above 1 within 0.3 seconds and lands back on y 0 within 1.3 seconds.
		Assert.Equal(0, Buzz.position.y, 3);
		Assert.True(Controller.IsGrounded());

		Host.SetAxis("Mouse X", 10);
		Host.Wait(0.1f);
		Host.SetAxis("Mouse X", 0);
		Host.Step();
		// Atan2(x, z) of the forward vector gives the yaw in degrees; facing left yields 0 and
		// fails the check. A Mouse X of 10 held for 0.1 seconds turns the player 50 degrees.
		Assert.Equal(50, Vector3.Dot(Buzz.forward, Vector3.right) > 0 ? Mathf.Atan2(Buzz.forward.x, Buzz.forward.z) * Mathf.Rad2Deg : 0, 1);

		Transform camera = Buzz.Find("Camera");
		Vector3 start = camera.localPosition;
		Host.SetAxis("Mouse Y", 5);
		Host.Wait(1);
		Host.SetAxis("Mouse Y", 0);
		// The camera's local offset is read as a direction, so the angle between the start offset
		// and the new one is the tilt; a Mouse Y of 5 held for one second gives 15 degrees.
		float tilt = Quaternion.Angle(Quaternion.LookRotation(start), Quaternion.LookRotation(camera.localPosition));
		Assert.Equal(15, tilt, 1);

		Quaternion facing = Buzz.rotation;
		Controller.RemoveControl();
		Host.SetAxis("Vertical", 1);
		Host.SetAxis("Mouse X", 10);
		Vector3 held = Buzz.position;
		Host.Wait(0.5f);
		// Without control, axis input moves the player nowhere and does not turn them.
		Assert.Equal(held.z, Buzz.position.z, 3);
		Host.SetAxis("Vertical", 0);
		Host.SetAxis("Mouse X", 0);
		Controller.AddControl();
		Host.Step();
		Assert.Equal(0, Quaternion.Angle(facing, Buzz.rotation), 1);
		// After control returns, the camera offset is back at its start value, so the earlier tilt
		// is gone.
		Assert.Equal(start, camera.localPosition);
	}

	[Fact]
	public void J15_ASteepWallPushesThePlayerBack()
	{
		StartIn("Zone2");
		// The wall is 1 unit deep at z 4, so its near face is at z 3.5.
		Scenes.Make("Wall", new Vector3(0, 1, 4)).AddComponent<BoxCollider>().size = new Vector3(10, 4, 1);
		Host.Wait(0.5f);
		Host.SetAxis("Vertical", 1);
		Host.Wait(0.6f);
		bool pushed = false;
		for (int i = 0; i < 20; i++)
		{
			float z = Buzz.position.z;
			Host.Step();
			pushed |= Buzz.position.z < z - 0.03f;
		}
		// The player comes to rest between z 2.9 and 3.1, and at least one step moves them back by
		// more than 0.03.
		Assert.InRange(Buzz.position.z, 2.9f, 3.1f);
		Assert.True(pushed);
	}

	[Fact]
	public void J16_AnimationFollowsMovement()
	{
		StartIn("Zone2");
		Host.Wait(0.5f);
		Animation clips = PlayerClips;
		clips.played.Clear();
		Walk("Vertical", 1, 0.3f);
		Assert.Equal(new[] { "startfly", "hoverfly" }, clips.played.Take(2).ToArray());
		Host.Step(2);
		// Two steps after the walk stops, the last two clips are land then idle.
		Assert.Equal(new[] { "land", "idle" }, clips.played.Skip(clips.played.Count - 2).ToArray());
		Walk("Vertical", -1, 0.1f);
		Assert.Contains("backward-higher", clips.played);
		Walk("Horizontal", -1, 0.1f);
		Assert.Equal("hoverfly-left", clips.played.Where(c => c.StartsWith("hoverfly-")).Last());
		Walk("Horizontal", 1, 0.1f);
		Assert.Equal("hoverfly-right", clips.played.Where(c => c.StartsWith("hoverfly-")).Last());
		Host.PressButton("Jump");
		Host.Step();
		Assert.Contains("jump", clips.played);

		PlayerAnimation animation = Find<PlayerAnimation>("Buzz");
		Material material = animation.buzz.renderer.material;
		animation.EnergizeOn();
		// EnergizeOn swaps the body texture to buzzBowl and plays energize; EnergizeOff swaps it
		// back to buzzWand.
		Assert.Equal("buzzBowl", material.GetTexture("_MainTex").name);
		Assert.Equal("energize", clips.played.Last());
		animation.EnergizeOff();
		Assert.Equal("buzzWand", material.GetTexture("_MainTex").name);
	}

	[Fact]
	public void J17_ShotsOnlyOnTheFloorAndOncePerCooldown()
	{
		StartIn("Zone2");
		Host.Wait(0.5f);
		Host.PressButton("Fire1");
		Host.Wait(0.2f);
		// A Fire1 press half a second after the start fires nothing; the next press, 0.2 seconds
		// later, fires exactly one bullet.
		Assert.Empty(Object.FindObjectsOfType(typeof(Bullet)));
		Host.PressButton("Fire1");
		Host.Wait(0.1f);
		Bullet[] bullets = Object.FindObjectsOfType(typeof(Bullet)).Cast<Bullet>().ToArray();
		Assert.Single(bullets);
		Assert.Contains("shootA", PlayerClips.played);

		Host.Wait(0.5f);
		Host.PressButton("Fire2");
		Host.Wait(0.3f);
		Assert.Single(Object.FindObjectsOfType(typeof(FreezeBullet)));
		Assert.Contains("shootB", PlayerClips.played);

		Host.Wait(0.5f);
		Host.PressButton("Jump");
		Host.Step();
		Host.PressButton("Fire1");
		Host.PressButton("Fire2");
		Host.Wait(0.4f);
		// After a jump neither fire button produces a shot.
		Assert.Empty(Object.FindObjectsOfType(typeof(Bullet)));
		Assert.Empty(Object.FindObjectsOfType(typeof(FreezeBullet)));
	}

	[Fact]
	public void J17_BulletsEndAtTheirRangeOrAfterFiveSeconds()
	{
		StartIn("Zone2");
		Bullet slow = (Bullet)Object.Instantiate(Find<PlayerAttack>("Buzz").bullet, new Vector3(0, 2, -5), Quaternion.identity);
		slow.shooterPos = slow.transform.position;
		slow.rigidbody.velocity = new Vector3(0, 0, -1);
		Bullet fast = (Bullet)Object.Instantiate(Find<PlayerAttack>("Buzz").bullet, new Vector3(5, 2, 0), Quaternion.identity);
		fast.shooterPos = fast.transform.position;
		fast.rigidbody.velocity = new Vector3(4, 0, 0);
		FreezeBullet freeze = (FreezeBullet)Object.Instantiate(Find<PlayerAttack>("Buzz").freezeBullet, new Vector3(-5, 2, 0), Quaternion.identity);
		freeze.shooterPos = freeze.transform.position;
		freeze.rigidbody.velocity = new Vector3(-4, 0, 0);
		// The fast shot has gone 9.6 units at 2.4 seconds and 10.4 units at 2.6 seconds, so it
		// ends near 10 units; the freeze shot, at the same speed, ends too.
		Host.Wait(2.4f);
		Assert.True(fast);
		Host.Wait(0.2f);
		Assert.False(fast);
		Assert.False(freeze);
		Assert.True(slow);
		Host.Wait(3);
		// The slow shot has gone only 2.6 units at 2.6 seconds but is gone by 5.6 seconds, so the
		// time limit ends it.
		Assert.False(slow);
		// One splash a bullet, and each has stopped emitting.
		ParticleEmitter[] splashes = Object.FindObjectsOfType(typeof(ParticleEmitter)).Cast<ParticleEmitter>().ToArray();
		// The two wand bullets leave two WandSplat emitters, and the freeze shot leaves one
		// FreezeSplat.
		Assert.Equal(2, splashes.Count(e => e.name == "WandSplat"));
		Assert.Equal(1, splashes.Count(e => e.name == "FreezeSplat"));
		Assert.DoesNotContain(splashes, e => e.emit);
	}

	[Fact]
	public void J18_DamageWarningAndHealingCap()
	{
		StartIn("Zone2");
		Host.Wait(0.5f);
		Player.ApplyDamage(3);
		Assert.Equal(3, Player.health);
		// Dropping from 6 to 3 shows no warning; the next point, down to 2, shows it and plays the
		// lowHealth sound.
		Assert.False(ShownWithin("healthLow", 0.3f));
		Player.ApplyDamage(1);
		Assert.True(ShownWithin("healthLow", 0.3f));
		Assert.Contains("lowHealth", Host.Sounds);
		Player.AddHealth(3);
		Assert.Equal(5, Player.health);
		Player.AddHealth(3);
		// Healing adds 3 up to 5, then stops at the cap of 6.
		Assert.Equal(6, Player.health);
	}

	[Fact]
	public void J18_DeathWithoutAQuestRevivesInPlace()
	{
		StartIn("Zone2");
		Host.Wait(0.5f);
		Walk("Vertical", 1, 0.5f);
		Vector3 place = Buzz.position;
		Player.ApplyDamage(6);
		Host.Step();
		Assert.False(Controller.IsControllable());
		Assert.Contains("defeat", PlayerClips.played);
		// A hit during the defeat starts no second death.
		Player.ApplyDamage(1);
		Host.Wait(5);
		// After five seconds the player is back to 6 health at the z where they fell.
		Assert.Equal(6, Player.health);
		Assert.Equal(place.z, Buzz.position.z, 2);
		Assert.True(Controller.IsControllable());
		Assert.Null(GameObject.Find("Sparkles"));
		// Single proves that the extra hit made no second Died call; the label carries Zone1 and
		// Quest0 because this test sets neither the level nor the quest.
		Assert.Single(WebPage.Calls, c => c.StartsWith("siteTracking(Died, Zone1_Quest0_Died"));
	}

	[Fact]
	public void J18_DeathOnAQuestRevivesAtItsGiver()
	{
		StartIn("Zone2");
		Host.Wait(0.5f);
		Quest quest = Find<Quest>("Quest1");
		Player.SetCurrentQuest(quest);
		Player.ApplyDamage(6);
		Host.Wait(5);
		Assert.Equal(6, Player.health);
		// With a current quest, revival puts the player at the quest's local point (0, -3, 3).
		Assert.Equal(quest.transform.TransformPoint(0, -3, 3).z, Buzz.position.z, 2);
		Assert.True(Controller.IsControllable());
		Assert.Null(GameObject.Find("Sparkles"));
	}

	[Fact]
	public void J18_DeathOnQuestFiveReloadsAndInTheBossFightGoesToZone1()
	{
		StartIn("Zone2");
		GameController.instance.levelLoad = "Zone2";
		Host.Wait(0.5f);
		Find<Quest>("Quest1").questID = "5";
		Player.currentQuest = Find<Quest>("Quest1");
		Transform before = Buzz;
		Player.ApplyDamage(6);
		Host.Wait(2.5f);
		Assert.Equal("Zone2", Host.LoadedLevel);
		// Dying on quest "5" reloads Zone2 within 2.5 seconds; the old transform tests false
		// because it was destroyed.
		Assert.False(before);

		Host.Wait(0.5f);
		GameController.instance.bossFightOn = true;
		Player.ApplyDamage(6);
		Host.Wait(2.5f);
		// During the boss fight, death loads Zone1 instead of reloading the current zone.
		Assert.Equal("Zone1", Host.LoadedLevel);
	}

	[Fact]
	public void J19_JumpPadLaunchesAndThePlayerPushesLooseBodies()
	{
		StartIn("Zone2");
		GameObject pad = Scenes.Make("JumpPad", new Vector3(0, 0, -3));
		pad.AddComponent<Jumppad>();
		pad.GetComponent<BoxCollider>().isTrigger = true;
		Host.Wait(0.5f);
		Host.SetAxis("Vertical", -1);
		float top = 0;
		for (int i = 0; i < 100; i++)
		{
			Host.Step();
			top = System.Math.Max(top, Buzz.position.y);
		}
		Host.SetAxis("Vertical", 0);
		// Backing onto the pad 3 units behind launches the player to a peak between 4.5 and 5.5
		// within 100 steps.
		Assert.InRange(top, 4.5f, 5.5f);
		Host.Wait(1);
		Assert.Equal(0, Buzz.position.y, 2);

		Buzz.gameObject.AddComponent<ThirdPersonPushBodies>();
		GameObject box = Scenes.Make("Crate", Buzz.TransformPoint(0, 0.5f, -3));
		box.AddComponent<BoxCollider>();
		Rigidbody body = box.AddComponent<Rigidbody>();
		Host.Wait(0.2f);
		Walk("Vertical", -1, 0.6f);
		// The crate starts 3 units behind the player; backing into it must give it a speed above
		// 0.5 along the player's backward direction.
		Assert.True(Vector3.Dot(body.velocity, -Buzz.forward) > 0.5f, "pushed: " + body.velocity);
	}

	[Fact]
	public void MovementRules_ClampAngleWrapsOnce()
	{
		PlayerController controller = Scenes.MakePlayer(Vector3.zero);
		// Each bound is wrapped once by 360 and then clamped: 800 becomes 440 and clamps to 360,
		// and -800 becomes -440 and clamps to -360.
		Assert.Equal(360f, controller.ClampAngle(800, -360, 360));
		Assert.Equal(-360f, controller.ClampAngle(-800, -360, 360));
		// 370 wraps to 10, inside the range, and 20.5 needs no wrap but clamps to the upper bound
		// of 15.
		Assert.Equal(10f, controller.ClampAngle(370, -360, 360));
		Assert.Equal(15f, controller.ClampAngle(20.5, -15, 15));
	}
}
