/*
 * Ordered list of quest parts with a stage counter. stage starts at -1, so the first
 * setStage(true) selects part 0. getType and the typed getters read the part chosen by the last
 * setStage.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "newQuest", menuName = "Quest/SingleQuest", order = 1)]
public class Quest : ScriptableObject
{
    public string questTitle;
    public List<QuestPart> questParts = new List<QuestPart>();

    public int questXp = 250;

    QuestPart currentQuestPart;

    public int stage;

    private void OnEnable()
    {
        stage = -1;
    }

    public void reset()
    {
        stage = -1;
    }

    public int getStage()
    {
        return stage;
    }

    public void setStage(bool Up)
    {
        if (Up == true)
        {
            stage += 1;
        }
        else
        {
            stage -= 1;
        }
        // stage must stay within questParts after each step.
        currentQuestPart = questParts[stage];
    }

    public ContextualQuestPart getConQuestPart()
    {
        // Returns null when the current part is not contextual; the textual getter works the same
        // way.
        return currentQuestPart as ContextualQuestPart;
    }

    public TextualQuestPart getTexQuestPart()
    {
        return currentQuestPart as TextualQuestPart;
    }

    public QuestPart.type getType()
    {
        return currentQuestPart.Type;
    }

}
