/*
 * A quest part asset that marks the end of its quest once enabled.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "new", menuName = "Quest/End quest", order = 1)]
public class EndQuestPart : QuestPart
{
    private void OnEnable()
    {
        Type = type.end;
    }
}
