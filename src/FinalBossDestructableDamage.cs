/*
 * A destructible boss-fight prop. Each hit plays a sound, shows a hit effect at hitPosition for
 * two seconds and subtracts hit points. When the points reach zero, it tells Zone1Controller a
 * switch was removed, swaps its texture to dieTexture and stops the glow emitter. Later hits still
 * show effects, but Die runs only once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(CapsuleCollider))]
[AddComponentMenu("Quest Giver Props/Boss Prop Destructible")]
public class FinalBossDestructableDamage : MonoBehaviour
{
    public int hitPoints = 3;
    public GameObject glowEffect;
    public GameObject hitEffect;
    public Vector3 hitPosition;
    public Texture2D dieTexture;
    public AudioClip struckSound;

    bool dead = false;

    public IEnumerator ApplyDamage(int damage)
    {
        if (GetComponent<AudioSource>() && struckSound)
            audio.PlayOneShot(struckSound);

        GameObject hitEffectClip = null;
        if (hitEffect)
            hitEffectClip = (GameObject)Instantiate(hitEffect, transform.TransformPoint(hitPosition), transform.rotation);


        // Hit points keep dropping below zero on later hits; only the dead flag guards Die.
        hitPoints -= damage;

        if (!dead && hitPoints <= 0)
        {
            Die();
            dead = true;
        }

        yield return new WaitForSeconds(2.0f);

        // The effect is removed two seconds after its own hit, so overlapping hits each clean up
        // their own copy.
        Destroy(hitEffectClip);
    }

    public void Die()
    {
        Zone1Controller.instance.SwitchRemoved();
        GetComponentInChildren<Renderer>().material.SetTexture("_MainTex", dieTexture);
        TurnOffGlow();
    }

    public void TurnOnGlow()
    {

        if (glowEffect)
        {
            // Glow is toggled through the glowEffect's ParticleEmitter and does nothing when
            // either is absent.
            ParticleEmitter emitter = (ParticleEmitter)(glowEffect.GetComponent(typeof(ParticleEmitter)));
            if (emitter)
                emitter.emit = true;
        }
    }

    public void TurnOffGlow()
    {
        if (glowEffect)
        {
            ParticleEmitter emitter = (ParticleEmitter)(glowEffect.GetComponent(typeof(ParticleEmitter)));
            if (emitter)
                emitter.emit = false;
        }
    }

    /// <summary>
    /// Copies position and rotation down matching same-named children, exactly as EnemyDamage's
    /// helper does.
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
