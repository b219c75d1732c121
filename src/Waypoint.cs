/*
 * Sends an NPC that enters this sphere trigger either on to its next waypoint or, when killObject
 * is set, off to be destroyed.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Third Person Props/Waypoint")]
[RequireComponent(typeof(SphereCollider))]
public class Waypoint : MonoBehaviour
{
    public string wayPointName = "a";

    public bool killObject = false;

    public void OnTriggerEnter(Collider col)
    {
        WaypointNPC waypointNPC1 = (WaypointNPC)col.GetComponent(typeof(WaypointNPC));
        // Colliders without a WaypointNPC are ignored.
        if (waypointNPC1)
        {
            if (this.killObject) waypointNPC1.DestroyObject();
            else waypointNPC1.MoveTowardsNextWaypoint();
        }
    }

    public void Main()
    {
    }
}
