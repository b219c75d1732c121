/*
 * Scrolls the main texture diagonally by scrollSpeed per second of game time, so it reaches 0.25
 * after one second.
 */
using System;
using UnityEngine;

[Serializable]
public class FenceTextureOffset : MonoBehaviour
{
	public float scrollSpeed = 0.25f;
	
	public virtual void FixedUpdate()
	{
		float offset = Time.time * scrollSpeed;
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset, offset);
	}
}
