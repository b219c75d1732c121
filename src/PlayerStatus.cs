/*
 * Tracks the player's health and runs the scripted sequences that move or revive the player.
 * ApplyDamage plays a struck sound and animation, and tells the HUD when health lands on 2. It
 * starts the Die coroutine on the hit that takes health from above zero to zero or below. Die and
 * the same-level reposition coroutines share one pattern: take away control and collisions, fade
 * out, move or reset the player, fade in, show a brief particle effect, then give back control and
 * collisions. Awake publishes the component through the static instance so other scripts can reach
 * it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerStatus : MonoBehaviour {

	public Transform buzz;
	public int health = 6;
	public int maxHealth = 6;
	public AudioClip struckSound;
	public AudioClip deathSound;
	public AudioClip diedSound;
	public AudioClip thumpSound;
	public AudioClip lowHealthSound;
	public Transform aliveParticleEffect;
	public Quest currentQuest;
	/// <summary>
	/// Assigned in Awake, so if several PlayerStatus components exist, the last one to wake is the
	/// one stored here.
	/// </summary>
	public static PlayerStatus instance;
	public void Start() {
		// Struck runs once on layer 1 so it plays over base-layer animations such as idle; defeat
		// runs once on layer 0.
		animation["struck"].wrapMode = WrapMode.Once;
		animation["struck"].layer = 1;
		
		animation["defeat"].wrapMode = WrapMode.Once;
		animation["defeat"].layer = 0;
	}
    public void Awake() {
    	instance = this;
    }
	public void ApplyDamage (int damage) {
		if(struckSound)
		  AudioSource.PlayClipAtPoint(struckSound, transform.position);

		animation.CrossFade("struck");
		health = health - damage;
		// Only an exact landing on 2 triggers the warning: health 3 hit for 2 drops to 1 and skips
		// it.
		if(health == 2) {
		  if(lowHealthSound)
		    AudioSource.PlayClipAtPoint(lowHealthSound, transform.position);
		  HUD.instance.healthLow();	
		}
		// The hit that takes health to zero or below starts the death sequence; later hits while
		// it runs do not start another.
		if (health <= 0 && health + damage > 0)
			StartCoroutine(Die());
	}
	/// <summary>
	/// Caps health at maxHealth: with health 4, maxHealth 6 and powerUp 5, the sum 9 is not below
	/// 6, so health becomes 6. Nothing changes if health is already at or above maxHealth.
	/// </summary>
	public void AddHealth (int powerUp) {
		if (health < maxHealth) {
			if ((health + powerUp) < maxHealth) {
				health = health + powerUp;
			} else { 
				health = maxHealth;
			} 
		} 
	}
	public void RepositionToQuestgiver() {
		PlayerController controller = (PlayerController)GetComponent(typeof(PlayerController));
		// Puts the player 4 units along the quest object's local forward axis; currentQuest must
		// already be set, usually through SetCurrentQuest.
		Vector3 npcPosition = currentQuest.transform.TransformPoint(0, 0, 4);
		transform.position = npcPosition;
		animation.Play("idle");
	}
	/// <summary>
	/// The model and collisions stay off while the player is moved to a point 3 units down and 1.9
	/// forward in the quest's local space. The fade out and fade in follow across three 0.25 second
	/// waits.
	/// </summary>
	public IEnumerator RepositionToQuestgiver(Quest myQuest) {
		buzz.renderer.enabled = false;
		
		((CharacterController)GetComponent(typeof(CharacterController))).detectCollisions = false;	
		
		HUD.instance.closeWindows();
	
		animation.Play("idle");
		Vector3 npcPosition = myQuest.transform.TransformPoint(0, -3, 1.9f);
		transform.position = npcPosition;
    yield return new WaitForSeconds(.25f);
		
		
		Fade.instance.fadeOut();
    yield return new WaitForSeconds(.25f);
		
		buzz.renderer.enabled = true;
		((CharacterController)GetComponent(typeof(CharacterController))).detectCollisions = true;
    yield return new WaitForSeconds(.25f);
		
		Fade.instance.fadeIn();
		
	}
	public IEnumerator RepositionToQuestgiverSameLevel(Quest myQuest) {
		PlayerController controller = (PlayerController)GetComponent(typeof(PlayerController));
    	controller.RemoveControl();
		
		((CharacterController)GetComponent(typeof(CharacterController))).detectCollisions = false;
		
    Fade.instance.fadeOut();
    yield return new WaitForSeconds(1);	
		
		buzz.renderer.enabled = false;
		Vector3 npcPosition = myQuest.transform.TransformPoint(0, -3, 1.9f);
		transform.position = npcPosition;
		animation.Play("idle");
		// The quest's position in the player's local space gives the turn needed to face it: a
		// relative point of (1, 0, 1) gives Atan2 of 45 degrees, a turn to the right.
		Vector3 relativePos = transform.InverseTransformPoint(myQuest.transform.position);
		float heading = Mathf.Atan2(relativePos.x, relativePos.z) * Mathf.Rad2Deg;
 		transform.Rotate(0, heading, 0);
    Fade.instance.fadeIn();
    yield return new WaitForSeconds(1);
    
    if(deathSound)
      AudioSource.PlayClipAtPoint(deathSound, transform.position);
      
    Transform sparkles = (Transform)Instantiate(aliveParticleEffect, transform.position, transform.rotation);
    
    buzz.renderer.enabled = true;
    yield return new WaitForSeconds(1);
    
    Destroy(sparkles.gameObject);
    controller.AddControl();
    ((CharacterController)GetComponent(typeof(CharacterController))).detectCollisions = true;
           
	}
	/// <summary>
	/// Works like RepositionToQuestgiverSameLevel, but the target is any transform rather than a
	/// quest.
	/// </summary>
	public IEnumerator RepositionToTransform(Transform npcTransform) {
		PlayerController controller = (PlayerController)GetComponent(typeof(PlayerController));
    	controller.RemoveControl();
		
		((CharacterController)GetComponent(typeof(CharacterController))).detectCollisions = false;
		
    Fade.instance.fadeOut();
    yield return new WaitForSeconds(1);	
		
		buzz.renderer.enabled = false;
		Vector3 npcPosition = npcTransform.TransformPoint(0, -3, 1.9f);
		transform.position = npcPosition;
		animation.Play("idle");
		Vector3 relativePos = transform.InverseTransformPoint(npcTransform.position);
		float heading = Mathf.Atan2(relativePos.x, relativePos.z) * Mathf.Rad2Deg;
 		transform.Rotate(0, heading, 0);
    Fade.instance.fadeIn();
    yield return new WaitForSeconds(1);
    
    if(deathSound)
      AudioSource.PlayClipAtPoint(deathSound, transform.position);
      
    Transform sparkles = (Transform)Instantiate(aliveParticleEffect, transform.position, transform.rotation);
    
    buzz.renderer.enabled = true;
    yield return new WaitForSeconds(1);
    
    Destroy(sparkles.gameObject);
    controller.AddControl();
    ((CharacterController)GetComponent(typeof(CharacterController))).detectCollisions = true;
           
	}
	/// <summary>
	/// Control and collisions stay off from the start of the defeat animation until one of the
	/// respawn branches gives them back.
	/// </summary>
	public IEnumerator Die () {
	    PlayerController controller = (PlayerController)GetComponent(typeof(PlayerController));
    	controller.RemoveControl();
		
		((CharacterController)GetComponent(typeof(CharacterController))).detectCollisions = false;
		
		GameController.instance.SendWebTrend("Died");

                
    if(diedSound)
      AudioSource.PlayClipAtPoint(diedSound, transform.position);
      
		animation.CrossFade("defeat");

    // Waits the full length of the defeat clip before the thump and the choice of outcome.
    yield return new WaitForSeconds(animation["defeat"].length);
    
    if(thumpSound)
      AudioSource.PlayClipAtPoint(thumpSound, transform.position);
      
    // During a boss fight, this method does not restore control or collisions; StartDownload takes
    // over.
    if(GameController.instance.bossFightOn) {
      GameController.instance.StartDownload("Zone1",0);
    }
    else if (!currentQuest) {
      Fade.instance.fadeOut();
      yield return new WaitForSeconds(1);
      
		  buzz.renderer.enabled = false;
		  health = maxHealth;
    
      Fade.instance.fadeIn();
      yield return new WaitForSeconds(1);		
		  
          
      if(deathSound)
        AudioSource.PlayClipAtPoint(deathSound, transform.position);
        
      Transform sparkles = (Transform)Instantiate(aliveParticleEffect, transform.position, transform.rotation);
      
      buzz.renderer.enabled = true;
      yield return new WaitForSeconds(1);
      
      Destroy(sparkles.gameObject);
      controller.AddControl();
      ((CharacterController)GetComponent(typeof(CharacterController))).detectCollisions = true;
    }
    else if (currentQuest.questID == "5")
    {
      Fade.instance.fadeOut();
      yield return new WaitForSeconds(1);
      GameController.instance.loadGame = true;
      GameController.instance.LoadMyLevel(GameController.instance.levelLoad);
    }
    else{

      Fade.instance.fadeOut();
      yield return new WaitForSeconds(1);
      
		  buzz.renderer.enabled = false;
		  health = maxHealth;
      
      // Respawns 3 units ahead of the quest giver and 3 down, then turns to face it, using the
      // same heading math as the reposition methods.
      Vector3 npcPosition = currentQuest.transform.TransformPoint(0, -3, 3);
      transform.position = npcPosition;
      animation.Play("idle");
      Vector3 relativePos = transform.InverseTransformPoint(currentQuest.transform.position);
      float heading = Mathf.Atan2(relativePos.x, relativePos.z) * Mathf.Rad2Deg;
      transform.Rotate(0, heading, 0);
      Fade.instance.fadeIn();
      yield return new WaitForSeconds(1);
      
      if(deathSound)
        AudioSource.PlayClipAtPoint(deathSound, transform.position);
        
      Transform sparkles2 = (Transform)Instantiate(aliveParticleEffect, transform.position, transform.rotation);
      
      buzz.renderer.enabled = true;
      yield return new WaitForSeconds(1);
      
      Destroy(sparkles2.gameObject);
      controller.AddControl();
      ((CharacterController)GetComponent(typeof(CharacterController))).detectCollisions = true;
      
    }
            

  }
    public void Disappear() {
    	buzz.renderer.enabled = false;
    }
    
    public void Reappear() {
    	buzz.renderer.enabled = true;
    }
    
    /// <summary>
    /// Storing the quest also reports it to GameController.FinishQuest by ID, so current must not
    /// be null.
    /// </summary>
    public void SetCurrentQuest(Quest current) {
    	currentQuest = current;
    	GameController.instance.FinishQuest(currentQuest.questID);
    }
    
    public Quest GetCurrentQuest() {
    	return currentQuest;
    }
}
