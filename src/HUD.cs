/*
 * Draws the game's on-screen interface with Unity's immediate-mode GUI: health, money, objective
 * slots, zone gems, timed flashing banners, and a set of windows (quest, dialogue, final dialogue,
 * unlocker, level select, win, help, save-and-quit, take-a-break). Other scripts reach the
 * component through HUD.instance and call an open method with text and, for most windows, the NPC
 * controller to notify. The window then stays up because OnGUI redraws it on every call while its
 * flag is set. A button click runs a close method that resets the window's fields, usually
 * notifies the controller and often sends a GameController tracking event. The pausing windows set
 * Time.timeScale to 0 and take player control away, recording that in hardLocked or timerLocked so
 * that only this class gives it back.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class HUD : MonoBehaviour {

	#region PUBLIC VARS
	/// <summary>
	/// Assigned to GUI.skin at the start of each OnGUI call, so it supplies the look of every
	/// control drawn without an explicit style, such as the three save-and-quit buttons.
	/// </summary>
	public GUISkin guiSkin;
	/// <summary>
	/// Logical screen height that all layout is written against; each draw method derives a
	/// matching width from it and the real aspect ratio. The scale matrix in OnGUI uses a literal
	/// 640, so the two agree only while this keeps its default.
	/// </summary>
	public float nativeVerticalResolution = 640;	
	
	
	public GUIStyle objectiveStyle;
	/// <summary>
	/// Body-text style shared by every dialogue-type window, not only the quest window.
	/// </summary>
	public GUIStyle questStyle;
	public GUIStyle moneyStyle;
	
	/// <summary>
	/// Style for the OK and choice buttons inside the windows.
	/// </summary>
	public GUIStyle buttonStyle;
	
	/// <summary>
	/// Used only by the zone buttons of the level-select window.
	/// </summary>
	public GUIStyle zonebuttonStyle;
	
	/// <summary>
	/// Drawn against the left edge and the bottom; the offset's x moves it right and its y lifts it
	/// up.
	/// </summary>
	public Texture2D leftImage;
	public Vector2 leftImageOffset = new Vector2(0, 0);
	/// <summary>
	/// Its offset's x is measured in from the right edge of the derived logical width, not from the
	/// left.
	/// </summary>
	public Texture2D rightImage;
	public Vector2 rightImageOffset = new Vector2(0, 0);
	
	/// <summary>
	/// Shared background for every window; its pixel size sets the window size, and
	/// dialogueOffset.y raises each window together with its labels and buttons.
	/// </summary>
	public Texture2D dialogueImage;
	public Vector2 dialogueOffset = new Vector2(0, 0);
	
	/// <summary>
	/// For the objective text; x is measured in from the right edge and y up from the bottom.
	/// </summary>
	public Vector2 objectiveOffset = new Vector2(0, 0);
		
	/// <summary>
	/// The x of the first zone gem; each later gem sits 24 units further right.
	/// </summary>
	public Vector2 gemOffset = new Vector2(0, 0);	

	public Vector2 objectiveImageOffset = new Vector2(0, 0);	
	/// <summary>
	/// Anchors the row of objective slots; x is measured in from the right edge.
	/// </summary>
	public Vector2 objectiveCountOffset = new Vector2(0, 0);
	public Texture2D objectiveEmpty;
	public Texture2D objectiveFull;

	/// <summary>
	/// Stretched to 16 logical units per health point over a fixed 95-unit background.
	/// </summary>
	public Texture2D healthBarImage;
	public Vector2 healthBarOffset = new Vector2(0, 0);
	public Texture2D healthBarImageBG;			
	
	/// <summary>
	/// Wand bar textures are stretched to 30 units per wand level from GameController.
	/// </summary>
	public Texture2D wand1BarImage;
	public Vector2 wand1BarOffset = new Vector2(0, 0);
	public Texture2D wand2BarImage;
	public Vector2 wand2BarOffset = new Vector2(0, 0);
	
	public Vector2 moneyCountOffset = new Vector2(0, 0);
	
	/// <summary>
	/// One gem per zone, each shown only while GameController reports that zone complete.
	/// </summary>
	public Texture2D level1Gem;
	public Texture2D level2Gem;
	public Texture2D level3Gem;
	public Texture2D level4Gem;
	public Texture2D level5Gem;
	
	/// <summary>
	/// Banner textures indexed by wandLevel; wandUpgrade must pass a valid index into this array,
	/// or DrawWand1Upgrade throws on each draw.
	/// </summary>
	public Texture2D[] wandUpgrades;
	public int wandLevel = 0;
	
	public GUIStyle CharNameStyle;
	public GUIStyle WandStyle;
	#endregion
	
	#region PRIVATE VARS
	
	/// <summary>
	/// Each window keeps a copy string, an optional controller to notify on close, and an ON flag
	/// that OnGUI tests; the open method fills them and the close method resets them to empty, null
	/// and false.
	/// </summary>
	private string questChar = "";
	private string questCopy = "";
	private QuestController questController = null;
	private bool questON = false;
	
	private string objectiveCopy = "";
	private Texture2D objectiveImage = null;
	private int objectiveCount = 0;
	private int objectiveReq = 0;
	
	private string dialogueCopy = "";
	private DialogueNPC dialogueController = null;
	private bool dialogueON = false;
	
	private string winTitle = "";
	private string winCopy = "";
	private bool winON = false;
	
	private string finalBossCopy = "";
	private FinalBossNPC finalBossController = null;
	private bool finalBossON = false;
	
	private string unlockerCopy = "";
	private TeleporterNPC unlockerController = null;
	private bool unlockerON = false;
	
	private string levelLoadCopy = "";
	/// <summary>
	/// Shared by the level-select window and the after-level dialogue opened through the
	/// LevelLoadNPC overload of openDialogueWindow; opening either replaces the controller held for
	/// the other.
	/// </summary>
	private LevelLoadNPC levelLoadController = null;
	private bool levelLoadON = false;
	
	/// <summary>
	/// Shows the after-level dialogue, which reads dialogueCopy, the same string as the ordinary
	/// dialogue window.
	/// </summary>
	private bool levelDialogueOn = false;
	
	/// <summary>
	/// Found once in Start; drawHealth reads its health on every OnGUI call.
	/// </summary>
	private PlayerStatus playerInfo;
	private PlayerController playerController;
	
	private string saveAndQuitCopy = "";
	/// <summary>
	/// While set, this also hides the quest and dialogue windows, whose own flags stay on.
	/// </summary>
	private bool saveAndQuitON = false;
	
	/// <summary>
	/// While true, OnGUI skips every other window and the hidden help button.
	/// </summary>
	private bool goOutsideON = false;
	
	private bool showHelpMenu = false;
	/// <summary>
	/// Texture on the transparent bottom-left button that toggles help.
	/// </summary>
	public Texture2D invisibleButton;
	public Texture2D helpImage;
	/// <summary>
	/// Only y is read, lifting the help image off the bottom; the image is always centred
	/// horizontally.
	/// </summary>
	public Vector2 helpImageOffset = new Vector2(0, 0);
	
	/// <summary>
	/// Seconds of banner display left, set to 5 by wandUpgrade and reduced in OnGUI.
	/// </summary>
	public float wand1Time = 0;
	public float wand2Time = 0;
	/// <summary>
	/// Blink phase: the banner draws while this is zero or more, goes blank once it drops below
	/// zero, and is put back to 0.2 after a 0.2-second wait, so the image flashes.
	/// </summary>
	private float wandBlinkTime = 0;
	
	/// <summary>
	/// Set when help or save-and-quit took control from a controllable player, and cleared by
	/// whichever path gives it back, so AddControl is called only for control this class removed.
	/// </summary>
	private bool hardLocked = false;
	/// <summary>
	/// Same bookkeeping for the take-a-break window, kept apart from hardLocked so each path
	/// restores only its own lock.
	/// </summary>
	private bool timerLocked = false;
	
	/// <summary>
	/// The remaining banners follow the wand pattern: a countdown set to 5 by a trigger method, a
	/// private blink phase and a texture.
	/// </summary>
	public float foundSecretZoneTime = 0;
	private float foundSecretZoneBlinkTime = 0;
	public Texture2D foundSecretZoneImage;
	
	public float questCompletedTime = 0;
	private float questCompletedBlinkTime = 0;
	public Texture2D questCompletedImage;
	
	public float collectTheGemTime = 0;
	private float collectTheGemBlinkTime = 0;
	public Texture2D collectTheGemImage;
	
	public float healthLowTime = 0;
	private float healthLowBlinkTime = 0;
	public Texture2D healthLowImage;

	private bool showGoOutsideMenu = false;
	
	/// <summary>
	/// Assigned in Awake; if more than one HUD exists, the last to wake is the one published.
	/// </summary>
	public static HUD instance;
	
	#endregion
	

	#region START AND AWAKE
	
	// Use this for initialization
	public void Start()
	{
		// Find scripts
			playerInfo		= (PlayerStatus)FindObjectOfType(typeof(PlayerStatus));
			// Both lookups run once, and drawHealth and the control-locking code use these
			// references on every later call, so a PlayerStatus and a PlayerController must be in
			// the scene when Start runs.
			playerController= (PlayerController)FindObjectOfType(typeof(PlayerController));
			
		// Debug checks;
			if (!playerInfo)
					Debug.Log("No link to player's state manager.");
	}
	
	/// <summary>
	/// Awake runs before any Start in the scene, so other scripts can already reach HUD.instance
	/// from their own Start.
	/// </summary>
	public void Awake()
	{
		HUD.instance = this;
	}
	
	#endregion
	
	#region ONGUI
	
	/// <summary>
	/// Unity calls this for each GUI event, so everything is redrawn and button clicks are detected
	/// on each call. The matrix scales evenly by Screen.height/640: on a 1280x720 screen the factor
	/// is 1.125 and the derived width is 640/720*1280 ≈ 1137.8 units. Draw order sets stacking: the
	/// win window goes first, the bars over it, then banners, then the other windows on top.
	/// </summary>
	public void OnGUI() 
	{
		// Use custom skin.
			GUI.skin = guiSkin;
		
		// Set the matrix, which will scale everything we draw in OnGUI from this point onwards according to screen size.
			GUI.matrix = Matrix4x4.TRS( new Vector3(0,0,0), Quaternion.identity, new Vector3(Screen.height / 640f, Screen.height / 640f, 1) );
		
		// Always draw the win window regardless of what is going on
			if(winON)
				drawWinWindow();

		// Draw interface stuff
			drawHealth();
			// The left background is drawn after the health bar, so it covers the bar wherever
			// they overlap; money, objective and gems come after the backgrounds and sit above
			// them.
			drawLeftBG();
			drawMoney();
			drawRightBG();
			drawObjective();
			drawGems();
			
		// Draw special graphics
			if(foundSecretZoneTime >= 0)
			{
				// A coroutine runs up to its first yield right away, so the banner's DrawTexture
				// still happens inside this OnGUI call. A new coroutine starts on every call while
				// the timer is zero or more, and a starting value of 0 also passes, giving one
				// draw before the timer goes negative.
				StartCoroutine(DrawFoundSecretZone());
				// The subtraction happens per OnGUI call, so each of the several events Unity can
				// send in one frame takes that frame's deltaTime off the timer.
				foundSecretZoneTime -= Time.deltaTime;
			}
			
			// Same countdown as the secret-zone banner; questCompleted starts it.
			if(questCompletedTime >= 0)
			{
				StartCoroutine(DrawQuestCompleted());
				questCompletedTime -= Time.deltaTime;
			}
			
			if(collectTheGemTime >= 0)
			{
				StartCoroutine(DrawCollectTheGem());
				collectTheGemTime -= Time.deltaTime;
			}
			
			if(healthLowTime >= 0)
			{
				StartCoroutine(DrawHealthLow());
				healthLowTime -= Time.deltaTime;
			}
			
			// The wand banner uses the same countdown but picks its texture by wandLevel.
			if(wand1Time >= 0)
			{
				StartCoroutine(DrawWand1Upgrade());
				wand1Time -= Time.deltaTime;
			}
		
		// Draw windows if any are open
			if(!goOutsideON)
			{			
				// Character windows are hidden while help or save-and-quit is open. Their flags
				// stay set, so they reappear once both close. Several can be open at once and are
				// drawn in this order, each later one on top.
				if(!showHelpMenu && !saveAndQuitON)
				{
					if(questON)
						drawQuestWindow();
						
					if(dialogueON)
						drawDialogueWindow();
						
					if(unlockerON)
						drawUnlockerWindow();	
						
					if(levelLoadON)
						drawLevelLoadWindow();	
						
					if(levelDialogueOn)
						drawDialogueWindowForLevelLoad();
				
					if(finalBossON)
						drawFinalDialogueWindow();
				}
				
				// Save-and-quit and help do not gate each other, so both can show together.
				if(saveAndQuitON)
						drawSaveAndQuitWindow();
			
				if(showHelpMenu)
					DrawHelpMenu();						
					
			// Invisible help menu button
				Color color = GUI.color;
				// Zero alpha makes the help button invisible while it still takes clicks.
				color.a = 0.0f;
				GUI.color = color;
				// A 100x30 area in the bottom-left corner; with the default height it spans y 610
				// to 640.
				if (GUI.Button(new Rect(0,(nativeVerticalResolution - 30),100,30),invisibleButton))
				{
					// Pauses when timeScale is exactly 1 and otherwise sets it to 1; while help is
					// open, DrawHelpMenu also forces 0 on every draw.
					showHelpMenu = !showHelpMenu;
					
					// Pause Time
					if(Time.timeScale == 1)
						Time.timeScale = 0;
					else
						Time.timeScale = 1;
						
					// Send WebTrend
					if(showHelpMenu)
						GameController.instance.SendWebTrend("Help");
				
					// remove all control when the help menu is opened
					if(showHelpMenu && playerController.IsControllable())
					{
						// Control is taken only if the player has it now, and hardLocked records
						// that so closing help returns only what was taken.
						playerController.RemoveControl();
						hardLocked = true;
					}
					else if(hardLocked)
					{
						// Help and save-and-quit share hardLocked, so closing help here also
						// restores control that save-and-quit removed.
						hardLocked = false;
						playerController.AddControl();							
					}	
					
					// Runs on every toggle, whether help opened or closed.
					GameController.instance.SetSaveAndQuitGUI(false);
				}													
			}		
			
		// Draw Go Outside Menu
			if(goOutsideON)
				drawGoOutsideWindow();			
	}
		
	#endregion
	
	#region NON GUI
		
	/// <summary>
	/// Clears only the take-a-break and save-and-quit flags; timeScale, player control and the lock
	/// flags are left as they are.
	/// </summary>
	public void closeWindows()
	{
		goOutsideON = false;
		saveAndQuitON = false;
	}
	
	/// <summary>
	/// level becomes the banner's index into wandUpgrades, and the banner countdown restarts at 5.
	/// </summary>
	public void wandUpgrade(int level)
	{
		wandLevel = level;
		wand1Time = 5;
	}
	
	/// <summary>
	/// Each trigger restarts its countdown at 5, so a second call while the banner shows extends it
	/// instead of stacking a second banner.
	/// </summary>
	public void foundSecretZone() { foundSecretZoneTime = 5; }
	public void questCompleted() { questCompletedTime = 5; }
	public void collectTheGem() { collectTheGemTime = 5; }	
	public void healthLow() { healthLowTime = 5; }	
	
	#endregion

	#region TUTORIAL GUI
	
	/// <summary>
	/// Started afresh on each OnGUI call while wand1Time is zero or more. While the blink phase is
	/// zero or more it draws the 649x158 banner centred by its half width of 325, at y = 640 − 425
	/// − 15 = 200 with the default height, and spends deltaTime. Otherwise it draws nothing, waits
	/// 0.2 seconds of scaled time and resets the phase, so at timeScale 0 the reset never comes.
	/// </summary>
	IEnumerator DrawWand1Upgrade()
	{
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		if(wandBlinkTime >= 0)
		{
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2-325
									, nativeVerticalResolution - 425 - 15
									, 649
									, 158), wandUpgrades[wandLevel]);
			wandBlinkTime -= Time.deltaTime;
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
			wandBlinkTime = 0.2f;
		}
	}
		
	/// <summary>
	/// Same blink logic for a 660x130 banner centred by its half width of 330, with its top at 640
	/// − 400 = 240 by default.
	/// </summary>
	IEnumerator DrawFoundSecretZone()
	{		
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		if(foundSecretZoneBlinkTime >= 0)
		{
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2-330
									, nativeVerticalResolution - 400
									, 660
									, 130), foundSecretZoneImage);
			foundSecretZoneBlinkTime -= Time.deltaTime;
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
			foundSecretZoneBlinkTime = 0.2f;
		}
	}
	
	/// <summary>
	/// Same rectangle as the secret-zone banner, so the two overlap when both countdowns run.
	/// </summary>
	IEnumerator DrawQuestCompleted()
	{
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		if(questCompletedBlinkTime >= 0)
		{
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2-330
									, nativeVerticalResolution - 400
									, 660
									, 130), questCompletedImage);
			questCompletedBlinkTime -= Time.deltaTime;
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
			questCompletedBlinkTime = 0.2f;
		}
	}
			
	/// <summary>
	/// Same rectangle again, with the collect-the-gem texture and its own blink phase.
	/// </summary>
	IEnumerator DrawCollectTheGem()
	{
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		if(collectTheGemBlinkTime >= 0)
		{
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2-330
									, nativeVerticalResolution - 400
									, 660
									, 130), collectTheGemImage);
			collectTheGemBlinkTime -= Time.deltaTime;
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
			collectTheGemBlinkTime = 0.2f;
		}
	}
			
	/// <summary>
	/// A smaller 280x80 banner centred by 140, with its top 100 units above the bottom, so it sits
	/// below the other banners.
	/// </summary>
	IEnumerator DrawHealthLow()
	{
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		if(healthLowBlinkTime >= 0)
		{
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2-140
									, nativeVerticalResolution - 100
									, 280
									, 80), healthLowImage);
			healthLowBlinkTime -= Time.deltaTime;
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
			healthLowBlinkTime = 0.2f;
		}
	}
	
		
	#endregion

	#region GO OUTSIDE GUI
		
	/// <summary>
	/// Forces timeScale to 0 on every draw, so an unpause from elsewhere is overridden until help
	/// closes. The image is centred, with its bottom helpImageOffset.y above the screen bottom, and
	/// the 186-wide OK button is centred with its top 88 units above the bottom.
	/// </summary>
	private void DrawHelpMenu()
	{
		Time.timeScale = 0;
		
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		// Draw Help Menu
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2 - helpImage.width/2
                        			 ,nativeVerticalResolution - helpImage.height - helpImageOffset.y
			                         ,helpImage.width
			                         ,helpImage.height), helpImage);

			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(186/2)
           	             	      	,nativeVerticalResolution - 88
            	          	      	,186
            	            		,45), "OK", buttonStyle))
			{
				CloseHelpMenu();			
			}
	}
	
	/// <summary>
	/// Reached from the OK button; unlike the hidden toggle, this path always sets timeScale to 1
	/// and does not call GameController.
	/// </summary>
	private void CloseHelpMenu()
	{
		showHelpMenu = false;
		Time.timeScale = 1.0f;
		
		// hardLocked is cleared here, as in cancelSaveAndQuitWindow and the help toggle in OnGUI.
		if(hardLocked)
		{
			hardLocked = false;
			playerController.AddControl();			
		}
	}	
	
	// Open Window
		public void openGoOutsideWindow()
		{
			// Pause Time
				Time.timeScale = 0;
		
			// Draw Menu
				goOutsideON = true;
			
			// Block character's movement
				if(playerController.IsControllable())
				{
					// Pauses before the window shows; the lock goes into timerLocked rather than
					// hardLocked, so cancelGoOutsideWindow restores exactly this one.
					playerController.RemoveControl();
					timerLocked = true;
				}
		}
	
		/// <summary>
		/// Fixed title and message on the shared window background. The two centred buttons have
		/// their tops 100 and 65 units above the window's bottom line (155−55 and 120−55), so the
		/// 45-unit-tall first button ends where the second begins minus 10.
		/// </summary>
		private void drawGoOutsideWindow()
		{
			float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
			
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2 - dialogueImage.width/2
                        			 ,nativeVerticalResolution - dialogueImage.height - dialogueOffset.y
			                         ,dialogueImage.width
			                         ,dialogueImage.height), dialogueImage);
			
			GUI.Label(new Rect(nativeHorizontalResolution/2- dialogueImage.width/2 + 82
          	                 , nativeVerticalResolution - dialogueOffset.y - 280
            	             , 333
            	             , 130), "Take A Break", CharNameStyle);
            	             
			GUI.Label(new Rect(nativeHorizontalResolution/2- dialogueImage.width/2 + 82
          	                 , nativeVerticalResolution - dialogueOffset.y - 220
            	             , 333
            	             , 130), "Helping Buzz save the honey is important,\nbut so is getting some fresh air!\nTake a break and head outside for a bit.", questStyle);            	             
			
			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(186/2)
           	             	      	,nativeVerticalResolution - dialogueOffset.y - (155-55)
            	          	      	,186
            	            		,45), "Take A Break", buttonStyle))
			{
				// Taking the break unpauses and loads the Intro scene; continuing stays in this
				// scene and undoes the pause.
				closeGoOutsideWindow();			
			}				
			
			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(186/2)
           	             	      	,nativeVerticalResolution - dialogueOffset.y - (120-55)
            	          	      	,186
            	            		,45), "Continue Playing", buttonStyle))
			{
				cancelGoOutsideWindow();			
			}				
		}
		
	// Close Window
		private void closeGoOutsideWindow()
		{		
		// Unpause Time
			Time.timeScale = 1;

		// Move Player Outside
			Application.LoadLevel("Intro");
		}
		
		/// <summary>
		/// Reverses openGoOutsideWindow: it hides the window, unpauses, gives control back only if
		/// timerLocked shows this window took it, and then turns off GameController's take-a-break
		/// GUI.
		/// </summary>
		private void cancelGoOutsideWindow()
		{
			goOutsideON = false;
			
		// Unpause Time
			Time.timeScale = 1;

		// Give Control Back To Character's Movement
			if(timerLocked)
			{
				timerLocked = false;
				playerController.AddControl();
			}
		
			// Disable Take A Break GUI
				GameController.instance.SetTakeABreakGUI (false);
			
		}		
	#endregion	
	
	#region QUEST WINDOW
		
	/// <summary>
	/// A second call before closing replaces the text and controller, so the first controller's
	/// windowClosed is never run.
	/// </summary>
	public void openQuestWindow(string name, string text, QuestController questController)
	{
		// Set Variables
			questChar = name;
			questCopy = text;
			this.questController = questController;
		
		// Draw Window
			questON = true;
	}		
	
	/// <summary>
	/// The window is centred with its bottom dialogueOffset.y above the screen bottom. The name
	/// sits 280 units and the text 200 units above that line, both 82 in from the window's left,
	/// and the OK button 154 in and 65 up. The other character windows reuse these offsets.
	/// </summary>
	private void drawQuestWindow()
	{
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		// Window
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2)
                        			,nativeVerticalResolution - dialogueImage.height - dialogueOffset.y
			                        ,dialogueImage.width
			                        ,dialogueImage.height), dialogueImage);

			GUI.Label(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 82
          	                 , nativeVerticalResolution - dialogueOffset.y - 280
            	             , 333
            	             , 130), questChar, CharNameStyle);
            	             
			GUI.Label(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 82
          	                 , nativeVerticalResolution - dialogueOffset.y - 200
            	             , 333
            	             , 130), questCopy, questStyle);

			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 154
           	             	      	,nativeVerticalResolution - dialogueOffset.y - 65
            	          	      	,186
            	            		,45), "OK", buttonStyle))
			{
				closeQuestWindow();			
			}		
	}
	
	/// <summary>
	/// windowClosed runs as a coroutine on the quest controller's own MonoBehaviour, so it lives
	/// with that object. The fields are then reset so the next open starts empty, and a Quest
	/// tracking event is sent last.
	/// </summary>
	private void closeQuestWindow()
	{
		if(questController != null)
			questController.StartCoroutine(questController.windowClosed());	
	
		questChar = "";
		questCopy = "";
		questController = null;
		questON = false;
		
		GameController.instance.SendWebTrend("Quest");
	}		
	#endregion

	#region FINAL DIALOGUE WINDOW
		
	/// <summary>
	/// Same pattern as openQuestWindow, but the window draws no name line.
	/// </summary>
	public void openFinalDialogueWindow(string text, FinalBossNPC finalBossController)
	{
		// Set Variables
			finalBossCopy = text;
			this.finalBossController = finalBossController;
		
		// Draw Window
			finalBossON = true;
	}		
	
	private void drawFinalDialogueWindow()
	{
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		// Window
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2)
                        			,nativeVerticalResolution - dialogueImage.height - dialogueOffset.y
			                        ,dialogueImage.width
			                        ,dialogueImage.height), dialogueImage);

			GUI.Label(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 82
          	                 , nativeVerticalResolution - dialogueOffset.y - 200
            	             , 333
            	             , 130), finalBossCopy, questStyle);

			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 154
           	             	      	,nativeVerticalResolution - dialogueOffset.y - 65
            	          	      	,186
            	            		,45), "OK", buttonStyle))
			{
				closeFinalDialogueWindow();			
			}		
	}
	
	/// <summary>
	/// Notifies the boss controller through its own coroutine, resets the fields and sends a
	/// FinalBoss tracking event.
	/// </summary>
	private void closeFinalDialogueWindow()
	{
		if(finalBossController != null)
			finalBossController.StartCoroutine(finalBossController.windowClosed());	
	
		finalBossCopy = "";
		finalBossController = null;
		finalBossON = false;
		
		GameController.instance.SendWebTrend("FinalBoss");
	}
	#endregion

	#region WIN WINDOW

	/// <summary>
	/// winON is tested before every other flag in OnGUI, so the win window shows even while help,
	/// save-and-quit or take-a-break is open.
	/// </summary>
	public void openWinWindow(string title, string copy)
	{
		// Set Variables
		winTitle = title;
		winCopy = copy;
		
		// Draw Window
		winON = true;
	}		
	
	private void drawWinWindow()
	{
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		// Window
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2)
                        			,nativeVerticalResolution - dialogueImage.height - dialogueOffset.y
			                        ,dialogueImage.width
			                        ,dialogueImage.height), dialogueImage);

			GUI.Label(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 82
          	                 , nativeVerticalResolution - dialogueOffset.y - 280
            	             , 333
            	             , 130), winTitle, CharNameStyle);
			
			GUI.Label(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 82
          	                 , nativeVerticalResolution - dialogueOffset.y - 200
            	             , 333
            	             , 130), winCopy, questStyle);
            	             
			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 154
           	             	      	,nativeVerticalResolution - dialogueOffset.y - 65
            	          	      	,186
            	            		,45), "OK", buttonStyle))
			{
				closeWinWindow();			
			}		
	}
	
	/// <summary>
	/// Notifies no controller. It sends GameOver, starts GameController's cookie-deletion coroutine
	/// and loads Intro in the same call, without waiting for that coroutine.
	/// </summary>
	private void closeWinWindow()
	{	
		winTitle = "";
		winCopy = "";	
		winON = false;
		
		GameController.instance.SendWebTrend("GameOver");		
		GameController.instance.StartCoroutine(GameController.instance.DeleteCookies());
		Application.LoadLevel("Intro");
	}			
	#endregion
	
	#region DIALOGUE WINDOW
	
	/// <summary>
	/// Overload for ordinary NPC dialogue; the LevelLoadNPC overload shows a different window from
	/// the same dialogueCopy.
	/// </summary>
	public void openDialogueWindow(string text, DialogueNPC dialogueController)
	{
		// Set Variables
			dialogueCopy = text;
			this.dialogueController = dialogueController;
		
		// Draw Window
			dialogueON = true;
	}
	
	private void drawDialogueWindow()
	{
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		// Window
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2)
                        			,nativeVerticalResolution - dialogueImage.height - dialogueOffset.y
			                        ,dialogueImage.width
			                        ,dialogueImage.height), dialogueImage);

			GUI.Label(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 82
          	                 , nativeVerticalResolution - dialogueOffset.y - 200
            	             , 333
            	             , 130), dialogueCopy, questStyle);

			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 154
           	             	      	,nativeVerticalResolution - dialogueOffset.y - 65
            	          	      	,186
            	            		,45), "OK", buttonStyle))
			{
				closeDialogueWindow();			
			}		
	}
	
	/// <summary>
	/// Same close sequence as the quest window, sending a Conversation tracking event.
	/// </summary>
	private void closeDialogueWindow()
	{
		if(dialogueController != null)
			dialogueController.StartCoroutine(dialogueController.windowClosed());	
	
		dialogueCopy = "";
		dialogueController = null;
		dialogueON = false;
		
		GameController.instance.SendWebTrend("Conversation");
	}
	#endregion
	
	#region LEVEL LOAD MENU
	
	/// <summary>
	/// The window shows a fixed speaker name, this text and one button per zone GameController does
	/// not report complete.
	/// </summary>
	public void openLevelLoadWindow(string text, LevelLoadNPC levelLoadController)
	{
		// Set Variables
		levelLoadCopy = text;
		this.levelLoadController =levelLoadController;
		
		// Draw Window
		levelLoadON = true;
	}
	
	/// <summary>
	/// Zone buttons are placed from a quarter of the window width left of centre, in two rows:
	/// three buttons 92 units above the window's bottom line and two 60 units above. With all five
	/// zones complete, the window shows only its text.
	/// </summary>
	private void drawLevelLoadWindow()
	{
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		// Window
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2)
                        			,nativeVerticalResolution - dialogueImage.height - dialogueOffset.y
			                        ,dialogueImage.width
			                        ,dialogueImage.height), dialogueImage);
			
			GUI.Label(new Rect(nativeHorizontalResolution/2- dialogueImage.width/2 + 82
          	                 , nativeVerticalResolution - dialogueOffset.y - 280
            	             , 333
            	             , 130), "Mayor Bumble", CharNameStyle);

			GUI.Label(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 82
          	                 , nativeVerticalResolution - dialogueOffset.y - 200
            	             , 333
            	             , 100), levelLoadCopy, questStyle);
            	             
			// The zone check is the only condition on the button, so a completed zone's button is
			// neither drawn nor clickable.
			if(!GameController.instance.CheckZoneComplete("Zone1"))            	             
			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/4) - 41
           	             	      	,nativeVerticalResolution - dialogueOffset.y - 92
            	          	      	,110
            	            		,31), "Hive City", zonebuttonStyle))
			{
				// Zone 1 alone takes its own close path.
				GameController.instance.SendWebTrend("Selected_Zone1");
				closeLevelLoadWindowZone1();			
			}				
			if(!GameController.instance.CheckZoneComplete("Zone2"))  					    		
			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/4) + 108-36
           	             	      	,nativeVerticalResolution - dialogueOffset.y - 92
            	          	      	,110
            	            		,31), "Honey Falls", zonebuttonStyle))
			{
				GameController.instance.SendWebTrend("Selected_Zone2");
				closeLevelLoadWindow("Zone2");			
			}		
			if(!GameController.instance.CheckZoneComplete("Zone3"))  					    		
			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/4) - 26
           	             	      	,nativeVerticalResolution - dialogueOffset.y - 60
            	          	      	,152
            	            		,31), "Honey Refinery", zonebuttonStyle))
			{
				GameController.instance.SendWebTrend("Selected_Zone3");
				closeLevelLoadWindow("Zone3");			
			}								
			if(!GameController.instance.CheckZoneComplete("Zone4"))  					    		
			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/4) + 127
           	             	      	,nativeVerticalResolution - dialogueOffset.y - 60
            	          	      	,152
            	            		,31), "Beegypt", zonebuttonStyle))
			{
				GameController.instance.SendWebTrend("Selected_Zone4");
				closeLevelLoadWindow("Zone4");			
			}		
			if(!GameController.instance.CheckZoneComplete("Zone5"))  						    		
			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/4) + 184
           	             	      	,nativeVerticalResolution - dialogueOffset.y - 92
            	          	      	,110
            	            		,31), "Wild West", zonebuttonStyle))
			{
				GameController.instance.SendWebTrend("Selected_Zone5");
				closeLevelLoadWindow("Zone5");			
			}										

	}
	
	
	
	/// <summary>
	/// Calls the controller's no-argument windowClosed directly rather than as a coroutine. It then
	/// moves the player to the giver of quest "1" in the current level through PlayerStatus,
	/// switches the mayor off in Zone1Controller and clears GameController's last-completed-zone
	/// marker.
	/// </summary>
	private void closeLevelLoadWindowZone1()
	{
		if(levelLoadController != null)
			levelLoadController.windowClosed();	
	
		levelLoadCopy = "";
		levelLoadController = null;
		levelLoadON = false;
		
		// Reposition the player & change QuestStatus
			Quest quest;
			quest = SceneController.instance.GetQuestById("1");
			PlayerStatus.instance.StartCoroutine(PlayerStatus.instance.RepositionToQuestgiverSameLevel(quest));	
			Zone1Controller.instance.MayorOff();
	
		// Remove Zone Done Identifier
			GameController.instance.SetLastCompletedZone("");
	}
	
	/// <summary>
	/// Passes the chosen zone name to the controller's windowClosed(string), called directly and
	/// not as a coroutine, and then clears the last-completed-zone marker like the Zone 1 path.
	/// </summary>
	private void closeLevelLoadWindow(string answer)
	{
		if(levelLoadController != null)
			levelLoadController.windowClosed(answer);	
	
		levelLoadCopy = "";
		levelLoadController = null;
		levelLoadON = false;
		
	// Remove Zone Done Identifier
		GameController.instance.SetLastCompletedZone("");
	}
		// Dialogue For After A Level Was Completed
		public void openDialogueWindow(string text, LevelLoadNPC levelLoadController)
		{
		// Set Variables
		dialogueCopy = text;
		// This overload writes dialogueCopy, the ordinary dialogue's string, and
		// levelLoadController, the level-select window's controller, then shows its own window
		// through levelDialogueOn.
		this.levelLoadController = levelLoadController;
		
		// Draw Window
		levelDialogueOn = true;
		}
		
		/// <summary>
		/// Same layout as drawDialogueWindow: text 200 units above the window's bottom line and OK
		/// 65 above.
		/// </summary>
		private void drawDialogueWindowForLevelLoad()
		{
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		// Window
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2)
                        			,nativeVerticalResolution - dialogueImage.height - dialogueOffset.y
			                        ,dialogueImage.width
			                        ,dialogueImage.height), dialogueImage);

			GUI.Label(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 82
          	                 , nativeVerticalResolution - dialogueOffset.y - 200
            	             , 333
            	             , 130), dialogueCopy, questStyle);

			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 154
           	             	      	,nativeVerticalResolution - dialogueOffset.y - 65
            	          	      	,186
            	            		,45), "OK", buttonStyle))
			{
				closeLevelLoadDialogueWindow();			
				
			}		
		}
		/// <summary>
		/// Clearing dialogueCopy and levelLoadController here also empties them for an ordinary
		/// dialogue or level-select window open at the same time.
		/// </summary>
		private void closeLevelLoadDialogueWindow()
		{
		if(levelLoadController != null)
			levelLoadController.windowClosed();	
	
		// Set Variables
		dialogueCopy = "";
		levelLoadController = null;
		levelDialogueOn = false;
		
		}
		
	#endregion
	
	#region UNLOCKER WINDOW
	
	/// <summary>
	/// The controller is told the player's choice when a button closes the window.
	/// </summary>
	public void openUnlockerWindow(string text, TeleporterNPC teleporterController)
	{
		// Set Variables
			unlockerCopy = text;
			unlockerController = teleporterController;
		
		// Draw Window
			unlockerON = true;
	}
	
	/// <summary>
	/// Two 125-wide buttons, 114 and 262 in from the window's left, carry the answers 0 and 1 to
	/// closeUnlockerWindow.
	/// </summary>
	private void drawUnlockerWindow()
	{
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		// Window
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2)
                        			,nativeVerticalResolution - dialogueImage.height - dialogueOffset.y
			                        ,dialogueImage.width
			                        ,dialogueImage.height), dialogueImage);
			
			GUI.Label(new Rect(nativeHorizontalResolution/2- dialogueImage.width/2 + 82
          	                 , nativeVerticalResolution - dialogueOffset.y - 280
            	             , 333
            	             , 130), "Arthur the Great", CharNameStyle);
			
			GUI.Label(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 82
          	                 , nativeVerticalResolution - dialogueOffset.y - 200
            	             , 333
            	             , 130), unlockerCopy, questStyle);

			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 114
           	             	      	,nativeVerticalResolution - dialogueOffset.y - 65
            	          	      	,125
            	            		,45), "FALSE", buttonStyle))
			{
				closeUnlockerWindow(0);			
			}				
			if (GUI.Button(new Rect(nativeHorizontalResolution/2-(dialogueImage.width/2) + 262
           	             	      	,nativeVerticalResolution - dialogueOffset.y - 65
            	          	      	,125
            	            		,45), "TRUE", buttonStyle))
			{
				closeUnlockerWindow(1);			
			}							
	}
	
	/// <summary>
	/// answer is 0 for FALSE and 1 for TRUE and is passed into the controller's windowClosed
	/// coroutine; no tracking event is sent.
	/// </summary>
	private void closeUnlockerWindow(int answer)
	{
		if(unlockerController != null)
			unlockerController.StartCoroutine(unlockerController.windowClosed(answer));
	
		unlockerCopy = "";
		unlockerController = null;
		unlockerON = false;
	}	
	#endregion

	#region SAVE AND QUIT WINDOW
		
	// Open Window
		public void openSaveAndQuit()
		{
			// Pause Time
				Time.timeScale = 0;
		
			// Draw Menu
				saveAndQuitON = true;
			
			// Block character's movement
				if(playerController.IsControllable())
				{
					// Same lock bookkeeping as the help toggle and the same hardLocked flag, so
					// closing help can also restore control taken here.
					playerController.RemoveControl();
					hardLocked = true;
				}
		}

		/// <summary>
		/// The three buttons use the skin's default button style and are stacked at 180, 135 and 90
		/// units above the window's bottom line, so the 45-unit-tall buttons touch.
		/// </summary>
		private void drawSaveAndQuitWindow()
		{
			float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
			GUI.DrawTexture(new Rect(nativeHorizontalResolution/2 - dialogueImage.width/2
                        			 ,nativeVerticalResolution - dialogueImage.height - dialogueOffset.y
			                         ,dialogueImage.width
			                         ,dialogueImage.height), dialogueImage);
			                         
			if (GUI.Button(new Rect(nativeHorizontalResolution/2-dialogueImage.width/4-11
			                       ,nativeVerticalResolution - dialogueOffset.y - 180
			                       ,278
			                       ,45), "Go See The Mayor"))
        	{
				// Runs as a coroutine on this HUD so it can wait for a fade before switching
				// scenes.
				StartCoroutine(closeSaveAndQuitWindowToMayor());			
			}				
			if (GUI.Button(new Rect(nativeHorizontalResolution/2-dialogueImage.width/4-11
			                       ,nativeVerticalResolution - dialogueOffset.y - 135
			                       ,278
			                       ,45), "Save and Quit"))
        	{
				closeSaveAndQuitWindow();			
			}				
			
			if (GUI.Button(new Rect(nativeHorizontalResolution/2-dialogueImage.width/4-11
			                       ,nativeVerticalResolution - dialogueOffset.y - 90
			                       ,278
			                       ,45), "Cancel"))
        	{
				cancelSaveAndQuitWindow();			
			}				
		}
		
		// Close Window
			private void closeSaveAndQuitWindow()
			{			
				// Unpause Time
					Time.timeScale = 1;

				// Save and return to the intro
					GameController.instance.SendWebTrend("SaveAndQuit");
					// The cookie write starts on GameController, and the scene change follows in
					// the same call without waiting for it.
					GameController.instance.StartCoroutine(GameController.instance.WriteCookie());
					Application.LoadLevel("Intro");	
			}		
			
			// Close Window
				IEnumerator closeSaveAndQuitWindowToMayor()
				{			
					// Remove Button
						saveAndQuitON = false;
				
					// Unpause Time
						Time.timeScale = 1;
						
					// Send Webtrend	
						GameController.instance.SendWebTrend("TheMayor");
	
					// Game Controller handels more specific stuff
						if(GameController.instance.GetCurrentLevel() == 1)
							GameController.instance.StartCoroutine(GameController.instance.StartDownload("Zone1", -1, true));								
						else
						{
							// timeScale was set back to 1 before this point because WaitForSeconds
							// counts scaled time and would never finish at 0. Level 1 hands the
							// whole trip to GameController's Zone1 download; other levels fade out
							// for one second when a Fade exists, queue Zone1 with SetLevelLoad and
							// load Zone0.
							if(Fade.instance)
							{
								Fade.instance.fadeOut();
								yield return new WaitForSeconds(1);
							}
							GameController.instance.StartCoroutine(GameController.instance.SetLevelLoad("Zone1"));
							Application.LoadLevel("Zone0");	
						}
				}					
			/// <summary>
			/// Reverses openSaveAndQuit: it hides the window, unpauses and gives control back only
			/// if hardLocked is still set.
			/// </summary>
			private void cancelSaveAndQuitWindow()
			{
				saveAndQuitON = false;
			
			// Unpause Time
				Time.timeScale = 1;

			// Give Control Back To Character's Movement
				if(hardLocked)
				{
					hardLocked = false;
					playerController.AddControl();
				}		
			}					
	#endregion
	
	#region BACKGROUNDS
	
	/// <summary>
	/// Anchored to the left edge and the bottom, so it needs no derived width.
	/// </summary>
	private void drawLeftBG()
	{   GUI.DrawTexture(new Rect(leftImageOffset.x
	                            ,nativeVerticalResolution - leftImage.height - leftImageOffset.y
	                            ,leftImage.width
	                            ,leftImage.height), leftImage); }
	
	/// <summary>
	/// x is the derived width minus the offset and the image width; at 1280x720 with a zero offset
	/// and a 200-wide image, x ≈ 937.8.
	/// </summary>
	private void drawRightBG()
	{
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		GUI.DrawTexture(new Rect(nativeHorizontalResolution - rightImageOffset.x - rightImage.width
	                            ,nativeVerticalResolution - rightImage.height - rightImageOffset.y
	                            ,rightImage.width
	                            ,rightImage.height), rightImage);
	}
		
	#endregion
	
	#region HEALTHBAR
	
	/// <summary>
	/// The background is 5*19 = 95 units wide and the fill 16 units per health point, so health 3
	/// gives 48. y is offset.y above the bottom, and the 17-unit bar extends downward from there
	/// instead of having its height subtracted like the other elements.
	/// </summary>
	private void drawHealth()
	{     
		GUI.DrawTexture(new Rect(healthBarOffset.x
                				,nativeVerticalResolution - healthBarOffset.y
                				,5*19
                				,17)
                				,healthBarImageBG);
        GUI.DrawTexture(new Rect(healthBarOffset.x
                				,nativeVerticalResolution - healthBarOffset.y
                				,playerInfo.health*16
                				,17)
                				,healthBarImage);        
	}
			
	#endregion
	
	#region WANDBAR		
	/// <summary>
	/// Width is 30 units per level, so wand level 2 gives a 60-unit bar; height comes from the
	/// texture.
	/// </summary>
	private void drawWand1()
	{   
		GUI.DrawTexture(new Rect(wand1BarOffset.x
                				,nativeVerticalResolution - wand1BarImage.height - wand1BarOffset.y
                				,GameController.instance.wand1Level*30
                				,wand1BarImage.height), wand1BarImage);
	}
	/// <summary>
	/// Same as drawWand1, for the second wand's level, texture and offset.
	/// </summary>
	private void drawWand2()
	{   
		GUI.DrawTexture(new Rect(wand2BarOffset.x
                				,nativeVerticalResolution - wand2BarImage.height - wand2BarOffset.y
                				,GameController.instance.wand2Level*30
                				,wand2BarImage.height), wand2BarImage);        
	}
	
	#endregion
		
	#region MONEYBAR	
	/// <summary>
	/// Shows GameController's money as plain text in a 100x100 box positioned by moneyCountOffset.
	/// </summary>
	private void drawMoney()
    {   GUI.Label(new Rect(moneyCountOffset.x
	                      ,nativeVerticalResolution - moneyCountOffset.y
	                      ,100
	                      ,100), GameController.instance.money.ToString(), moneyStyle); }
	
	#endregion

	#region OBJECTIVEBAR
	
	/// <summary>
	/// Sets the text, icon and number of slots but leaves objectiveCount as it is, so progress from
	/// an earlier objective shows until setObjectiveCount is called.
	/// </summary>
	public void setObjective(string copy, Texture2D image, int count)
	{
		objectiveCopy = copy;
		objectiveImage = image;
		objectiveReq = count;
	}
	/// <summary>
	/// Only the first min(count, objectiveReq) slots are drawn full.
	/// </summary>
	public void setObjectiveCount(int count)  { objectiveCount = count; }
	
	
	/// <summary>
	/// Slots are 30 wide and placed 24 apart, so neighbours overlap by 6, and the filled count is
	/// capped at the required count: count 5 with req 3 gives three full. With width 1137.8 and an
	/// offset x of 200, the first slot is at x ≈ 915.8 and the third at 963.8. Text is drawn only
	/// when non-empty, and the icon only when set, anchored to the right.
	/// </summary>
	private void drawObjective()
	{
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		// Image BG
		for (int i = 0; i<objectiveReq; i++)		
		GUI.DrawTexture(new Rect(nativeHorizontalResolution - objectiveCountOffset.x - 22 + (i*24)
		                        ,nativeVerticalResolution - 21 - objectiveCountOffset.y
		                        ,30
		                        ,30), objectiveEmpty);	
		                        
		// Image
		for (int i = 0; (i<objectiveCount && (i<objectiveReq)); i++)		
		GUI.DrawTexture(new Rect(nativeHorizontalResolution - objectiveCountOffset.x - 22 + (i*24)
		                        ,nativeVerticalResolution - 21 - objectiveCountOffset.y
		                        ,30
		                        ,30), objectiveFull);
		
		// Text
	    if(objectiveCopy != "")
		GUI.Label(new Rect(nativeHorizontalResolution - objectiveOffset.x
	                      ,nativeVerticalResolution - objectiveOffset.y
	                      ,150
	                      ,75), objectiveCopy, objectiveStyle);
	                      
	    // Image
		if(objectiveImage != null)                
		GUI.DrawTexture(new Rect(nativeHorizontalResolution - objectiveImageOffset.x - objectiveImage.width
                        		,nativeVerticalResolution - objectiveImage.height - objectiveImageOffset.y
                        		,objectiveImage.width
                        		,objectiveImage.height)
                        		,objectiveImage);		                      
	}
	#endregion

	#region GEMBAR
	
	/// <summary>
	/// i advances whether or not a gem is drawn, so each zone keeps a fixed slot 24 units apart:
	/// zone 3's gem sits at gemOffset.x + 48 even when zones 1 and 2 are incomplete. The fifth gem
	/// is shifted one unit left of its slot.
	/// </summary>
	private void drawGems()
	{
		float nativeHorizontalResolution = nativeVerticalResolution / Screen.height * Screen.width;
		
		// Gem 1
		int i = 0;
		if(GameController.instance.zone1Complete)
			GUI.DrawTexture (new Rect(gemOffset.x + (i*24)
            	              		 ,nativeVerticalResolution - 26 - gemOffset.y
                	          		 ,26
                    	      		 ,31), level1Gem);
		// Gem 2
			i++;                    	      		 
		if(GameController.instance.zone2Complete)
			GUI.DrawTexture (new Rect(gemOffset.x + (i*24)
            	              		 ,nativeVerticalResolution - 26 - gemOffset.y
                	          		 ,26
                    	      		 ,31), level2Gem);	
                    	      		 
		// Gem 3
			i++;
		if(GameController.instance.zone3Complete)
			GUI.DrawTexture (new Rect(gemOffset.x + (i*24)
            	              		 ,nativeVerticalResolution - 26 - gemOffset.y
                	          		 ,26
                    	      		 ,31), level3Gem);							
                    	      		 
		// Gem 4
			i++;
		if(GameController.instance.zone4Complete)
			GUI.DrawTexture (new Rect(gemOffset.x + (i*24)
            	              		 ,nativeVerticalResolution - 26 - gemOffset.y
                	          		 ,26
                    	      		 ,31), level4Gem);						
                    	      		 
		// Gem 5
			i++;
		if(GameController.instance.zone5Complete)
			GUI.DrawTexture (new Rect(gemOffset.x - 1 + (i*24)
            	              		 ,nativeVerticalResolution - 26 - gemOffset.y
                	          		 ,26
                    	      		 ,31), level5Gem);																								
	}
	
	#endregion

	public void Main() {}
}
