/*
 * Heals the player when they walk into the trigger. It takes away control, turns the station and
 * the player toward each other, and pans the camera to points set in the station's local space. It
 * then hides the bowl while the player's energize clip plays, restores full health, resets the
 * camera and gives control back. isBusy stops a second entry from starting the sequence again
 * until the player leaves the trigger, and the editor gizmos draw the same two camera points.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[AddComponentMenu("NPCs/Energy Station")]
public class EnergyStation : MonoBehaviour {

	public GameObject bowl;

	public Vector3 panTo = new Vector3(0.5f, 4, -8);
	public Vector3 panFocus = new Vector3(0.5f, -1, 0);
	public float panTime = 1.0f;

	private bool isBusy = false;

	private PlayerController controller;
	private PlayerStatus playerInfo;

	// * = important
	// Initialization
	public void Start() {
	}

	// * 	do stuff when the player approaches the npc
	// *		pan camera
	// *		lose control of all player but moving camera viewpoint
	public IEnumerator OnTriggerEnter(Collider col) {
		if(!controller) controller = col.GetComponent<PlayerController>();
		if(controller != null && isBusy == false) {
			isBusy = true;
			controller.RemoveControl();
			// get comps
			PlayerAnimation anim = col.GetComponent<PlayerAnimation>();
			Transform cTrans = col.GetComponent<Transform>();
			
			Vector3 dist2 = transform.InverseTransformPoint(cTrans.position);
			float angle2 = Mathf.Atan2(dist2.x, dist2.z)*Mathf.Rad2Deg;
			// Adding 180 degrees turns the station's back, not its front, toward the player: with
			// the player at local (1, 0, 0), Atan2 gives 90 and the station turns 270 degrees.
			angle2 += 180;
			transform.Rotate(0, angle2, 0);			
			
			float angle3 = Mathf.Atan2(cTrans.InverseTransformPoint(transform.position).x, cTrans.InverseTransformPoint(transform.position).z)*Mathf.Rad2Deg;
			cTrans.Rotate(0, angle3, 0);			
			
			
			
			// find points
			Vector3 cameraLocation = transform.TransformPoint(panTo);
			Vector3 panFocusPoint = transform.TransformPoint(panFocus);
					
			controller.StartCoroutine(controller.PanCamera(cameraLocation, panFocusPoint, panTime));
			yield return new WaitForSeconds(panTime);
			
			// HERE IS THE WORKING PART!
			playerInfo = (PlayerStatus)FindObjectOfType(typeof(PlayerStatus));
			bowl.active = false;
			anim.EnergizeOn();
			// give the player health
			yield return new WaitForSeconds(1.0f);
			// Adding maxHealth after the one-second wait refills health, and playerInfo is looked
			// up again on each visit.
			playerInfo.AddHealth(playerInfo.maxHealth);
			anim.EnergizeOff();
			bowl.active = true;
			
			controller.StartCoroutine(controller.ResetCamera());
			yield return new WaitForSeconds(panTime);
			controller.AddControl();
		}		
	}

	public void OnTriggerStay(Collider col) {
		if(!controller) controller = col.GetComponent<PlayerController>();
	}

	public void OnTriggerExit(Collider col) {
		// Leaving the trigger is the only place isBusy clears, so the heal runs again only after
		// the player exits and re-enters.
		controller = null;
		isBusy = false;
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
