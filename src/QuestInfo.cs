using UnityEngine;

// informacoes de uma quest mostradas na janela de quests
[System.Serializable]
public class QuestInfo {

	public Texture2D questIcon;
	public string description = "";
	public STATUS_QUEST quest_status = STATUS_QUEST.NOT_ACTIVED;
}
