using System;
using UnityEngine;

/// <summary>
/// Status sets this giver's colour and the colour of the questFinish giver. Progress is
/// amountComplete counted against amount.
/// </summary>
[Serializable]
public class Quest : MonoBehaviour
{
    public string charName;
    public string questID;
    public Quest questFinish;
    public QuestType questType = QuestType.Travel;
    public BossRespawn boss;
    public GameObject collectionType;
    public int amount = 0;
    public GameObject[] activations;
    public Texture2D objectiveImage;
    public Texture2D objectiveImage2;
    public int amountComplete = 0;
    public String questText = String.Empty;
    public String questInProgressText = String.Empty;
    public String questInProgressCompletedText = String.Empty;
    public String questUnavailableText = String.Empty;
    public String objectiveText = String.Empty;
    public String objectiveText2 = String.Empty;
    public String questCompletedText = String.Empty;

    private QuestStatus questStatus = QuestStatus.Inactive;
    public Color inactiveColor = new Color(0,0,0);
    public Color activeColor = new Color(1, 0, 1);
    public Color requirementsNotMetColor = new Color(0, 1, 0);
    public Color requirementsMetColor = new Color(0, 0, 1);
    public Color completeColor = new Color(1, 0, 0);
    public Color questTurnInColor = new Color(0,1,1);
    public AudioClip completeSound;
 
    private bool glowON = false;
    private bool glowInc = false;
    private float glowAmount = 0.0f;
 
    public void Update()
    {
        if (glowON)
            glowEffect();
    }
 
    public QuestType getQuestType()
    {
        return questType;
    }
 
    public String getCharName()
    {
        return charName;
    }
 
    public String getQuestText()
    {
        return questText;
    }
 
    public String getQuestInProgressText()
    {
        return questInProgressText;
    }
 
    public String getQuestInProgressCompletedText()
    {
        return questInProgressCompletedText;
    }
 
    public String getQuestUnavailableText()
    {
        return questUnavailableText;
    }
 
    public String getObjectiveText()
    {
        return objectiveText;
    }
 
    public Texture2D getObjectiveImage()
    {
        return objectiveImage;
    }
 
    public String getQuestCompletedText()
    {
        return questCompletedText;
    }
 
    /// <summary>
    /// Active is set first, so this giver shows activeColor and questFinish shows questTurnInColor.
    /// The case below then overrides questFinish's colour. Travel goes straight to RequirementsMet.
    /// </summary>
    public void InitializeQuest() //new quest needs to activate in some way.  Call this function
    {
        this.setQuestStatus( QuestStatus.Active );
 
        switch (questType)
        {
            case QuestType.Travel:
                //the player can "autocomplete" this quest by hitting the questChecker
                this.setQuestStatus( QuestStatus.RequirementsMet );
              break;
          case QuestType.Collection:
            {
                this.setQuestStatus( QuestStatus.RequirementsNotMet );//set to RequirementsNotMet from initial setQuestStatus of active.
                this.addCollectibleItemsEffect();
                break;
            }
          case QuestType.Removal:
            {
                this.setQuestStatus( QuestStatus.RequirementsNotMet );
                this.initRemovableItems();
                break;
            }
          case QuestType.BossFight:
            {
                this.setQuestStatus( QuestStatus.RequirementsNotMet );
                this.addBossItemsEffect();
                 if(!!boss) boss.StartCoroutine(boss.setActive());
                break;
            }    
       }
    }
 
    /// <summary>
    /// collectionType must be assigned for Collection, Removal and BossFight quests, because these
    /// loops read its children.
    /// </summary>
    public void addCollectibleItemsEffect()//this collectionType gameObject has many child particle emitters that need to be activated.
    {
        foreach (ParticleEmitter pEmitter in collectionType.GetComponentsInChildren(typeof(ParticleEmitter)))
        {
            pEmitter.emit = true;    
        }    
    }
 
    public void addBossItemsEffect()
    {
        foreach (BossDestructibleDamage bddam in collectionType.GetComponentsInChildren(typeof(BossDestructibleDamage)))
        {
            bddam.TurnOnGlow();
        }    
    }
 
    public void initRemovableItems()
    {
        foreach (EnemyRespawn er in collectionType.GetComponentsInChildren(typeof(EnemyRespawn)))
        {
            er.questID = questID;    
        }
    }
 
    public void addAmount()
    {
        // Assigned directly, not through setQuestStatus, so no colour changes until the count is
        // met.
        this.questStatus = QuestStatus.RequirementsNotMet;  //set initially to not met to begin the process of prepairing for when 
                                                            //the quest counter is fully met
 
        amountComplete ++;//add one to the collection count one at a time as it  has been called with menthod addAmount from item picked up or character removed due to attack.
        HUD.instance.setObjectiveCount(amountComplete);
        // Must come after the increment, so the Nth call fires activation index N-1.
        triggerActivation();

        int currentAmountComplete = amountComplete;
        // With amount 3, the third call plays the sound and switches the HUD to the second
        // objective. The fourth and later calls add 1 money each. Without completeSound, the third
        // call adds money too.
        if (currentAmountComplete >= amount)//if we now have more than the required amount, set the requirements for this quest to met.
        {
            this.setQuestStatus(QuestStatus.RequirementsMet);

            if (currentAmountComplete == amount && completeSound) {
                AudioSource.PlayClipAtPoint(completeSound, PlayerStatus.instance.transform.position);
    	        HUD.instance.questCompleted();
                HUD.instance.setObjective(objectiveText2, objectiveImage2, 0);
            } else
            	GameController.instance.AddMoney(1);
        }
    }

