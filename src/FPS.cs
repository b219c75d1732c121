/*
 * Shows a frame rate in the attached GUIText, refreshed every updateInterval seconds; Start turns
 * the component off if no GUIText exists.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GUIText))]
public class FPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private float accum = 0;
    private int frames = 0;
    private float timeleft;

    public void Start ()
    {
        if( !(guiText != null) )
        {
            print ("FramesPerSecond needs a GUIText component!");
            enabled = false;
            return ;
        }
        timeleft = updateInterval;
    }

    public void Update ()
    {
        timeleft -= Time.deltaTime;
        // Sums per-frame rates scaled by timeScale, so the shown mean of rates 50 and 70 is 60.00.
        accum += Time.timeScale/Time.deltaTime;
        frames++;
        
        if(!(timeleft > 0.0f))
        {
            guiText.text = (accum/frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
