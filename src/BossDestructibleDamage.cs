using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Quest Giver Props/Boss Prop Destructible")]
[RequireComponent (typeof (CapsuleCollider))]
public class BossDestructibleDamage : MonoBehaviour
{
	public int hitPoints = 3;								//Hit points for this prop
	public DieType dieType = DieType.Removal;				//Destroy the item, or swap textures
	public GameObject glowEffect;							//Effect to stop/play, like glow or fire
	public GameObject hitEffect;							//Will be instantiated (spark/smoke/hit) when hit
	public Vector3 hitPosition;								//Position of hit effect relative to hit mesh
	public Texture2D dieTexture;							//Texture to swap to when exploded	
	public bool hitEffectOn = true;							//Disable hitEffect if false
	public AudioClip struckSound;							//Sound played when item hit
	public AudioClip dieSound;								//Sound played when item dies
	private bool dead = false;

	//The hit will subtract from this.hitPoints and then run Die once it is depleted
	public IEnumerator  ApplyDamage(int damage){ 
		if(audio && struckSound)audio.PlayOneShot(struckSound);
		if(hitEffect){
			// The spawned hit effect is removed after 2 seconds.
			GameObject hit = (GameObject)Instantiate(this.hitEffect, transform.TransformPoint(this.hitPosition), this.transform.rotation);
			Destroy(hit, 2);
		}
		
		this.hitPoints -= damage;					
		// The dead flag makes Die run at most once; later hits still play sound and effects. It is
		// set even when Die counted nothing, so a prop beaten outside its quest never counts.
		if(!dead && this.hitPoints <= 0)
		{
			Die();	
			dead = true;
		}
		yield return null;
	}
	
	public void  Die (){
		//only run die if it is the target
		PlayerStatus player_stat = (PlayerStatus)GameObject.FindWithTag("Player").GetComponent (typeof(PlayerStatus));
		GameObject collection_type = player_stat.GetCurrentQuest().getCollectionType();
		if(collection_type){
			BossDestructibleDamage target = null;
			// Only counts if this component sits under the current quest's collection-type object.
			foreach(BossDestructibleDamage targ in collection_type.GetComponentsInChildren(typeof(BossDestructibleDamage))){
				if(this == targ){
					target = targ;
					break;
				}
			}
			
			Quest tmp_quest = player_stat.GetCurrentQuest();
			// With an inactive quest nothing happens: no tally, sound, texture swap or removal.
			if(target && tmp_quest.getQuestStatus()!=QuestStatus.Inactive){
				tmp_quest.addBossAmount();
				if(audio && dieSound)audio.PlayOneShot(dieSound);
				if(dieType == DieType.SwapTexture){
					foreach(MeshRenderer _renderer in GetComponentsInChildren(typeof(MeshRenderer))){
						// Using .material gives each renderer its own material copy, so other
						// objects sharing it keep their texture.
						_renderer.material.SetTexture("_MainTex", dieTexture);
					}
					TurnOffGlow();
				}
				//Remove the object from the world
				else{
					Destroy(this.gameObject);
				}
			}
		}
	}

	public void  TurnOnGlow (){
		if(glowEffect){
			ParticleEmitter emit = (ParticleEmitter)glowEffect.GetComponent (typeof(ParticleEmitter));
			if(emit){
				emit.emit = true;
			}
		}
	}

	public void  TurnOffGlow (){
		if(glowEffect){
			ParticleEmitter emit = (ParticleEmitter)glowEffect.GetComponent (typeof(ParticleEmitter));
			if(emit){
				emit.emit = false;
			}
		}
	}

	/// <summary>
	/// Copies world position and rotation, then recurses into dst children whose names match a
	/// direct child of src; unmatched children keep their pose.
	/// </summary>
	public static void CopyTransformsRecurse(Transform src, Transform dst)
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		
		foreach(Transform child in dst)
		{
			// Match the transform with the same name
			var curSrc = src.Find(child.name);
			if (curSrc)
				CopyTransformsRecurse(curSrc, child);
		}
	}
}

public enum DieType
{
	Removal,
	SwapTexture
}
