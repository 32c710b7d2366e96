using UnityEngine;
using System.Collections;
using UnityScript.Lang;

/// <summary>
/// Base for scene quests: holds the NPC list, the items each NPC needs and the reward. Subclasses
/// call Initialization first, then AddNpc and AddItemNeeded.
/// </summary>
[System.Serializable]
public class BaseQuest : MonoBehaviour {
	
	protected int questID;
	public Texture2D questIcon;
	public string description;
	protected JanelaQuest janelaQuestScript;	
	/// <summary>
	/// Holds NPCQuestInfo entries in the order AddNpc added them, so activeNpc is an index into it.
	/// </summary>
	public Array npcInfo; 				//lista de NPCs desta quest
	public string questNameScript;
	public ParticleEmitter alvo;
	/// <summary>
	/// Stays -1 until an NPC is added with npc_active_quest true; CheckItemDelivered indexes
	/// npcInfo with it.
	/// </summary>
	public int activeNpc;					//id do npc que esta com a quest ativa, caso haja mais de um npc na quest
	protected Shader shaderTransparent;
	
	public ItemType itemReward;
	public Vector3 positionReward;
	
	public STATUS_QUEST questStatus = STATUS_QUEST.NOT_ACTIVED;
	protected float maxVelocity;
	protected float fadeTime;
	/// <summary>
	/// Instance IDs of items already queued for consumption, so the repeating delivery check does
	/// not start a second coroutine for the same object.
	/// </summary>
	protected Array tempItem;
	
	virtual public void Initialization(string quest_name, int quest_id, ItemType itemReward, Vector3 pos){
		
		npcInfo = new Array();
		this.itemReward = itemReward;
		positionReward = pos;
		questNameScript = quest_name;
		maxVelocity = 0.4f;
		activeNpc = -1;
		fadeTime = 0.05f;
		questID = quest_id;
		tempItem = new Array();
		
		//referencia a janela para poder alterar a icone da quest
		janelaQuestScript = (JanelaQuest)GameObject.Find("GUI").GetComponent("JanelaQuest");
		if(!janelaQuestScript) Debug.Log("nao encontrado script da janela de quests");
		
		//Referencia ao shader
		shaderTransparent = Shader.Find("Unlit/UnlitAlphaWithFade");	
	}
	
	/// <summary>
	/// Walks the whole child hierarchy, so every renderer under a multi-part item fades together.
	/// </summary>
	virtual protected void SetFade(Transform itemObj, string fadeType){

		if(itemObj.renderer)
		{
			if(fadeType == "in") StartCoroutine(FadeInObject(itemObj.renderer));
			if(fadeType == "out") StartCoroutine(FadeOutObject(itemObj.renderer));
		}
		foreach(Transform tItemObj in itemObj){
			SetFade(tItemObj, fadeType);
		}
	}
	
	//a primeira coisa é trocar o shader.
	//depois alterar o fatecor de transparencia de 0 a 1 ou de 1 a 0.
	virtual protected IEnumerator FadeInObject(Renderer render){

		render.material.shader = shaderTransparent;
		float f = 0;
		// 20 steps of 0.05 at fadeTime 0.05s each take about 1s, which fits inside the 1.5s wait
		// in ConsumePlayerItem before the object is destroyed.
		while(f < 1){
			var c = render.material.color;
			c.a = f;
			render.material.color = c;
			yield return new WaitForSeconds(fadeTime);
			f += 0.05f;
		}
	}
	
	IEnumerator FadeOutObject(Renderer render){

		render.material.shader = shaderTransparent;
		float f = 1;
		while(f > 0){
			var c = render.material.color;
			c.a = f;
			render.material.color = c;
			yield return new WaitForSeconds(fadeTime);
			f -= 0.05f;
		}
	}
	
	virtual protected int FindNpcByName(string npc_name){
		
		for(int i=0; i<npcInfo.length; i++)
			if(((NPCQuestInfo)npcInfo[i]).name == npc_name) return i;
		return -1;
	}
	
	virtual protected bool CheckQuestCompleted(){
		
		//checa se todos os npcs e seus itens foram concluidos, 
		//se parte do item, item ou todos forem false o resultado eh false
		//pois a quest ainda nao foi concluida
		foreach(NPCQuestInfo npc in npcInfo)
			foreach(ItemsInfo item in npc.items)
				if(!item.isComplete())return false;
		 
		return true;
	}
	
	virtual public void ActiveQuest(){		
		// Only the first call takes effect; later calls leave the status and the quest window
		// untouched.
		if(questStatus != STATUS_QUEST.NOT_ACTIVED) return;
		questStatus = STATUS_QUEST.ACTIVED;	
		janelaQuestScript.questsInfoArray[questID].quest_status = STATUS_QUEST.ACTIVED;
		alvo.emit = true;
	}
	
