/*
 * Keeps one persistent component alive across scene loads: it holds the player's progress (money,
 * wand levels, zone and quest flags) and drives zone loading. Zones arrive as asset bundles
 * fetched by WWW coroutines; each finished WWW is cached in a zoneN field, the previous zone
 * bundles are unloaded, and the scene loads once a minimum wait and an optional fade have passed.
 * Progress is saved to and restored from CookieCutter, and every save or restore coroutine first
 * polls until CookieCutter.loaded is true. OnGUI draws the download bar and the Play Game button
 * from flags that the coroutines set. Game events are reported to the hosting page through
 * Application.ExternalCall.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The GameController is a control interface between all zones in the game
/// Will keep information that should stay between zones
/// Might be better  for controlling information between scenes kind of like a global caching system
/// </summary>
[Serializable]
public class GameController : MonoBehaviour
{
    //	Static type for getting the Instance of the GameController To get another instance variable of the GameController use GameController.instance.instanceVariable
    public static GameController instance;
    //	This is to store all the information in the game, call this as GameController.instance.loadData
    //	and then you will have all the static data ready even after scene changes
    public int money;
    /// <summary>
    /// Raised from 1 up to 3 by AddMoney as money crosses 50 and 150; it is also restored from the
    /// saved Wand1Level value.
    /// </summary>
    public int	wand1Level = 1;
    /// <summary>
    /// Raised from 1 up to 3 by AddMoney as money crosses 100 and 200; it is also restored from the
    /// saved Wand2Level value.
    /// </summary>
    public int	wand2Level = 1;
    public bool showCookieDebug = false;
    public GUISkin guiSkin;
    public GUIStyle loadingStyle;
    /// <summary>
    /// Height of the virtual GUI space; OnGUI positions only line up with its scaling matrix while
    /// this stays at 640.
    /// </summary>
    public float nativeVerticalResolution = 640.0f;
    /// <summary>
    /// Scene name passed to Application.LoadLevel; set by SetLevelLoad, StartDownload and
    /// ReadCookie, and set to "Unread" while a saved game is being read.
    /// </summary>
    public string levelLoad = "Zone1";
    public string lastCompletedZone = "";
    public EnemyBullet projectile;
    public DroppableMover[] gemPrefabs;
    public bool zone1Complete = false;
    public bool zone2Complete = false;
    public bool zone3Complete = false;
    public bool zone4Complete = false;
    public bool zone5Complete = false;
    private string randomInfo = "";
    private int currentLevel = 1;
    private bool quest1Complete;
    private bool quest2Complete;
    private bool quest3Complete;
    private bool quest4Complete;
    private bool quest5Complete;
    private bool myCookieExists = false;
    /// <summary>
    /// Kept as a string because it is stored and read back as the CurrentQuest value and
    /// concatenated into tracking names.
    /// </summary>
    public string currentQuestId = "0";
    public bool loadGame;
    private float lastCookieWrite = 0.0f;
    private float lastCookieRead = 0.0f;

    public bool bossFightOn = false;
    
    public bool downloadZone1 = false;
    private bool isDownloading = false;
    private bool doneDownloading = false;
    private bool showDownloadingText = false;
    private float showDownloadingTextBlinkTime = 0.0f;
    public bool loading = false;
    /// <summary>
    /// The zone fetch currently in progress; OnGUI reads its progress and error to draw the bar.
    /// </summary>
    public WWW download;
    public WWW flyDownload;
    public WWW sharedDownload;
    /// <summary>
    /// Overwritten by StartDownload with "&lt;level&gt;.unity3d", so after the first zone fetch the
    /// checks in LoadSharedObjects and DownloadFlyingGame see that value.
    /// </summary>
    public String url = "packed_resource.unity3d";
    public String resourcePath = "LoadScene";
    public int guiOffset = 20;
    public AssetBundle assetBundle;
    public GUIStyle progressStyle;
    public int progressAmount = 0;
    
    private AssetBundle sharedAsset;
    /// <summary>
    /// Loaded bundles; StartDownload unloads every zone 1 to 5 bundle before it takes the bundle of
    /// the next zone.
    /// </summary>
    private AssetBundle zone0Asset; 
    private AssetBundle zone1Asset; 
    private AssetBundle zone2Asset; 
    private AssetBundle zone3Asset; 
    private AssetBundle zone4Asset; 
    private AssetBundle zone5Asset; 
    
    /// <summary>
    /// Finished WWW objects, one per zone, kept so that revisiting a zone reuses the fetched data.
    /// </summary>
    public WWW zone0 = null;
    public WWW zone1 = null;
    public WWW zone2;
    public WWW zone3;
    public WWW zone4;
    public WWW zone5;
    
    public Texture2D zone1Splash;
    public Texture2D zone2Splash;
    public Texture2D zone3Splash;
    public Texture2D zone4Splash;
    public Texture2D zone5Splash;
    
    public Texture2D beeHere;
    public Texture2D beeThere;
    public Texture2D beeHereDownloading;
    public Texture2D progressBack;
    public Texture2D progressFront;

    private bool saveAndQuitGUI = false;
    private float saveMenuShowTime = 0.0f;

    public object loadingText = null;

    private int playingHowLong = 0;
    /// <summary>
    /// Length of the break timer in seconds, counted in real time.
    /// </summary>
    private float showPlayMenuTime = 1800.0f; // 30 minutes
    private bool takeABreakGUI = false;

    //	Function that is roughly the equivalent of the Awake function, where the instance variable gets set
    public void Awake()
    {
        //	When the game starts it sets the static instance variable
        instance = this;
    }

    //	Start the game, a Start() function is like a constructor, it is run before anything else is done
    public void Start()
    {
        //	This line here will make sure no matter what happens, the GameController is Never destroyed
        DontDestroyOnLoad(this);

        // Both coroutines run side by side with any Zone1 fetch; each assigns its bundle only
        // after its own WWW is done.
        StartCoroutine(DownloadFlyingGame());
        StartCoroutine(LoadSharedObjects());
        if (downloadZone1)
        {
            // A minimum time of 0 loads Zone1 as soon as its bundle is ready.
            StartDownload("Zone1", 0);
        }

        // Stores the real-time deadline truncated to an int; for example, at 2.7 s it stores 1802.
        playingHowLong = (int)(Time.realtimeSinceStartup + showPlayMenuTime);
    }

    public void Update()
    {
        // When the deadline passes, it moves forward another 1800 s, so the break prompt repeats
        // every half hour of real time.
        if (playingHowLong < Time.realtimeSinceStartup)
        {
            playingHowLong = (int)(Time.realtimeSinceStartup + showPlayMenuTime);
            takeABreakGUI = true;
            if (HUD.instance) HUD.instance.openGoOutsideWindow();
        }
        // saveMenuShowTime is a 0.2 s debounce that the q and f keys share, so one press can't
        // trigger twice in quick frames.
        if (Input.GetKeyDown("q") && saveMenuShowTime < Time.time)
        {
            saveMenuShowTime = Time.time + .2f;
            HUD.instance.openSaveAndQuit();
        }
        if (Input.GetKeyDown("f") && saveMenuShowTime < Time.time)
        {
            saveMenuShowTime = Time.time + .2f;
            if (!Screen.fullScreen) Screen.fullScreen = true;
        }
    }

    /// <summary>
    /// The four checks run in order, so one large gain can trigger several upgrades. Starting from
    /// 0 with 200 added, wand1 goes 1 to 2, wand2 goes 1 to 2, wand1 goes 2 to 3, then wand2 goes 2
    /// to 3, and wandUpgrade gets 0, 1, 2, 3. Each step fires once, because it needs the level it
    /// raises from.
    /// </summary>
    public void AddMoney(int powerUp)
    {
        money += powerUp;
        Debug.Log("We added money: " + money);
        if (money >= 50 && wand1Level == 1)
        {
            wand1Level += 1;
            HUD.instance.wandUpgrade(0);
        }
        if (money >= 100 && wand2Level == 1)
        {
            wand2Level += 1;
            HUD.instance.wandUpgrade(1);
        }
        if (money >= 150 && wand1Level == 2)
        {
            wand1Level += 1;
            HUD.instance.wandUpgrade(2);
        }
        if (money >= 200 && wand2Level == 2)
        {
            wand2Level += 1;
            HUD.instance.wandUpgrade(3);
        }
    }

    public void setWand1Level(int powerUp)
    {
        wand1Level = powerUp;
    }

    public void setWand2Level(int powerUp)
    {
        wand2Level = powerUp;
    }

    public void SetLastCompletedZone(string level)
    {
        lastCompletedZone = level;
    }

    public string GetLastCompletedZone()
    {
        return lastCompletedZone;
    }

    /// <summary>
    /// Maps "Zone1" to "Zone5" onto currentLevel 1 to 5; any other name sets levelLoad but leaves
    /// currentLevel unchanged. It is a coroutine only so it can yield one frame at the end.
    /// </summary>
    public IEnumerator SetLevelLoad(string level)
    {
        levelLoad = level;
        if (level == "Zone1")
        {
            SetCurrentLevel(1);
        }
        else if (level == "Zone2")
        {
            SetCurrentLevel(2);
        }
        else if (level == "Zone3")
        {
            SetCurrentLevel(3);
        }
        else if (level == "Zone4")
        {
            SetCurrentLevel(4);
        }
        else if (level == "Zone5")
        {
            SetCurrentLevel(5);
        }
        yield return null;
    }

    /// <summary>
    /// Picks the splash texture for the zone about to load; an unknown zone name leaves the
    /// previous texture in loadingText.
    /// </summary>
    public void GetLevelLoadText(string zoneToLoad)
    {

        if(zoneToLoad == "Zone1")
        {
            loadingText = zone1Splash;
        }
        else if(zoneToLoad == "Zone2")
        {
            loadingText = zone2Splash;
        }
        else if(zoneToLoad == "Zone3")
        {
            loadingText = zone3Splash;
        }
        else if(zoneToLoad == "Zone4")
        {
            loadingText = zone4Splash;
        }
        else if(zoneToLoad =="Zone5")
        {
            loadingText = zone5Splash;
        }
    }

    public void LoadLevel()
    {
        // The 10 makes the load wait at least ten seconds after the fetch starts, counted in game
        // time.
        StartDownload(levelLoad,10);
    }

    public void SetCurrentLevel(int level)
    {
        currentLevel = level;
    }

    public int GetCurrentLevel()
    {
        return currentLevel;
    }

    /// <summary>
    /// Zones 2 to 5 fade out for one second, then send the player back to the Zone0 scene with
    /// Zone1 queued as the next load. Zone 1 stays in its scene and moves the player to the
    /// LevelLoadNPC instead.
    /// </summary>
    public IEnumerator CompleteLevel()
    {
        if (Fade.instance && currentLevel != 1)
        {
            GetLevelLoadText("Zone1");
            Fade.instance.fadeOut();
            yield return new WaitForSeconds(1);
        }

        if (currentLevel == 1)
        {
            zone1Complete = true;
            SetLastCompletedZone("Zone1");
            SendWebTrend("Completed_Zone1");
            Zone1Controller.instance.MayorOn();
            // A LevelLoadNPC must exist in the scene; otherwise the as cast gives null and reading
            // transform throws.
            var recipeBaseLocation = (FindObjectOfType(typeof(LevelLoadNPC)) as LevelLoadNPC).transform;
            PlayerStatus.instance.currentQuest = null;
            // The move runs as a coroutine on PlayerStatus, so it continues on that object and not
            // on this controller.
            PlayerStatus.instance.StartCoroutine(PlayerStatus.instance.RepositionToTransform(recipeBaseLocation));
        }
        else if (currentLevel == 2)
        {
            zone2Complete = true;
            SetLastCompletedZone("Zone2");
            StartCoroutine(SetLevelLoad("Zone1"));
            SendWebTrend("Completed_Zone2");
            Application.LoadLevel("Zone0");
        }
        else if (currentLevel == 3)
        {
            zone3Complete = true;
            SetLastCompletedZone("Zone3");
            StartCoroutine(SetLevelLoad("Zone1"));
            SendWebTrend("Completed_Zone3");
            Application.LoadLevel("Zone0");
        }
        else if (currentLevel == 4)
        {
            zone4Complete = true;
            SetLastCompletedZone("Zone4");
            StartCoroutine(SetLevelLoad("Zone1"));
            SendWebTrend("Completed_Zone4");
            Application.LoadLevel("Zone0");
        }
        else if (currentLevel == 5)
        {
            zone5Complete = true;
            SetLastCompletedZone("Zone5");
            StartCoroutine(SetLevelLoad("Zone1"));
            SendWebTrend("Completed_Zone5");
            Application.LoadLevel("Zone0");
        }
    }

    /// <summary>
    /// The bundle must have finished downloading before assetBundle is read; platforms other than
    /// the web players read it from the folder above their data folder.
    /// </summary>
    public IEnumerator LoadSharedObjects()
    {
        // The branch below always assigns sharedDownload again, so the final address comes only
        // from the platform test. Web players fetch relative to the page; other platforms read
        // from the folder above Application.dataPath.
        if ((url.IndexOf("file://") == 0) || (url.IndexOf("http://") == 0))
        {
            sharedDownload = new WWW("Shared.unity3d");
        }
        if (Application.platform == RuntimePlatform.OSXWebPlayer ||
                Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            sharedDownload = new WWW("Shared.unity3d");
        }
        else
        {
            sharedDownload = new WWW("file://" + Application.dataPath + "/../" + "Shared.unity3d");
        }
        // Yielding a WWW suspends the coroutine until the fetch completes or fails.
        yield return sharedDownload;
        sharedAsset = sharedDownload.assetBundle;
    }

    /// <summary>
    /// Fetches the Zone0 bundle once at startup and keeps both the WWW and its bundle, so
    /// PlayFlyingGame can load the Zone0 scene later.
    /// </summary>
    public IEnumerator DownloadFlyingGame()
    {
        if ((url.IndexOf("file://") == 0) || (url.IndexOf("http://") == 0))
        {
            flyDownload = new WWW("Zone0.unity3d");
        }
        if (Application.platform == RuntimePlatform.OSXWebPlayer ||
                Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            flyDownload = new WWW("Zone0.unity3d");
        }
        else
        {
            flyDownload = new WWW("file://" + Application.dataPath + "/../" + "Zone0.unity3d");
        }
        yield return flyDownload;
        // zone0 is filled only here; StartDownload never fetches or unloads Zone0.
        zone0 = flyDownload;
        zone0Asset = flyDownload.assetBundle;
    }

    public void PlayFlyingGame()
    {
        Application.LoadLevel("Zone0");
    }
    
    public void StartSaveDownload()
    {
        StartCoroutine(ReadCookie());
    }
    
    public void LoadMyLevel(string level)
    {
        Application.LoadLevel(level);        
    }

    /// <summary>
    /// Wrapper that starts the coroutine overload with loadLevel true, so the scene loads as soon
    /// as the wait ends.
    /// </summary>
    public void StartDownload(String level, int minTime)
    {
        StartCoroutine(StartDownload(level, minTime, true));
    }

    /// <summary>
    /// With loadLevel false, no scene is loaded at the end; it stores levelLoad and sets
    /// doneDownloading, so OnGUI shows the Play Game button and ClosePlayGame does the load. A
    /// level outside Zone1 to Zone5, such as "Zone0", skips fetching and bundle assignment and goes
    /// straight to the wait and the load.
    /// </summary>
    public IEnumerator StartDownload(String level, int minTime, bool loadLevel)
    {
        SendWebTrend("Downloading_" + level);
        randomInfo = "Starting download";
        GetLevelLoadText(level);

        // The minimum wait is counted from the start of the call, so fetch time counts toward it.
        // With minTime 10 and a 4 s fetch, the coroutine still waits about 6 more seconds.
        var timeToLoad = Time.time + minTime;

        // Each zone is fetched only once per session; a WWW that is already stored is reused, so a
        // later visit skips straight to the bundle swap. A download that failed is fetched again.
        if (
                (level == "Zone1" && (zone1 == null || zone1.error != null)) ||
                (level == "Zone2" && (zone2 == null || zone2.error != null)) ||
                (level == "Zone3" && (zone3 == null || zone3.error != null)) ||
                (level == "Zone4" && (zone4 == null || zone4.error != null)) ||
                (level == "Zone5" && (zone5 == null || zone5.error != null))
        )
        {
            isDownloading = true;
            // showDownloadingText is set here only when no scene will load straight away.
            if (!loadLevel) showDownloadingText = true;
            else showDownloadingText = false;
            url = level + ".unity3d";
            if ((url.IndexOf("file://") == 0) || (url.IndexOf("http://") == 0))
            {
                download = new WWW(url);
            }
            if (Application.platform == RuntimePlatform.OSXWebPlayer ||
                    Application.platform == RuntimePlatform.WindowsWebPlayer)
            {
                download = new WWW(url);
            }
            else
            {
                download = new WWW("file://" + Application.dataPath + "/../" + url);
            }
            yield return download;
            randomInfo = "Has downloaded";
            // The finished WWW is cached per zone; this is what lets the check above skip the
            // fetch next time.
            if (level == "Zone1") zone1 = download;
            else if (level == "Zone2") zone2 = download;
            else if (level == "Zone3") zone3 = download;
            else if (level == "Zone4") zone4 = download;
            else if (level == "Zone5") zone5 = download;
            isDownloading = false;
        }

        // A minimum time of -1 means load with no wait, and it unloads the Zone1 bundle with
        // false, so objects already taken from it stay alive. Any other value unloads it with
        // true, which also destroys those objects.
        if (minTime == -1)
        {
            minTime = 0;
            timeToLoad = Time.time + minTime;
            if (zone1Asset) zone1Asset.Unload(false);
        }
        else
        {
            if (zone1Asset) zone1Asset.Unload(true);
        }

        // Zone bundles 2 to 5 are always fully unloaded before the new bundle is assigned.
        if (zone2Asset) zone2Asset.Unload(true);
        if (zone3Asset) zone3Asset.Unload(true);
        if (zone4Asset) zone4Asset.Unload(true);
        if (zone5Asset) zone5Asset.Unload(true);

        // Reads the bundle from the cached WWW, so it assumes the fetch for this zone succeeded.
        if (level == "Zone1") zone1Asset = zone1.assetBundle;
        else if (level == "Zone2") zone2Asset = zone2.assetBundle;
        else if (level == "Zone3") zone3Asset = zone3.assetBundle;
        else if (level == "Zone4") zone4Asset = zone4.assetBundle;
        else if (level == "Zone5") zone5Asset = zone5.assetBundle;

        // Yields one frame at a time until the deadline in timeToLoad has passed.
        while (Time.time < timeToLoad)
        {
            yield return null;
        }
        
        SendWebTrend("Loading_" + level);
        if (Fade.instance)
        {
            // The one-second wait lets the fade finish before the scene changes.
            Fade.instance.fadeOut(true);
            yield return new WaitForSeconds(1);
        }
        Debug.Log("################################ Loading_" + level);
        if (loadLevel) Application.LoadLevel(level);
        else
        {
            levelLoad = level;
            doneDownloading = true;
        }
    }

    /// <summary>
    /// Runs when the Play Game button is pressed. Clearing doneDownloading hides the button, and
    /// loading makes OnGUI show the loading label while the scene loads.
    /// </summary>
    public void ClosePlayGame()
    {
        doneDownloading = false;
        loading = true;
        instance.SendWebTrend("PlayGame");
        instance.DoubleClick();
        Application.LoadLevel(levelLoad);
    }

    /// <summary>
    /// Blinks the downloading icon. While the timer is non-negative, it draws and counts down by
    /// the frame time without yielding, so the label is drawn inside the current OnGUI call. Once
    /// the timer drops below zero, it waits 0.2 s and then resets the timer to 0.2.
    /// </summary>
    public IEnumerator DrawDownloadingText()
    {
        float realWidth = nativeVerticalResolution / Screen.height * Screen.width;

        if (showDownloadingTextBlinkTime >= 0)
        {
            GUI.Label( new Rect(realWidth/2-200, nativeVerticalResolution-41,beeHereDownloading.width,beeHereDownloading.height), beeHereDownloading);
            showDownloadingTextBlinkTime -= Time.deltaTime;
        }
        else
        {
            yield return new WaitForSeconds(.2f);
            showDownloadingTextBlinkTime = .2f;
        }
        
    }
    
    public void OnGUI()
    {
        GUI.skin = guiSkin;	

        // Scales all GUI by Screen.height / 640, so layout uses a virtual space 640 units high.
        GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3(Screen.height/640.0f, Screen.height/640.0f, 1) );
        // Virtual screen width used to center items. A 1280x720 screen scales by 1.125 and gives a
        // width of about 1137.8.
        float realWidth = nativeVerticalResolution / Screen.height * Screen.width;

        if( isDownloading && (download != null) )
        {
            if( download.error == null )
            {
                // The bar's inner area is 174 units wide inside a 178-unit back plate, so half
                // progress fills 87 units.
                progressAmount = (int)(download.progress*174);
                GUI.DrawTexture(
                    new Rect(realWidth/2-30, nativeVerticalResolution-40, 178, 23),progressBack);
                GUI.DrawTexture(
                    new Rect(realWidth/2-28, nativeVerticalResolution-38, progressAmount, 19),progressFront);
                // A new blink coroutine is started on each OnGUI call while the fetch is in
                // progress.
                StartCoroutine(DrawDownloadingText());
            }
            else
            {
                // A failed fetch shows its error text in place of the bar.
                GUILayout.Label( download.error );
            }
        }


        if(doneDownloading)
        {
          if( GUI.Button( new Rect(realWidth/2-125, nativeVerticalResolution-52, 250, 45), "Play Game!" ) )
          {
             ClosePlayGame();
          }
        }
        if(loading)
        {
            GUI.Label(new Rect(realWidth/2-150, nativeVerticalResolution-52,300,30), "Game Loading", loadingStyle);
        }
    }
    
    /// <summary>
    /// A match happens only when questId is the string "1" to "5"; string.Equals(object) is false
    /// for a boxed int, so passing 1 changes nothing. The save is started in every case, even when
    /// no quest matched.
    /// </summary>
    public void FinishQuest(System.Object questId)
    {
        if ("1".Equals(questId))
        {
            quest1Complete = true;
            currentQuestId = "1";
        }
        else if ("2".Equals(questId))
        {
            quest2Complete = true;
            currentQuestId = "2";
        }
        else if ("3".Equals(questId))
        {
            quest3Complete = true;
            currentQuestId = "3";
        }
        else if ("4".Equals(questId))
        {
            quest4Complete = true;
            currentQuestId = "4";
        }
        else if ("5".Equals(questId))
        {
            quest5Complete = true;
            currentQuestId = "5";
        }
        
        Debug.Log("About to write, current level is: " + currentLevel);
        StartCoroutine(WriteCookie());
    }
    
    /// <summary>
    /// Any name other than "Zone1" to "Zone5" reports false.
    /// </summary>
    public bool CheckZoneComplete(string level)
    {
        bool complete = false;
        switch (level)
        {
            case "Zone1":
                complete = zone1Complete;
                break;
            case "Zone2":
                complete = zone2Complete;
                break;
            case "Zone3":
                complete = zone3Complete;
                break;
            case "Zone4":
                complete = zone4Complete;
                break;
            case "Zone5":
                complete = zone5Complete;
                break;
        }

        return complete;
    }

    /// <summary>
    /// Stores bool.TrueString or bool.FalseString, the exact text that ReadCookieIntoBoolean
    /// compares against.
    /// </summary>
    void WriteBooleanCookie(string param, bool value)
    {
        if (value)
            CookieCutter.SetCookie(param, bool.TrueString, 100);
        else
            CookieCutter.SetCookie(param, bool.FalseString, 100);
    }

    /// <summary>
    /// Removes every key that WriteCookie stores. Like the writers, it first polls every 0.1 s
    /// until CookieCutter.loaded is true.
    /// </summary>
    public IEnumerator DeleteCookies()
    {
        while (!CookieCutter.loaded)
        {
            yield return new WaitForSeconds(.1f);
        }

        CookieCutter.DeleteCookie("level1Complete");
        CookieCutter.DeleteCookie("level2Complete");
        CookieCutter.DeleteCookie("level3Complete");
        CookieCutter.DeleteCookie("level4Complete");
        CookieCutter.DeleteCookie("level5Complete");
        CookieCutter.DeleteCookie("CurrentLevel");
        CookieCutter.DeleteCookie("Quest1Complete");
        CookieCutter.DeleteCookie("Quest2Complete");
        CookieCutter.DeleteCookie("Quest3Complete");
        CookieCutter.DeleteCookie("Quest4Complete");
        CookieCutter.DeleteCookie("Quest5Complete");
        CookieCutter.DeleteCookie("CurrentQuest");
        CookieCutter.DeleteCookie("HoneyMoney");
        CookieCutter.DeleteCookie("Wand1Level");
        CookieCutter.DeleteCookie("Wand2Level");
        
        lastCookieWrite = Time.time;
    }

    /// <summary>
    /// Saves the full progress state. Zone and quest flags go through WriteBooleanCookie; level,
    /// quest id, money and wand levels are passed to SetCookie directly.
    /// </summary>
    public IEnumerator WriteCookie()
    {
        Debug.Log("Writing Cookies");
        while (!CookieCutter.loaded)
        {
            yield return new WaitForSeconds(.1f);
        }

        WriteBooleanCookie("level1Complete", zone1Complete);
        WriteBooleanCookie("level2Complete", zone2Complete);
        WriteBooleanCookie("level3Complete", zone3Complete);
        WriteBooleanCookie("level4Complete", zone4Complete);
        WriteBooleanCookie("level5Complete", zone5Complete);
        CookieCutter.SetCookie("CurrentLevel", currentLevel, 100);
        WriteBooleanCookie("Quest1Complete", quest1Complete);
        WriteBooleanCookie("Quest2Complete", quest2Complete);
        WriteBooleanCookie("Quest3Complete", quest3Complete);
        WriteBooleanCookie("Quest4Complete", quest4Complete);
        WriteBooleanCookie("Quest5Complete", quest5Complete);
        CookieCutter.SetCookie("CurrentQuest", currentQuestId, 100);
        CookieCutter.SetCookie("HoneyMoney", money, 100);
        CookieCutter.SetCookie("Wand1Level", wand1Level, 100);
        CookieCutter.SetCookie("Wand2Level", wand2Level, 100);

        lastCookieWrite = Time.time;
    }

    /// <summary>
    /// Saves the zone flags and the current level, but stores every quest as incomplete and the
    /// quest id as 0. The in-memory quest fields are left as they are, and money and wand levels
    /// are not rewritten.
    /// </summary>
    public IEnumerator WriteCookieNewLevel()
    {
        while (!CookieCutter.loaded)
        {
            yield return new WaitForSeconds(.1f);
        }

        WriteBooleanCookie("level1Complete", zone1Complete);
        WriteBooleanCookie("level2Complete", zone2Complete);
        WriteBooleanCookie("level3Complete", zone3Complete);
        WriteBooleanCookie("level4Complete", zone4Complete);
        WriteBooleanCookie("level5Complete", zone5Complete);
        CookieCutter.SetCookie("CurrentLevel", currentLevel, 100);
        WriteBooleanCookie("Quest1Complete", false);
        WriteBooleanCookie("Quest2Complete", false);
        WriteBooleanCookie("Quest3Complete", false);
        WriteBooleanCookie("Quest4Complete", false);
        WriteBooleanCookie("Quest5Complete", false);
        CookieCutter.SetCookie("CurrentQuest", 0, 100);

        lastCookieWrite = Time.time;
    }

    /// <summary>
    /// Any value other than bool.TrueString, including a missing one, reads as false.
    /// </summary>
    bool ReadCookieIntoBoolean(string value)
    {
        if (CookieCutter.GetCookieFromString(value) == bool.TrueString) return true;
        return false;
    }

    /// <summary>
    /// Restores a saved game and then fetches its zone without loading it, so the player starts it
    /// from the Play Game button. levelLoad holds "Unread" until the read finishes. A saved
    /// CurrentLevel of "3" gives levelLoad "Zone3".
    /// </summary>
    public IEnumerator ReadCookie()
    {
        randomInfo = "Starting with the reading of the cookie";
        loadGame = true;
        levelLoad = "Unread";
        while (!CookieCutter.loaded)
        {
            yield return new WaitForSeconds(.1f);
        }
        currentQuestId = CookieCutter.GetCookieFromString("CurrentQuest");
        // CurrentLevel must be present and numeric, or int.Parse throws and the coroutine stops
        // before anything else is restored.
        currentLevel = int.Parse(CookieCutter.GetCookieFromString("CurrentLevel"));
        levelLoad = "Zone" + currentLevel;
        randomInfo = "Finished reading in zone info";
        zone1Complete = ReadCookieIntoBoolean("level1Complete");
        zone2Complete = ReadCookieIntoBoolean("level2Complete");
        zone3Complete = ReadCookieIntoBoolean("level3Complete");
        zone4Complete = ReadCookieIntoBoolean("level4Complete");
        zone5Complete = ReadCookieIntoBoolean("level5Complete");

        randomInfo = "Halfway through with the reading of the cookie";
        
        quest1Complete = ReadCookieIntoBoolean("Quest1Complete");
        quest2Complete = ReadCookieIntoBoolean("Quest2Complete");
        quest3Complete = ReadCookieIntoBoolean("Quest3Complete");
        quest4Complete = ReadCookieIntoBoolean("Quest4Complete");
        quest5Complete = ReadCookieIntoBoolean("Quest5Complete");
        var money = CookieCutter.GetCookieFromString("HoneyMoney");
        // A null money or wand value leaves the current field unchanged; a non-numeric one makes
        // int.Parse throw.
        if(money!=null) this.money = int.Parse(money);
        var wand = CookieCutter.GetCookieFromString("Wand1Level");
        if(wand!=null) this.wand1Level = int.Parse(wand);
        var wand2 = CookieCutter.GetCookieFromString("Wand2Level");
        if(wand2!=null) this.wand2Level = int.Parse(wand2);

        randomInfo = "Finished with the reading of the cookie";

        StartCoroutine(StartDownload(levelLoad,0,false));

    }

    /// <summary>
    /// Sets myCookieExists only after CookieCutter has loaded, so DoesCookieExist returns false
    /// until this coroutine has finished. The save counts as present only when both CurrentQuest
    /// and CurrentLevel read as non-null.
    /// </summary>
    public IEnumerator CookieExists()
    {
        var isCookieValid = true;

        while (!CookieCutter.loaded)
        {
            yield return new WaitForSeconds(.1f);
        }

        //READ NEEDED BY EVERYTHING
        var cookieProperty = CookieCutter.GetCookieFromString("CurrentQuest");
        if(cookieProperty == null ) isCookieValid=false;

        cookieProperty = CookieCutter.GetCookieFromString("CurrentLevel");
        if(cookieProperty == null ) isCookieValid=false;

        myCookieExists = isCookieValid;
    }

    public bool DoesCookieExist()
    {
        return myCookieExists;
    }

    public bool ShowSaveAndQuitGUI()
    {
        return saveAndQuitGUI;
    }

    public void SetSaveAndQuitGUI(bool toSet)
    {
        saveAndQuitGUI = toSet;
    }

    public bool ShowTakeABreakGUI()
    {
        return takeABreakGUI;
    }

    /// <summary>
    /// Closing or opening the break prompt also restarts the 1800 s real-time countdown that Update
    /// checks.
    /// </summary>
    public void SetTakeABreakGUI(bool toSet)
    {
        takeABreakGUI = toSet;
        playingHowLong = (int)(Time.realtimeSinceStartup + showPlayMenuTime);
    }

    public void DoubleClick()
    {
        // ExternalCall invokes the named JavaScript function in the page hosting the player, here
        // with no arguments.
        Application.ExternalCall("doubleClick", new object[] { });
    }

    /// <summary>
    /// Expands some event names using the current zone and quest. With currentLevel 2,
    /// currentQuestId "3" and info "Died", webInfo becomes "Zone2_Quest3_Died"; any other name is
    /// passed through unchanged. The page function receives the raw name, the expanded name and the
    /// current money.
    /// </summary>
    public void SendWebTrend(string info)
    {
        string webInfo = "";

        if (info == "Quest")
            webInfo += "Zone" + currentLevel + "_Quest" + currentQuestId;
        else if (info == "Conversation")
            webInfo += "Zone" + currentLevel + "_Conversation";
        else if (info == "Unlocker")
            webInfo += "Zone" + currentLevel + "_Unlocker";
        else if (info == "Died")
            webInfo += "Zone" + currentLevel + "_Quest" + currentQuestId + "_Died";
        else if (info == "TheMayor")
            webInfo += "Zone" + currentLevel + "_Quest" + currentQuestId + "_TheMayor";
        else if (info == "SaveAndQuit")
            webInfo += "Zone" + currentLevel + "_Quest" + currentQuestId + "_SaveAndQuit";
        else
            webInfo += info;

        Application.ExternalCall("siteTracking", new object[] { info, webInfo, money });
    }

    /// <summary>
    /// Always prefixes the zone. For example, with currentLevel 4 and info "Door", webInfo becomes
    /// "Zone4_Door". It is sent to the page along with the question and the money.
    /// </summary>
    public void SendWebTrendUnlocker(string info, string question)
    {
        string webInfo = "";
        
        webInfo += "Zone" + currentLevel + "_" + info;

        Application.ExternalCall("unlockerTracking", new object[] { info, webInfo, question, money });
    }

    public void Main()
    {
    }
}
