using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main inventory and equipment screen; nodes carry the PlayerManager key used for every later
/// action.
/// </summary>
public class InventoryBehaviour : MonoBehaviour
{

    private PlayerManager playerManager;

    public RectTransform inventoryGrid;
    public RectTransform prefab;
    public RectTransform prefabCon;

    public GameObject equipmentWeapon;
    public GameObject equipmentArmour;
    public GameObject equipmentTome;
    public Sprite equipmentSlotPrefab;
    // Start is called before the first frame update
    void Start()
    {
        playerManager = PlayerManager.instance;
        
    }



    //instanties general inventory with items
    public void instantiateNode(int key, Sprite itemSprite)
    {
        // The grid holds at most 24 nodes; further items get no node.
        if (inventoryGrid.childCount < 24)
        {
            RectTransform node = Instantiate(prefab, inventoryGrid);
            node.GetComponent<NodeScript>().key = key;
            node.transform.GetChild(2).GetComponent<Image>().sprite = itemSprite;
            node.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() => inventoryToEquipment(key));
            node.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() => deleteFromInventory(key));
        }
    }

    //instantiates the consumables when in inventory
    public void instantiateConsumeableNode(int key, Sprite itemSprite)
    {
        if (inventoryGrid.childCount < 24)
        {
            RectTransform node = Instantiate(prefabCon, inventoryGrid);
            node.GetComponent<NodeScript>().key = key;
            node.transform.GetChild(1).GetComponent<Image>().sprite = itemSprite;
            node.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() => inventoryToConsume(key));
        }
    }

    //instantiates the item that are in the equipment slots
    public void instantiateEquipmentNode(Item item, Item.types type)
    {
        
        Image weaponImage = equipmentWeapon.GetComponent<Image>();
        Image armourImage = equipmentArmour.GetComponent<Image>();
        Image tomeImage = equipmentTome.GetComponent<Image>();
        Button wButton = equipmentWeapon.GetComponent<Button>();
        Button aButton = equipmentArmour.GetComponent<Button>();
        Button tButton = equipmentTome.GetComponent<Button>();
        switch (type)
        {
            case Item.types.weapons:
                weaponImage.sprite = item.itemSprite;
                wButton.onClick.AddListener(() => equipmentToInventory(item, equipmentWeapon));
                break;
            case Item.types.armour:
                armourImage.sprite = item.itemSprite;
                aButton.onClick.AddListener(() => equipmentToInventory(item, equipmentArmour));
                break;
            case Item.types.tomes:
                tomeImage.sprite = item.itemSprite;
                tButton.onClick.AddListener(() => equipmentToInventory(item, equipmentTome));
                break;
        }
    }

    //moves the item from the inventory into the equipment slot
    private void inventoryToEquipment(int key)
    {
        //changes the slot of weapons, armour or tomes conditional to the playerManager trying to set it
        if (playerManager.setEquipment(key))
        {
            //if the setting was successfull, destroy the inventory node 
            discardNode(key);
        }
    }

    /// <summary>
    /// The node is removed only if PlayerManager accepted the consumption.
    /// </summary>
    private void inventoryToConsume(int key)
    {
        if (playerManager.consume(key))
        {
            discardNode(key);
        }
    }

    //moves the item into the inventory from the equipment slot
    private void equipmentToInventory(Item item, GameObject equipmentSlot)
    {
        //if the node is permitted to be put into the inventory
        if(playerManager.addToInventory(item))
        {
            //delete events and change the equipped slot back to the blanc sprite
            equipmentSlot.GetComponent<Button>().onClick.RemoveAllListeners();
            equipmentSlot.GetComponent<Image>().sprite = equipmentSlotPrefab;
            playerManager.removeEquipment(item);
        }
    }

    private void deleteFromInventory(int key)
    {
        //pass key to playerManger to delete item
        playerManager.deleteFromInventory(key);
        discardNode(key);
    }

    //destroy the node in the inventory grid that matches the key
    private void discardNode(int key)
    {
        foreach (RectTransform node in inventoryGrid)
        {
            if (node.GetComponent<NodeScript>().key == key)
            {
                Destroy(node.gameObject);
            }

        }
    }
}
