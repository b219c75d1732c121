/*
 * Spawns a boss and its henchmen on demand and removes them together. Start hides the henchmen.
 * setActive creates the boss from enemyPrefab at this transform and shows the henchmen after the
 * boss's start sound. Die ends the boss and destroys the henchmen and the listed objects.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class BossRespawn : MonoBehaviour
{

	public GameObject[] destroyObjects;
	public GameObject[] henchmen;
	public float spawnRange = 0f;
	public string gizmoName;
	public GameObject enemyPrefab;
	
	private Transform player;
	private GameObject currentEnemy;
	private bool wasOutside = true;
	private bool isActive = false;
	
	public void Start ()
	{

		player = PlayerStatus.instance.transform;
		for (var i = 0; i < henchmen.Length; i++)
		{
			henchmen[i].SetActiveRecursively (false);
		}
	}
	
	public void Update ()
	{
		
	}
	
	public IEnumerator setActive ()
	{
		
		isActive = true;
		currentEnemy = (GameObject)Instantiate (enemyPrefab, transform.position, transform.rotation);
		// Henchmen stay hidden until the boss's start sound has had time to play, so enemyPrefab
		// needs a BossAI with a startSound assigned.
		yield return new WaitForSeconds(((BossAI)currentEnemy.GetComponent(typeof(BossAI))).startSound.length);
		for (var i = 0; i < henchmen.Length; i++)
		{

			henchmen[i].SetActiveRecursively (true);
		}
	}
	
	public void Die ()
	{

		// The death coroutine runs on the boss's own BossAI, so the boss handles its own death.
		if (currentEnemy)
			((BossAI)currentEnemy.GetComponent (typeof(BossAI))).StartCoroutine (((BossAI)currentEnemy.GetComponent (typeof(BossAI))).Die ());
		for (var i = 0; i < henchmen.Length; i++)
		{
			Destroy (henchmen[i]);
		}
		for (var i = 0; i < destroyObjects.Length; i++)
		{
			Destroy (destroyObjects[i]);
		}
	}
	
	
	public void OnDrawGizmos ()
	{
		Gizmos.color = new Color (1, 1, 1, 1);
		Gizmos.DrawIcon (transform.position, gizmoName + ".psd");
	}
	
	public void OnDrawGizmosSelected ()
	{
		Gizmos.color = new Color (0, 1, 1);
		Gizmos.DrawWireSphere (transform.position, spawnRange);
	}
}
