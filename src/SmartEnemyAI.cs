using UnityEngine;
using System.Collections;



// we need an audio source
[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class SmartEnemyAI : MonoBehaviour
{
	public AudioClip bulletSound;
	
	public GameObject honeyBlob;
	public Texture2D regTexture;
	public Texture2D frozenTexture;

	public float attackTurnTime = 0.7f;
	public float rotateSpeed = 120.0f;
	public float attackDistance = 25;
	public float extraRunTime = 2.0f;

	public int damage = 1;
	public float attackSpeed = 5.0f;
	public float attackRotateSpeed = 20.0f;
	public float minRange = 5.0f;

	public float idleTime = 0.2f;

	public Vector3 projectilePosition = new Vector3(0, 1, 1.5f);
	public float throwSpeed = 1;
	public float throwOffset = 0.5f;
	private float projectileRange = 20.0f;
	private float projectileSpeed = 20.0f;
	public EnemyBullet projectile;
	public bool projectileKnockback = false;
	public float shootSpeed = 1.0f;
	public float projectileDamage = 1.0f;

	private float attackRange = 25.0f;
	public float degreeOfSight = 50;
	private float attackAngle = 10.0f;
	private bool isAttacking = false;

	public AudioClip idleSound;
	public AudioClip attackSound;
	
	private float lastShootTime = 0;


	// The target to attack
	public Transform target;

	private bool isFrozen = false;
	private int frozenTime = 0;
	private bool inRange = false;
	
	private CharacterController characterController;
	private bool canAttack = true;

	public IEnumerator Start()
	{
		// turn the honey blob off initially (it'll come on if we get hit)
		if (honeyBlob) honeyBlob.active = false;
		
		if (!target) target = PlayerStatus.instance.transform;
		
		// Hovering loops on layer 0. The throw, struck and licking animations sit on layer 1, so
		// they play over the hover without stopping it.
		animation.wrapMode = WrapMode.Loop;
		animation.Play("hoverfly");
		animation["throw"].wrapMode = WrapMode.Once;
		animation["throw"].layer = 1;
		animation["throw"].speed = throwSpeed;
		
		animation["struck"].wrapMode = WrapMode.Once;
		animation["struck"].layer = 1;
		
		animation["immobilize"].wrapMode = WrapMode.Once;
		animation["immobilize"].layer = 0;
		
		animation["licking"].wrapMode = WrapMode.Loop;
		animation["licking"].layer = 1;
		
		audio.clip = idleSound;
		
		// Delay first thought
		yield return new WaitForSeconds(Random.value);
		
		
		yield return StartCoroutine(Attack());
		
		yield break;
	}
	
	public void SetAttackDistance(int newDistance)
	{
		attackDistance = newDistance;
	}


	/// <summary>
	/// The turn is clamped but the returned angle is not. At 120 degrees per second and a 0.02
	/// second frame, the enemy turns 2.4 degrees even when the target is 90 degrees off, and 90 is
	/// returned.
	/// </summary>
	public float RotateTowardsPosition(Vector3 targetPos, float rotateSpeed)
	{
		// Compute relative point and get the angle towards it
		Vector3 relative = transform.InverseTransformPoint(targetPos);
		float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;

		// Clamp it with the max rotation speed
		float maxRotation = rotateSpeed * Time.deltaTime;
		float clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);

		// Rotate
		transform.Rotate(0, clampedAngle, 0);

		return angle;
	}

	public IEnumerator Attack()
	{


		while (true)
		{
			if (canAttack)
			{
				//If the enemy is x units from the player then broadcast the attack signal
				Vector3 targetDiff = transform.position - target.position;
				if (targetDiff.magnitude < attackDistance)
				{
					isAttacking = true;
					
					//If we have an attack sound then play the attack sound
					if (attackSound && audio.clip != attackSound)
					{
						audio.Stop();
						audio.clip = attackSound;
						audio.loop = true;
						audio.Play();
					}

					if (!isFrozen)
						animation.Play("hoverfly");

					transform.LookAt(target);
					
					Vector3 targetMoveDir;
					// The 0.1 band around minRange stops jitter. With minRange 5, the enemy
					// advances beyond 5.1, backs off at double speed below 4.9, and holds still in
					// between.
					if (targetDiff.magnitude > minRange + 0.1f)
						targetMoveDir = transform.TransformDirection(Vector3.forward * attackSpeed);
					else if (targetDiff.magnitude < minRange - 0.1f)
						targetMoveDir = transform.TransformDirection(Vector3.back * attackSpeed * 2);
					else targetMoveDir = transform.TransformDirection(Vector3.zero);


					// Move
					if (isFrozen)
					{
						// The whole freeze is waited out here, so a frozen enemy neither moves nor
						// shoots. The wait length is read when the wait starts, so a second
						// ApplyFreeze during it does not extend it.
						yield return new WaitForSeconds (frozenTime);
						
						if (honeyBlob) honeyBlob.active = false;
						
						((Renderer)GetComponentInChildren(typeof(Renderer))).material.SetTexture("_MainTex", regTexture);
						
						isFrozen = false;

						animation.Stop ("licking");
					}

					// SimpleMove takes a speed in units per second and adds gravity itself.
					characterController.SimpleMove(targetMoveDir);
					
					// Shoot projectiles if we can (and if we're close))
					Vector3 sourcePos = transform.TransformPoint(projectilePosition);
					
					// shootSpeed is the minimum number of seconds between shots. The range is
					// measured from the muzzle point, not the body.
					if (Time.time > lastShootTime + shootSpeed && (sourcePos - target.position).magnitude < projectileRange)
					{
						// play throw animation
						animation.CrossFade("throw");
						
						//delay shooting until mid-throw
						yield return new WaitForSeconds(throwOffset);
						
						// The freeze is checked again because the throwOffset wait lets
						// ApplyFreeze land mid-throw. The shot is dropped, but the cooldown still
						// restarts.
						if (!isFrozen)
						{
							//If we have a shooting sound to play then make it
							if (bulletSound)
								audio.PlayOneShot(bulletSound);
							
							// create a projectile!
							Vector3 bulletPos = transform.TransformPoint(projectilePosition);

							if (GameController.instance.projectile)
							{
								// The bullet prefab comes from GameController, not from this
								// enemy's projectile field.
								EnemyBullet Bullet = (EnemyBullet)Instantiate(GameController.instance.projectile, bulletPos, transform.rotation);
								
								// initialize the bullet
								if (Bullet)
								{
									// Damage and range are truncated to int, so 1.9 becomes 1.
									Bullet.bulletDamage = (int)projectileDamage;
									Bullet.bulletRange = (int)projectileRange;
									Bullet.shooterPos = transform.position;
									
									
									Vector3 playerHeadPos = target.position;
									// The bullet aims one unit above the target's pivot.
									playerHeadPos.y += 1;
									Bullet.transform.LookAt(playerHeadPos);
									
									Bullet.rigidbody.velocity = Bullet.transform.TransformDirection(Vector3.forward * projectileSpeed);
								}
							}
						}

						lastShootTime = Time.time;
					}
					
					// 5. Then wait for the next frame
					yield return null;

				}
				// Otherwise do nothing and go back into the run if we already attacked
				else
				{
					isAttacking = false;
					// If the enemy is not close enough, we start to idle
					if (!isFrozen)
						animation.CrossFade("hoverfly");
					else
					{
						yield return new WaitForSeconds (frozenTime);
						if (honeyBlob) honeyBlob.active = false;
						((Renderer)GetComponentInChildren(typeof(Renderer))).material.SetTexture("_MainTex", regTexture);
						isFrozen = false;
						animation.Stop ("licking");
					}

					yield return null;
				}
			}
			else
			{
				//If the enemy is not attacking then play the idle sound if we have one
				if (idleSound && audio.clip != idleSound)
				{
					audio.Stop();
					audio.clip = idleSound;
					audio.loop = true;
					audio.Play();
				}
				
				//If we're frozen, wait
				if (isFrozen)
				{
					yield return new WaitForSeconds (frozenTime);
					
					if (honeyBlob) honeyBlob.active = false;
					
					((Renderer)GetComponentInChildren(typeof(Renderer))).material.SetTexture("_MainTex", regTexture);
					
					isFrozen = false;

					animation.Stop ("licking");
				}

				// Look at player
				transform.LookAt(target);
				
				// Move
				characterController.SimpleMove(Vector3.zero);

				// 5. Then wait for the next frame
				yield return null;
			}
		}
	}

	/// <summary>
	/// With attack off, the enemy only faces the target and hovers in place with the idle sound.
	/// </summary>
	public void TurnOffAttack()
	{
		canAttack = false;
	}

	public void TurnOnAttack()
	{
		canAttack = true;
	}

	public void ApplyDamage()
	{
		animation.CrossFade("struck");
	}
	
	public bool IsFrozen()
	{
		return isFrozen;
	}
	
	/// <summary>
	/// freezeTime is in whole seconds. The Attack loop is what ends the freeze and restores the
	/// texture.
	/// </summary>
	public void ApplyFreeze(int freezeTime)
	{
		if (honeyBlob) honeyBlob.active = true;
		
		((Renderer)GetComponentInChildren(typeof(Renderer))).material.SetTexture("_MainTex", frozenTexture);

		animation.Play("immobilize");
		animation.CrossFade("licking");
		
		isFrozen = true;
		
		frozenTime = freezeTime;
	}

	// attack projectile range
	public void OnDrawGizmosSelected()
	{
		// Yellow shows the shooting range around the muzzle. Red shows the distance at which
		// chasing begins.
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere (transform.TransformPoint(projectilePosition), projectileRange);

		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere (transform.position, attackDistance);
	}

	public void Main ()
	{
		// characterController is assigned only here, and Attack moves through it.
		characterController = (CharacterController)GetComponent(typeof(CharacterController));
	}
}
