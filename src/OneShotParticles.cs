/*
 * Lets the particle emitter run for half the particles' minimum lifetime after start, then
 * switches emission off.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class OneShotParticles : MonoBehaviour
{
   public OneShotParticles()
   {
   }
   
   public IEnumerator Start()
   {
      yield return new WaitForSeconds(particleEmitter.minEnergy / 2);
      particleEmitter.emit = false;
   }
   
   public virtual void Main()
   {
   }
}
