/*
 * Runs a one-time reward scene when the player walks into this trigger while blingOn is set. It
 * pauses the parent's waypoint walk, takes player control, turns both characters to face each
 * other and pans the camera. The parent NPC then presents the bowl around a particle burst, money
 * is added, and the NPC eats and hovers before camera and control are returned. The coroutine
 * begun in OnTriggerEnter owns the whole sequence, and isTalking keeps a second entry from
 * starting another. Start must run first, because the sequence calls the GenericNPCController
 * found on the parent.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NPCs/Dialogue NPC")]
[RequireComponent (typeof (CapsuleCollider))]
public class HoneyBlingNPC : MonoBehaviour {
	/// <summary>
	/// Read only on trigger entry, so turning it on while the player already stands inside waits
	/// for the next entry.
	/// </summary>
	public bool blingOn = false;
	
	/// <summary>
	/// Set only after the whole sequence finishes, which locks the reward out.
	/// </summary>
	private bool hasTalked = false;
	
	/// <summary>
	/// Camera position in this object's local space; it is converted to world space with
	/// TransformPoint when the sequence starts.
	/// </summary>
	public Vector3 panTo = new Vector3(0.5f, -1.0f, -8.0f);
	
	public Vector3 panFocus = new Vector3(0.5f, -1.0f, 0.0f);
	
	/// <summary>
	/// Seconds for both the pan in and the camera reset; the sequence waits this long after each.
	/// </summary>
	public float panTime=1.0f;
	public AudioClip sound;
	public AudioClip eatSound;
	public float soundVolume = 2.0f;
	/// <summary>
	/// The spawned object must carry a ParticleEmitter, which the sequence switches on and later
	/// off.
	/// </summary>
	public Transform blingParticleEffect;
	
	private bool isTalking = false;
	private PlayerController controller;
    private GenericNPCController npcController;
	private WaypointNPC wayController;
	
	public void Start() {
        // Both lookups read the parent, so this trigger must sit on a child of the NPC; the
        // WaypointNPC is optional and null-checked, the GenericNPCController is not.
        npcController = transform.parent.GetComponent(typeof(GenericNPCController)) as GenericNPCController;
		wayController = transform.parent.GetComponent(typeof(WaypointNPC)) as WaypointNPC;
    }
	
	IEnumerator OnTriggerEnter(Collider col){
		if(blingOn && !hasTalked){
			// A collider without a PlayerController leaves controller null, and nothing starts.
			if(!controller){
				controller = col.GetComponent(typeof(PlayerController)) as PlayerController;
			}
			if(controller && !isTalking){
				// Set before the first yield so trigger events that overlap the running scene are
				// ignored.
				isTalking = true;
				if(wayController != null){
					wayController.StopMoving();
				}
				controller.RemoveControl();
				
				var animControl = col.GetComponent(typeof(PlayerAnimation)) as PlayerAnimation;
				var plTransform =  col.GetComponent(typeof(Transform)) as Transform;
				var parentTransform = transform.parent.transform;
				
				//Rotate the parent transform to be in front of the player
				Vector3 relativePos = parentTransform.InverseTransformPoint(plTransform.position);
				// Atan2(x, z) gives the yaw from the parent's forward axis to the player; a player
				// at local (1, 0, 1) gives 45 degrees, so the parent turns 45 degrees.
				var plAngle = Mathf.Atan2(relativePos.x, relativePos.z)*Mathf.Rad2Deg;
				parentTransform.Rotate(0,plAngle,0);
				
				//Then rotate the player to look at parent's eyes
				var aiAngle = Mathf.Atan2(plTransform.InverseTransformPoint(parentTransform.position).x, plTransform.InverseTransformPoint(parentTransform.position).z)*Mathf.Rad2Deg;
				plTransform.Rotate(0,aiAngle,0);
				
				//Pan to NPC
				Vector3 nFocus = transform.TransformPoint(panFocus);
				Vector3 nPanTo = transform.TransformPoint(panTo);
				
				controller.StartCoroutine(controller.PanCamera(nPanTo, nFocus, panTime));
				
				yield return new WaitForSeconds(panTime);
				
				
                npcController.PresentBowl();
				yield return new WaitForSeconds(.5f);
				
				animControl.StartCoroutine(animControl.Bling());
				yield return new WaitForSeconds(.5f);
				
			    // The point is 1.7 up and 0.8 forward of the parent's origin, so the burst follows
			    // the turn made above.
			    var ponyPos = parentTransform.TransformPoint(new Vector3(0, 1.7f, 0.8f));
				var bling = Instantiate(blingParticleEffect, ponyPos, transform.rotation) as Transform;
				var blingEmit = bling.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
				
				blingEmit.emit = true;
				
				yield return new WaitForSeconds(.5f);
				
				// Paid once per NPC, because hasTalked is set at the end and blocks any later
				// entry.
				GameController.instance.AddMoney(5);
				yield return new WaitForSeconds(.5f);
				
                npcController.Eat();
				if(eatSound){
					AudioSource.PlayClipAtPoint(eatSound, this.transform.position, soundVolume);
				}
				blingEmit.emit = false;
				yield return new WaitForSeconds(1.1f);
				npcController.StartCoroutine(npcController.HoverFly());
				// Reset to the background
				controller.StartCoroutine(controller.ResetCamera());
				// Waits out the camera reset before control comes back, so the player cannot move
				// mid-transition.
				yield return new WaitForSeconds(panTime);
				
				if(wayController != null){
					wayController.ContMoving();
				}				
				controller.AddControl();
				hasTalked = true;
			}
		}
	}
	
	public void OnTriggerStay(Collider col){
		if(!controller){
			controller = col.GetComponent(typeof(PlayerController)) as PlayerController;
		}
	}
	
	public void OnTriggerExit(Collider col){
		// A running sequence keeps its controller and its guard until it has given control back.
		if(isTalking && !hasTalked) return;
		controller = null;
		isTalking = false;
	}
	
	void OnDrawGizmosSelected() {
		//The point the camera starts panning to
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.TransformPoint(panFocus), 0.1f);
	
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.TransformPoint(panTo), 0.1f);
	
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.TransformPoint(panFocus), transform.TransformPoint(panTo));
	}
}
