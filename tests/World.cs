// Each test starts a fresh world of the engine stand-in with the game's scenes registered.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World
{
	protected World()
	{
		Host.Reset();
		Host.Echo = false;
		Scenes.Register();
	}

	// Intro, New Game, the film skipped, Zone1 downloaded, Play Game!: the player in Zone1.
	protected static void PlayZone1()
	{
		Host.LoadLevel("Intro");
		Host.Step();
		Click("New Game");
		Host.Wait(2.5f);
		Click("Skip Video");
		Host.Wait(1.5f);
		Click("Play Game!");
		Host.Wait(2);
	}

	// A GameController as the Intro leaves it, then the level loaded as Play Game! loads it.
	protected static void StartIn(string level)
	{
		Object.Instantiate(Scenes.GameControllerPrefab());
		Host.Step();
		Host.LoadLevel(level);
		Host.Step();
	}

	protected static void Walk(string axis, float value, float seconds)
	{
		Host.SetAxis(axis, value);
		Host.Wait(seconds);
		Host.SetAxis(axis, 0);
	}

	// Mouse X for one frame turns the player by that many degrees.
	protected static void Turn(float degrees)
	{
		Host.SetAxis("Mouse X", degrees);
		Host.Step();
		Host.SetAxis("Mouse X", 0);
	}

	protected static void Click(string text)
	{
		Assert.True(Host.Click(text), "no button \"" + text + "\" among: " + string.Join(", ", Host.Drawn));
		Host.Step(2);
	}

	// Blinking pictures: true when it is drawn in some frame within that time.
	protected static bool ShownWithin(string text, float seconds)
	{
		for (float t = 0; t < seconds; t += Host.DeltaTime)
		{
			Host.Step();
			if (Drawn(text) != null) return true;
		}
		return false;
	}

	protected static Drawn Drawn(string text) { return Host.Drawn.FirstOrDefault(d => d.Text == text); }

	protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	protected static PlayerStatus Player { get { return PlayerStatus.instance; } }
	protected static Transform Buzz { get { return GameObject.Find("Buzz").transform; } }
	protected static PlayerController Controller { get { return Find<PlayerController>("Buzz"); } }
	protected static Animation PlayerClips { get { return Find<Animation>("Buzz"); } }
}
