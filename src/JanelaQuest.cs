using UnityEngine;

// janela de quests, no objeto "GUI": lista cada quest iniciada com seu icone, descricao e status
[System.Serializable]
public class JanelaQuest : MonoBehaviour {

	public QuestInfo[] questsInfoArray;		// uma entrada por id de quest (0 a 9)
	public Rect windowRect = new Rect(10, 10, 300, 400);

	// cria as entradas quando a cena nao as da; as quests escrevem nelas ja no Start
	public virtual void Awake () {
		if (questsInfoArray == null || questsInfoArray.Length == 0) {
			questsInfoArray = new QuestInfo[10];
			for (int i = 0; i < questsInfoArray.Length; i++)
				questsInfoArray[i] = new QuestInfo();
		}
	}

	public virtual void OnGUI () {
		windowRect = GUILayout.Window(0, windowRect, id => QuestList(), "Quests");
	}

	// so as quests que ja comecaram aparecem
	public virtual void QuestList () {
		foreach (QuestInfo info in questsInfoArray) {
			if (info.quest_status == STATUS_QUEST.NOT_ACTIVED) continue;
			if (info.questIcon) GUILayout.Label(info.questIcon);
			GUILayout.Label(info.description);
			GUILayout.Label("" + info.quest_status);
		}
	}
}