	virtual public void AddItemNeeded(Transform npc, ItemType item_type, int qty){

		foreach(NPCQuestInfo q in npcInfo){
			// Only the first NPC with this name gets the item, and nothing is added if the NPC was
			// not registered with AddNpc first.
			if(q.name == npc.transform.name) {
				q.items.Add(new ItemsInfo(item_type, qty));
				break;
			}
		}
	}
	
	virtual public void SetPositionReward(Vector3 r_pos){	positionReward = r_pos; }
	
	//adiciona um npc ao array de npcs desta quest
	virtual public void AddNpc(Transform npc, int active_quest_chat, int end_quest_chat, int after_quest_chat, bool npc_active_quest){
		
		NPCQuestInfo npcInfo = new NPCQuestInfo(npc, active_quest_chat, end_quest_chat, after_quest_chat);
		this.npcInfo.Add(npcInfo);
		if(npc_active_quest)
		{
			// If several NPCs pass true, the last one wins and alvo points at its particles.
			activeNpc = this.npcInfo.length - 1;
			
			NPCTalk npcScript = npc.GetComponent("NPCTalk") as NPCTalk;
			npcScript.AddQuest(active_quest_chat, questNameScript);
			npcScript.AddReward(end_quest_chat, questNameScript);
			alvo = npc.Find("QuestWaypoint/ReturnParticles").particleEmitter;
		}
		
	}
	
	/// <summary>
	/// The item is counted as soon as PlayerGiveItem succeeds, before the 1.5s fade, so completion
	/// is checked only after the object is gone.
	/// </summary>
	virtual public IEnumerator ConsumePlayerItem(Transform player_item, Transform npc){
		if( PlayerGiveItem(((Item)player_item.GetComponent("Item")).GetItemType(), npc) ){
			
			SetFade(player_item, "out");
			yield return new WaitForSeconds(1.5f);
			DestroyObject(player_item.gameObject);
			// RemoveAt is given -1 if the ID is no longer in tempItem.
			tempItem.RemoveAt(Contains(tempItem, player_item.GetInstanceID()));			
			
			if(CheckQuestCompleted()){
				questStatus = STATUS_QUEST.COMPLETED;
				OnQuestCompleted();
			}

		}
	}
		
	//checa se o tipo de item entregue eh do tipo que o npc precisa e se ainda precisa dele aumenta o contador do item.
	virtual protected bool PlayerGiveItem(ItemType item_type, Transform npc){
		
		// Adds only one unit per delivery, to the first matching entry that still needs items.
		foreach(ItemsInfo i in ((NPCQuestInfo)npcInfo[FindNpcByName(npc.transform.name)]).items){
			if(i.type == item_type && !i.isComplete()){
				i.actualQty += 1;
				return true;
			}
		}
		return false;
	}
	
	virtual protected int Contains(Array arr, int item_id){
		for(int i=0; i<arr.length; i++)
			if(object.Equals(arr[i], item_id)) return i;
		return -1;	
	}
		
	//checa se o item da quest, foi entrgue no local correto
	virtual public void CheckItemDelivered(){

		//detectar se objeto entrou no trigger da quest
		if(alvo){
			if(questStatus != STATUS_QUEST.ACTIVED)return;
			// The delivery zone is a 4-unit sphere around the particle emitter's parent, the NPC's
			// QuestWaypoint.
			Collider[] hitColliders = Physics.OverlapSphere(alvo.transform.parent.position, 4);
			foreach (Collider c in hitColliders) {
				if(Contains(tempItem, c.transform.GetInstanceID())!= -1) continue;
				
				PlayerStatusController pStatus = (PlayerStatusController)c.GetComponent("PlayerStatusController");
				// Only items that are nearly still (under maxVelocity, 0.4) count, so an object
				// being thrown through the zone is ignored.
				if( (c.rigidbody && pStatus) && pStatus.interact1 == INTERACT1_TYPE.ITEM)
						if(c.rigidbody.velocity.magnitude < maxVelocity)
							if(objectHolder.GetGrabbedObject()){
								// An item the player is still holding is not consumed; it must be
								// dropped inside the zone.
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
	
	virtual public void GiveReward(){
		
		//desligar o waypoint da quest
		alvo.emit = false;
		
		//instanciar item de recompensa, na posicao de recompensa
		if(itemReward != ItemType.INVALID)
			Item.CreateItem(itemReward, positionReward);
		
		foreach(NPCQuestInfo npc in npcInfo){
			npc.npcTalkScript.StartCoroutine(npc.npcTalkScript.ChangeActualChat(npc.after_quest_chat));
		}
	}
	
	virtual public void OnQuestCompleted(){
		
		foreach(NPCQuestInfo npc in npcInfo) npc.npcTalkScript.StartCoroutine(npc.npcTalkScript.ChangeActualChat(npc.end_quest_chat));
	}

	virtual public void Main(){

	}

	// each quest's own Start, window sizes, GUI and timer replace these
	virtual public IEnumerator Start(){ yield break; }
	virtual public void UpdateWindowsSizes(){}
	virtual public void OnGUI(){}
	virtual public void TimeFunc(){}
	
}
