using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Singleton inventory of at most 24 items. Each item is keyed by a random number from 1 to 998,
/// and the inventory node uses the same key.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    public static PlayerManager instance;


    Dictionary<int, Item> inventory = new Dictionary<int, Item>();
    public InventoryBehaviour invBehaviour;
    public CharacterStats charStats;

    int maxItems = 24;
    //LIMIT OF HOW MANY ITEMS THE PLAYER CAN HAVE IN THE INVENTORY

    private void Awake()
    //MAKE READY FOR RUNTIME
    {
        // Restores time, which PlayerStats freezes at 0 after death. Time.timeScale carries across
        // scene loads.
        if (Time.timeScale != 1) {
            Time.timeScale = 1;
        }
        if (instance == null)
        {
            instance = this;
            return;
        }

        if (instance != null)
        {
            Destroy(gameObject);
        }
    }


    public bool addToInventory(Item item)
    //METHOD USED TO ADD ITEMS TO INVETORY
    {
        //MECHANISM USED TO INDEX ITEMS IN THE PLAYERS INVENTORY

        int randomNumber = Random.Range(1, 999);
        //IF THE NUMBER IS ALREADY IN INVENTORY MAKE A NEW RANDOM NUMBER AND RERUN THE METHOD
        if(inventory.ContainsKey(randomNumber) == true && inventory.Count < maxItems)
        {
            // Retries with a fresh number. The count check guarantees the retry finds room, so
            // returning true holds.
            addToInventory(item);
            return true;
        }

        //IF INVENTORY IS FULL BLOCK ADDING OF ITEMS
        if (inventory.Count < maxItems)
        {
            inventory.Add(randomNumber, item);

            // Consumables get their own node type, separate from equippable items.
            if (item.type != Item.types.consumeables)
            {
                invBehaviour.instantiateNode(randomNumber, item.itemSprite);
            }
            else if (item.type == Item.types.consumeables)
            {
                invBehaviour.instantiateConsumeableNode(randomNumber, item.itemSprite);
            }
            return true;
        }

        return false;
    }


    public void deleteFromInventory(int key)
    //METHOD USED TO DELETE FROM INVETORY
    {
        if (inventory.ContainsKey(key) == true)
        {
            inventory.Remove(key);
        }
    }

    public bool setEquipment(int key)
    {
        // key must be present, or the indexer throws KeyNotFoundException.
        var item = inventory[key];
        var type = item.type;

        // Equips only into an empty slot of that type. The item then leaves the inventory for its
        // equipment node.
        if (charStats.checkWhetherEquipmentIsSet(type) == false)
        {
            inventory.Remove(key);
            invBehaviour.instantiateEquipmentNode(item, type);
            charStats.setEquipment(item, type);
            return true;
        }
        return false;
    }

    public bool consume(int key)
    {
        var item = inventory[key];
        var type = item.ConsumeableStats.type;

        // The item is removed only when the check returns false; otherwise it stays.
        if (charStats.checkConsumptionPossibility(type) == false)
        {
            inventory.Remove(key);
            charStats.consume(item, type);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only clears the slot; the item is not put back into the inventory here.
    /// </summary>
    public void removeEquipment(Item item)
    {
        charStats.deleteEquipment(item.type);
    }
}
