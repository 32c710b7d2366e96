/*
 * Registers quest 9 and, after a two-second wait, writes its icon and description into the quest
 * window entry before activating it. Completion and Main do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MyNewSpaceship : BaseQuest
{
    public override IEnumerator Start()
    {
        Initialization("MyNewSpaceship", 9, ItemType.INVALID, Vector3.zero);

        yield return new WaitForSeconds(2);
				
		janelaQuestScript.questsInfoArray[questID].questIcon = questIcon;
		janelaQuestScript.questsInfoArray[questID].description = "Your spaceship is broken.\nThe only way for you to get out of this planet is to build a new one.\n";

        ActiveQuest();
    }

    public override void ActiveQuest()
    {
		// Only a quest that is still NOT_ACTIVED moves on, so a repeated call leaves both the
		// status and the window entry unchanged.
		if(questStatus != STATUS_QUEST.NOT_ACTIVED) return;
        questStatus = STATUS_QUEST.ACTIVED;
		
		janelaQuestScript.questsInfoArray[questID].quest_status = STATUS_QUEST.ACTIVED;
    }
	
	public override void OnQuestCompleted()
    {
		return;
    }
	
	public override void Main()
    {
    }
}
