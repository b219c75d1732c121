using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("Third Person Props/Jump pad")]
public class Jumppad : MonoBehaviour
{
   public float jumpHeight;
   
   public Jumppad()
   {
      jumpHeight = 5F;
   }
   
   /// <summary>
   /// Only colliders carrying a PlayerController are launched; any other object passing through
   /// the trigger is ignored.
   /// </summary>
   public virtual void OnTriggerEnter(Collider col)
   {
      PlayerController playerController = (PlayerController) col.GetComponent(typeof(PlayerController));
      if (playerController != null)
      {
         // The sound is optional and plays only when an AudioSource is attached.
         if (audio)audio.Play();
         playerController.SuperJump(jumpHeight);
      }
   }
   
   /// <summary>
   /// Adds a BoxCollider if none exists and marks the collider as a trigger, so OnTriggerEnter
   /// fires.
   /// </summary>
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
