/*
 * Drives a projectile that ends itself once it is more than bulletRange units from shooterPos,
 * after five seconds, or on most hits. On a collision it checks the struck collider for
 * EnemyDamage, BossDestructibleDamage and FinalBossDestructableDamage in that order, and sends the
 * first one found an ApplyDamage message carrying bulletDamage. Every ending runs through
 * CreateSplatter, which the splattered flag limits to one effect and one Destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Bullet : MonoBehaviour
{
	public int bulletDamage = 1;
	public int bulletRange = 10;
	/// <summary>
	/// Origin for the range check. It is not set here, so it stays at the world origin unless the
	/// spawner assigns it.
	/// </summary>
	public Vector3 shooterPos;
	public Transform splatParticleEffect;
	float destroyTime = 0f;
	/// <summary>
	/// Update restarts CreateSplatter every frame once a limit is passed, so this flag keeps the
	/// effect from spawning again each time.
	/// </summary>
	bool splattered = false;
	
	public void Start()
	{
		destroyTime = 5f;
	}

	public void Update()
	{
		destroyTime -= Time.deltaTime;
		float currentBulletDistance;
		currentBulletDistance = Vector3.Distance(shooterPos,transform.position);
		// With bulletRange 10, a bullet 10.5 units from shooterPos ends here. Both checks can fire
		// in one frame.
		if (currentBulletDistance > bulletRange)
		{
			StartCoroutine(CreateSplatter());
		}
		if (destroyTime <= 0)
		{
			StartCoroutine(CreateSplatter());
		}
	}

	public void OnCollisionEnter(Collision collision)
	{
		// Only the first contact point is examined.
		ContactPoint contact = collision.contacts[0];
		Collider col = contact.otherCollider;
		Component damageObject = contact.otherCollider.GetComponent(typeof(EnemyDamage));
		Component bossDestructibleObject = contact.otherCollider.GetComponent(typeof(BossDestructibleDamage));
		Component finalBossDestructibleObject = contact.otherCollider.GetComponent(typeof(FinalBossDestructableDamage));
		Component playerObject = contact.otherCollider.GetComponent(typeof(PlayerController));
		if (damageObject != null)
		{
			StartCoroutine(CreateSplatter());
			damageObject.SendMessage("ApplyDamage", bulletDamage);
		}
		else
		{
			if (bossDestructibleObject != null)
			{
				StartCoroutine(CreateSplatter());
				bossDestructibleObject.SendMessage("ApplyDamage", bulletDamage);
			}
			else
			{
				if (finalBossDestructibleObject != null)
				{
					StartCoroutine(CreateSplatter());
					finalBossDestructibleObject.SendMessage("ApplyDamage", bulletDamage);
				}
				else
				{
					// Hits on a PlayerController, on terrain or on layer 13 leave the bullet
					// flying until range or time ends it.
					if (!playerObject && (!(col is TerrainCollider)) && col.gameObject.layer != 13)
					{
						StartCoroutine(CreateSplatter());
					}
				}
			}
		}
	}

	/// <summary>
	/// Any trigger ends the bullet without dealing damage.
	/// </summary>
	public void OnTriggerEnter(Collider col)
	{
		StartCoroutine(CreateSplatter());
	}

	public IEnumerator CreateSplatter()
	{
		if (splattered) yield break;
		splattered = true;
		// With no prefab assigned, the bullet is destroyed at once.
		if (splatParticleEffect)
		{
			var bulletSplatter = (Transform)Instantiate(splatParticleEffect,transform.position,transform.rotation);
			ParticleEmitter splatterEmitter = (ParticleEmitter)bulletSplatter.GetComponent(typeof(ParticleEmitter));
			splatterEmitter.minEnergy = 2;
			splatterEmitter.maxEnergy = 2;
			splatterEmitter.emit = true;
			yield return 2;
			splatterEmitter.emit = false;
		}
		Destroy(this.gameObject);
		yield break;
		
		}

	public void Main()
	{
	}
}
