/*
 * Draws a full-screen overlay whose opacity moves toward clear or opaque on each GUI pass, with
 * listener volume following it when adjVolume is set. The fade methods only set direction, texture
 * and label mode, and OnGUI applies them. Awake publishes the static instance, and Start begins
 * fully opaque and fades in.
 */
using UnityEngine;
using System;

[Serializable]
public class Fade : MonoBehaviour
{

	public GUISkin guiSkin;
	public Texture2D fadeOutTexture;
	public float fadeSpeed = 0.3f;
	public float nativeVerticalResolution = 640f;
	public int drawDepth = -1000;
	public GUIStyle titleStyle;
	public bool adjVolume = true;
	private float alpha = 1.0f;
	private int fadeDir = -1;
	public bool showLevelLabel = false;
	private Texture2D fadeTexture;
	public static Fade instance;
	private AudioListener listener;

	public void Awake()
	{
		Fade.instance = this;
	}

	public void OnGUI()
	{
		// Scales GUI coordinates into a 640-unit-high virtual screen.
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, 
			new Vector3(Screen.height/640f, 
							Screen.height/640f, 1));

		if (!listener)
			listener = (AudioListener)GameObject.FindWithTag("Player").GetComponentInChildren(typeof(AudioListener));

		// Alpha changes by fadeSpeed per second, so at 0.3 a full fade takes about 3.3 seconds.
		// The clamp holds it between 0 and 1.
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);
		if (adjVolume)
			AudioListener.volume = 1 - alpha;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.depth = drawDepth;

		// Virtual screen width: at 1920x1080 this is 640/1080*1920, about 1138.
		float actualScreenWidth = nativeVerticalResolution / Screen.height * Screen.width;

		if (showLevelLabel)
		{
			float width = (GameController.instance.zone1Splash.width - actualScreenWidth) / 2;

			GUI.depth = 0;
			Texture loadingText = (Texture)GameController.instance.loadingText;
			GUI.DrawTexture(new Rect(actualScreenWidth / 2 - loadingText.width / 2, 
				nativeVerticalResolution - loadingText.height, 
				loadingText.width, 
				loadingText.height),
				loadingText );
		}
		else {
			GUI.DrawTexture(new Rect(0, 0, actualScreenWidth, nativeVerticalResolution), fadeTexture);
		}
	}

	public void fadeIn()
	{
		showLevelLabel = false;
		fadeTexture = fadeOutTexture;
		fadeDir = -1;
	}

	/// <summary>
	/// The bool overloads keep whatever fadeTexture was last set.
	/// </summary>
	public void fadeIn(bool showLevel)
	{
		showLevelLabel = showLevel;
		fadeDir = -1;
	}

	public void fadeIn(Texture2D picture)
	{
		showLevelLabel = false;
		fadeTexture = picture;
		fadeDir = -1;
	}

	public void fadeOut()
	{
		showLevelLabel = false;
		fadeTexture = fadeOutTexture;
		fadeDir = 1;
	}

	public void fadeOut(bool showLevel)
	{
		showLevelLabel = showLevel;
		fadeDir = 1;
	}

	public void fadeOut(Texture2D picture)
	{
		showLevelLabel = false;
		fadeTexture = picture;
		fadeDir = 1;
	}

	public void Start()
	{
		Fade fade = this;
		fade.alpha = 1;
		fade.fadeIn();
	}

	public void Main()
	{
	}
}
