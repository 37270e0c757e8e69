/*
 * A quest part asset that stores a world location; enabling it sets its kind to contextual.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "new", menuName = "Quest/Contextual questpart", order = 1)]
public class ContextualQuestPart : QuestPart
{
    public Vector3 location;

    private void OnEnable()
    {
        Type = type.contextual;
    }
}
