/*
 * Handles damage and freeze messages for a boss: ApplyDamage does nothing, ApplyFreeze plays
 * freezeSound when both a source and a clip exist, and Die logs and plays "defeated".
 * CopyTransformsRecurse copies world position and rotation from one hierarchy onto another,
 * matching children by name.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Boss Enemy/Boss Damage")]
public class BossDamage : MonoBehaviour
{
	public int hitPoints = 3;
	public Transform explosionPrefab;
	public Transform deadModelPrefab;
	
	public DroppableMover healthPrefab;
	public DroppableMover moneyPrefab;
	public int dropMin = 0;
	public int dropMax = 0;

	public AudioClip struckSound;
	public AudioClip freezeSound;
	
	private bool dead = false;

	public void ApplyDamage(int damage)
	{
	}

	public void ApplyFreeze(int freezeTime)
	{
		if (this.audio && this.freezeSound)
			this.audio.PlayOneShot(this.freezeSound);
	}

	public void Die()
	{
		Debug.Log("Boss should die now");
		animation.Play("defeated");
	}

	public static void CopyTransformsRecurse(Transform src, Transform dst)
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		foreach (Transform child in dst)
		{
			// Match the transform with the same name
			var curSrc = src.Find(child.name);
			if (curSrc)
				CopyTransformsRecurse(curSrc, child);
		}
	}

	public void Main()
	{
	}
}
