/*
 * Runs the player's quests one at a time, in list order. Each stage either shows a contextual
 * panel with a goal location that drives the arrow and distance text, shows a textual panel that
 * halts the player until onTextualClick, or ends the quest. On end it awards XP, shows the mission
 * banner for 5 seconds and clears currentQuest. Update then starts the next queued quest, or shows
 * idle text. parityCheck advances a stage when a key matches the next part's key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class QuestManager : MonoBehaviour
{
    public List<Quest> quests = new List<Quest>();

    public Transform arrow;
    public Vector3 goal;

    public RectTransform textualBox;
    public RectTransform contextualBox;
    public RectTransform equipmentCanvas;

    Quest currentQuest;
    /// <summary>
    /// Index of the active or next quest; only questDone increases it.
    /// </summary>
    int currentQuestNumber;

    public RectTransform missionDone;
    Animator blockAnimator;

    PlayerStats playerStats;

    Text missionNameText;
    Text missionXpText;

    public void OnEnable()
    {
        // Starts the quest at currentQuestNumber from its first part; quests must hold at least
        // that many entries.
        currentQuest = quests[currentQuestNumber];
        currentQuest.reset();
        nextStage();
        blockAnimator = missionDone.GetComponent<Animator>();
        playerStats = gameObject.GetComponent<PlayerStats>();

        missionNameText = missionDone.GetChild(0).GetComponent<Text>();
        missionXpText = missionDone.GetChild(1).GetComponent<Text>();
    }

    public void addQuest(Quest quest)
    {
        quests.Add(quest);
        // Added quests wait at the end of the list; Update starts them once the earlier ones are
        // done.
        quest.reset();
    }

    void Update()
    {
        Text distanceText = contextualBox.GetChild(2).GetComponent<Text>();

        // A zero goal means "no location", so a goal exactly at the world origin also hides the
        // arrow.
        if (goal == Vector3.zero)
        {
            distanceText.text = null;
            arrow.gameObject.SetActive(false);
        }
        else
        {
            Vector3 direction = goal - transform.position;
            direction.y = 0;

            Quaternion targetRot = Quaternion.LookRotation(direction);

            Vector3 goalNoY = new Vector3(goal.x, 0, goal.z);
            Vector3 currentPosNoY = new Vector3(transform.position.x, 0, transform.position.z);


            // Distance is truncated, e.g. 12.8 shows as "[12 m]".
            distanceText.text = "[" + ((int)Vector3.Distance(currentPosNoY, goalNoY)).ToString() + " m]";

            arrow.gameObject.SetActive(true);
            // Turns the arrow 12.5% of the way each frame.
            arrow.transform.rotation = Quaternion.Lerp(arrow.transform.rotation, targetRot, 0.125f);
        }

        // Starts the next quest only after questDone has cleared the current one; with none left,
        // the idle text is rewritten every frame.
        if (currentQuest == null && currentQuestNumber < quests.Count) 
        {
            currentQuest = quests[currentQuestNumber];
            currentQuest.reset();
            nextStage();
        }
        else if (currentQuest == null)
        {
            setIdle();
        }
    }

    public void setIdle()
    {
        contextualBox.gameObject.SetActive(true);
        Text titleText = contextualBox.GetChild(0).GetComponent<Text>();
        Text infoText = contextualBox.GetChild(1).GetComponent<Text>();
        titleText.text = "No quest available.";
        infoText.text = "Search for dark black monoliths to acquire new quests.";
    }

    public void nextStage()
    {
        // Advances first, then acts on the type of the part just entered.
        currentQuest.setStage(true);

        switch (currentQuest.getType())
        {
            case QuestPart.type.contextual:
                setContextual(currentQuest.getConQuestPart());
                break;
            case QuestPart.type.textual:
                setTextual(currentQuest.getTexQuestPart());
                break;
            case QuestPart.type.end:
                questDone();
                break;
            default:
                break;
        }
    }

    public void setContextual(ContextualQuestPart part)
    {
        contextualBox.gameObject.SetActive(true);
        Text titleText = contextualBox.GetChild(0).GetComponent<Text>();
        Text infoText = contextualBox.GetChild(1).GetComponent<Text>();
        titleText.text = currentQuest.questTitle;
        infoText.text = part.text;
        goal = part.location;
    }

    public void setTextual(TextualQuestPart part)
    {
        textualBox.gameObject.SetActive(true);
        contextualBox.gameObject.SetActive(false);
        equipmentCanvas.gameObject.SetActive(false);
        goal = Vector3.zero;

        Text infoText = textualBox.GetChild(1).GetChild(0).GetComponent<Text>();


        infoText.text = part.text;

        MotorBehaviour motor = gameObject.GetComponent<MotorBehaviour>();

        // Focus must be dropped before stopping, otherwise MotorBehaviour would set the
        // destination back to the focused object on the next frame.
        if (gameObject.GetComponent<NavMeshAgent>().velocity.magnitude != 0)
        {
            motor.defocus();
            motor.SetDestination(transform.position);
        }

    }

    /// <summary>
    /// Hides the text box, brings back the equipment canvas and moves to the next part.
    /// </summary>
    public void onTextualClick()
    {
        textualBox.gameObject.SetActive(false);
        equipmentCanvas.gameObject.SetActive(true);
        nextStage();
    }

    public void parityCheck(int keyToCompare)
    {
        if (currentQuest != null)
        {
            // Checks the part after the current one. At stage 1 with part 2 keyed 7,
            // parityCheck(7) advances and any other key is ignored. stage+1 must be a valid index.
            if (currentQuest.questParts[currentQuest.getStage()+1] != null)
            {
                int expected = currentQuest.questParts[currentQuest.getStage() + 1].key;
                if (keyToCompare == expected)
                {
                    nextStage();
                }
            }
        }
    }

    public void questDone()
    {
        contextualBox.gameObject.SetActive(false);
        playerStats.questXp(currentQuest.questXp);
        missionNameText.text = currentQuest.questTitle;
        missionXpText.text = currentQuest.questXp.ToString() + " xp";
        blockAnimator.SetTrigger("moveDown");

        StartCoroutine(timer());

        goal = Vector3.zero;
        // Clearing currentQuest lets Update pick up the next quest.
        currentQuest = null;
        currentQuestNumber += 1;
    }

    IEnumerator timer()
    {
        yield return new WaitForSeconds(5f);
        blockAnimator.SetTrigger("moveUp");
    }

}
