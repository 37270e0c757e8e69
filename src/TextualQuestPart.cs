/*
 * A quest part asset, created from the Quest menu, that sets its Type to textual whenever it is
 * enabled.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "new", menuName = "Quest/Textual questpart", order = 1)]

public class TextualQuestPart : QuestPart
{
    void OnEnable()
    {
        Type = type.textual;
    }
}
