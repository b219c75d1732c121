/*
 * Chooses and blends the player's animation clips and plays its sounds from input and from the
 * PlayerController on the same object. Start sets each clip's layer, speed and wrap mode once.
 * Update then reads the controller every frame and cross-fades between hovering, jumping and
 * landing. It keeps the flying flag across frames so that landing follows only after flight or a
 * grounded jump. The other public methods trigger one-off reactions: landing clips, the energize
 * clip with a texture swap on buzz, and a delayed bling sound.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Third Person Player/Third Person Player Animation")]
public class PlayerAnimation : MonoBehaviour
{
    private bool flying = false;
    private bool startedFlying = false;

    public Transform buzz;
    public Texture2D buzzWand;
    public Texture2D buzzBowl;
    public Material material;


    // Some variables to store the various sound effects
    public AudioClip flySound;
    public AudioClip jumpSound;
    public AudioClip landSound;
    public AudioClip eatSound;
    public AudioClip blingSound;

    public void Start()
    {
        // Every clip loops by default; the one-shot clips below override this with WrapMode.Once
        // so they play through once and give way to the layer-0 loop underneath.
        animation.wrapMode = WrapMode.Loop;

        // Higher layers take priority, so jump (3) shows over land (2), which shows over startfly
        // and the shots (1); the hover and idle loops share layer 0 and replace one another on
        // cross-fade.
        animation["idle"].layer = 0;
        animation["hoverfly"].layer = 0;
        animation["backward-higher"].layer = 0;
        animation["startfly"].layer = 1;
        animation["startfly"].speed = 2;
        animation["startfly"].wrapMode = WrapMode.Once;
        animation["land"].layer = 2;
        animation["land"].speed = 2;
        animation["land"].wrapMode = WrapMode.Once;
        animation["jump"].layer = 3;
        animation["jump"].speed = 1;
        animation["jump"].wrapMode = WrapMode.Once;
        animation["energize"].layer = 4;
        animation["energize"].wrapMode = WrapMode.Once;
        animation["bling"].layer = 4;
        animation["bling"].wrapMode = WrapMode.Once;
        animation["bling"].speed = 2;
        animation["shootA"].layer = 1;
        animation["shootA"].wrapMode = WrapMode.Once;
        animation["shootB"].layer = 1;
        animation["shootB"].wrapMode = WrapMode.Once;

        // Stops any clip that started on its own, so the character begins from idle alone.
        animation.Stop();
        animation.Play("idle");
    }

    public void Update()
    {
        PlayerController controller = (PlayerController)GetComponent(typeof(PlayerController));
        if (controller.IsControllable())
        {
            if (Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal") != 0)
            {
                if (!flying && !controller.IsJumping())
                    animation.CrossFade("startfly");
                if (!audio.isPlaying)
                    audio.Play();

                if (Input.GetAxis("Vertical") < 0)
                    animation.CrossFade("backward-higher", 0.25f);
                else
                    animation.CrossFade("hoverfly", 0.25f);

                flying = true;

                // Sideways input is checked after the forward or backward choice, so a left or
                // right hover clip takes over from it in the same frame.
                if (Input.GetAxis("Horizontal") < 0)
                    animation.CrossFade("hoverfly-left", 0.25f);
                else if (Input.GetAxis("Horizontal") > 0)
                    animation.CrossFade("hoverfly-right", 0.25f);
            }
            else if ((!controller.IsMoving() && flying) || (controller.IsGrounded() && controller.IsJumping()))
            {
                // Reached when input stops after flying, or when the player touches ground during
                // a jump.
                bool otherPlatform = false;
                RaycastHit hit;
                Vector3 pos = this.transform.position;
                pos.y += 1;

                // The ray starts one unit above the player's position, so a surface right at the
                // feet is still found; a hit on layer 4 keeps the hover going instead of landing.
                if (Physics.Raycast(pos, -Vector3.up, out hit))
                {
                    if (hit.transform.gameObject.layer == 4)
                        otherPlatform = true;
                }

                if (!otherPlatform)
                {
                    audio.Stop();
                    if (landSound)
                        audio.PlayOneShot(landSound);

                    animation.CrossFade("land");
                    // Idle fades in on layer 0 while land plays once on layer 2 above it, so land
                    // is seen first and idle shows once it ends.
                    animation.CrossFade("idle", 0.25f);

                    // Clearing flying lets the next movement input replay startfly.
                    flying = false;
                }
                else
                {
                    animation.CrossFade("hoverfly", 0.25f);
                }

                otherPlatform = false;
            }

            if (Input.GetButtonDown("Jump"))
            {
                if (jumpSound)
                    audio.PlayOneShot(jumpSound);

                animation.CrossFade("jump");
                // A jump from the ground also starts the hover loop and its sound, because flight
                // has not begun yet.
                if (!flying)
                {
                    animation.CrossFade("hoverfly", 0.25f);
                    if (!audio.isPlaying)
                        audio.Play();
                }
            }
        }
        else if ((!controller.IsMoving() && flying) || (controller.IsGrounded() && controller.IsJumping()))
        {
            // Without control, landing skips the raycast, so it happens over any surface.
            audio.Stop();
            if (landSound)
                audio.PlayOneShot(landSound);

            animation.CrossFade("land");
            animation.CrossFade("idle", 0.25f);

            flying = false;
        }
    }

    public void DidLand()
    {
        // Ignored while flying, so a ground contact during flight does not cut the hover.
        if (!flying)
        {
            animation.CrossFade("land");
            animation.CrossFade("idle", 0.25f);
        }
    }

    public void Land()
    {
        animation.CrossFade("land");
        animation.CrossFade("idle", 0.25f);
    }

    public void EnergizeOn()
    {
        // EnergizeOff puts the wand texture back on the same material.
        buzz.renderer.material.SetTexture("_MainTex", buzzBowl);
        if (eatSound)
            audio.PlayOneShot(eatSound);
        animation.CrossFade("energize");
    }

    public void EnergizeOff()
    {
        buzz.renderer.material.SetTexture("_MainTex", buzzWand);
    }

    public IEnumerator Bling()
    {
        // The bling sound follows half a second after the clip starts; this only happens when the
        // method runs as a coroutine.
        animation.CrossFade("bling");
        yield return new WaitForSeconds(0.5f);
        if (blingSound)
            audio.PlayOneShot(blingSound);
    }
}
