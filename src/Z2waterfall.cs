/*
 * Starts all child particle emitters and raises the first AudioSource under the parent by 0.2
 * volume.
 */
using System;
using UnityEngine;

[Serializable]
public class Z2waterfall : MonoBehaviour
{
	public void Update ()
	{
	}
	
	public void activate () {
		Component[] emitters = GetComponentsInChildren(typeof(ParticleEmitter));
		foreach(ParticleEmitter e in emitters)
			e.emit = true;
		AudioSource sound = (AudioSource)transform.parent.GetComponentInChildren(typeof(AudioSource));
		sound.volume += 0.2f;
	}
}
