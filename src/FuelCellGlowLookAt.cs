/*
 * Keeps the object facing the main camera, with Update running only while a camera sees it.
 */
using System;
using UnityEngine;

[Serializable]
public class FuelCellGlowLookAt : MonoBehaviour
{
	public virtual void Update()
	{
		transform.LookAt(Camera.main.transform);
	}
	
	public virtual void OnBecameVisible()
	{
		enabled = true;
	}
	
	public virtual void OnBecameInvisible()
	{
		enabled = false;
	}
}
