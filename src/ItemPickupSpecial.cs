using UnityEngine;

/// <summary>
/// Like ItemPickup, but a successful pickup also offers parityNumber to the current quest as the
/// key for its next stage.
/// </summary>
public class ItemPickupSpecial : Interactable
{
    public Item item;
    public int parityNumber;
    protected PlayerManager playerManager;
    protected QuestManager questManager;
    protected bool hasInteracted = false;


    private void Start()
    //SET PARENT CLASS AND REFERENCES
    {
        base.Start();
        playerManager = PlayerManager.instance;
        // Relies on base.Start having set player.
        questManager = player.GetComponent<QuestManager>();
    }


    protected override void Update()
    //INITIATE INTERACTION ONLY IF CONDITIONS ARE MET
    {
        if (player != null && player.GetComponent<MotorBehaviour>().queryFocus() == this && Vector3.Distance(interactPosition.position, player.transform.position) <= radius && hasInteracted == false)
        {
            Interaction();
        }
    }


    public override void Interaction()
    //IF THE PICKUP HAS SUCCESSFULLY BEEN PICKED UP, CHECK THE QUEST KEY AND MARK IT AS INTERACTED
    {
        if (playerManager.addToInventory(item) == true)
        {
            // Runs only after the item fits, so a full inventory neither takes the item nor
            // advances the quest.
            questManager.parityCheck(parityNumber);
            hasInteracted = true;
        }
    }
}
