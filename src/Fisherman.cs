/*
 * Runs a quest where the harbor NPC wants one push cart and rewards a fishing rod at his position
 * plus (10,5,0). Start polls deliveries each second and the quest at lumberjackID every two
 * seconds; an accepted cart goes through the base consume path, which sets COMPLETED and then
 * calls OnQuestCompleted here.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Fisherman : BaseQuest {
	
	public bool changeDialog = false;
	public int lumberjackID = 4;

	public IEnumerator Start(){
		
		Transform npc = GameObject.Find("/NPCs/NPCFisherman").transform;
		Initialization("Fisherman", 5,  ItemType.Vara_de_Pesca, npc.position + new Vector3(10,5,0));
				
		AddNpc(npc, 2, 4, 4, true);
		AddItemNeeded(npc, ItemType.Carrinho, 1);		
		
		InvokeRepeating("CheckItemDelivered", 1, 1);
		
		InvokeRepeating("CheckLumberjackQuest", 2, 2);
		
		yield return new WaitForSeconds(2);
		
		janelaQuestScript.questsInfoArray[questID].questIcon = questIcon;
		janelaQuestScript.questsInfoArray[questID].description = "The man at the fishing harbor will only let you fish if you bring to him a wooden push cart.";
	}
	
	override public void OnQuestCompleted(){
		alvo.emit = false;
		foreach(NPCQuestInfo npc in npcInfo) npc.npcTalkScript.StartCoroutine(npc.npcTalkScript.ChangeActualChat(npc.end_quest_chat));
		janelaQuestScript.questsInfoArray[questID].quest_status = STATUS_QUEST.COMPLETED;
	}
	
	public void CheckLumberjackQuest(){
		
		// changeDialog makes the switch to chat 2 happen only once, on the first poll that sees
		// the other quest active.
		if(janelaQuestScript.questsInfoArray[lumberjackID].quest_status == STATUS_QUEST.ACTIVED && !changeDialog){
			foreach(NPCQuestInfo npc in npcInfo) npc.npcTalkScript.StartCoroutine(npc.npcTalkScript.ChangeActualChat(2));
			changeDialog = true;
		}
		
	}

	override public void CheckItemDelivered(){

		//detectar se objeto entrou no trigger da quest
		if(alvo){
			if(questStatus != STATUS_QUEST.ACTIVED)return;
			// While the player is driving, nothing near the waypoint is consumed or recorded, so
			// those items are still picked up on a later tick.
			if(ChangeVehicle_Player.isDriving)return;
			Collider[] hitColliders = Physics.OverlapSphere(alvo.transform.parent.position, 4);
			foreach (Collider c in hitColliders) {
				// IDs queued here stay until the 1.5 second fade ends, so one cart is not consumed
				// twice; an item of the wrong type is never removed and is ignored afterwards.
				if(Contains(tempItem, c.transform.GetInstanceID())!= -1) continue;
				
				PlayerStatusController pStatus = (PlayerStatusController)c.GetComponent("PlayerStatusController");
				if( (c.rigidbody && pStatus) && pStatus.interact1 == INTERACT1_TYPE.ITEM)
						if(c.rigidbody.velocity.magnitude < maxVelocity)
							if(objectHolder.GetGrabbedObject()){
								if(objectHolder.GetGrabbedObject().GetInstanceID() != c.transform.GetInstanceID())
								{
									StartCoroutine(ConsumePlayerItem(c.transform, ((NPCQuestInfo)npcInfo[activeNpc]).npc));
									tempItem.Add(c.transform.GetInstanceID());
								}
							}else{
								StartCoroutine(ConsumePlayerItem(c.transform, ((NPCQuestInfo)npcInfo[activeNpc]).npc));
								tempItem.Add(c.transform.GetInstanceID());
							}
			}
		}
	}	
	
	override public void Main(){}
}
