/*
 * Runs a conversation with an NPC when a PlayerController enters the trigger. It halts the player
 * and any waypoint movement, turns the NPC and player to face each other and pans the camera. It
 * then opens a HUD quest window whose text depends on the quest states. windowClosed applies the
 * outcome: it starts or advances a quest, resets the camera and returns control. The busy flag
 * stops a second conversation until three seconds after the player leaves. The controller field is
 * shared between the trigger callbacks and windowClosed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Quest Giver Props/QuestTurnInTrigger")]
[RequireComponent(typeof(Quest))]
[RequireComponent(typeof(CapsuleCollider))]
[Serializable]
public class QuestController : MonoBehaviour
{
	/// <summary>
	/// When true, the NPC is not rotated, and Land, Talk and HoverFly are never called.
	/// </summary>
	public bool inanimate = false;
    /// <summary>
    /// Optional prerequisite: when set, it must reach RequirementsMet before the Quest on this
    /// object is started.
    /// </summary>
    public Quest currentQuest;
    /// <summary>
    /// Camera pan target and look-at point are local offsets converted through TransformPoint.
    /// </summary>
    public Vector3 panTo = new Vector3(0.5f,-1,-8);
    public Vector3 panFocus = new Vector3(0.5f,-1,0);
    public float panTime = 1.0f;
    public int randomRange = 10;
    private PlayerController controller;
    private GenericNPCController npcController = null;
    private WaypointNPC wayController = null;
    /// <summary>
    /// Set on entry and cleared three seconds after exit.
    /// </summary>
    private bool busy = false;
    private Quest nextQuest;
    
    public void Start () {
    	nextQuest = (Quest)GetComponent(typeof(Quest));
    	// With no prerequisite, the marker immediately shows the requirements-met colour.
    	if(!currentQuest)
    		nextQuest.ChangeColor(nextQuest.requirementsMetColor);
    	// Both components are read from the parent; npcController must exist unless inanimate is
    	// set.
    	npcController = (GenericNPCController)transform.parent.GetComponent(typeof(GenericNPCController));
    	wayController = (WaypointNPC)transform.parent.GetComponent(typeof(WaypointNPC));
    }

    public IEnumerator OnTriggerEnter (Collider col)
    {
        // The controller is replaced only when idle, so a collider entering mid-conversation
        // cannot redirect windowClosed.
        if(!busy)
        	controller = (PlayerController)col.GetComponent(typeof(PlayerController));
        if(controller != null && !busy)
        {
        	busy = true;
        	if(wayController != null)
        		wayController.StopMoving();
        	controller.RemoveControl();
        	PlayerAnimation ani = (PlayerAnimation)col.GetComponent(typeof(PlayerAnimation));
        	Transform pos = (Transform)col.GetComponent(typeof(Transform));
        	Transform npc = transform.parent.transform;
			if(!inanimate)
				npcController.Land();
			
			// Waits frame by frame for landing before turning anyone.
			while(!controller.IsGrounded())
			{
				yield return null;
			}

			yield return new WaitForSeconds(.25f);
			if(!inanimate)
			{
				// The player is at NPC-local (1,0,1), so Atan2(1,1) gives 45 degrees of yaw and
				// the NPC faces the player.
				Vector3 relpos = npc.InverseTransformPoint(pos.position);
				float angle = Mathf.Atan2(relpos.x,relpos.z) * Mathf.Rad2Deg;
				npc.Rotate(0,angle,0);
			}
			// The same yaw calculation turns the player toward the NPC.
			Vector3 diffpos = pos.InverseTransformPoint(npc.position);
			float angle2 = Mathf.Atan2(diffpos.x,diffpos.z) * Mathf.Rad2Deg;
			pos.Rotate(0,angle2,0);
			
			Vector3 focus = transform.TransformPoint(panFocus);
			float panx = 0;
			float pany = 0;
			float panz = 0;
			// Only z is randomised, by up to 2 units either way, so each pan ends at a slightly
			// different distance.
			if(UnityEngine.Random.value > .5)
				panz += 2 * UnityEngine.Random.value;
			else
				panz -= 2 * UnityEngine.Random.value;
			
			Vector3 sideways = transform.TransformPoint(panTo.x+panx,panTo.y+pany, panTo.z+panz);
			controller.StartCoroutine (controller.PanCamera (sideways,focus,panTime));
			
			// Waits out the pan before the NPC talks.
			yield return new WaitForSeconds(panTime);
			
        	if(!inanimate)
				npcController.Talk();
        	
			yield return new WaitForSeconds(1);
			// Without a prerequisite, the text follows this object's quest state alone.
			if(!currentQuest)
				if(nextQuest.getQuestStatus() == QuestStatus.Inactive)
        			HUD.instance.openQuestWindow(nextQuest.getCharName(),nextQuest.getQuestText(),this);
            	else if(nextQuest.getQuestStatus() == QuestStatus.Complete)
            		HUD.instance.openQuestWindow(nextQuest.getCharName(),nextQuest.getQuestCompletedText(),this);
            	else if(nextQuest.getQuestStatus() == QuestStatus.RequirementsMet)
            		HUD.instance.openQuestWindow(nextQuest.getCharName(),nextQuest.getQuestInProgressCompletedText(),this);
            	else
            		HUD.instance.openQuestWindow(nextQuest.getCharName(),nextQuest.getQuestInProgressText(),this);
		 	else
		 	{
		 		// A met prerequisite shows nextQuest's intro text, because windowClosed then
		 		// completes the prerequisite and starts nextQuest.
		 		if(currentQuest.getQuestStatus() == QuestStatus.RequirementsMet)
        			HUD.instance.openQuestWindow(nextQuest.getCharName(),nextQuest.getQuestText(),this);
            	else if(nextQuest.getQuestStatus() == QuestStatus.Complete)
            		HUD.instance.openQuestWindow(nextQuest.getCharName(),nextQuest.getQuestCompletedText(),this);
            	else if(nextQuest.getQuestStatus() == QuestStatus.Inactive)
            		HUD.instance.openQuestWindow(nextQuest.getCharName(),nextQuest.getQuestUnavailableText(),this);
            	else if(nextQuest.getQuestStatus() == QuestStatus.RequirementsMet)
            		HUD.instance.openQuestWindow(nextQuest.getCharName(),nextQuest.getQuestInProgressCompletedText(),this);
            	else
		 			HUD.instance.openQuestWindow(nextQuest.getCharName(),nextQuest.getQuestInProgressText(),this);
            }
        }
        
    }
    
    /// <summary>
    /// The prerequisite is only completed when its requirements are met, and nextQuest is only
    /// started from Inactive. Other states just restore camera and control.
    /// </summary>
    public IEnumerator windowClosed ()
    {
    	PlayerStatus player = PlayerStatus.instance;
		
    	if(!inanimate)
			npcController.StartCoroutine_Auto(npcController.HoverFly());
    	if(player != null)
		{
			if(!currentQuest)
        	{
        		if(nextQuest.getQuestStatus() == QuestStatus.Inactive)
        		{
        			// Initialises the quest before handing it to the player and clearing the HUD
        			// counter.
        			nextQuest.InitializeQuest();	
        			player.SetCurrentQuest(nextQuest);
        			HUD.instance.setObjectiveCount(0);
        		
        			// Travel quests show a target of 0; others show the quest's amount.
        			if(nextQuest.questType == QuestType.Travel)
	        			HUD.instance.setObjective(nextQuest.getObjectiveText(),nextQuest.getObjectiveImage(), 0);
	        		else
	        			HUD.instance.setObjective(nextQuest.getObjectiveText(),nextQuest.getObjectiveImage(), nextQuest.amount);
    			}
			}
			else if(currentQuest.getQuestStatus() == QuestStatus.RequirementsMet)
			{
				currentQuest.setQuestStatus(QuestStatus.Complete);
				nextQuest.InitializeQuest();
				player.SetCurrentQuest(nextQuest);
				HUD.instance.setObjectiveCount(0);
				
				if(nextQuest.questType == QuestType.Travel)
        			HUD.instance.setObjective(nextQuest.getObjectiveText(),nextQuest.getObjectiveImage(),0);
        		else
        			HUD.instance.setObjective(nextQuest.getObjectiveText(),nextQuest.getObjectiveImage(), nextQuest.amount);
			}
        }
        
        // Control returns only after the camera has had panTime to reset.
        controller.StartCoroutine_Auto(controller.ResetCamera());
        yield return new WaitForSeconds(panTime);
		if(wayController != null)
        	wayController.ContMoving();
        controller.AddControl();
    }
    
    /// <summary>
    /// Picks up the player if the entry callback did not set the controller.
    /// </summary>
    public void OnTriggerStay (Collider col)
    { 
    	if(!controller)
    		controller = (PlayerController)col.GetComponent(typeof(PlayerController));
    }
    
    public IEnumerator OnTriggerExit (Collider col)
    {
    	if(!controller)
    		controller = (PlayerController)col.GetComponent(typeof(PlayerController));
        if(controller)
        {
	    	if(busy)
	        {
	        	// Delays clearing busy so walking out and straight back in does not restart the
	        	// conversation.
	        	yield return new WaitForSeconds(3);
	        	busy = false;
	        }
        }
    }
    
    /// <summary>
    /// Red marks the focus, green marks the pan target, and blue joins them.
    /// </summary>
    public void OnDrawGizmosSelected ()
    {
    	Gizmos.color = Color.red;
    	Gizmos.DrawWireSphere(transform.TransformPoint(panFocus),.1f);
    	Gizmos.color = Color.green;
    	Gizmos.DrawWireSphere(transform.TransformPoint(panTo),.1f);
    	Gizmos.color = Color.blue;
    	Gizmos.DrawLine(transform.TransformPoint(panFocus),transform.TransformPoint(panTo));
    }
    
}
