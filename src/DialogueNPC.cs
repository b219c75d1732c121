using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
[AddComponentMenu("NPCs/Dialogue NPC")]
public class DialogueNPC : MonoBehaviour {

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
		// The controller is cached from whichever collider enters first; non-player colliders
		// leave it null and do nothing.
		if(!controller) controller = col.GetComponent<PlayerController>();
		if(controller != null && isTalking == false) {
			// isTalking blocks a second entry from restarting the sequence while one is running.
			isTalking = true;
			if(wayController != null)
				wayController.StopMoving();
			// Control is taken before any waiting so the player cannot walk away during the
			// landing and pan.
			controller.RemoveControl();
			// get comps
			PlayerAnimation anim = col.GetComponent<PlayerAnimation>();
			Transform cTrans = col.GetComponent<Transform>();
			
			Transform parentTrans = this.transform.parent.transform;
			
			// NPC will land here, and must wait for the player to land before panning camera
			npcController.Land();
			// The player may still be airborne on entry, so the camera pan waits until they land;
			// the extra quarter second lets the landing settle.
			while(controller.IsGrounded() == false)
				yield return null;
			yield return new WaitForSeconds(0.25f);
			// find distance in the x axis (left and right positions)
			Vector3 dist = parentTrans.InverseTransformPoint(cTrans.position);
			// Atan2 of local x over z gives the signed yaw to the player, e.g. player at local
			// (1,0,1) gives 45 degrees, so one Rotate about y turns the parent to face them.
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
			
			float rando = 0;
			float randP = 0;
			float randT = 0;
			// Only the z offset of the camera goal is randomised, by up to 2 units either way, so
			// with panTo z of -8 the camera ends between -10 and -6 in local z.
			if(Random.value > 0.5f) {
				randT += 2 * Random.value;
			} else {
				randT -= 2 * Random.value;
			}
			// rando and randP stay 0, so x and y always use panTo as set.
			Vector3 panToPointRandom = this.transform.TransformPoint(panTo.x + rando, panTo.y + randP, panTo.z + randT);
			
			controller.StartCoroutine(controller.PanCamera(panToPointRandom, panFocusPoint, panTime));
			// The dialogue step waits out the full pan so the window opens only once the camera
			// has arrived.
			yield return new WaitForSeconds(panTime);
			
			npcController.Talk();
			yield return new WaitForSeconds(1);
			HUD.instance.openDialogueWindow(dialogue, this);
		}		
	}

	public void OnTriggerStay(Collider col) {
		if(!controller) controller = col.GetComponent<PlayerController>();
	}

	public IEnumerator OnTriggerExit(Collider col) {
		// The reset is delayed 3 seconds after exit, so leaving and coming straight back does not
		// start another conversation.
		yield return new WaitForSeconds(3);
		if(controller) if(isTalking == true) isTalking = false;
		controller = null;
	}

	/// <summary>
	/// Called when the dialogue window closes; control returns only after the camera reset has had
	/// panTime to finish.
	/// </summary>
	public IEnumerator windowClosed() {
		npcController.StartCoroutine(npcController.HoverFly());
		controller.StartCoroutine(controller.ResetCamera());
		yield return new WaitForSeconds(panTime);
		if(wayController != null)
			wayController.ContMoving();
		controller.AddControl();	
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
