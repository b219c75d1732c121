/*
 * Sets up each scene on Start. It registers itself as the static instance, collects every Quest in
 * the scene and locates the player's status. If the game controller flags a loaded game, it
 * rebuilds quest progress from the saved quest ID and moves the player to that quest's giver.
 * Otherwise it asks the controller to write a new-level cookie.
 */
using System;
using UnityEngine;

[Serializable]
public class SceneController : MonoBehaviour
{
   public static SceneController instance;
   
   private object[] quests;
   
   private PlayerStatus playerStatus;
   
   private HUD myHUD;
   
   public SceneController()
   {
   }
   
   public virtual void Awake()
   {
   }
   
   public virtual void Start()
   {
      instance = this;
      quests = UnityEngine.Object.FindObjectsOfType(typeof(Quest));
      if (PlayerStatus.instance)
      {
         playerStatus = PlayerStatus.instance;
      }
      else
      {
         Component component = GetComponent(typeof(PlayerStatus));
         if (!component)
         {
            // This is the last fallback, used when neither the static instance nor this object
            // holds a PlayerStatus; the object is looked up by name.
            playerStatus = (PlayerStatus) GameObject.Find("Buzz").GetComponent(typeof(PlayerStatus));
         }
         else
         {
            playerStatus = (PlayerStatus) component;
         }
      }
      HUD hud;
      if (HUD.instance)
      {
         hud = HUD.instance;
      }
      else
      {
         hud = (HUD) UnityEngine.Object.FindObjectOfType(typeof(HUD));
      }
      GameController.instance.loading = false;
      if (GameController.instance.loadGame)
      {
         Debug.Log("Current Quest ID is: " + GameController.instance.currentQuestId);
         // A null ID or "0" means no quest is in progress, so the player is not repositioned.
         if (GameController.instance.currentQuestId != null && GameController.instance.currentQuestId != "0")
         {
            Quest currentQuest = GetQuestById(GameController.instance.currentQuestId);
            playerStatus.StartCoroutine_Auto(playerStatus.RepositionToQuestgiver(currentQuest));
         }
         GameController.instance.loadGame = false;
      }
      else
      {
         GameController.instance.StartCoroutine_Auto(GameController.instance.WriteCookieNewLevel());
      }
      GameController.instance.SetSaveAndQuitGUI(false);
      GameController.instance.loadingText = string.Empty;
   }
   
   /// <summary>
   /// Besides finding the matching quest (null if none matches), this marks progress by numeric ID.
   /// For id "3", quests 1 and 2 become Complete, then quest 2 is set to RequirementsMet. Every
   /// questID and the id must parse as integers, or int.Parse throws.
   /// </summary>
   public virtual Quest GetQuestById(string id)
   {
      Debug.Log("Getting quest by ID");
      Quest theQuest = null;
      {
         object[] items = quests;
         int count = items.Length;
         for (int i = 0; i < count; i++)
         {
            Quest quest = (Quest) items[i];
            if (quest.questID == id)
            {
               theQuest = quest;
            }
            if (int.Parse(quest.questID) < int.Parse(id))
            {
               quest.setQuestStatus(QuestStatus.Complete);
            }
            if (int.Parse(quest.questID) == checked(int.Parse(id) - 1))
            {
               quest.setQuestStatus(QuestStatus.RequirementsMet);
            }
         }
      }
      return theQuest;
   }
   
   public virtual void SetPlayerOnQuest(string id)
   {
      playerStatus.SetCurrentQuest(GetQuestById(id));
   }
   
   public virtual void Main()
   {
   }
}
