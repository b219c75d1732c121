/*
 * Tests of the intro menu, zone downloads, the cookie save, the in-game menus, page tracking and
 * the HUD, each driven through the simulated host. WebPage.Cookies holds the save string that
 * GameController reads and writes, and WebPage.Calls records each page call, such as siteTracking,
 * in order. The tests set cookies or GameController fields, load a level, click drawn buttons by
 * label and wait, then compare cookies, calls, loaded level and drawn items. Host.DownloadSeconds
 * sets how long a bundle takes to arrive, which lets tests separate download time from a zone's
 * minimum wait.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : World
{
	/// <summary>
	/// A complete save. Continue is expected to restore HoneyMoney=120 as money 120 and both wand
	/// levels as 2, and Quest1Complete=True marks Quest1 as RequirementsMet.
	/// </summary>
	const string Save = "CurrentQuest=2; CurrentLevel=1; HoneyMoney=120; Wand1Level=2; Wand2Level=2; level1Complete=False; Quest1Complete=True";

	[Fact]
	public void J01_StartMenuOffersContinueOnlyWithASave()
	{
		Host.LoadLevel("Intro");
		Host.Wait(0.5f);
		Assert.True(Host.Shows("New Game"));
		// With no cookies at all, only New Game is offered.
		Assert.False(Host.Shows("Continue Game"));

		Host.Reset();
		Scenes.Register();
		// CurrentQuest and CurrentLevel alone are enough to offer Continue; the next test shows
		// that dropping CurrentLevel removes it.
		WebPage.Cookies = "CurrentQuest=2; CurrentLevel=1";
		Host.LoadLevel("Intro");
		Host.Wait(0.5f);
		Assert.True(Host.Shows("New Game"));
		Assert.True(Host.Shows("Continue Game"));

		// Coming back to the Intro keeps the one GameController.
		Application.LoadLevel("Intro");
		Host.Wait(0.5f);
		// Loading the Intro a second time must not leave a second GameController behind;
		// Assert.Single fails on zero or on two.
		Assert.Single(Object.FindObjectsOfType(typeof(GameController)));
		Assert.True(Host.Shows("Continue Game"));
	}

	[Fact]
	public void J01_ASaveWithoutCurrentLevelOffersNoContinue()
	{
		WebPage.Cookies = "CurrentQuest=2; HoneyMoney=120";
		Host.LoadLevel("Intro");
		Host.Wait(0.5f);
		Assert.True(Host.Shows("New Game"));
		Assert.False(Host.Shows("Continue Game"));
	}

	[Fact]
	public void J02_NewGameResetsTheSavePlaysTheFilmAndLoadsZone1()
	{
		WebPage.Cookies = Save;
		Host.LoadLevel("Intro");
		Host.Step();
		GameController game = GameController.instance;
		// The in-memory state is changed as well as the cookies, so the later asserts check that
		// New Game resets both and does not just reload the save.
		game.money = 120;
		game.wand1Level = 2;
		game.zone2Complete = true;
		game.SetCurrentLevel(3);
		Host.Wait(0.5f);
		Click("New Game");
		Host.Wait(0.5f);
		Assert.Equal(0, game.money);
		Assert.Equal(1, game.GetCurrentLevel());
		Assert.Equal(1, game.wand1Level);
		Assert.False(game.zone2Complete);
		// New Game leaves the cookie string empty, erasing the old save.
		Assert.Equal("", WebPage.Cookies);

		Host.Wait(2);
		// The film is drawn above the fade to black.
		Drawn film = Drawn("intro.ogv");
		// In Unity's GUI a lower depth draws on top, so any fade texture with a depth below the
		// film's would cover the film.
		Assert.DoesNotContain(Host.Drawn, d => d.Text == "introFadeTexture" && d.Depth < film.Depth);
		Click("Skip Video");
		Assert.NotNull(Drawn("help1"));
		Assert.Contains("Zone1.unity3d", Host.Downloads);
		Host.Wait(1.5f);
		Click("Play Game!");
		Host.Wait(1);
		Assert.Equal("Zone1", Host.LoadedLevel);
		Assert.Contains("CurrentLevel=1", WebPage.Cookies);
		// Split on '(' and ',' then taking element 1 pulls out the event name; for example
		// "siteTracking(NewGame, x, 0)" becomes "NewGame". The array comparison also fixes the
		// order of the six events.
		Assert.Equal(new[] { "NewGame", "IntroStarted", "IntroSkipped", "Downloading_Zone1", "Loading_Zone1", "PlayGame" },
			WebPage.Calls.Where(c => c.StartsWith("siteTracking")).Select(c => c.Split('(', ',')[1]).ToArray());
		Assert.Contains("doubleClick()", WebPage.Calls);
	}

	[Fact]
	public void J02_TheFilmsOwnEndLeadsToTheHelpPages()
	{
		Host.LoadLevel("Intro");
		Host.Step();
		Click("New Game");
		Host.Wait(2.5f);
		Assert.True(Host.Shows("Skip Video"));
		// Waiting the whole film length lets it end without Skip Video, which must lead to the
		// same help pages and bundle download as skipping.
		Host.Wait(Host.FilmSeconds);
		Assert.False(Host.Shows("Skip Video"));
		Assert.Contains(Host.Drawn, d => d.Text.StartsWith("help"));
		Assert.Contains(WebPage.Calls, c => c.StartsWith("siteTracking(IntroCompleted"));
		Assert.Contains("Zone1.unity3d", Host.Downloads);
	}

	[Fact]
	public void J03_HelpPagesFollowTheDownloadUntilThePlayerTurnsOne()
	{
		Host.LoadLevel("Intro");
		Host.Step();
		Click("New Game");
		Host.Wait(2.5f);
		// A 10-second download keeps the help pages up long enough to watch them advance by
		// themselves.
		Host.DownloadSeconds = 10;
		Click("Skip Video");
		IntroMenu menu = Object.FindObjectOfType(typeof(IntroMenu)) as IntroMenu;
		Assert.Equal(0, menu.helpImageCount);
		Assert.DoesNotContain(Host.Drawn, d => d.Style == "back");
		Host.Wait(2.5f);
		// After 2.5 seconds the pages have advanced twice; the image drawn is help3, one more than
		// helpImageCount.
		Assert.Equal(2, menu.helpImageCount);
		Assert.NotNull(Drawn("help3"));

		Click("back");
		Assert.Equal(1, menu.helpImageCount);
		Host.Wait(4);
		// Once the player has turned a page, the pages stop advancing on their own, so the count
		// stays at 1 across four seconds.
		Assert.Equal(1, menu.helpImageCount);
		Click("next");
		Click("next");
		Click("next");
		Click("next");
		// Four clicks from page 1 reach 5, the last page, where no next button is drawn.
		Assert.Equal(5, menu.helpImageCount);
		Assert.Null(Host.Drawn.Find(d => d.Style == "next"));
		menu.CycleHelp(true);
		// Calling CycleHelp(true) on the last page leaves the count at 5, so 5 is the upper bound.
		Assert.Equal(5, menu.helpImageCount);
	}

	[Fact]
	public void J04_TheBarGrowsAndTheZoneLoadsAfterItsMinimumTimeFetchedOnce()
	{
		Host.DownloadSeconds = 2;
		StartIn("Zone1");
		// Starting in Zone1 already fetches the Zone0 and Shared bundles.
		Assert.Contains("Zone0.unity3d", Host.Downloads);
		Assert.Contains("Shared.unity3d", Host.Downloads);
		GameController game = GameController.instance;
		// The download takes 2 seconds, but 5 is the zone's minimum time before it loads.
		game.StartDownload("Zone2", 5);
		Host.Wait(0.5f);
		float early = Drawn("progressFront").Rect.width;
		Host.Wait(1);
		float later = Drawn("progressFront").Rect.width;
		// The bar must be drawn with a width above zero after 0.5 seconds and wider after 1.5
		// seconds.
		Assert.True(later > early && early > 0);
		Assert.True(ShownWithin("beeHereDownloading", 0.5f));

		Host.Wait(3.4f);
		// After 0.5, 1 and 3.4 seconds, 4.9 seconds in total have passed, still below the 5-second
		// minimum, so Zone1 is still loaded; 1.2 seconds later, at 6.1, Zone2 has loaded.
		Assert.Equal("Zone1", Host.LoadedLevel);
		Host.Wait(1.2f);
		Assert.Equal("Zone2", Host.LoadedLevel);

		game.StartDownload("Zone2", 0);
		Host.Wait(2);
		// Asking for Zone2 again does not fetch its bundle a second time.
		Assert.Equal(1, Host.Downloads.Count(d => d == "Zone2.unity3d"));
		Assert.NotNull(game.zone0);
	}

	[Fact]
	public void J04_AMissingZoneFileShowsTheDownloadErrorAndIsFetchedAgainLater()
	{
		// In the editor the bundles sit in the folder above its data folder.
		string page = Host.PageFolder;
		Application.platform = RuntimePlatform.WindowsEditor;
		Host.PageFolder = Path.Combine(page, "Assets");
		StartIn("Zone1");
		Host.Wait(1);
		Assert.NotNull(GameController.instance.zone0.assetBundle);
		Assert.Contains(Host.Downloads, d => d.StartsWith("file://") && d.EndsWith("/../Shared.unity3d"));

		// Pointing the page folder at the temp directory makes the Zone3 bundle unreachable, so
		// its download error text is drawn.
		Host.PageFolder = Path.GetTempPath();
		GameController.instance.StartDownload("Zone3", 0);
		Host.Step();
		Assert.Contains(Host.Drawn, d => d.Text != null && d.Text.StartsWith("Couldn't open file"));
		Host.Wait(2);
		Host.PageFolder = Path.Combine(page, "Assets");
		GameController.instance.StartDownload("Zone3", 0);
		Host.Wait(2);
		// After the path is restored, a second request fetches Zone3 again, giving two downloads
		// and no error, so a failed fetch is not kept.
		Assert.Equal(2, Host.Downloads.Count(d => d.EndsWith("Zone3.unity3d")));
		Assert.Null(GameController.instance.zone3.error);
	}

	[Fact]
	public void J05_AcceptingAQuestAndStartingALevelWriteTheSave()
	{
		StartIn("Zone2");
		GameController.instance.zone1Complete = true;
		Host.Wait(0.5f);
		// Setting zone1Complete and waiting half a second writes the save, while the quest entries
		// still show no quest taken.
		Assert.Contains("level1Complete=True", WebPage.Cookies);
		Assert.Contains("CurrentQuest=0", WebPage.Cookies);
		Assert.Contains("Quest1Complete=False", WebPage.Cookies);

		Walk("Vertical", 1, 2);
		Host.Wait(4);
		// Walking two seconds reaches the quest giver, and four seconds covers the conversation
		// before OK accepts the quest, which writes CurrentQuest=1.
		Click("OK");
		Assert.Contains("CurrentQuest=1", WebPage.Cookies);
		Assert.Contains("Quest1Complete=True", WebPage.Cookies);
	}

	[Fact]
	public void J06_ContinueRestoresTheSaveAndPutsThePlayerAtItsQuestGiver()
	{
		// Replaces the Zone1 scene with the stock one plus a second quest giver, so that the saved
		// quest "2" has a giver to stand at.
		Host.AddScene("Zone1", () =>
		{
			Scenes.Zone1();
			Scenes.QuestGiver("QuestGiver2", "2", new Vector3(-10, 0, 20));
		});
		WebPage.Cookies = Save;
		Host.LoadLevel("Intro");
		Host.Wait(0.5f);
		Click("Continue Game");
		Host.Wait(1);
		GameController game = GameController.instance;
		Assert.Equal(120, game.money);
		Assert.Equal(2, game.wand1Level);
		Assert.Equal(2, game.wand2Level);
		Assert.Equal("2", game.currentQuestId);
		Click("Play Game!");
		Host.Wait(2);
		Assert.Equal("Zone1", Host.LoadedLevel);
		Quest quest2 = Find<Quest>("Quest2");
		// The player is placed at the giver's local point (0, -3, 1.9), compared on z to one
		// decimal place.
		Assert.Equal(quest2.transform.TransformPoint(0, -3, 1.9f).z, Buzz.position.z, 1);
		Assert.Equal(QuestStatus.RequirementsMet, Find<Quest>("Quest1").getQuestStatus());
	}

	[Fact]
	public void J07_SaveAndQuitMenu()
	{
		StartIn("Zone2");
		GameController.instance.SetCurrentLevel(2);
		Host.Wait(0.5f);
		Host.PressKey("q");
		Host.Step();
		// The q menu pauses time at 0 and removes control; Cancel restores both.
		Assert.Equal(0, Time.timeScale);
		Assert.False(Controller.IsControllable());
		Click("Cancel");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Controller.IsControllable());

		Host.Wait(0.5f);
		Host.PressKey("q");
		Host.Step();
		Click("Go See The Mayor");
		Host.Wait(1.1f);
		Assert.Equal("Zone0", Host.LoadedLevel);
		// From Zone2 the mayor trip loads Zone0 after about 1.1 seconds, and levelLoad names
		// Zone1.
		Assert.Equal("Zone1", GameController.instance.levelLoad);
	}

	[Fact]
	public void J07_TheMayorFromZone1ReloadsZone1AtOnce()
	{
		StartIn("Zone1");
		Host.Wait(0.5f);
		Transform before = Buzz;
		Host.PressKey("q");
		Host.Step();
		Click("Go See The Mayor");
		Host.Wait(1.6f);
		Assert.Equal("Zone1", Host.LoadedLevel);
		// Unity's bool conversion of a destroyed object is false, so the old player transform
		// being gone shows that Zone1 was reloaded.
		Assert.False(before);
		// Skip(1) ignores the first download, so Zone0's bundle must not be fetched again for this
		// trip.
		Assert.DoesNotContain("Zone0.unity3d", Host.Downloads.Skip(1));
	}

	[Fact]
	public void J07_SaveAndQuitWritesTheSaveAndReturnsToTheIntro()
	{
		StartIn("Zone2");
		GameController.instance.SetCurrentLevel(2);
		GameController.instance.currentQuestId = "3";
		GameController.instance.money = 42;
		Host.Wait(0.5f);
		Host.PressKey("q");
		Host.Step();
		Click("Save and Quit");
		// Save and Quit loads the Intro within the click itself, since no wait comes before this
		// check.
		Assert.Equal("Intro", Host.LoadedLevel);
		Assert.Contains("CurrentQuest=3", WebPage.Cookies);
		Assert.Contains("HoneyMoney=42", WebPage.Cookies);
		Assert.Contains("siteTracking(SaveAndQuit, Zone2_Quest3_SaveAndQuit, 42)", WebPage.Calls);
	}

	[Fact]
	public void J08_EveryHalfHourTheGameAsksForABreak()
	{
		StartIn("Zone2");
		Host.DeltaTime = 1;
		// With each step lasting one second, 1795 seconds is short of the half-hour mark of 1800
		// and 1805 is past it.
		Host.Wait(1795);
		Assert.False(Host.Shows("Take A Break"));
		Host.Wait(10);
		Assert.True(Host.Shows("Take A Break"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(Controller.IsControllable());
		Click("Continue Playing");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Controller.IsControllable());

		// The count starts again from Continue Playing: 1700 seconds shows nothing and 1810
		// seconds shows the prompt.
		Host.Wait(1700);
		Assert.False(Host.Shows("Continue Playing"));
		Host.Wait(110);
		Click("Take A Break");
		Assert.Equal("Intro", Host.LoadedLevel);
		// At the Intro no HUD is live, so the next half hour pauses nothing.
		Host.Wait(1810);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void J09_FullScreenAndTheHelpOverlay()
	{
		StartIn("Zone2");
		Host.Wait(0.5f);
		Host.PressKey("f");
		Host.Step();
		Assert.True(Screen.fullScreen);

		// The invisible help button opens the help image, pausing time and removing control until
		// OK.
		Click("invisibleButton");
		Assert.NotNull(Drawn("helpImage"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(Controller.IsControllable());
		Click("OK");
		Assert.Null(Drawn("helpImage"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(Controller.IsControllable());

		// Help opened and closed during a conversation leaves the conversation's hold on control.
		Walk("Vertical", 1, 2);
		Host.Wait(1);
		Assert.False(Controller.IsControllable());
		Click("invisibleButton");
		Click("invisibleButton");
		// Opening and closing help twice during the quest giver's conversation must not hand
		// control back early.
		Assert.False(Controller.IsControllable());
	}

	[Fact]
	public void J10_PageTrackingExpandsZoneAndQuest()
	{
		StartIn("Zone2");
		GameController game = GameController.instance;
		game.SetCurrentLevel(2);
		game.currentQuestId = "3";
		game.money = 7;
		foreach (string name in new[] { "Quest", "Conversation", "Unlocker", "Died", "TheMayor", "SaveAndQuit", "Help" }) game.SendWebTrend(name);
		game.SendWebTrendUnlocker("UnlockerCorrect", "Bees make honey?");
		// With level 2 and quest "3", Quest, Died, TheMayor and SaveAndQuit carry Zone2_Quest3,
		// Conversation and Unlocker carry only Zone2, Help is sent as is, and every call ends with
		// money 7.
		string[] expected = {
			"siteTracking(Quest, Zone2_Quest3, 7)", "siteTracking(Conversation, Zone2_Conversation, 7)",
			"siteTracking(Unlocker, Zone2_Unlocker, 7)", "siteTracking(Died, Zone2_Quest3_Died, 7)",
			"siteTracking(TheMayor, Zone2_Quest3_TheMayor, 7)", "siteTracking(SaveAndQuit, Zone2_Quest3_SaveAndQuit, 7)",
			"siteTracking(Help, Help, 7)", "unlockerTracking(UnlockerCorrect, Zone2_UnlockerCorrect, Bees make honey?, 7)" };
		// Only the last eight calls are compared, so calls made earlier during start-up do not
		// count.
		Assert.Equal(expected, WebPage.Calls.Skip(WebPage.Calls.Count - expected.Length).ToArray());
	}

	[Fact]
	public void J11_HudShowsHealthMoneyObjectiveAndGems()
	{
		StartIn("Zone2");
		GameController.instance.zone1Complete = true;
		GameController.instance.zone3Complete = true;
		Host.Wait(0.5f);
		float full = Drawn("healthBar").Rect.width;
		Player.ApplyDamage(2);
		Host.Step();
		// Health starts at 6, so two damage leaves 4 and the bar shrinks to 4/6 of its full width.
		Assert.Equal(full * 4 / 6, Drawn("healthBar").Rect.width, 2);
		Assert.NotNull(Drawn("level1Gem"));
		Assert.Null(Drawn("level2Gem"));
		// A gem icon is drawn only for the completed zones 1 and 3.
		Assert.NotNull(Drawn("level3Gem"));

		Walk("Vertical", 1, 2);
		Host.Wait(4);
		Click("OK");
		Assert.True(Host.Shows("Objective 1"));
		Assert.NotNull(Drawn("objective1"));
		// The accepted quest shows three empty objective slots, and addAmount fills one of them.
		Assert.Equal(3, Host.Drawn.Count(d => d.Text == "objectiveEmpty"));
		Find<Quest>("Quest1").addAmount();
		Host.Step();
		Assert.Equal(1, Host.Drawn.Count(d => d.Text == "objectiveFull"));
		GameController.instance.AddMoney(12);
		Host.Step();
		Assert.True(Host.Shows("12"));
	}

	[Fact]
	public void J12_NoticesShowForFiveSecondsAndBlink()
	{
		StartIn("Zone2");
		Host.Wait(0.5f);
		HUD.instance.questCompleted();
		int shown = 0, hidden = 0;
		for (int i = 0; i < 240; i++)
		{
			Host.Step();
			if (Drawn("questCompleted") != null) shown++; else hidden++;
		}
		// Over 240 steps the notice must be visible in more than 100 of them and hidden in more
		// than 10, which shows it blinks rather than staying steadily on.
		Assert.True(shown > 100 && hidden > 10, shown + " shown, " + hidden + " hidden");
		Host.Wait(0.5f);
		Assert.Null(Drawn("questCompleted"));

		HUD.instance.foundSecretZone();
		HUD.instance.collectTheGem();
		HUD.instance.healthLow();
		HUD.instance.wandUpgrade(2);
		// wandUpgrade(2) is drawn as wandUpgrade3.
		foreach (string notice in new[] { "foundSecretZone", "collectTheGem", "healthLow", "wandUpgrade3" }) Assert.True(ShownWithin(notice, 0.5f), notice);
	}

	[Fact]
	public void J13_MoneyRaisesTheWandsAndFasterShots()
	{
		StartIn("Zone2");
		Host.Wait(0.5f);
		GameController game = GameController.instance;
		Host.PressButton("Fire1");
		Host.Wait(0.5f);
		Bullet first = Object.FindObjectOfType(typeof(Bullet)) as Bullet;
		// A level 1 wand shot flies at 30 units a second.
		Assert.Equal(30, first.rigidbody.velocity.magnitude, 1);

		game.AddMoney(60);
		// 60 money raises only the first wand to level 2.
		Assert.Equal(2, game.wand1Level);
		Assert.Equal(1, game.wand2Level);
		Assert.True(ShownWithin("wandUpgrade1", 0.5f));
		// The six-second wait lets the upgrade notice and any shot delay pass before the next
		// shot.
		Host.Wait(6);
		Host.PressButton("Fire2");
		Host.Wait(0.3f);
		Assert.Equal(30, (Object.FindObjectOfType(typeof(FreezeBullet)) as FreezeBullet).rigidbody.velocity.magnitude, 1);
		game.AddMoney(150);
		Assert.Equal(3, game.wand1Level);
		// 150 more money, 210 in total, takes both wands to level 3.
		Assert.Equal(3, game.wand2Level);
		Assert.True(ShownWithin("wandUpgrade4", 0.5f));

		Host.Wait(6);
		Host.PressButton("Fire1");
		Host.Wait(0.3f);
		Bullet second = Object.FindObjectsOfType(typeof(Bullet)).Cast<Bullet>().First(b => b != first);
		// First skips the earlier bullet if it is still there; a level 3 shot flies at 50.
		Assert.Equal(50, second.rigidbody.velocity.magnitude, 1);
	}

	[Fact]
	public void J14_FadesCoverSilenceAndShowTheZoneSplash()
	{
		StartIn("Zone2");
		Host.Wait(4);
		Assert.Equal(0, Drawn("fadeOutTexture").Alpha, 2);
		Assert.Equal(1, AudioListener.volume, 2);
		Fade.instance.fadeOut();
		Host.Wait(4);
		Assert.Equal(1, Drawn("fadeOutTexture").Alpha, 2);
		// The fade and the sound move together: fully dark means volume 0, and clear means volume
		// 1.
		Assert.Equal(0, AudioListener.volume, 2);
		Fade.instance.fadeIn();
		Host.Wait(4);
		Assert.Equal(0, Drawn("fadeOutTexture").Alpha, 2);

		GameController.instance.StartDownload("Zone3", 0);
		Host.Wait(0.6f);
		// Starting a Zone3 download draws that zone's splash within 0.6 seconds.
		Assert.NotNull(Drawn("zone3Splash"));
	}

	[Fact]
	public void SaveRules_QuestIdsTextAndZoneNames()
	{
		StartIn("Zone2");
		GameController game = GameController.instance;
		game.currentQuestId = "2";
		game.FinishQuest(1);
		Host.Wait(0.5f);
		// FinishQuest(1) while quest "2" is current changes neither the current quest nor Quest1's
		// saved flag.
		Assert.Equal("2", game.currentQuestId);
		Assert.Contains("CurrentQuest=2", WebPage.Cookies);
		Assert.Contains("Quest1Complete=False", WebPage.Cookies);
		// An unknown zone name counts as not complete.
		Assert.False(game.CheckZoneComplete("Zone9"));

		WebPage.Cookies = "";
		// The host is reset and the scenes registered again, so the new GameController starts from
		// these cookies alone.
		Host.Reset();
		Scenes.Register();
		WebPage.Cookies = "CurrentQuest=1; CurrentLevel=2; level1Complete=true; level2Complete=True; Wand1Level=3";
		Object.Instantiate(Scenes.GameControllerPrefab());
		Host.Step();
		GameController.instance.StartSaveDownload();
		Host.Wait(0.5f);
		// The completion check is case-sensitive: "true" is not read as complete, while "True" is.
		Assert.False(GameController.instance.zone1Complete);
		Assert.True(GameController.instance.zone2Complete);
		Assert.Equal("Zone2", GameController.instance.levelLoad);
		Assert.Equal(3, GameController.instance.wand1Level);
		// CurrentLevel=2 gives levelLoad "Zone2", and the missing Wand2Level leaves that wand at
		// level 1.
		Assert.Equal(1, GameController.instance.wand2Level);
	}
}
