/*
 * Draws a full-screen texture over the GUI whose alpha moves toward 0 or 1. fadeIn and fadeOut set
 * the direction, and the static instance set in Awake lets other scripts call them.
 */
using System;
using UnityEngine;

[Serializable]
public class IntroFade : MonoBehaviour
{
	public Texture2D fadeOutTexture;
	public float fadeSpeed = 0.3f;
	public int drawDepth = -1000;
	public GUIStyle titleStyle;
	float alpha = 1f;
	int fadeDir = -1;
	public static IntroFade instance;
	bool showLevelLabel = false;
	
	public virtual void Awake()
	{
		instance = this;
	}
	
	public virtual void OnGUI()
	{
		// alpha moves by frame time and is clamped, so at fadeSpeed 0.3 going from 0 to 1 takes
		// about 3.3 seconds.
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);
		float a = alpha;
		Color c = GUI.color;
		float tempf0;
		c.a = tempf0 = a;
		Color tempCol;
		GUI.color = tempCol = c;
		// A lower GUI.depth draws on top, so -1000 covers IntroMenu's GUI at 5; the film is drawn
		// just above it.
		GUI.depth = drawDepth;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
	}
	
	public virtual void fadeIn()
	{
		fadeDir = -1;	
	}
	
	public virtual void fadeOut()
	{
		fadeDir = 1;
		showLevelLabel = true;
	}
	
	public virtual void Start()
	{
		// With alpha at 0 and fadeDir at -1, the overlay stays invisible until fadeOut is called.
		alpha = 0;
	}
}
