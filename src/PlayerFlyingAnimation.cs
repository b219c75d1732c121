/*
 * Sets up and drives legacy Animation clips for a flying character. Start puts one-shot clips on
 * higher layers, with their speeds, above the looping layer-0 clips and begins with hoverfly;
 * Update picks a fly clip each frame.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Third Person Player/Flying Animation")]
public class PlayerFlyingAnimation : MonoBehaviour
{
    private bool flying = false;
    private bool startedFlying = false;

    public Transform buzz;
    public Texture2D buzzWand;
    public Texture2D buzzBowl;
    public Material material;

    public void Start ()
    {
        animation.wrapMode = WrapMode.Loop;
        animation["idle"].layer = 0;
        animation["fast-fly"].layer = 0;
        // Higher layers take precedence, so these once-only clips play over the layer-0 loops.
        animation["startfly"].layer = 1;
        animation["startfly"].speed = 2.0f;
        animation["startfly"].wrapMode = WrapMode.Once;
        animation["land"].layer = 2;
        animation["land"].speed = 2.0f;
        animation["land"].wrapMode = WrapMode.Once;
        animation["jump"].layer = 3;
        animation["jump"].speed = 1.0f;
        animation["jump"].wrapMode = WrapMode.Once;
        animation["energize"].layer = 4;
        animation["energize"].wrapMode = WrapMode.Once;
        animation["bling"].layer = 4;
        animation["bling"].wrapMode = WrapMode.Once;
        animation["bling"].speed = 2.0f;
        animation.Stop();
        animation.Play("hoverfly");
    }

    public void Update ()
    {
        animation.CrossFade("fast-fly", 0.25f);
        flying = true;

        // A nonzero horizontal axis replaces the fast-fly fade requested above in the same frame
        // with a left or right variant.
        if (Input.GetAxis ("Horizontal") < 0)
            animation.CrossFade("fast-fly-left", 0.25f);

        else if (Input.GetAxis ("Horizontal") > 0)
            animation.CrossFade("fast-fly-right", 0.25f);
    }
}
