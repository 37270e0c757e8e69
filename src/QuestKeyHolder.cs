/*
 * A trigger volume that sends its key to the player's QuestManager each time a Player-tagged
 * collider enters it.
 */
using UnityEngine;

public class QuestKeyHolder : MonoBehaviour
{
    public int key;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<QuestManager>().parityCheck(key);
        }
    }
}
