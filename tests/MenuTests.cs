using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : World
{
	[Fact]
	public void J01_StartMenuOffersContinueOnlyWithASave()
	{
		Host.LoadLevel("Intro");
		Host.Wait(0.5f);
		Assert.True(Host.Shows("New Game"));
		Assert.False(Host.Shows("Continue Game"));

		Host.Reset();
		Scenes.Register();
		WebPage.Cookies = "CurrentQuest=2; CurrentLevel=1";
		Host.LoadLevel("Intro");
		Host.Wait(0.5f);
		Assert.True(Host.Shows("New Game"));
		Assert.True(Host.Shows("Continue Game"));

		// Coming back to the Intro keeps the one GameController.
		Application.LoadLevel("Intro");
		Host.Wait(0.5f);
		Assert.Single(Object.FindObjectsOfType(typeof(GameController)));
		Assert.True(Host.Shows("Continue Game"));
	}
}
