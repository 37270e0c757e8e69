using UnityEngine;

/// <summary>
/// Picked up at most once. While the inventory refuses the item, hasInteracted stays false, so the
/// pickup retries every frame while the player stays focused on it and in range.
/// </summary>
public class ItemPickup : Interactable
{
    public Item item;
    protected PlayerManager playerManager;
    protected bool hasInteracted = false;


    private void Start()
    //SET PARENT CLASS AND REFERENCES
    {
        base.Start();
        playerManager = PlayerManager.instance;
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
    //IF THE PICKUP HAS SUCCESSFULLY BEEN PICKED UP, MARK IT AS INTERACTED
    {
        // Marked as interacted only on success.
        if (playerManager.addToInventory(item) == true)
        {
            hasInteracted = true;
        }
    }
}
