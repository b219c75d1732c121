using System;
using UnityEngine;

[RequireComponent (typeof(Quest))]//this script creates a perameter on collider function that will check for the quest this object is attached to at quest-giver instead
[RequireComponent (typeof(SphereCollider))]// of finding quest lists. (This should make the process more effichient)
[AddComponentMenu("Quest Giver Props/QuestTrigger")]

[Serializable]
public class QuestColliderTrigger : MonoBehaviour
{
    public Transform player;
    public GameObject questCamera;
    public Transform questGiver;

    public void Start()
    {
    	questCamera.active = false;
    }

    public void OnTriggerEnter(Collider col)
    {
        if (col.transform != player) return;
        (player.GetComponent(typeof(PlayerController)) as PlayerController).RemoveControl();
    	questCamera.active = true;
        displayObjectiveTest();
    }
    
    public void MovePlayer()
    {
    }
    
    public void displayObjectiveTest()
    {
        var quest = GetComponent(typeof(Quest)) as Quest;
        if(quest) {
            Debug.Log(quest.getObjectiveText());
        }
    }   
 
    public void OnTriggerStay(Collider col)
    {
        if (col.transform != player) return;
        var quest  = GetComponent(typeof(Quest));
        // Fire1 confirms. SendMessage goes to every script on this GameObject; Quest starts an
        // inactive travel quest in CheckActivateForTravel.
        if(Input.GetButtonDown("Fire1")) {
            quest.SendMessage("CheckActivateForTravel");
            (player.GetComponent(typeof(PlayerController)) as PlayerController).AddControl();
            questCamera.active = false;
        }
    }
 
    public void OnTriggerExit(Collider col)
    {
        if (col.transform != player) return;
    	questCamera.active = false;
        this.enabled = false;
    }
    
    public void  Main()
    {
    }
}
