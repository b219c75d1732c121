using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(CapsuleCollider))]
[AddComponentMenu("Third Person Props/Teleport Pad")]
public class Teleporter : MonoBehaviour
{
    public Teleporter teleportDestination;

    public Transform particleEffect;

    public AudioClip teleSound;

    public bool showSecretZone = true;

    public static bool busy = false;

    static Teleporter arrival;

    public System.Collections.IEnumerator OnTriggerEnter(Collider col)
    {
        // The flag is static, so only one pad across the scene can teleport at a time; it is
        // cleared when the player leaves the pad he arrived on (any pad once that one is gone).
        if (!Teleporter.busy)
        {
            Component playerStatus = col.GetComponent(typeof(PlayerStatus));
            if (playerStatus)
            {
                // Set before moving the player, so that arriving inside the destination pad's
                // trigger does not bounce the player straight back.
                Teleporter.busy = true;
                arrival = this.teleportDestination;
                Transform player = GameObject.FindWithTag("Player").transform;
                player.position = this.teleportDestination.transform.position;
                Transform effect = (Transform)UnityEngine.Object.Instantiate(this.particleEffect, this.teleportDestination.transform.position, this.teleportDestination.transform.rotation);
                if (this.teleSound) AudioSource.PlayClipAtPoint(this.teleSound, this.teleportDestination.transform.position);
                if (this.showSecretZone) HUD.instance.foundSecretZone();
                // The effect lives one second and is then destroyed, even if the player has
                // already left the pad.
                yield return new WaitForSeconds(1);
                UnityEngine.Object.Destroy(effect.gameObject);
            }
        }
    }

    public void setEndTeleportPad(Teleporter pad)
    {
        this.teleportDestination = pad;
    }

    public void OnTriggerExit(Collider col)
    {
        if ((this == arrival || !arrival) && col.GetComponent(typeof(PlayerStatus))) busy = false;
    }

    public void Main()
    {
    }
}
