/*
 * Runs a quest that finishes when the wall collider disappears. Start registers three NPCs, the
 * first as quest giver whose emitter marks the target, then polls CheckItemDelivered every second.
 * Activating moves each NPC to its end chat; completion updates the quest window and calls
 * GiveReward, which switches NPCs to their after-quest chats and creates no item since the reward
 * is INVALID.
 */
using UnityEngine;

[System.Serializable]
public class BlowYourWayOut : BaseQuest {
	public Collider muralha;
	
	public void Start(){

		Transform npcBomb1 = GameObject.Find("/NPCs/NPCBomb1").transform;
		Transform npcBomb2 = GameObject.Find("/NPCs/NPCBomb2").transform;
		Transform npcBomb3 = GameObject.Find("/NPCs/NPCBomb3").transform;
		
		Initialization("BlowYourWayOut", 1, ItemType.INVALID, Vector3.zero);
		
		AddNpc(npcBomb1, 1, 3, 3, true);
		AddNpc(npcBomb2, 1, 1, 2, false);
		AddNpc(npcBomb3, 1, 2, 3, false);
		
		InvokeRepeating("CheckItemDelivered", 1, 1);		
		
		janelaQuestScript.questsInfoArray[questID].questIcon = questIcon;
		janelaQuestScript.questsInfoArray[questID].description = "The only way to reach the town, is blow you way out through the rocks.\nYou will probably find some energy at the mountains near the beach.\nUse fire to explode the bomb.";
	}
	
	override public void ActiveQuest(){		
		if(questStatus != STATUS_QUEST.NOT_ACTIVED) return;
		questStatus = STATUS_QUEST.ACTIVED;	
		janelaQuestScript.questsInfoArray[questID].quest_status = STATUS_QUEST.ACTIVED;
		alvo.emit = true;
		
		foreach(NPCQuestInfo npc in npcInfo) npc.npcTalkScript.StartCoroutine(npc.npcTalkScript.ChangeActualChat(npc.end_quest_chat));

	}
	
	override public void CheckItemDelivered(){
		
		// A destroyed or unassigned collider tests false, so this fires on the first tick after
		// the wall goes; the status test stops it from repeating.
		if(!muralha && questStatus != STATUS_QUEST.COMPLETED)
		{
			questStatus = STATUS_QUEST.COMPLETED;	
			janelaQuestScript.questsInfoArray[questID].quest_status = STATUS_QUEST.COMPLETED;
			GiveReward();
			OnQuestCompleted();
		}
		
	}
	
	override public void OnQuestCompleted(){}
	override public void Main(){}

}
