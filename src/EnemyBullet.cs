/*
 * Ends an enemy bullet when it has lived 5 seconds, when it is more than bulletRange from
 * shooterPos, or when it hits anything that is not terrain, layer 13 or another bullet. A hit on a
 * player sends ApplyDamage and, if knockback is set, a sideways Slam. Every ending goes through
 * CreateSplatter, which plays the optional splat effect and then destroys the bullet.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyBullet : MonoBehaviour
{

	public int bulletDamage = 1;
	public int bulletRange = 20;
	public Vector3 shooterPos;
	public bool knockback = false;
	public Transform splatParticleEffect;
	private float destroyTime = 0;
	private bool splattered = false;
	
	public void Start ()
	{
		
		destroyTime = 5F; //set as 5 secs, if no collision then destroy itself
	}
	
	public void Update ()
	{
		destroyTime -= Time.deltaTime;
		// shooterPos must be set by whoever fires the bullet, because the range check measures
		// from it.
		var dist = Vector3.Distance (shooterPos, transform.position);
		if (dist > bulletRange) //check if in range, if out then destroy bullet
		{
			StartCoroutine (CreateSplatter ());
		}
		if (destroyTime <= 0) //check lifetime, if expired then destroy bullet
		{
			StartCoroutine (CreateSplatter ());
		}
	}
	
	public void OnCollisionEnter (Collision collision)
	{
		var contact = collision.contacts[0];
		var otherPlayer = (PlayerStatus)contact.otherCollider.GetComponent (typeof(PlayerStatus));
		var bullet = contact.otherCollider.GetComponent (typeof(EnemyBullet));
		if (otherPlayer != null) //hits Player Status, inflict damage
		{
			otherPlayer.SendMessage ("ApplyDamage", bulletDamage);
			if (knockback)
			{
				// Only the side is kept from the knockback direction. A player at local x -0.3
				// gets (-1, 0, 1), which pushes it forward and to the left before the vector is
				// turned back into world space.
				var dir = transform.InverseTransformDirection (otherPlayer.transform.position - transform.position);
				dir.y = 0; //ignore knock upward
				dir.z = 1;
				if (dir.x < 0)
					dir.x = -1;
				else
					dir.x = 1;	
				otherPlayer.SendMessage ("Slam", transform.TransformDirection (dir));
			}
			StartCoroutine (CreateSplatter ());
		}
		if (bullet == null && !(contact.otherCollider is TerrainCollider) && contact.otherCollider.gameObject.layer != 13)
		{
			StartCoroutine (CreateSplatter ());
		}
	}
	
	//the splatter effect upon collision	
	public IEnumerator CreateSplatter ()
	{
		// This guard makes the splatter run once, since Update can call this every frame until the
		// object is destroyed.
		if (splattered)
			yield break;
		splattered = true;
		if (splatParticleEffect)
		{
			var splat = (Transform)Instantiate (splatParticleEffect, transform.position, transform.rotation);
			var emit = (ParticleEmitter)splat.GetComponent (typeof(ParticleEmitter));
			emit.minEnergy = 2;
			emit.maxEnergy = 2;
			emit.emit = true;
			yield return 2;
			emit.emit = false;
		}
		Destroy (gameObject);
	}
}
