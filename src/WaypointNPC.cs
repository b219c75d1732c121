/*
 * Walks a CharacterController back and forth along the Waypoint children of WaypointsList, in
 * wayPointName order. Start builds that list, waits half a second and starts TimedMoveForward.
 * Whenever walkTime is 0, TimedMoveForward sets it to 2 and starts a MoveForward run. That run
 * first turns toward currentWaypoint while creeping forward, then walks straight until walkTime
 * runs out. StopMoving clears isMoving, which ends TimedMoveForward and the straight-walk phase.
 * ContMoving and MoveTowardsNextWaypoint restart the cycle, the latter after GetNextWayPoint
 * advances the ping-pong index. characterController is assigned only in Main.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("NPCs/Waypoint NPC")]
public class WaypointNPC : MonoBehaviour
{
	public bool waypointOn = false;
	public GameObject WaypointsList = null;
	public float Speed = 5.0f;
	private Transform currentWaypoint;
	private int arrayId = 0;
	/// <summary>
	/// Waypoint transforms in name order, filled by BuildWaypointsArray and indexed by arrayId.
	/// </summary>
	private Array myWaypoints = new Array();
	private bool forward = true;
	private bool isMoving = true;
	/// <summary>
	/// Seconds left in the straight walk. A value of 0 tells TimedMoveForward that no MoveForward
	/// run is active.
	/// </summary>
	private float walkTime = 0;
	private CharacterController characterController;
	/// <summary>
	/// Minimum seconds spent in the turning phase, even when already facing the waypoint.
	/// </summary>
	public float attackTurnTime = 0.7f;

	public IEnumerator Start()
	{
		if ((waypointOn) && (WaypointsList != null))
		{
			BuildWaypointsArray();
			if (myWaypoints.length > 0)
			{
				currentWaypoint = (Transform)myWaypoints[0];
			}
			yield return new WaitForSeconds(0.5f);
			isMoving = true;
			StartCoroutine(TimedMoveForward());
		}
		else
		{
			yield break;
		}
	}

	public Transform GetNextWayPoint()
	{
		// From index 0 it always steps to 1. With three waypoints the ids run 0,1,2,1,0,1, because
		// at 2 the check "length <= 3" flips direction.
		if (arrayId == 0)
		{
			arrayId++;
			forward = true;
			currentWaypoint = (Transform)myWaypoints[arrayId];
			return currentWaypoint;
		}
		if (forward)
		{
			if (myWaypoints.length <= arrayId + 1)
			{
				forward = false;
				arrayId--;
				currentWaypoint = (Transform)myWaypoints[arrayId];
			}
			else
			{
				arrayId++;
				currentWaypoint = (Transform)myWaypoints[arrayId];
			}
		}
		else
		{
			if (arrayId <= 0)
			{
				arrayId = 0;
				forward = true;
				currentWaypoint = (Transform)myWaypoints[arrayId];
			}
			else
			{
				arrayId--;
				currentWaypoint = (Transform)myWaypoints[arrayId];
			}
		}
		return currentWaypoint;
	}

	public void DestroyObject()
	{
		UnityEngine.Object.Destroy(this.gameObject);
	}

	public void StopMoving()
	{
		isMoving = false;
	}

	public void ContMoving()
	{
		if (((waypointOn) && (WaypointsList != null)))
		{
			isMoving = true;
			StartCoroutine(TimedMoveForward());
		}
	}

	public void MoveTowardsNextWaypoint()
	{
		isMoving = false;
		GetNextWayPoint();
		isMoving = true;
		StartCoroutine(TimedMoveForward());
	}

	public IEnumerator TimedMoveForward()
	{
		while (isMoving)
		{
			// An exact comparison works here because MoveForward finishes by setting walkTime to
			// exactly 0.
			if (walkTime == 0f)
			{
				walkTime = 2.0f;
				StartCoroutine(MoveForward());
			}
			yield return null;
		}
	}

	public IEnumerator MoveForward()
	{
		var rotateTime = 180.0f;
		var rotating = 0.0f;
		
		Vector3 currentVelocity;
		// Keeps turning until within 5 degrees of the waypoint and at least attackTurnTime has
		// passed.
		while ((rotateTime > 5) || (rotating < attackTurnTime))
		{
			rotating += Time.deltaTime;
			rotateTime = Mathf.Abs(RotateTowardsPosition(currentWaypoint.position, 120));
			// Speed scales with how well the NPC is facing: 90 degrees off gives half Speed, and
			// 180 gives none.
			float  rotationPercentage = Mathf.Clamp01 ((180 - rotateTime) / 180);
			currentVelocity = transform.TransformDirection(Vector3.forward * Speed * rotationPercentage);
			
			characterController.SimpleMove(currentVelocity);
			yield return null;
		}
		// The heading is fixed once turning ends, so the straight walk does not re-aim.
		currentVelocity = transform.TransformDirection(Vector3.forward);
		while ((isMoving) && (walkTime > 0))
		{
			walkTime -= Time.deltaTime;
			characterController.SimpleMove((currentVelocity * Speed));
			yield return null;
		}
		// Also reset when clearing isMoving cuts the walk short.
		walkTime = 0;
		yield break;
	}

	public float RotateTowardsPosition( Vector3 targetPos ,   float rotateSpeed  )
	{
		// atan2(x, z) in local space is 0 straight ahead and positive to the right. At rotateSpeed
		// 120 and a 0.02 s frame, a turn is capped at 2.4 degrees. The unclamped angle is returned
		// so callers know how far off they still are.
		var relative = transform.InverseTransformPoint(targetPos);
		var  angle  = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
		var  maxRotation  = rotateSpeed * UnityEngine.Time.deltaTime;
		var  clampedAngle  = Mathf.Clamp(angle, (maxRotation * -1), maxRotation);
		transform.Rotate(0, clampedAngle, 0);
		return angle;
	}

	public Array BuildWaypointsArray()
	{
		Array waypointNames = new Array();
		var waypoints = WaypointsList.GetComponentsInChildren(typeof(Waypoint));
		foreach (Waypoint wp in waypoints)
		{
			waypointNames.Push(wp.wayPointName);
		}
		// Sorting the names sets the walk order, and the inner loop maps each name back to its
		// Waypoint's transform.
		waypointNames.Sort();
		foreach (string wpName in waypointNames)
		{
			foreach (Waypoint wp in waypoints)
			{
				if (wp.wayPointName == wpName)
				{
					var t = wp.GetComponent(typeof(Transform));
					myWaypoints.Add(t);
				}
			}
		}
		return myWaypoints;
	}

	public void Main()
	{
		// MoveForward calls SimpleMove through this reference.
		characterController = ((CharacterController)(GetComponent(typeof(CharacterController))));
	}
}
