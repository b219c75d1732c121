/*
 * Drives the hub zone's progress and ending. It shows gems for finished zones, sets which
 * characters are active from completion state, and counts removed switches until the win sequence
 * runs. YouWin kills the boss characters, destroys the tracked baddies, loads the outro movie and
 * starts PlayVideo, which Update then re-runs every frame to catch the movie's end. The started,
 * playing and done flags order that sequence, and the skip button in OnGUI ends it early through
 * the same flags.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class Zone1Controller : MonoBehaviour
{
    public PlayerController buzz;

    public Transform gemParticleEffect;

    public AudioClip gemSound;

    public GameObject[] gems;

    public Texture2D videoBack;

    public GameObject mayor;

    public GameObject citizen;

    public GameObject maddy;

    public GameObject beebot;

    public GameObject quest1Char;

    public GameObject antennas;

    public GameObject sounds;

    public int switchCount = 12;

    /// <summary>
    /// Filled through AddBaddy; YouWin pops and destroys every entry.
    /// </summary>
    private UnityScript.Lang.Array baddies = new UnityScript.Lang.Array();

    public GUISkin guiSkin;

    public Texture2D dialogueImage;

    public Vector2 dialogueOffset = new Vector2(0, 0);

    public float nativeVerticalResolution = 640f;

    public string objectiveText = string.Empty;

    public Texture2D objectiveImage;

    private string url = "outro.ogv";

    private MovieTexture movieTexture;

    /// <summary>
    /// started is set once PlayVideo begins the outro, playing while the movie is on screen, and
    /// done after it ends or is skipped; done stops any later PlayVideo call from acting.
    /// </summary>
    private bool started = false;

    private bool playing = false;

    private bool done = false;

    private WWW www;

    public static Zone1Controller instance;

    public void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        // A gem is shown here only for a completed zone that is not the most recently completed
        // one; that zone's gem is left inactive.
        if (GameController.instance.zone1Complete && GameController.instance.GetLastCompletedZone() != "Zone1")
            this.gems[0].active = true;
        if (GameController.instance.zone2Complete && GameController.instance.GetLastCompletedZone() != "Zone2")
            this.gems[1].active = true;
        if (GameController.instance.zone3Complete && GameController.instance.GetLastCompletedZone() != "Zone3")
            this.gems[2].active = true;
        if (GameController.instance.zone4Complete && GameController.instance.GetLastCompletedZone() != "Zone4")
            this.gems[3].active = true;
        if (GameController.instance.zone5Complete && GameController.instance.GetLastCompletedZone() != "Zone5")
            this.gems[4].active = true;
        this.activateCitizen();
    }

    public void Update()
    {
        // Once started is set, a fresh PlayVideo runs every frame, and only its first branch can
        // act, once, when the playing movie stops.
        if (this.started) StartCoroutine_Auto(this.PlayVideo());
    }

    public void activateCitizen()
    {
        // With all five zones complete the boss fight flag is raised and only the citizen stays
        // active; otherwise the mayor shows, and the quest character shows until zone 1 is
        // complete.
        if (GameController.instance.zone1Complete && GameController.instance.zone2Complete && GameController.instance.zone3Complete && GameController.instance.zone4Complete && GameController.instance.zone5Complete)
        {
            GameController.instance.bossFightOn = true;
            this.mayor.SetActiveRecursively(false);
            this.quest1Char.SetActiveRecursively(false);
            this.citizen.SetActiveRecursively(true);
        }
        else
        {
            this.mayor.SetActiveRecursively(true);
            if (GameController.instance.zone1Complete)
                this.quest1Char.SetActiveRecursively(false);
            else this.quest1Char.SetActiveRecursively(true);
            this.citizen.SetActiveRecursively(false);
        }
    }

    public void MayorOff()
    {
        this.mayor.SetActiveRecursively(false);
    }

    public void MayorOn()
    {
        this.mayor.SetActiveRecursively(true);
    }

    public void activateBoss()
    {
        HUD.instance.setObjective(this.objectiveText, this.objectiveImage, 0);
        this.maddy.SetActiveRecursively(true);
        this.antennas.SetActiveRecursively(true);
        this.beebot.SetActiveRecursively(true);
    }

    public void DeactivateBoss()
    {
        this.maddy.SetActiveRecursively(false);
        this.beebot.SetActiveRecursively(false);
        this.antennas.SetActiveRecursively(false);
    }

    /// <summary>
    /// The id must be a valid index into gems; a negative id counts from the end.
    /// </summary>
    public System.Collections.IEnumerator activateGem(int id)
    {
        if (this.gemSound) AudioSource.PlayClipAtPoint(this.gemSound, this.transform.position);
        // Example: with five gems, id -1 gives index 4 and id 2 stays 2; an id below -Length or at
        // or above Length throws.
        int index = id < 0 ? id + this.gems.Length : id;
        Transform effect = (Transform)UnityEngine.Object.Instantiate(this.gemParticleEffect, this.gems[index].transform.position, this.gems[index].transform.rotation);
        yield return new WaitForSeconds(1);
        index = id < 0 ? id + this.gems.Length : id;
        this.gems[index].active = true;
        UnityEngine.Object.Destroy(effect.gameObject);
    }

    public void AddBaddy(GameObject baddy)
    {
        this.baddies.push(baddy);
    }

    public void SwitchRemoved()
    {
        // checked makes the decrement throw on integer underflow instead of wrapping; with the
        // default 12, the twelfth call brings the count to 0 and starts YouWin.
        this.switchCount = checked(this.switchCount - 1);
        if (!(this.switchCount > 0)) StartCoroutine_Auto(this.YouWin());
    }

    public System.Collections.IEnumerator YouWin()
    {
        this.maddy.SendMessage("Die");
        this.beebot.SendMessage("Die");
        yield return new WaitForSeconds(1);
        while (this.baddies.length > 0)
        {
            object baddy = this.baddies.pop();
            // The list holds plain object references, so this test skips only real nulls; Destroy
            // is called on everything else.
            if (baddy != null) UnityEngine.Object.Destroy((UnityEngine.Object)baddy);
        }
        yield return new WaitForSeconds(3);
        GameController.instance.SendWebTrend("GameComplete");
        this.buzz.RemoveControl();
        this.www = new WWW(this.url);
        this.movieTexture = this.www.movie;
        this.StartCoroutine_Auto(this.PlayVideo());
    }

    public System.Collections.IEnumerator PlayVideo()
    {
        // The movie was playing and has stopped, so the outro is over; setting done keeps this
        // branch from running again.
        if (!this.done && this.playing && !this.movieTexture.isPlaying)
        {
            GameController.instance.SendWebTrend("OutroCompleted");
            this.playing = false;
            this.done = true;
            ((PlayerController)GameObject.FindWithTag("Player").GetComponentInChildren(typeof(PlayerController))).CameraOn();
            if (this.sounds) this.sounds.SetActiveRecursively(true);
            HUD.instance.openWinWindow("BUZZ OUR HERO!", "You saved the day BUZZ!\nYou also collected: " + GameController.instance.money.ToString() + " Honey Money!\nWe award you the title: \n" + this.WinTitle());
            Fade.instance.adjVolume = true;
            Fade.instance.fadeIn(this.videoBack);
        }
        else if (!this.playing && !this.started && !this.done)
        {
            // Runs only on the first call, which comes from YouWin; setting started is what makes
            // Update begin polling.
            GameController.instance.SendWebTrend("OutroStarted");
            this.started = true;
            while (!this.movieTexture.isReadyToPlay)
            {
                yield return null;
            }
            // After the fade to the backdrop and a one-second wait, the camera, boss characters
            // and ambient sounds are switched off before the movie and its audio start together.
            Fade.instance.fadeOut(this.videoBack);
            yield return new WaitForSeconds(1);
            ((PlayerController)GameObject.FindWithTag("Player").GetComponentInChildren(typeof(PlayerController))).CameraOff();
            this.DeactivateBoss();
            if (this.sounds) this.sounds.SetActiveRecursively(false);
            Fade.instance.adjVolume = false;
            AudioListener.volume = 1;
            this.audio.clip = this.movieTexture.audioClip;
            this.movieTexture.Play();
            this.audio.Play();
            this.playing = true;
        }
    }

    public string WinTitle()
    {
        string result = "HONEY LOVER";
        int money = GameController.instance.money;
        // Thresholds are strict: 401 or more gives HONEY DEFENDER, exactly 400 gives HONEY
        // WARRIOR, 150 gives HONEY SQUIRE, and 100 or less keeps HONEY LOVER.
        if (money > 400) result = "HONEY DEFENDER";
        else if (money > 300) result = "HONEY WARRIOR";
        else if (money > 200) result = "HONEY NUT HERO";
        else if (money > 100) result = "HONEY SQUIRE";
        return result;
    }

    public void OnGUI()
    {
        GUI.skin = this.guiSkin;
        GUI.depth = -2000;
        // The GUI is scaled so nativeVerticalResolution units span the screen height, and the
        // width in those units follows the aspect ratio; at 1280x720 with 640, the width is about
        // 1137.8, so the 612x384 movie starts near x 262.9, y 128.
        float nativeHorizontalResolution = this.nativeVerticalResolution / Screen.height * Screen.width;
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(Screen.height / this.nativeVerticalResolution, Screen.height / this.nativeVerticalResolution, 1));
        if (this.playing)
        {
            GUI.DrawTexture(new Rect(nativeHorizontalResolution / 2 - 306, this.nativeVerticalResolution / 2 - 192, 612, 384), this.movieTexture);
            if (GUI.Button(new Rect(nativeHorizontalResolution / 2 - this.dialogueImage.width / 4 - 5, this.nativeVerticalResolution - this.dialogueOffset.y - 170, 278, 45), "Skip Video"))
            {
                // Skipping repeats the end-of-movie steps of PlayVideo, but fades in without the
                // backdrop texture, and sets done so later PlayVideo calls do nothing.
                GameController.instance.SendWebTrend("OutroSkipped");
                this.playing = false;
                this.movieTexture.Stop();
                this.audio.Stop();
                this.done = true;
                ((PlayerController)GameObject.FindWithTag("Player").GetComponentInChildren(typeof(PlayerController))).CameraOn();
                if (this.sounds) this.sounds.SetActiveRecursively(true);
                HUD.instance.openWinWindow("BUZZ OUR HERO!", "You saved the day BUZZ!\nYou also collected: " + GameController.instance.money.ToString() + " Honey Money!\nWe award you the title of " + this.WinTitle() + "!");
                Fade.instance.adjVolume = true;
                Fade.instance.fadeIn();
            }
        }
    }

    public void Main()
    {
    }
}
