/*
 * Tracks an enemy's hit points and plays struck and freeze sounds. Once damage brings the points
 * to zero, Die spawns one pickup, counts the kill toward the player's current quest when the quest
 * ids match, tells the linked EnemyRespawn so it can time the next spawn, and destroys the enemy.
 * EnemyRespawn fills in questID and respawn when it creates the enemy.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Third Person Enemies/Enemy Damage")]
public class EnemyDamage : MonoBehaviour
{
    int hitPoints = 2;
    public DroppableMover healthPrefab;
    public DroppableMover moneyPrefab;
    public int dropMin = 0;
    public int dropMax = 0;
    public string questID = "";
    public AudioClip struckSound;
    public AudioClip freezeSound;
    SmartEnemyAI artificialIntelligence;
    public EnemyRespawn respawn;


    bool dead = false;

    public void Main()
    {
        artificialIntelligence = (SmartEnemyAI)GetComponent(typeof(SmartEnemyAI));
    }

    public void ApplyDamage(int damage)
    {
        if (GetComponent<AudioSource>() && struckSound)
            audio.PlayOneShot(struckSound);

        // Once the points are used up, further hits still play the struck sound but change
        // nothing.
        if (hitPoints <= 0)
            return;

        // With the starting 2 points, two hits of 1 reach 0 and trigger Die; a single hit of 3
        // reaches -1 and does the same.
        hitPoints -= damage;

        if (!dead && hitPoints <= 0)
        {
            Die();
            // The dead flag, together with the check above, keeps Die from running a second time.
            dead = true;
        }

    }

    public void ApplyFreeze(int freezeTime)
    {

        if (GetComponent<AudioSource>() && freezeSound)
            audio.PlayOneShot(freezeSound);


    }

    public void Die()
    {
        int drops = 1;

        for (int i = 0; i < drops; i++)
        {
            Vector3 val = Random.onUnitSphere;
            // Mirrors the random direction into the upper half of the sphere so the pickup pops
            // upward.
            if (val.y < 0)
                val.y = val.y * -1;

            // The pickup starts 1.5 units above the enemy's origin, offset by up to half a unit
            // along that direction.
            Vector3 position = transform.TransformPoint(Vector3.up * 1.5f) + val / 2;
            DroppableMover drop = null;

            // Each drop has about an even chance of being health or money.
            if (Random.value > .5)
                drop = (DroppableMover)Instantiate(healthPrefab, position, Quaternion.identity);
            else
                drop = (DroppableMover)Instantiate(moneyPrefab, position, Quaternion.identity);

            // The factor is between 0.2 and 1.2, so the bounce speed runs from 0.8 to 4.8.
            drop.Bounce(val * 4 * (Random.value + .2f));




        }

        PlayerStatus status = (PlayerStatus)GameObject.FindWithTag("Player").GetComponent(typeof(PlayerStatus));

        if (status.GetCurrentQuest())
        {
            Quest quest = status.GetCurrentQuest();
            // The kill counts only when the ids match and the quest is not Inactive.
            if (questID == quest.questID && quest.getQuestStatus() != QuestStatus.Inactive)
            {
                quest.addAmount();
            }
        }
        if (respawn && respawn != null)
            respawn.enemyDead();

        Destroy(this.gameObject);

    }

    /// <summary>
    /// Copies world position and rotation from src to dst, then recurses into each child of dst
    /// that has a same-named match under src. Children with no match keep their own transforms.
    /// </summary>
    static public void CopyTransformsRecurse(Transform src, Transform dst)
    {
        dst.position = src.position;
        dst.rotation = src.rotation;
        foreach (Transform child in dst)
        {
            // Match the transform with the same name
            Transform curSrc = src.Find(child.name);
            if (curSrc)
                CopyTransformsRecurse(curSrc, child);
        }
    }
}
