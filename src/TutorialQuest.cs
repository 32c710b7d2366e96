/*
 * Sets up quest 0 around the NPCIntroduction NPC, which needs two Roda items, and fills the quest
 * window entry after two seconds. On completion it stops the alvo emitter, moves each NPC to its
 * end chat and marks the entry COMPLETED.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
// QuestID = 0
public class TutorialQuest : BaseQuest
{
    public override IEnumerator Start()
    {
        Transform npc = GameObject.Find("/NPCs/NPCIntroduction").transform;

        Initialization("TutorialQuest", 0, ItemType.INVALID, Vector3.zero);

        // AddNpc(transform do NPC, onde ta o rodinha, onde ativa as particulas, onde ativa o icone, rotacionar em Y?)
        AddNpc(npc, 2, 4, 4, true);
        AddItemNeeded(npc, ItemType.Roda, 2);

        // Polling starts before the two-second wait, so the first delivery check runs at one
        // second, before the description is written.
        InvokeRepeating("CheckItemDelivered", 1, 1);

        yield return new WaitForSeconds(2);

		janelaQuestScript.questsInfoArray[questID].questIcon = questIcon;
		janelaQuestScript.questsInfoArray[questID].description = "A local Inhabitant asked my help to fix his car. He needs two new wheels. \nIf I understood right, I can use the machine in front of him to transform one rock into one wheel, that's crazy...";
    }
	
	public override void OnQuestCompleted()
    {
        alvo.emit = false;

        foreach (NPCQuestInfo info in npcInfo)
        {
            info.npcTalkScript.StartCoroutine(info.npcTalkScript.ChangeActualChat(info.end_quest_chat));
        }
		
		janelaQuestScript.questsInfoArray[questID].quest_status = STATUS_QUEST.COMPLETED;
    }
	
	public override void Main()
    {
    }
}
