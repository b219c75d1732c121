using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
[AddComponentMenu("NPCs/Dialogue NPC")]
public class FinalBossNPC : MonoBehaviour {

	private bool hasTalked = false;
	public Color activeColor = Color.magenta;
	public string dialogue;
	public Vector3 panTo = new Vector3(0.5f, -1, -8);
	public Vector3 panFocus = new Vector3(0.5f, -1, 0);
	public float panTime = 1.0f;

	private bool isTalking = false;

	private PlayerController controller;
	private GenericNPCController npcController;

	private WaypointNPC wayController;

	// * = important
	// Initialization
	public void Start() {
	// *	change to the color that makes it stand out for potential dialogue
		GetComponentInChildren<Renderer>().material.SetColor("_Color", activeColor);
		
		npcController = transform.parent.GetComponent<GenericNPCController>();
		wayController = transform.parent.GetComponent<WaypointNPC>();
	}

	// * 	do stuff when the player approaches the npc
	// *		pan camera
	// *		lose control of all player but moving camera viewpoint
	public IEnumerator OnTriggerEnter(Collider col) {
		if(!controller) controller = col.GetComponent<PlayerController>();
		if(controller != null && isTalking == false) {
			isTalking = true;
			controller.RemoveControl();
			// get comps
			PlayerAnimation anim = col.GetComponent<PlayerAnimation>();
			Transform cTrans = col.GetComponent<Transform>();
			
			// The parent is rotated, not this object, so the whole character turns while this
			// trigger child follows it.
			Transform parentTrans = this.transform.parent.transform;
			
			// find distance in the x axis (left and right positions)
			Vector3 dist = parentTrans.InverseTransformPoint(cTrans.position);
			float angle = Mathf.Atan2(dist.x, dist.z)*Mathf.Rad2Deg;
			// rotate the object to face the player (rotate about the y axis)
			parentTrans.Rotate(0, angle, 0);

			// do the same thing we did with parentTrans, just for the player
			Vector3 dist2 = cTrans.InverseTransformPoint(parentTrans.position);
			float angle2 = Mathf.Atan2(dist2.x, dist2.z)*Mathf.Rad2Deg;
			cTrans.Rotate(0, angle2, 0);			

			// find points
			Vector3 temp = this.transform.TransformPoint(panFocus);
			Vector3 panFocusPoint = temp;
			// Unlike the plain dialogue character, the camera goal uses panTo exactly, with no
			// random offset, and there is no landing wait before the turn.
			Vector3 panToPoint = this.transform.TransformPoint(panTo.x, panTo.y, panTo.z);
			
			controller.StartCoroutine(controller.PanCamera(panToPoint, panFocusPoint, panTime));
			yield return new WaitForSeconds(panTime);
			
			npcController.Talk();
			yield return new WaitForSeconds(1);
			// The final dialogue window is opened here; its close calls windowClosed, which starts
			// the boss fight.
			HUD.instance.openFinalDialogueWindow(dialogue, this);
		}		
	}

	public void OnTriggerStay(Collider col) {
		if(!controller) controller = col.GetComponent<PlayerController>();
	}

	public void OnTriggerExit(Collider col) {
		// Leaving clears isTalking immediately, with no delay.
		controller = null;
		isTalking = false;		
	}

	public IEnumerator windowClosed() {
		npcController.StartCoroutine(npcController.HoverFly());
		controller.StartCoroutine(controller.ResetCamera());
		yield return new WaitForSeconds(panTime);
		if(wayController != null)
			wayController.ContMoving();
			
		// The boss is activated only after the camera has reset so the fight begins from the
		// normal view.
		Zone1Controller.instance.activateBoss();
			
		controller.AddControl();
		
		// Turning off the trigger collider stops the player from restarting the closing dialogue
		// during the fight.
		this.GetComponentInChildren<CapsuleCollider>().active = false;
		// wayController is dereferenced here without the null check used above, so the boss needs
		// a WaypointNPC on its parent.
		wayController.waypointOn = true;
		wayController.StartCoroutine(wayController.Start());
	}

	public void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.TransformPoint(panFocus), 0.1f);
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.TransformPoint(panTo), 0.1f);
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.TransformPoint(panFocus), transform.TransformPoint(panTo));
	}
}
