/*
 * Runs a quest where the lumberjack wants three fish and rewards a bicycle at his position plus
 * (0,5,5). Deliveries use the base per-second check, so each fish resting near the waypoint raises
 * the count by one; its ID 4 matches the fisherman quest's default lumberjackID.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class LumberjackWantsFish : BaseQuest {

	public IEnumerator Start(){
		
		Transform npc = GameObject.Find("/NPCs/NPCLenhador").transform;
		Initialization("LumberjackWantsFish", 4, ItemType.Bicicleta, npc.position + new Vector3(0,5,5));
				
		AddNpc(npc, 2, 4, 4, true);
		AddItemNeeded(npc, ItemType.Peixe, 3);		
		
		InvokeRepeating("CheckItemDelivered", 1, 1);		

		yield return new WaitForSeconds(2);

		janelaQuestScript.questsInfoArray[questID].questIcon = questIcon;
		janelaQuestScript.questsInfoArray[questID].description = "The lumberjack of the city is addicted to fishes...\n" +
																						"He desperately needs you to bring him 3 fishes. In reward he will give to you his bycicle.";
	}
	
	override public void OnQuestCompleted(){
		alvo.emit = false;
		foreach(NPCQuestInfo npc in npcInfo) npc.npcTalkScript.StartCoroutine(npc.npcTalkScript.ChangeActualChat(npc.end_quest_chat));
		janelaQuestScript.questsInfoArray[questID].quest_status = STATUS_QUEST.COMPLETED;
	}
	
	override public void Main(){}
}
