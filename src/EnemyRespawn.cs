/*
 * Spawns one enemy from a prefab when the player comes within spawnRange of this point, and
 * marches it back when the player leaves. Update creates the enemy and links its EnemyDamage back
 * to this spawner. When the spawn condition fails while an unfrozen enemy is out, Update starts
 * ReturnToSpawn. That coroutine walks the enemy home, then either destroys it or turns its attack
 * back on. The wasOutside and returning flags limit this to one return per departure. EnemyDamage
 * calls enemyDead on a kill, which holds off the next spawn.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class EnemyRespawn : MonoBehaviour
{

    public GameObject spawnObject;
    public float spawnRange = 0;
    public string gizmoName;
    public GameObject enemyPrefab;
    public String questID;
    public int respawnWaitTime = 30;
    /// <summary>
    /// Starting at 1 means nothing spawns during the first second of play.
    /// </summary>
    private float spawnTimer = 1;

    Transform player;
    GameObject currentEnemy;

    bool wasOutside = true;
    bool returning = false;
    float returnSpeed = 5;
    CharacterController characterController;
    SmartEnemyAI enemyAI;
    float spawnTime = 0;
    public void Start()
    {
        player = PlayerStatus.instance.transform;
        // The spawnObject is hidden from the start.
        if (spawnObject)
            spawnObject.active = false;

    }

    public void Update()
    {
        if (player)
        {
            float dist = Vector3.Distance(transform.position, player.position);
            if (spawnTimer < Time.time && dist < spawnRange)
            {
                //create enemy if doesn't exists yet and wait for respawn time
                if (!currentEnemy)
                {
                    currentEnemy = (GameObject)Instantiate(enemyPrefab, transform.position, transform.rotation);
                    // Passing questID and this spawner lets the kill count toward the quest and
                    // call enemyDead.
                    currentEnemy.GetComponent<EnemyDamage>().questID = questID;
                    currentEnemy.GetComponent<EnemyDamage>().respawn = this;
                    characterController = (CharacterController)currentEnemy.GetComponent(typeof(CharacterController));
                    enemyAI = (SmartEnemyAI)currentEnemy.GetComponent(typeof(SmartEnemyAI));
                }

                // Marks the player as inside, which arms the return once the player leaves.
                wasOutside = false;

            }
            else if (currentEnemy && !wasOutside && !returning && !currentEnemy.GetComponent<SmartEnemyAI>().IsFrozen())
            {
                // Setting wasOutside here stops the coroutine from being restarted every frame
                // while the player stays away.
                StartCoroutine(ReturnToSpawn());
                wasOutside = true;
            }
        }

    }

    public IEnumerator ReturnToSpawn()
    {
        returning = true;
        // Attack and collisions are switched off for the walk home and switched back on only if
        // the player is near when it arrives.
        enemyAI.TurnOffAttack();

        CharacterController controller = (CharacterController)currentEnemy.GetComponent(typeof(CharacterController));
        controller.detectCollisions = false;
        currentEnemy.transform.LookAt(transform);
        // The velocity is worked out once, from the facing after LookAt, and is not re-aimed
        // during the walk.
        Vector3 vel = currentEnemy.transform.TransformDirection(Vector3.forward * returnSpeed);

        // The walk goes on while x or z is more than 1 unit off, so it stops once both axes are
        // within 1 unit.
        while (Mathf.Abs(transform.position.x - currentEnemy.transform.position.x) > 1
            || Mathf.Abs(transform.position.z - currentEnemy.transform.position.z) > 1)
        {
            // SimpleMove takes units per second and adds gravity, so at returnSpeed 5 the enemy
            // covers about 5 units each second.
            characterController.SimpleMove(vel);
            yield return null;
        }

        float dist = Vector3.Distance(transform.position, player.position);

        // A destroyed enemy reads as false, so the next in-range Update spawns a fresh one.
        if (dist > spawnRange)
        {
            Destroy(currentEnemy);
            Debug.Log("return to spawn");
        }
        else
        {
            enemyAI.TurnOnAttack();
            controller.detectCollisions = true;
        }
        returning = false;
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = new Color(0f, 1, 1);
        Gizmos.DrawWireSphere(transform.position, spawnRange);
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(0f, 1, 1);
        Gizmos.DrawWireSphere(transform.position, spawnRange);
    }

    public void enemyDead()
    {
        // After a kill the next spawn waits respawnWaitTime seconds.
        spawnTimer = Time.time + respawnWaitTime;
    }
}
