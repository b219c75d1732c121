/*
 * Plays the intro movie full screen with its sound and removes its own object when the movie ends
 * or Skip is pressed. Start begins loading the movie, Update starts it once ready and destroys the
 * object once it stops after playing, and OnGUI draws it while playing.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class introvideo : MonoBehaviour
{
    private string url = "intro.ogv";

    private MovieTexture movieTexture;

    private bool playing = false;

    private bool done = false;

    public float nativeVerticalResolution = 640f;

    public System.Collections.IEnumerator Start()
    {
        // The movie is assigned before the first yield, so it is already set when Update first
        // reads it.
        WWW www = new WWW(this.url);
        this.movieTexture = www.movie;
        while (!this.movieTexture.isReadyToPlay)
        {
            yield return null;
        }
    }

    public void Update()
    {
        // Checked first, so a finished movie leads to destruction rather than being started again.
        if (this.playing && !this.movieTexture.isPlaying)
        {
            this.playing = false;
            UnityEngine.Object.Destroy(this.gameObject);
        }
        else if (this.movieTexture.isReadyToPlay && !this.movieTexture.isPlaying)
        {
            this.movieTexture.Play();
            this.audio.clip = this.movieTexture.audioClip;
            this.audio.Play();
            this.playing = true;
        }
    }

    public void OnGUI()
    {
        float nativeHorizontalResolution = this.nativeVerticalResolution / Screen.height * Screen.width;
        if (this.playing)
        {
            // The movie fills the real screen, while the button below uses virtual coordinates
            // scaled so that 640 units fill the screen height.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.movieTexture);
            GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(Screen.height / 640f, Screen.height / 640f, 1f));
            if (GUI.Button(new Rect(nativeHorizontalResolution / 2 - 139, this.nativeVerticalResolution / 2 - 70, 278, 30), "Skip")) UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    public void Main()
    {
    }
}
