/*
 * A component holding an integer key and an Item reference.
 */
using UnityEngine;

public class NodeScript : MonoBehaviour
{
    public int key;
    public Item item;
}
