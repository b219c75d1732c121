using System;
using UnityEngine;

[AddComponentMenu("Quest Giver Props/Quest Pickup")]
[RequireComponent(typeof(SphereCollider))]
[Serializable]
public class QuestPickup : MonoBehaviour
{
	//This is the type of pickup, permanent (destroyed) or collection (particle) 
	public PickType pickType = PickType.Pickup; 
  	public int amount = 1;
  	//This is the sound that plays when the item is picked up
  	public AudioClip sound; 
  	//This is the volume of the pickup   
  	public float soundVolume = 2.0f;
	//This is the specific name of the pickup (should be unique) used by the inventory to identify. 
  	public string pickUpName = "ChangeThis";
  	//You should not edit this, makes sure to not play sound twice when destroying pickup
  	private bool used = false;
  	private DroppableMover mover = null;
	
	public void Start ()
	{
		mover = (DroppableMover)GetComponent(typeof(DroppableMover));
	}
	
	public void OnTriggerEnter (Collider col) 
	{
    	PlayerStatus player = (PlayerStatus)col.GetComponent(typeof(PlayerStatus));
    	if(player == null)
    		return;
    	Quest q = player.GetCurrentQuest();
    	if(q == null)
    		return;
    	GameObject parent = q.getCollectionType();
    	if(parent)
    	{
			Component[] pick = parent.GetComponentsInChildren(typeof(QuestPickup));
			QuestPickup peer = null;
			foreach(QuestPickup q1 in pick)
			{
				if(this == q1)
				{
					peer = q1;
					break;
				}
			}
			// Inactive quests collect nothing.
			if(peer && !(q.getQuestStatus() == QuestStatus.Inactive))
			{
				Debug.Log(q.getQuestStatus());
				PlayerController controller = (PlayerController)col.GetComponent(typeof(PlayerController));
    			if(controller == null)
    				return;
    			// Ignored while the mover is still active.
    			if(mover && mover.enabled)
    				return;
    			if(used)
    				return;
    			q.addAmount();
    			// Stops a second count while the object awaits destruction or stays in the scene.
    			used = true;
				if(sound)
					AudioSource.PlayClipAtPoint(sound, transform.position, soundVolume);
				if(animation && animation.clip)
				{
					animation.Play();
					
					// Pickup is destroyed after its animation, while other types stay with their
					// particles stopped. With no animation, every type is destroyed at once.
					if(pickType == PickType.Pickup)
						Destroy(gameObject,animation.clip.length);
					else
					{
						ParticleEmitter emitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
						if(emitter)
							emitter.emit = false;
					}
				}
				else
				{
					Destroy(gameObject);
				}
				
			}
		}
	}
	
	public string GetName ()
    {
    	return pickUpName;
    }
  
	public void Reset ()
	{
    	// Ensures a trigger collider so OnTriggerEnter fires.
    	if(collider == null)
    		gameObject.AddComponent(typeof(SphereCollider));
    	collider.isTrigger = true;
  	}
  
}

//Pickup is destroyed when taken; Collection stays in the scene with its particles stopped
public enum PickType
{
	Pickup,
	Collection
}
