/*
 * An Interactable that hands its quest to the player's QuestManager once the player has it in
 * focus and is within radius. The quest is queued after any existing ones.
 */
using UnityEngine;

public class QuestPickup : Interactable
{
    public Quest quest;
    private QuestManager questManager;
    private bool hasInteracted;

    private void Start()
    {
        base.Start();
        questManager = player.GetComponent<QuestManager>();
    }

    protected override void Update()
    {
        if (player != null && player.GetComponent<MotorBehaviour>().queryFocus() == this && Vector3.Distance(interactPosition.position, player.transform.position) <= radius && hasInteracted == false)
        {
            Interaction();
        }
    }

    public override void Interaction()
    {
        questManager.addQuest(quest);
        // Stays set, so later frames in range do not add the quest again.
        hasInteracted = true;
    }
}
