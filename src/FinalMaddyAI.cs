using UnityEngine;
using System.Collections;

[System.Serializable]
public class FinalMaddyAI : MonoBehaviour
{
	public Camera cam;
	public AudioClip startSound;

	// how often maddy makes a baddy and at what distance the baddy will start attacking
	public float baddySpawnTime = 20.0f;
	public int baddyAttackDistance = 50;

	public GameObject[] henchmen;

	public Transform spawnEffect;
	public AudioClip spawnSound;

	// a random selection of taunt sounds
	public AudioClip[] tauntSounds;

	public bool dead = false;

	private float baddySpawnTimer = 0;

	/// <summary>
	/// The spawn timer is set to 30 seconds while the intro plays. Update keeps counting it down
	/// meanwhile, so an intro longer than 30 seconds would let a baddy spawn while the intro camera
	/// is still on.
	/// </summary>
	public IEnumerator Start()
	{
		// set an offset timer for the first baddy
		baddySpawnTimer = 30;

		cam.enabled = true;
		if (startSound) //play an intro sound if we have one
		{
			audio.PlayOneShot(startSound);
			yield return new WaitForSeconds(startSound.length);
		}
		else yield return new WaitForSeconds(3);

		// disable the camera and reset the spawn timeer (so the next one is spawned with a "normal" spawn time)
		cam.enabled = false;
		baddySpawnTimer = baddySpawnTime;
		// continue on with the actual fight!
		yield break;
	}

	public void Update()
	{

		if (dead)
		{
			return;
		}
		
		baddySpawnTimer -= Time.deltaTime;

		if (baddySpawnTimer <= 0)
		{
			// The timer resets before the taunt and spawn coroutine finishes. If baddySpawnTime is
			// shorter than a taunt plus one second, spawns overlap.
			baddySpawnTimer = baddySpawnTime;
			StartCoroutine(SpawnBaddy());
		}
	}

	public IEnumerator SpawnBaddy()
	{

		if (dead)
		{
			yield break;
		}
		
		// play the taunt sound, wait for it to end
		AudioClip tauntClip = tauntSounds[Random.Range(0, tauntSounds.Length)];
		audio.PlayOneShot(tauntClip);
		yield return new WaitForSeconds(tauntClip.length);

		
		// Dead is checked again because Die can be called while the taunt is playing.
		if (dead)
		{
			yield break;
		}
		// spawn a random baddy!
		GameObject baddy = henchmen[Random.Range(0, henchmen.Length)];
		Transform myEffect = (Transform)Instantiate(spawnEffect, transform.position, transform.rotation);
		if (spawnSound) AudioSource.PlayClipAtPoint(spawnSound, transform.position);
		
		Vector3 myPos = transform.position;
		
		GameObject spawnedBaddy = (GameObject)Instantiate(baddy, myPos, transform.rotation);
		
		Zone1Controller.instance.AddBaddy(spawnedBaddy);

		// Every henchman prefab must carry a SmartEnemyAI. The distance set here replaces the
		// prefab's own attackDistance.
		var spawnedScript = ((SmartEnemyAI)spawnedBaddy.GetComponent(typeof(SmartEnemyAI)));
		spawnedScript.SetAttackDistance(baddyAttackDistance);

		yield return new WaitForSeconds(1);

		// destroy the effect
		if (myEffect) Destroy(myEffect.gameObject);
		
		yield break;
	}

	public void Die()
	{
		dead = true;
		// disable his ability to shoot at the player
		((WaypointNPC)gameObject.GetComponentInChildren(typeof(WaypointNPC))).StopMoving();
	}
}
