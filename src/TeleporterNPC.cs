/*
 * Runs a quiz that unlocks a linked pair of teleporters. When the player enters, it pauses the
 * parent's waypoint walk, takes control and lands the parent NPC, then waits until the player is
 * grounded. It then turns both characters to face each other, pans the camera and opens an HUD
 * window with a question. The HUD answers through windowClosed, which checks the answer against
 * the entry in answers at the same index. A match spawns a pad from prefabTeleportPad and links it
 * both ways with endTeleportPad, and either way the camera resets and control returns.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NPCs/Teleport NPC")]
[RequireComponent (typeof (CapsuleCollider))]
public class TeleporterNPC : MonoBehaviour {
	
	public Color activeColor = new Color(1, 0, 1);
	
	/// <summary>
	/// Local offset from this object where the new pad appears; the yellow gizmo marks it.
	/// </summary>
	public Vector3 teleportSpawnLocation = new Vector3(3.0f, 1.0f, 0);
	
	public Teleporter endTeleportPad;
	public Teleporter prefabTeleportPad;
	
	
	private bool hasTalked = false;
	
	public string dialogue;
	
	public string[] questions;
	
	/// <summary>
	/// Parallel to questions: answers[i] is the expected answer for questions[i], so it needs at
	/// least as many entries.
	/// </summary>
	public int[] answers;
	
	public Vector3 panTo = new Vector3(0.5f, -1.0f, -8.0f);
	
	public Vector3 panFocus = new Vector3(0.5f, -1.0f, 0.0f);
	
	public float panTime=1.0f;
	
	public AudioClip incorrectSound;
	public AudioClip correctSound;
	
	/// <summary>
	/// Set on entry and cleared only a second after the player leaves, so after a wrong answer the
	/// quiz does not reopen until the player walks out and back.
	/// </summary>
	private bool busy = false;
	/// <summary>
	/// Once true, later visits leave out the dialogue text and ask the next question in order.
	/// </summary>
	private bool hasAsked = false;
	
	private PlayerController controller;
    private GenericNPCController npcController;
	private WaypointNPC wayController;
	
	/// <summary>
	/// Shared by the question shown and the check in windowClosed, so it must not change while a
	/// window is open.
	/// </summary>
	private int questionNum = 0;
	
	public void Start() {
        (GetComponentInChildren(typeof(Renderer)) as Renderer).material.SetColor("_Color", activeColor);
        npcController = transform.parent.GetComponent(typeof(GenericNPCController)) as GenericNPCController;
		wayController = transform.parent.GetComponent(typeof(WaypointNPC)) as WaypointNPC;
    }
    
	IEnumerator OnTriggerEnter(Collider col){
		if(!controller){
			controller = col.GetComponent(typeof(PlayerController)) as PlayerController;
		}
		if(controller && !hasTalked && !busy){
			busy = true;
			if(wayController != null){
					wayController.StopMoving();
			}
			controller.RemoveControl();
			
			var animControl = col.GetComponent(typeof(PlayerAnimation));
			var plTransform =  col.GetComponent(typeof(Transform)) as Transform;
			var parentTransform = transform.parent.transform;
			
			npcController.Land();
			
            // Polls once a frame until the player is on the ground, so the turn and pan start from
            // a settled position; if the player never lands, the sequence waits here.
            while (! controller.IsGrounded ()) {
				yield return null;
			}
			
			yield return new WaitForSeconds(0.25f);
			
			//Rotate the parent transform to be in front of the player
			Vector3 relativePos = parentTransform.InverseTransformPoint(plTransform.position);
			// Atan2(x, z) of the player in the parent's space is the yaw that turns the parent to
			// face them.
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
			
			npcController.Talk();
			
			yield return new WaitForSeconds(1);
			
			if(hasAsked){
				// Cycles through the questions: with 3 questions, index 2 wraps to 0, and any
				// other index advances by one.
				if(questionNum < questions.Length - 1){
					questionNum += 1;
				}
				else
				{
					questionNum = 0;
				}
	            HUD.instance.openUnlockerWindow(questions[questionNum], this);
			}
			else{
				// The int Random.Range excludes its upper bound, so any question can be picked
				// first; an empty array gives 0 and then fails on the index.
				questionNum = Random.Range(0, questions.Length);	
	            HUD.instance.openUnlockerWindow(dialogue + "\n\n " + questions[questionNum], this);
			}
			hasAsked = true;
		}
			
	}
	
	public void OnTriggerStay(Collider col){
		if(!controller){
			controller = col.GetComponent(typeof(PlayerController)) as PlayerController;
		}
	}
	
	/// <summary>
	/// The one-second delay keeps busy set briefly after leaving, so stepping out and straight back
	/// in does not restart the scene at once.
	/// </summary>
	public IEnumerator OnTriggerExit(Collider col){
		if(controller && busy){
			yield return new WaitForSeconds(1);
			busy = false;
		}
	}
	
	public IEnumerator windowClosed(int answer)
	{
		npcController.StartCoroutine(npcController.HoverFly());
		// Compares against the same index that picked the question shown, so the answer matches
		// the question on screen.
		if(answers[questionNum] == answer)
		{
			// Set before the spawn, so later entries skip the quiz even though busy is cleared on
			// exit.
			hasTalked = true;
			if(correctSound){
				AudioSource.PlayClipAtPoint(correctSound, PlayerStatus.instance.transform.position);
			}
			
			var teleportPos = transform.TransformPoint(teleportSpawnLocation);
			var teleporter = Instantiate(prefabTeleportPad, teleportPos, transform.rotation) as Teleporter;
			Debug.Log(teleporter);
			// Links are set in both directions so that each pad targets the other.
			teleporter.setEndTeleportPad(endTeleportPad);
			endTeleportPad.setEndTeleportPad(teleporter);
			
			yield return 0.5f;
			
			// The question text is reported under an event name chosen by the outcome.
			GameController.instance.SendWebTrendUnlocker("UnlockerCorrect", questions[questionNum]);
		}
		else{
			if(incorrectSound){
				AudioSource.PlayClipAtPoint(incorrectSound, PlayerStatus.instance.transform.position);
			}
			GameController.instance.SendWebTrendUnlocker("UnlockerIncorrect", questions[questionNum]);
		}
		
		// Reached by both outcomes, so after panTime the waypoint walk resumes and the player gets
		// control back.
		controller.StartCoroutine(controller.ResetCamera());
		yield return new WaitForSeconds(panTime);
		
		if(wayController != null){
				wayController.ContMoving();
		}	
		
		controller.AddControl();
	}
	
	void OnDrawGizmosSelected() {
		
		//The position that the teleport pad will spawn at
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.TransformPoint(teleportSpawnLocation), 0.1f);
		
		//The point the camera starts panning to
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.TransformPoint(panFocus), 0.1f);
	
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.TransformPoint(panTo), 0.1f);
	
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.TransformPoint(panFocus), transform.TransformPoint(panTo));
	}

}
