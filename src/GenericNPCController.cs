/*
 * Drives an NPC's legacy Animation clips and body texture. Start puts the clips on layer 0,
 * looping, with land and startfly playing once if present, then starts talking, bowl flight or
 * hover flight depending on the inspector flags. Other scripts call HoverFly, Land and Talk to
 * switch states, while PresentBowl and Eat play one-shot clips on layer 1 over the base loop.
 * Update calls SimpleMove with zero each frame so the CharacterController still applies gravity;
 * characterController is assigned only in Main.
 */
using System.Collections;
using UnityEngine;

public class GenericNPCController : MonoBehaviour {

	public bool isTalking = false;
	public bool blingOn = false;

	private CharacterController characterController;

	public Texture2D regTexture;
	public Texture2D bowlTexture;

	// Start
	public void Start() {
		animation.wrapMode = WrapMode.Loop;
		animation["hoverfly"].layer = 0;
		animation["talk"].layer = 0;
		if(animation["land"]) {
			animation["land"].layer = 0;
			animation["land"].wrapMode = WrapMode.Once;
		}
		if(animation["startfly"]) {
			animation["startfly"].layer = 0;
			animation["startfly"].wrapMode = WrapMode.Once;
		}
		animation.Stop();
		
		// When regTexture is unset, it is captured from the renderer so HoverFly can restore it
		// after BowlFly swaps in bowlTexture.
		if(regTexture == null)
			regTexture = GetComponentInChildren<Renderer>().material.GetTexture("_MainTex") as Texture2D;
		
		if(isTalking) { 
			Talk();
		}
		else if (blingOn) {
			this.GetComponentInChildren<HoneyBlingNPC>().blingOn = true;
			BowlFly();
		}
		else {
			StartCoroutine(HoverFly());
		}
	}

	public void Update() {
		characterController.SimpleMove(Vector3.zero);
	}

	public IEnumerator HoverFly() {
		GetComponentInChildren<Renderer>().material.SetTexture("_MainTex", regTexture);
		if(animation["startfly"]) {
			animation.CrossFade("startfly");
			yield return new WaitForSeconds(animation["startfly"].length);
		}
		animation.CrossFade("hoverfly");
	}

	public void Land() {
		if(animation["land"])
			animation.CrossFade("land");
	}

	public void Talk() {
		animation.CrossFade("talk");
	}

	public void BowlFly() {
		GetComponentInChildren<Renderer>().material.SetTexture("_MainTex", bowlTexture);
		animation["bowlfly"].layer = 0;
		animation.CrossFade("bowlfly");	
	}

	public void PresentBowl() {
		animation["presentbowlfly"].layer = 1;
		animation["presentbowlfly"].wrapMode = WrapMode.Once;
		animation.CrossFade("presentbowlfly");
	}

	public void Eat() {
		animation["energize"].layer = 1;
		animation["energize"].wrapMode = WrapMode.Once;
		animation.CrossFade("energize");
	}

	public void Main () {
		characterController = GetComponent<CharacterController>();
	}
}
