/*
 * Checks the flying game in Zone0, the coin spawner, small scenery scripts, the intro film, scene
 * streaming, name sorting and SplineNode copies. Each test starts through the World helpers and
 * advances the simulated clock with Host.Wait or Host.Step.
 */
using System;
using Object = UnityEngine.Object;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : World
{
	[Fact]
	public void J33_FlyingGame()
	{
		StartIn("Zone0");
		Transform flyer = GameObject.Find("Buzz").transform;
		Vector3 start = flyer.position;
		Host.Wait(0.5f);
		Assert.Equal(start.y, flyer.position.y, 3);
		Walk("Vertical", 1, 0.2f);
		// Holding an axis for 0.2 seconds moves the flyer 3 units on that axis, both up and
		// sideways, and holding it the other way brings the flyer back.
		Assert.Equal(start.y + 3, flyer.position.y, 1);
		Walk("Horizontal", 1, 0.2f);
		Assert.Equal(start.x + 3, flyer.position.x, 1);
		Walk("Vertical", -1, 0.2f);
		Assert.Equal(start.y, flyer.position.y, 1);
		Assert.Contains("fast-fly-right", flyer.animation.played);

		GenerateCoins spawner = Object.FindObjectOfType(typeof(GenerateCoins)) as GenerateCoins;
		int seen = 0;
		// The count is of coin-frames, not distinct coins. Each coin stays within xBounds widened
		// by randomFactor, rushes toward negative z faster than 1000, and no frame has more than
		// one coin.
		for (int i = 0; i < 400; i++)
		{
			Host.Step();
			foreach (Pickup coin in Object.FindObjectsOfType(typeof(Pickup)).Cast<Pickup>())
			{
				seen++;
				Assert.InRange(coin.transform.position.x, -spawner.xBounds - spawner.randomFactor, spawner.xBounds + spawner.randomFactor);
				Assert.True(coin.rigidbody.velocity.z < -1000);
			}
			Assert.True(Object.FindObjectsOfType(typeof(Pickup)).Length <= 1);
		}
		Assert.True(seen >= 8);
		Assert.Equal("Zone0", Host.LoadedLevel);
		Host.Wait(3.5f);
		// The flying game ends on its own, and Zone1 is loaded 3.5 seconds later.
		Assert.Equal("Zone1", Host.LoadedLevel);
	}

	[Fact]
	public void J33_CoinsThatReachTheFlyerPayOne()
	{
		StartIn("Zone0");
		Transform flyer = GameObject.Find("Buzz").transform;
		GenerateCoins spawner = Object.FindObjectOfType(typeof(GenerateCoins)) as GenerateCoins;
		spawner.randomFactor = 0;
		spawner.yBounds = 2;
		// With no random spread and yBounds 2, coins fly at the flyer at (0, 1, 0), and three
		// seconds bring at least 2 money.
		flyer.position = new Vector3(0, 1, 0);
		Host.Wait(3);
		Assert.True(GameController.instance.money >= 2);
	}

	[Fact]
	public void J34_Scenery()
	{
		StartIn("Zone2");
		ObjectRotator rotator = Scenes.Make("Spinner", Vector3.zero).AddComponent<ObjectRotator>();
		FenceTextureOffset fence = Scenes.Make("Fence", Vector3.zero).AddComponent<FenceTextureOffset>();
		fence.gameObject.AddComponent<MeshRenderer>();
		FuelCellGlowLookAt glow = Scenes.Make("Glow", new Vector3(10, 0, 10)).AddComponent<FuelCellGlowLookAt>();
		GameObject smoke = Scenes.Make("Smoke", Vector3.zero);
		smoke.AddComponent<ParticleEmitter>().minEnergy = 2;
		smoke.AddComponent<OneShotParticles>();
		FPS fps = Scenes.Make("FPS", Vector3.zero).AddComponent<FPS>();
		Host.Step();
		float before = Mathf.Atan2(rotator.transform.forward.x, rotator.transform.forward.z) * Mathf.Rad2Deg;
		Host.Wait(1);
		Vector3 f = rotator.transform.forward;
		// Rotator: 45 degrees of yaw in one second. Fence: offset x equals Time.time × 0.25. Glow:
		// faces the main camera.
		Assert.Equal(45, Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg - before, 1);
		Assert.Equal(Time.time * 0.25f, fence.renderer.material.mainTextureOffset.x, 2);
		Vector3 toCamera = (Camera.main.transform.position - glow.transform.position).normalized;
		Assert.Equal(1, Vector3.Dot(glow.transform.forward, toCamera), 3);
		// The one-shot smoke emitter has stopped emitting after one second.
		Assert.False(smoke.GetComponent<ParticleEmitter>().emit);
		Assert.Equal("50.00", fps.guiText.text);
	}

	[Fact]
	public void J35_IntroFilmAndSceneStreaming()
	{
		StartIn("Zone2");
		introvideo film = Scenes.Make("IntroVideo", Vector3.zero).AddComponent<introvideo>();
		Host.Wait(1);
		Assert.NotNull(Drawn("intro.ogv"));
		Click("Skip");
		// Skip destroys the film object and removes its picture.
		Assert.False(film);
		Assert.Null(Drawn("intro.ogv"));

		film = Scenes.Make("IntroVideo", Vector3.zero).AddComponent<introvideo>();
		Host.Wait(1);
		Assert.True(film);
		// Without Skip, the film object lasts Host.FilmSeconds and is then gone.
		Host.Wait(Host.FilmSeconds);
		Assert.False(film);

		StreamScene stream = Scenes.Make("Stream", Vector3.zero).AddComponent<StreamScene>();
		Host.Step();
		stream.StartCoroutine(stream.StartDownload("Zone3"));
		Host.Wait(0.2f);
		// While downloading, a label ending in "%" shows progress, the bundle "Zone3.unity3d" is
		// requested, and the level is then loaded.
		Assert.Contains(Host.Drawn, d => d.Kind == "Label" && d.Text.EndsWith("%"));
		Assert.Contains("Zone3.unity3d", Host.Downloads);
		Host.Wait(0.5f);
		Assert.Equal("Zone3", Host.LoadedLevel);

		// The editor reads the bundle from the folder above its data folder.
		Application.platform = RuntimePlatform.WindowsEditor;
		// With the editor platform set, the page folder gets an Assets subfolder before Zone4 is
		// streamed.
		Host.PageFolder = System.IO.Path.Combine(Host.PageFolder, "Assets");
		stream = Scenes.Make("Stream", Vector3.zero).AddComponent<StreamScene>();
		Host.Step();
		stream.StartCoroutine(stream.StartDownload("Zone4"));
		Host.Wait(0.7f);
		Assert.Equal("Zone4", Host.LoadedLevel);
	}

	[Fact]
	public void J36_NamesAndSplineNodes()
	{
		Component[] parts = new[] { "c", "a", "b" }.Select(n => (Component)Scenes.Make(n, Vector3.zero).transform).ToArray();
		// NameComparer puts the transforms in name order: c, a, b becomes a, b, c.
		Array.Sort(parts, new NameComparer());
		Assert.Equal("abc", string.Concat(parts.Select(p => p.name)));

		SplineNode node = new SplineNode(new Vector3(1, 2, 3), Quaternion.identity, 0.5f, new Vector2(0, 1));
		// The copy has its own Point and Time, so changing them leaves the source node unchanged.
		SplineNode copy = new SplineNode(node);
		copy.Point.x = 9;
		copy.Time = 2;
		Assert.Equal(1, node.Point.x);
		Assert.Equal(0.5f, node.Time);
		Assert.Equal(new Vector3(1, 2, 3), new SplineNode(node).Point);
	}
}
