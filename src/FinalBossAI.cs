/*
 * Drives a boss that loops its Attack coroutine until dead is set. Within attackDistance it faces
 * the player and moves so as to stay near minRange. It throws EnemyBullet projectiles, spaced at
 * least shootSpeed apart, whenever the player is within projectileRange of the muzzle point. Start
 * sets up the animation layers and runs the loop. Die sets the flag that ends the loop, then plays
 * the death animation and, after two seconds, the defeat sound. Attack moves the boss through
 * characterController, which only Main assigns.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class FinalBossAI : MonoBehaviour
{

    public int hitPoints = 5;

    public Camera cam;

    public AudioClip bulletSound;

    public float attackTurnTime = 0.7f;
    public float rotateSpeed = 120.0f;
    float attackDistance = 300.0f;
    public float extraRunTime = 2.0f;

    public int damage = 1;
    public float attackSpeed = 5.0f;
    public float attackRotateSpeed = 20.0f;
    float attackAngle = 10.0f;
    bool isAttacking = false;
    public float minRange = 5.0f;
    public float idleTime = 0.2f;

    public Vector3 projectilePosition = new Vector3(0, 1f, 2);
    public float throwSpeed = 1f;
    public float throwOffset = 0.5f;
    public float projectileRange = 30.0f;
    public float projectileSpeed = 30.0f;
    public EnemyBullet projectile;
    public bool projectileKnockback = false;
    public float shootSpeed = 0.5f;
    public float projectileDamage = 1.0f;
    /// <summary>
    /// Starting at 0 lets the first shot fire as soon as Time.time passes shootSpeed.
    /// </summary>
    float lastShootTime = 0.0f;

    public float attackRange = 50.0f;
    public float degreeOfSight = 50f;

    /*Audio*/
    public AudioClip startSound;
    public AudioClip defeatedSound;
    public AudioClip[] throwSounds;
    public AudioClip[] gotHitSounds;
	
	
	/*Public*/
	
	public Transform target;
	
	bool isFrozen = false;
	int frozenTime = 0;
	bool dead = false;
	
	CharacterController characterController;
	
	public void Main()
	{
		characterController = (CharacterController)GetComponent(typeof(CharacterController));
	}
	
	
    public IEnumerator Start()
    {
        if (!target)
            target = GameObject.FindWithTag("Player").transform;

        // Set up wrap modes
        animation.wrapMode = WrapMode.Loop;
        // Walk loops on layer 0 at triple speed, and throw plays once on layer 1 over it. Death
        // sits on layer 0 so it replaces the walk.
        animation["walk"].speed = 3.0f;
        animation.Play("walk");

        animation["throw"].wrapMode = WrapMode.Once;
        animation["throw"].layer = 1;
        animation["throw"].speed = throwSpeed;

        animation["death"].wrapMode = WrapMode.Once;
        animation["death"].layer = 0;

        // State machine
        while (!dead)
        {
            // Attack yields at least one frame in both branches, so each pass of this loop takes
            // at least one frame.
            yield return StartCoroutine(Attack());
        }
    }

    /// <summary>
    /// Returns the signed yaw to the target in degrees, positive to the right, but turns by no more
    /// than rotateSpeed times deltaTime. For example, with a target 30 degrees right, speed 120 and
    /// a frame of 0.02 seconds, the boss turns 2.4 degrees and the method returns 30.
    /// </summary>
    public float RotateTowardsPosition(Vector3 targetPos, float rotateSpeed)
    {
        Vector3 relative = transform.InverseTransformPoint(targetPos);
        float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;

        float maxRotation = rotateSpeed * Time.deltaTime;

        float clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);
        transform.Rotate(0, clampedAngle, 0);

        return angle;
    }

    public IEnumerator Attack()
    {
        // The vector points from the player to the boss; only its length is used.
        Vector3 direction = transform.position - target.position;
        if (direction.magnitude < attackDistance)
        {
            isAttacking = true;
            if (!dead)
                animation.Play("walk");

            transform.LookAt(target);

            // Move towards player
            Vector3 moveForward;

            // A band of 0.1 on each side stops jitter. With minRange 5, the boss advances beyond
            // 5.1, backs off at double speed under 4.9, and stands still in between.
            if (direction.magnitude > minRange + 0.1f)
                moveForward = transform.TransformDirection(Vector3.forward * attackSpeed);
            else if (direction.magnitude < minRange - 0.1f)
                moveForward = transform.TransformDirection(Vector3.back * attackSpeed * 2);
            else
                moveForward = transform.TransformDirection(Vector3.zero);

            characterController.SimpleMove(moveForward);

            // Check if we should shoot
            Vector3 shootPoint = transform.TransformPoint(projectilePosition);
            if (Time.time > lastShootTime + shootSpeed && (shootPoint - target.position).magnitude < projectileRange)
            {
                // Random.Range with ints excludes the upper bound, so this is a one-in-four
                // chance, and only while no other clip is playing.
                if (throwSounds != null && throwSounds.Length > 0 && !(audio.isPlaying) && Random.Range(0, 4) == 1)
                {
                    audio.Stop();
                    audio.clip = throwSounds[Random.Range(0, throwSounds.Length)];
                    audio.loop = false;
                    audio.Play();
                }

                animation.CrossFade("throw");

                // The bullet leaves throwOffset seconds into the throw animation; the boss does
                // not move during this wait.
                yield return new WaitForSeconds(throwOffset);


                // Create projectile
                if (bulletSound)
                    audio.PlayOneShot(bulletSound);

                Vector3 shootPoint1 = transform.TransformPoint(projectilePosition);

                EnemyBullet bullet = (EnemyBullet)Instantiate(projectile, shootPoint1, transform.rotation);
                if (bullet)
                {
                    // The casts truncate, so a projectileDamage of 1.9 becomes 1.
                    bullet.bulletDamage = (int)projectileDamage;
                    bullet.bulletRange = (int)projectileRange;
                    bullet.shooterPos = transform.position;

                    Vector3 aimPos = target.position;
                    // Aims one unit above the player's origin rather than at the feet.
                    aimPos.y += 1;
                    bullet.transform.LookAt(aimPos);
                    bullet.rigidbody.velocity = bullet.transform.TransformDirection(Vector3.forward * projectileSpeed);
                }

                // The cooldown counts from the moment of the shot, after the throwOffset wait.
                lastShootTime = Time.time;

            }
            yield return null;

            isAttacking = false;
            if (!dead)
                animation.CrossFade("walk");
        }
        else
        {
            transform.LookAt(target);
            // A zero SimpleMove still applies gravity while the boss waits out of range.
            characterController.SimpleMove(Vector3.zero);
            yield return null;
        }

    }

    public void ApplyDamage(int damage)
    {

    }

    public IEnumerator Die()
    {
        // The flag ends the Start loop after the current Attack pass, and keeps Attack from
        // switching back to the walk animation.
        dead = true;
        animation.CrossFade("death");
        yield return new WaitForSeconds(2.0f);
        audio.Stop();
        if (defeatedSound)
            audio.PlayOneShot(defeatedSound);
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        // Yellow shows the projectile reach from the muzzle point; red shows attackDistance.
        Gizmos.DrawWireSphere(transform.TransformPoint(projectilePosition), projectileRange);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackDistance);
    }
}
