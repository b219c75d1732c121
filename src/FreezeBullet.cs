/*
 * A freezing variant of the projectile, with the same range limit, five-second timer and one-shot
 * splatter guard. On a collision it sends ApplyFreeze with freezeTime to an EnemyDamage component
 * on the struck collider, or failing that to a BossAI component. Hits on the player, terrain or
 * layer 13 are ignored. freezeTime also sets the splatter particles' energy and the value yielded
 * before emission stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FreezeBullet : MonoBehaviour
{
	/// <summary>
	/// Passed with ApplyFreeze and reused as particle energy. For example, 1 gives every particle
	/// an energy of 1.
	/// </summary>
	public int freezeTime = 1;
	public int bulletRange = 10;
	public Vector3 shooterPos;
	public Transform freezeBulletParticlePrefab;
	float destroyTime = 0f;
	/// <summary>
	/// Keeps CreateSplatter from spawning a second effect when Update or several contacts start it
	/// again.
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
		ContactPoint contact = collision.contacts[0];
		Collider col = contact.otherCollider;
		Component damageObject = contact.otherCollider.GetComponent(typeof(EnemyDamage));
		// Bosses are recognised here by BossAI.
		Component bossObject = contact.otherCollider.GetComponent(typeof(BossAI));
		Component playerObject = contact.otherCollider.GetComponent(typeof(PlayerController));
		if (damageObject != null)
		{
			StartCoroutine(CreateSplatter());
			damageObject.SendMessage("ApplyFreeze", freezeTime);
		}
		else
		{
			if (bossObject != null)
			{
				StartCoroutine(CreateSplatter());
				bossObject.SendMessage("ApplyFreeze", freezeTime);
			}
			else
			{
				// The bullet survives these hits until its range or timer runs out.
				if (!playerObject && (!(col is TerrainCollider)) && col.gameObject.layer != 13)
				{
					StartCoroutine(CreateSplatter());
				}
			}
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		StartCoroutine(CreateSplatter());
	}

	public IEnumerator CreateSplatter()
	{
		if (splattered) yield break;
		splattered = true;
		// With no prefab assigned, the bullet is destroyed at once.
		if (freezeBulletParticlePrefab)
		{
			var freezeBulletSplatter = (Transform)Instantiate(freezeBulletParticlePrefab,transform.position,transform.rotation);
			ParticleEmitter splatterEmitter = (ParticleEmitter)freezeBulletSplatter.GetComponent(typeof(ParticleEmitter));
			splatterEmitter.minEnergy = freezeTime;
			splatterEmitter.maxEnergy = freezeTime;
			splatterEmitter.emit = true;
			yield return freezeTime;
			splatterEmitter.emit = false;
		}
		Destroy(this.gameObject);
		yield break;
		
		}

	public void Main()
	{
	}
}
