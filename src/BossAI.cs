/*
 * Runs a boss fight against the object tagged "Player". Start hides the honey blob, sets up the
 * animations and shows the intro camera while the start sound (or three seconds) plays. It then
 * repeats the Attack coroutine until dead is set. Each Attack pass first waits out any pending
 * freeze, then either chases and throws bullets at the target within attackDistance or just faces
 * it. ApplyFreeze sets the isFrozen and frozenTime state that the next pass uses, and Die sets
 * dead, plays the defeat sequence and spawns a gem. characterController is assigned only in Main,
 * and Attack calls SimpleMove on it.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class BossAI : MonoBehaviour
{
	public int gemNum = 0;
	public Camera cam;

	public DroppableMover gemPrefab;

	public AudioClip bulletSound;
	public AudioClip freezeSound;

	public GameObject honeyBlob;

	public float attackTurnTime = 0.7f;
	public float rotateSpeed = 120.0f;
	public float attackDistance = 25.0f;
	public float extraRunTime = 2.0f;
	private float attackAngle = 10.0f;
	public int damage = 1;
	public float attackSpeed = 5.0f;
	public float attackRotateSpeed = 20.0f;
	public float minRange = 5.0f;
	public float idleTime = 0.2f;
	public Vector3 projectilePosition = new Vector3(0, 1, 2);
	public float throwSpeed = 1f;
	public float throwOffset = 0.5f;
	public float projectileRange = 20.0f;
	public float projectileSpeed = 20.0f;
	public EnemyBullet projectile;
	public bool projectileKnockback = false;
	public float shootSpeed = 1.0f;
	public float projectileDamage = 1f;
	public float attackRange = 25.0f;
	public float degreeOfSight = 50.0f;

	public AudioClip startSound;
	public AudioClip defeatedSound;
	public AudioClip[] throwSounds;
	public AudioClip[] gotHitSounds;

	private bool isAttacking = false;
	/// <summary>
	/// Throw cooldown: a throw is allowed once Time.time passes lastShootTime + shootSpeed, e.g.
	/// last throw at 10.0 with shootSpeed 1.0 allows the next after 11.0.
	/// </summary>
	private float lastShootTime = 0f;
	public Transform target;
	private bool isFrozen = false;
	/// <summary>
	/// Seconds the next Attack pass waits before clearing the freeze; set by ApplyFreeze.
	/// </summary>
	private int frozenTime = 0;
	private bool dead = false;
	private CharacterController characterController;

	public IEnumerator Start()
	{
		// The blob stays hidden until ApplyFreeze shows it.
		if (this.honeyBlob)
			this.honeyBlob.active = false;
		
		if (!this.target)
			this.target = GameObject.FindWithTag("Player").transform;

		animation.wrapMode = WrapMode.Loop;
		animation.Play("hoverfly");

		animation["throw"].wrapMode = WrapMode.Once;
		animation["throw"].layer = 0;
		animation["throw"].speed = this.throwSpeed;

		animation["immobilize"].wrapMode = WrapMode.Once;
		animation["immobilize"].layer = 0;
		
		animation["defeated"].wrapMode = WrapMode.Once;
		animation["defeated"].layer = 0;
		
		animation["tantrum"].wrapMode = WrapMode.Loop;
		animation["tantrum"].layer = 0;
		
		this.cam.active = true;
		if (this.startSound)
		{
			// "talk" is played only when the animation has such a clip.
			if (animation["talk"])
				animation.Play("talk");
			this.audio.PlayOneShot(this.startSound);
			yield return new WaitForSeconds(this.startSound.length);
		}
		else
			yield return new WaitForSeconds(3);
		this.cam.active = false;

		// Yielding the started coroutine makes each Attack pass finish before the next begins, so
		// passes never overlap.
		while(!this.dead)
			yield return StartCoroutine(Attack());
	}

	//Returns relative angle of targetPos
	public float RotateTowardsPosition(Vector3 targetPos, float rotateSpeed)
	{
		// Atan2 of the local x and z gives the signed yaw to the target in degrees, positive to
		// the right.
		Vector3 relative = transform.InverseTransformPoint(targetPos);
		float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
		
		// The turn is capped per frame, e.g. rotateSpeed 120 at deltaTime 0.02 allows 2.4°, so a
		// 30° offset turns only 2.4° this frame. The full unclamped angle is returned.
		float maxRotation = rotateSpeed * Time.deltaTime;
		float clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);
		transform.Rotate(0, clampedAngle, 0);
		
		return angle;
	}
	
	public IEnumerator Attack()
	{
		// A freeze from ApplyFreeze is served here: wait frozenTime seconds, hide the blob, clear
		// the flag.
		if (this.isFrozen)
		{
			yield return new WaitForSeconds(frozenTime);
			if (this.honeyBlob)
				this.honeyBlob.active = false;
			this.isFrozen = false;
		}

		Vector3 plr2BossDist = this.transform.position - this.target.position;
		if (plr2BossDist.magnitude < this.attackDistance)
		{
			this.isAttacking = true;
			
			if (!this.isFrozen)
				animation.Play("hoverfly");

			//Chase target
			this.transform.LookAt(this.target);
			Vector3 direction;
			// The 0.1 dead band holds the boss near minRange, e.g. minRange 5 moves forward beyond
			// 5.1, backs off at double speed under 4.9, and stands still in between.
			if (plr2BossDist.magnitude > this.minRange + 0.1f)
				direction = this.transform.TransformDirection(Vector3.forward * attackSpeed);
			else if (plr2BossDist.magnitude < this.minRange - 0.1f)
				direction = this.transform.TransformDirection(Vector3.back * attackSpeed * 2);
			else
				direction =  this.transform.TransformDirection(Vector3.zero);
			
			// SimpleMove takes a speed in units per second and applies gravity itself.
			characterController.SimpleMove(direction);
			
			Vector3 pPos = this.transform.TransformPoint(this.projectilePosition);
			// Throws need both the cooldown elapsed and the spawn point within projectileRange of
			// the target.
			if (Time.time > this.lastShootTime + this.shootSpeed && (pPos-this.target.position).magnitude < this.projectileRange)
			{
				// Random.Range with ints excludes the upper bound, so 0..3 gives a one-in-four
				// chance of a throw voice, and only when nothing is already playing.
				if (!this.audio.isPlaying && UnityEngine.Random.Range(0, 4) == 1 && this.throwSounds.Length > 0)
				{
					this.audio.Stop();
					this.audio.clip = this.throwSounds[UnityEngine.Random.Range(0, this.throwSounds.Length)];
					this.audio.loop = false;
					this.audio.Play();
				}

				animation.CrossFade("throw");
				// The bullet spawns throwOffset seconds into the throw. A freeze applied during
				// the wait skips the bullet, but lastShootTime is still updated below, so the
				// cooldown restarts either way.
				yield return new WaitForSeconds(this.throwOffset);
				if (!isFrozen)
				{
					if (this.bulletSound)
						this.audio.PlayOneShot(this.bulletSound);
					
					Vector3 position = this.transform.TransformPoint(this.projectilePosition);
					// The prefab comes from GameController.instance.projectile, not this
					// component's projectile field.
					EnemyBullet bullet = (EnemyBullet)Instantiate(GameController.instance.projectile, position, this.transform.rotation);
					if (bullet)
					{
						// Damage and range are truncated to whole numbers here.
						bullet.bulletDamage = (int)this.projectileDamage;
						bullet.bulletRange = (int)this.projectileRange;
						bullet.shooterPos = this.transform.position;
						Vector3 lookAt = this.target.position;
						// Aims one unit above the target's pivot.
						lookAt.y += 1;
						bullet.transform.LookAt(lookAt);
						bullet.rigidbody.velocity = bullet.transform.TransformDirection(Vector3.forward * this.projectileSpeed);
					}
				}
				this.lastShootTime = Time.time;
			}
			
			yield return null;
			
			this.isAttacking = false;
			if (!this.isFrozen)
				animation.CrossFade("hoverfly");
		}
		else
		{
			if (this.isFrozen)
			{
				yield return new WaitForSeconds(this.frozenTime);
				if (this.honeyBlob)
					this.honeyBlob.active = false;
				this.isFrozen = false;
				animation.CrossFade("hoverfly");
			}

			this.transform.LookAt(this.target);
			// A zero speed still lets SimpleMove apply gravity.
			characterController.SimpleMove(Vector3.zero);
			
			yield return null;
		}
	}

	public void ApplyDamage()
	{
	}

	public void ApplyFreeze(int freezeTime)
	{
		// Freezes are ignored once Die has run.
		if (!this.dead)
		{
			this.isFrozen = true;
			this.frozenTime = freezeTime;

			if (this.audio && this.freezeSound)
				this.audio.PlayOneShot(this.freezeSound);
			if (this.honeyBlob)
				this.honeyBlob.active = true;

			animation.Play("immobilize");

			// Stopping the source cuts off any clip already playing before the hit clip starts.
			if (this.gotHitSounds.Length > 0)
			{
				this.audio.Stop();
				this.audio.clip = this.gotHitSounds[UnityEngine.Random.Range(0, this.gotHitSounds.Length)];
				this.audio.loop = false;
				this.audio.Play();
			}
		}
	}

	public IEnumerator Die()
	{
		// Ends Start's loop after the Attack pass in progress.
		this.dead = true;
		
		// The camera is placed 10 units in front of and 2 above the boss, in its local space.
		cam.transform.position = transform.TransformPoint(0, 2, 10);
		cam.transform.LookAt(transform);
		cam.active = true;

		//to not go through wall
		if (Physics.Raycast(this.transform.position, this.transform.TransformDirection(Vector3.forward), 1))
		{
			float z;
			Vector3 vec;
			z = transform.localPosition.z - 2;
			vec = transform.localPosition;
			vec.z = z;
			transform.localPosition = vec;
		}
		
		animation.CrossFade("defeated");
		yield return new WaitForSeconds(animation["defeated"].length);
		
		animation.CrossFade("tantrum");
		if (this.defeatedSound)
		{
			this.audio.PlayOneShot(this.defeatedSound);
			yield return new WaitForSeconds(this.defeatedSound.length);
		}
		else
			yield return new WaitForSeconds(3);

		// The random upward direction is used only when all four rays hit something; otherwise the
		// first free side (forward, back, right, left, within 3 units) is taken, tilted 45°
		// upward.
		Vector3 direction = UnityEngine.Random.onUnitSphere;
		if (direction.y < 0)
			direction.y = direction.y * -1;
		if (!Physics.Raycast(this.transform.position, this.transform.TransformDirection(Vector3.forward), 3))
			direction = this.transform.TransformDirection(Vector3.forward + Vector3.up);
		else if (!Physics.Raycast(this.transform.position, this.transform.TransformDirection(Vector3.back), 3))
			direction = this.transform.TransformDirection(Vector3.back + Vector3.up);
		else if (!Physics.Raycast(this.transform.position, this.transform.TransformDirection(Vector3.right), 3))
			direction = this.transform.TransformDirection(Vector3.right + Vector3.up);
		else if (!Physics.Raycast(this.transform.position, this.transform.TransformDirection(Vector3.left), 3))
			direction = this.transform.TransformDirection(Vector3.left + Vector3.up);

		// Spawns 1.5 units above the boss in its local space, offset by half the chosen direction.
		Vector3 destination = this.transform.TransformPoint(Vector3.up * 1.5f) + direction / 2;
		DroppableMover gem = null;
		// gemNum indexes GameController.instance.gemPrefabs.
		gem = (DroppableMover)Instantiate(GameController.instance.gemPrefabs[this.gemNum], destination, Quaternion.identity);
		gem.Bounce(direction * 4);
		
		yield return new WaitForSeconds(3);
		this.cam.active = false;
		// After three seconds the death camera is switched off and the HUD is notified.
		HUD.instance.collectTheGem();
	}

	// Draw "important" stats in editor (not in game)
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		// Yellow shows the throw range around the spawn point; red shows the chase radius.
		Gizmos.DrawWireSphere(transform.TransformPoint(projectilePosition), projectileRange);
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, attackDistance);
	}

	public void Main()
	{
		this.characterController = (CharacterController)GetComponent(typeof(CharacterController));
	}
}
