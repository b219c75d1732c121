/*
 * Moves the object along a falling arc from where Bounce was last called, pulling velocity down by
 * gravity each frame and disabling itself once a step would hit the collision mask.
 */
using System;
using UnityEngine;

[Serializable]
public class DroppableMover : MonoBehaviour
{
	public float gravity = 10f;
	public LayerMask collisionMask;
	Vector3 velocity = Vector3.zero;
	Vector3 position;
	
	public virtual void Bounce(Vector3 force)
	{
		position = transform.position;
		velocity = force;
	}
	
	public virtual void Update()
	{
		velocity.y -= gravity * Time.deltaTime;
		Vector3 moveDistance = velocity * Time.deltaTime;
		float castDistance = moveDistance.magnitude;
		// The ray covers exactly this frame's step, so a hit stops movement there; the drawn
		// position stays 0.75 above the tracked one.
		if (Physics.Raycast(position, moveDistance, castDistance, collisionMask))
		{
			enabled = false;
		}
		else
		{
			position = position + moveDistance;
			transform.position = new Vector3(position.x, position.y + 0.75f, position.z);
		}
	}
}
