/*
 * Base asset for one quest step: its kind, panel text, and the key parityCheck must match to
 * advance into it.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="new" , menuName ="Quest/Questpart", order = 1)]
public class QuestPart : ScriptableObject
{
    public enum type { textual, contextual, end };

    public type Type;

    [TextArea(1, 20)]
    public string text;
    public int key;
}