    public void triggerActivation()
    {
        // Once the count passes activations.Length nothing fires. amountComplete is at least 1
        // here, so the index is never negative.
        if (activations.Length >= amountComplete)
        {
            activations[amountComplete-1].SendMessage("activate");
        }
    }
 
   public void addBossAmount()
    {
        // set initially to not met to begin the process of prepairing for when 
        // the quest counter is fully met
        this.questStatus = QuestStatus.RequirementsNotMet;  
        
        //add one to the collection count one at a time as it  has been called with menthod addAmount from item picked up or character removed due to attack.
        amountComplete += 1;    
        
        HUD.instance.setObjectiveCount(amountComplete);
        
        //if we now have more than the required amount, set the requirements for this quest to met.
        if(amountComplete >= amount)
        {
            this.setQuestStatus(QuestStatus.RequirementsMet);
            if(!!boss)
            {
                (boss as BossRespawn).Die();
                HUD.instance.setObjective(objectiveText2, objectiveImage2, 0);
            }
        }
    }
    public QuestStatus getQuestStatus()
    {
        return this.questStatus;
    }

    public void glowEffect()
    {
        // glowAmount rises and falls between 0 and 3 at 5 units per second, about 0.6 s each way.
        // One frame's step can overshoot either bound slightly.
        if (glowAmount <= 0) {
            glowInc = true;
        } else if (glowAmount >= 3) {
            glowInc = false;
        }
        
        if (glowInc)
            glowAmount += Time.deltaTime * 5;
        else
            glowAmount -= Time.deltaTime * 5;
        
        (GetComponentInChildren(typeof(Light)) as Light).range = glowAmount;
    }
 
    /// <summary>
    /// Only requirementsMetColor turns the light and glow on. The test is exact colour equality, so
    /// any other status colour set equal to it would glow too.
    /// </summary>
    public void ChangeColor(Color newColor)//change the main color constant, then use this method to change the quest-giver's color accordingly
    {
        (GetComponentInChildren(typeof(Renderer)) as Renderer).material.SetColor("_Color", newColor);
 
        if (newColor == requirementsMetColor)
        {
            (GetComponentInChildren(typeof(Light)) as Light).color = newColor;
            (GetComponentInChildren(typeof(Light)) as Light).enabled = true;
            glowON = true;
            
        }
        else
        {
            glowON = false;
            (GetComponentInChildren(typeof(Light)) as Light).enabled = false;
        }
    }
 
    /// <summary>
    /// newStatus must be a boxed QuestStatus, otherwise the cast throws InvalidCastException.
    /// </summary>
    public void setQuestStatus(object newStatus)
    {
        questStatus = (QuestStatus)newStatus;
        switch (questStatus)
        {
            case QuestStatus.Inactive:
                ChangeColor(inactiveColor);    
                break;
            case QuestStatus.Active:
                ChangeColor(activeColor);    
                if(!!questFinish) {
                    questFinish.ChangeColor(questTurnInColor);
                }
                break;
            // The two requirement states change only questFinish's colour and leave this giver's
            // colour unchanged.
            case QuestStatus.RequirementsNotMet:
                if(!!questFinish) {
                    questFinish.ChangeColor(requirementsNotMetColor);
                }
                break;
            case QuestStatus.RequirementsMet:
                if(!!questFinish) {
                    questFinish.ChangeColor(requirementsMetColor);
                }
                break;
            // On completion questFinish returns to activeColor.
            case QuestStatus.Complete:
                Debug.Log("And we have completed this quest: " + questID);
                ChangeColor(completeColor);    
                if(!!questFinish) {
                    questFinish.ChangeColor(activeColor);
                }
                break;
            default:
                break;
        }
    }

    public GameObject getCollectionType()
    {
        return collectionType;    
    }

    /// <summary>
    /// Sent by QuestColliderTrigger when the player confirms at a travel point. Only a Travel quest
    /// that is still Inactive starts; any other quest is left as it is.
    /// </summary>
    public void CheckActivateForTravel()
    {
        if (questType == QuestType.Travel && questStatus == QuestStatus.Inactive)
            InitializeQuest();
    }
    
    public void  Main()
    {
    }
}

public enum QuestStatus
{
    Inactive,
    Active,
    RequirementsNotMet,
    RequirementsMet,
    Complete
}

public enum QuestType
{
    Travel,
    Collection,
    Removal,
    BossFight
}
