/*
 * A trigger collectible that applies its reward once when an object with a PlayerStatus touches
 * it: health goes to the player, while money or level completion goes through the game controller.
 * Afterwards it plays an optional sound and removes itself, waiting for its animation if it has
 * one.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(SphereCollider))]
public class Pickup : MonoBehaviour
{
   public PickupType pickupType;
   
   public int amount;
   
   public AudioClip sound;
   
   public float soundVolume;
   
   private bool used;
   
   private DroppableMover mover;
   
   public Pickup()
   {
      pickupType = PickupType.Health;
      amount = 1;
      soundVolume = 2F;
      used = false;
   }
   
   public virtual void Start()
   {
      mover = (DroppableMover) GetComponent(typeof(DroppableMover));
   }
   
   public virtual void OnTriggerEnter(Collider col)
   {
      PlayerStatus playerStatus = (PlayerStatus) col.GetComponent(typeof(PlayerStatus));
      if (playerStatus == null)
      return;
      // A pickup still being moved by an enabled DroppableMover cannot be collected yet.
      if (mover && mover.enabled)
      return;
      if (used)
      return;
      switch (pickupType)
      {
         case PickupType.Health:
         {
            playerStatus.AddHealth(amount);
            break;
         }
         case PickupType.Money:
         {
            GameController.instance.AddMoney(amount);
            break;
         }
         case PickupType.EndLevelGem:
         {
            GameController.instance.StartCoroutine_Auto(GameController.instance.CompleteLevel());
            break;
         }
      }
      // Set before destruction so that further trigger contacts during a delayed destroy grant
      // nothing.
      used = true;
      if (sound)AudioSource.PlayClipAtPoint(sound, transform.position, soundVolume);
      if (animation && animation.clip)
      {
         animation.Play();
         // Destruction waits for the clip length, so the pickup animation finishes first.
         UnityEngine.Object.Destroy(gameObject, animation.clip.length);
      }
      else
      {
         UnityEngine.Object.Destroy(gameObject);
      }
   }
   
   public virtual void Reset()
   {
      if (collider == null)
      gameObject.AddComponent(typeof(BoxCollider));
      collider.isTrigger = true;
   }
   
   public virtual void Main()
   {
   }
}

public enum PickupType
{
   Health,
   Money,
   EndLevelGem
}
