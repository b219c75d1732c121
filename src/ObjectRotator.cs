/*
 * Spins its object around the Y axis at 45 degrees per second, and only while some camera can see
 * it.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectRotator : MonoBehaviour
{
   public ObjectRotator()
   {
   }
   
   public virtual void Update()
   {
      transform.Rotate(0, (45 * Time.deltaTime), 0);
   }
   
   public virtual void OnBecameVisible()
   {
      enabled = true;
   }
   
   public virtual void OnBecameInvisible()
   {
      enabled = false;
   }
   
   public virtual void Main()
   {
   }
}
