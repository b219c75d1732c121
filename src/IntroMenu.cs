/*
 * Runs the title screen. Start makes sure a GameController exists and opens the start menu. New
 * Game resets GameController progress and plays the intro film, and Continue loads the save. Both
 * then show help pages while a level downloads. OnGUI draws everything in a 640-unit-high virtual
 * space and uses flags to choose one panel. The film's end, whether natural or skipped, starts the
 * Zone1 download and fades the overlay back out.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class IntroMenu : MonoBehaviour
{
	public GUISkin guiSkin;
	public Texture2D backImg;
	public Texture2D dialogueImage;
	public Vector2 dialogueOffset = new Vector2(0, 0);
	public float nativeVerticalResolution = 640F;
	public GUIStyle backStyle;
	public GUIStyle nextStyle;
	public GUIStyle loadingStyle;
	public GameController game;
	/// <summary>
	/// introOn, helpOn and loadingOn are checked in this order in OnGUI, so an earlier flag hides
	/// the panels of the later ones.
	/// </summary>
	bool introOn = false;
	bool helpOn = false;
	bool videoOn = false;
	/// <summary>
	/// While set, checkProgress picks the help page from download progress. Manual paging or
	/// continuing a save clears it.
	/// </summary>
	bool progressOn = true;
	bool loadingOn = false;
	bool showHelpMenu = false;
	public Texture2D helpImage;
	public Vector2 helpImageOffset = new Vector2(0, 0);
	public Texture2D[] helpImages;
	public int helpImageCount = 0;
	string url = "intro.ogv";
	MovieTexture movieTexture;
	/// <summary>
	/// started means the film has begun loading, playing means it is on screen, and done means it
	/// has finished or been skipped.
	/// </summary>
	bool started = false;
	bool playing = false;
	bool done = false;
	WWW www;
	
	public virtual void Start()
	{
		Screen.fullScreen = false;
		// helpImages needs at least one entry here, and checkProgress needs six.
		helpImage = helpImages[0];
		// The GameController prefab is instantiated only when none is already in the scene.
		if (! FindObjectOfType(typeof(GameController)))
		{
			Instantiate(game);
		}
		GameController.instance.StartCoroutine_Auto(GameController.instance.CookieExists());
		openStartMenu();
	}
	
	public virtual void Update()
	{
		// A new PlayVideo starts every frame while videoOn is set. started and done make only the
		// first run load the film and only one run finish it. Later runs return at once.
		if (videoOn)
		{
			StartCoroutine_Auto(PlayVideo());
		}
		if (helpOn)
		{
			checkProgress();
		}
	}
	
	public virtual IEnumerator PlayVideo()
	{
		// Playback has ended on its own. These are the same end steps as the Skip button: show
		// help, start the Zone1 download and fade in.
		if (! done && playing && ! movieTexture.isPlaying)
		{
			playing = false;
			done = true;
			helpOn = true;
			GameController.instance.SendWebTrend("IntroCompleted");
			GameController.instance.StartCoroutine_Auto(GameController.instance.StartDownload("Zone1", 0, false));
			IntroFade.instance.fadeIn();
			yield break;
		}
		if (! started)
		{
			GameController.instance.SendWebTrend("IntroStarted");
			started = true;
			www = new WWW(url);
			movieTexture = www.movie;
			// Polls once per frame until enough of the stream is buffered to play.
			while (! movieTexture.isReadyToPlay)
			{
				yield return null;
			}
			movieTexture.Stop();
			loadingOn = false;
			// The overlay begins fading out, and the film with its audio track starts one second
			// later.
			IntroFade.instance.fadeOut();
			yield return new WaitForSeconds(1);
			GetComponent<AudioSource>().clip = movieTexture.audioClip;
			movieTexture.Play();
			GetComponent<AudioSource>().Play();
			playing = true;
		}
	}
	
	public virtual void openStartMenu()
	{
		introOn = true;
	}
	
	void  DrawLoading()
	{
		// width is the screen width in the 640-high virtual space. On a 1280x720 screen it is
		// 640/720*1280, about 1137.8.
		float width = nativeVerticalResolution / Screen.height * Screen.width;
		GUI.Label(new Rect(width / 2 - dialogueImage.width / 4 - 110, nativeVerticalResolution - dialogueOffset.y - 285, 200, 45), "Game Loading", loadingStyle);
	}
	
	void  DrawStartMenu()
	{
		float width = nativeVerticalResolution / Screen.height * Screen.width;
		if (GUI.Button(new Rect(width / 2 - dialogueImage.width / 4 - 110, nativeVerticalResolution - dialogueOffset.y - 285, 200, 45), "New Game"))
		{
			CloseStartMenu("New");
		}
		// Continue is offered only when GameController reports a saved cookie.
		if (GameController.instance.DoesCookieExist())
		{
			if (GUI.Button(new Rect(width / 2 - dialogueImage.width / 4 - 110, nativeVerticalResolution - dialogueOffset.y - 325, 200, 45), "Continue Game"))
			{
				CloseStartMenu("Continue");
			}
		}
	}
	
	void  CloseStartMenu(string answer)
	{
		introOn = false;
		loadingOn = true;
		// New deletes the save and resets money, level, wand levels and zone flags before the
		// film. Continue skips the film and loads the save.
		if (answer == "New")
		{
			videoOn = true;
			GameController.instance.SendWebTrend("NewGame");
			GameController.instance.StartCoroutine_Auto(GameController.instance.DeleteCookies());
			GameController.instance.money = 0;
			GameController.instance.SetCurrentLevel(1);
			GameController.instance.wand1Level = 1;
			GameController.instance.wand2Level = 1;
			GameController.instance.zone1Complete = false;
			GameController.instance.zone2Complete = false;
			GameController.instance.zone3Complete = false;
			GameController.instance.zone4Complete = false;
			GameController.instance.zone5Complete = false;
		}
		if (answer == "Continue")
		{
			helpOn = true;
			progressOn = false;
			GameController.instance.SendWebTrend("ContinueGame");
			GameController.instance.StartSaveDownload();
		}
	}
	
	public virtual void CycleHelp(bool next)
	{
		if (next)
		{
			// The page is kept within the bounds of helpImages, so paging past either end leaves
			// it unchanged.
			if (helpImageCount < (helpImages).Length - 1)
			{
				helpImageCount = helpImageCount + 1;	
			}
		}
		else
		{
			if (helpImageCount > 0)
			{
				helpImageCount = helpImageCount - 1;	
			}
		}
		helpImage = helpImages[helpImageCount];
	}
	
	void  DrawHelpMenu()
	{
		float width = nativeVerticalResolution / Screen.height * Screen.width;
		GUI.DrawTexture(new Rect(width / 2 - helpImage.width / 2 - helpImageOffset.x, nativeVerticalResolution - helpImage.height - helpImageOffset.y, helpImage.width, helpImage.height), helpImage);
		// The paging buttons are hidden while GameController is loading.
		if (! GameController.instance.loading)
		{
			if (helpImageCount < (helpImages).Length - 1)
			{
				if (GUI.Button(new Rect(width / 2 + 270 + 10, nativeVerticalResolution - 62, 111, 62), "", nextStyle))
				{
					CycleHelp(true);
					// Clearing progressOn stops checkProgress from overriding the page the player
					// chose.
					progressOn = false;
				}
			}
			if (helpImageCount > 0)
			{
				if (GUI.Button(new Rect(width / 2 - 111 - 280, nativeVerticalResolution - 62, 111, 62), "", backStyle))
				{
					CycleHelp(false);
					progressOn = false;
				}
			}
		}
	}
	
	public virtual void checkProgress()
	{
		// Progress maps to a page in steps of 20. Below 20 the page is left alone, and 100 or more
		// shows page 5. For example, 65 selects page 3.
		if (! progressOn || GameController.instance.progressAmount < 20)
		{
			return;
		}
		if (GameController.instance.progressAmount < 40)
		{
			helpImageCount = 1;
			helpImage = helpImages[helpImageCount];
		}
		else
		{
			if (GameController.instance.progressAmount < 60)
			{
				helpImageCount = 2;
				helpImage = helpImages[helpImageCount];
			}
			else
			{
				if (GameController.instance.progressAmount < 80)
				{
					helpImageCount = 3;
					helpImage = helpImages[helpImageCount];
				}
				else
				{
					if (GameController.instance.progressAmount < 100)
					{
						helpImageCount = 4;
						helpImage = helpImages[helpImageCount];
					}
					else
					{
						helpImageCount = 5;
						helpImage = helpImages[helpImageCount];
					}
				}
			}
		}
	}
	
	public virtual void OnGUI()
	{
		GUI.skin = guiSkin;
		float width = nativeVerticalResolution / Screen.height * Screen.width;
		// Scales the GUI so 640 units fill the screen height, and every rect in this class uses
		// that space.
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(Screen.height / 640f, Screen.height / 640f, 1f));
		// The fade texture is drawn across the whole virtual screen as the backdrop.
		GUI.DrawTexture(new Rect(0, 0, width, nativeVerticalResolution), IntroFade.instance.fadeOutTexture);
		if (playing)
		{
			// A lower depth draws on top, so the film appears in front of the IntroFade overlay.
			GUI.depth = IntroFade.instance.drawDepth - 1;
			GUI.DrawTexture(new Rect(width / 2 - 306, nativeVerticalResolution / 2 - 192, 612, 384), movieTexture);
			if (GUI.Button(new Rect(width / 2 - dialogueImage.width / 4 - 5, nativeVerticalResolution - dialogueOffset.y - 170, 278, 45), "Skip Video"))
			{
				playing = false;
				movieTexture.Stop();
				GetComponent<AudioSource>().Stop();
				done = true;
				helpOn = true;
				GameController.instance.SendWebTrend("IntroSkipped");
				GameController.instance.StartCoroutine_Auto(GameController.instance.StartDownload("Zone1", 0, false));
				IntroFade.instance.fadeIn();
			}
		}
		else
		{
			// Depth 5 keeps the menus behind the overlay at -1000.
			GUI.depth = 5;
			GUI.DrawTexture(new Rect(width / 2 - backImg.width / 2 - helpImageOffset.x, nativeVerticalResolution - backImg.height - helpImageOffset.y, backImg.width, backImg.height), backImg);
			if (introOn)
			{
				DrawStartMenu();
			}
			else
			{
				if (helpOn)
				{
					DrawHelpMenu();
				}
				else
				{
					if (loadingOn)
					{
						DrawLoading();
					}
				}
			}
		}
	}
}
