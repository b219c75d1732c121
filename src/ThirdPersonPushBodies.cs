/*
 * Pushes non-kinematic rigidbodies that the character controller walks into. Unity calls
 * OnControllerColliderHit on each contact; bodies on layers outside pushLayers and downward hits
 * are skipped, and the rest get a horizontal velocity scaled by pushPower and speed.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
[Serializable]
public class ThirdPersonPushBodies : MonoBehaviour
{
    public float pushPower;
    public LayerMask pushLayers;
    [System.NonSerialized]
    private PlayerController controller;

    public ThirdPersonPushBodies()
    {
        this.pushPower = 0.5f;
        // Minus one sets every bit, so all layers are pushable by default.
        this.pushLayers = -1;
    }
    
    public void Start()
    {
        this.controller = (PlayerController)this.GetComponent(typeof(PlayerController));
    }
    
    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
        var rigidbody = hit.collider.attachedRigidbody;
        if (rigidbody == null || rigidbody.isKinematic) { return; }
        // Layer 8 gives 1 << 8 = 256, matched against pushLayers.
        var bodyLayerMask = 1 << (rigidbody.gameObject.layer & 31);
        if ((bodyLayerMask & pushLayers.value) == 0) { return; }
        // Hits while moving mostly downward, such as standing on a box, push nothing.
        if (hit.moveDirection.y < (0.3f * -1)) { return; }
        Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);
        // Speed is capped at the walking speed, so running pushes no harder than walking.
        rigidbody.velocity = pushDir * pushPower * Mathf.Min(controller.GetSpeed(), controller.speed);
    }
    
    public void Main()
    {
    }
}
