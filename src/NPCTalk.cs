/*
 * Shows an NPC's chat as a series of fading speech balloons, one more per activation while the
 * player is within 7 units. Start counts the child groups Head/balloons1, balloons2 and so on, and
 * LoadBalloons indexes the current group's children by their numeric names. LateUpdate consumes
 * the activate flag to run NextBalloon, which fades in the next balloon and, after the last, fires
 * any quest or reward registered for that chat, then loops, stops or moves on according to the
 * group's talk type. Leaving range fades the shown balloon out through ClearChat. All these
 * coroutines share actualBalloon, which is -1 when nothing is shown.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class NPCTalk : MonoBehaviour {

	public Transform player;
	private TALK_TYPE talk_type = TALK_TYPE.LOOP;
	public bool activate = false;
    /// <summary>
    /// Keyed by chat number; Hashtable.Add throws on a duplicate key, so each chat takes at most
    /// one quest and one reward.
    /// </summary>
    Hashtable npc_quests = new Hashtable();
    Hashtable npc_rewards = new Hashtable();
	
	public virtual void AddQuest (int act_chat, string quest_name) {
        // Finds the component by type name on the root object NPC_Quests; NextBalloon invokes its
        // ActiveQuest method once this chat's last balloon is passed.
        npc_quests.Add(act_chat, GameObject.Find("/NPC_Quests").GetComponent(quest_name));
	}
    public virtual void AddReward(int act_chat, string quest_name) {
        npc_rewards.Add(act_chat, GameObject.Find("/NPC_Quests").GetComponent(quest_name));
    }
	/// <summary>
	/// Set only when a ONE_TIME chat finishes; after that LateUpdate ignores every activation.
	/// </summary>
	bool endChat = false;
	/// <summary>
	/// Remembers that a balloon was started in range, so leaving range fades it out once.
	/// </summary>
	bool clearChat; 

	Transform quest_pos;
	
	public virtual void Start () {
		quest_pos = transform.Find ("QuestWaypoint");
        // Counts the chats balloons1, balloons2... that NextChat may move to.
        while (transform.Find("Head/balloons" + (NumberOfDifferentChats + 1))) NumberOfDifferentChats++;
        LoadBalloons();
	}
	/// <summary>
	/// Waits for the shown balloon to fade out before switching chat and loading the new group.
	/// </summary>
	public virtual IEnumerator ChangeActualChat(int new_chat) {
        yield return StartCoroutine(ClearChat());
        ActualChat = new_chat;
		LoadBalloons ();
	}
	Array balloonTextArray;
	Array balloonRendererArray;
    int NumberOfDifferentChats;
	/// <summary>
	/// Nballoon is one past the last index, so actualBalloon == Nballoon means the chat has ended.
	/// </summary>
	int actualBalloon = -1;
	int Nballoon;
	public int ActualChat = 1;
	public virtual void LoadBalloons() {
        var parent = transform.Find("Head/balloons"+ActualChat);
        // A missing group leaves the previous balloons and talk type loaded.
        if(!parent) 
        {
			return;
		}
        talk_type = (TALK_TYPE)UnityRuntimeServices.GetProperty(parent.GetComponent("ChatType"),"chatType");
		actualBalloon = -1;
		balloonRendererArray = new Array(parent.childCount);
		balloonTextArray = new Array(parent.childCount);
		int n = 0;
		foreach (Transform b in parent) {
			// Children must be named by number from 1; a child named "3" goes to index 2, and a
			// non-numeric name makes int.Parse throw.
			n = int.Parse(b.name);
			balloonRendererArray[n-1] = b.renderer;	
			balloonTextArray[n-1] = b.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			((MeshRenderer)balloonTextArray[n-1]).enabled = false;	
		}
		Nballoon = balloonTextArray.length;
	}
	public virtual void NextChat() {
		ActualChat++;
        // Past the last group, ActualChat stays incremented but the old balloons remain loaded.
        if(ActualChat > NumberOfDifferentChats) {
            Debug.Log("NPC nao possui tantos chats");
        } else {
			LoadBalloons ();
		}
	}
	
	public virtual void LateUpdate () {
        if(Vector3.Distance(player.position, transform.position) <= 7)
        {
            if (!activate)
            {
                return;
            }
            if (endChat)
            {
                return;
            }
            StartCoroutine(NextBalloon());
            clearChat = true;
            // Clearing activate means each activation advances exactly one balloon.
            activate = false;
            if (quest_pos)
            {
                // Saves the waypoint's world pose so turning the NPC to face the player, on the
                // level plane, does not move its child waypoint.
                var new_position = quest_pos.position;
                var new_rotation = quest_pos.rotation;
                var fixedPlayerPos = player.transform.position;
                fixedPlayerPos.y = transform.position.y;
                transform.LookAt(fixedPlayerPos);
                quest_pos.position = new_position;
                quest_pos.rotation = new_rotation;
            }
        }
        else
        {
            if (clearChat)
            {
                if (actualBalloon != -1)
                {
                    StartCoroutine(ClearChat());
                }
            }
            clearChat = false;
        }
	}
	public virtual IEnumerator ClearChat() {
		// Also skipped at Nballoon: after a NEXT_CHAT chat ends no balloon is visible, so
		// ChangeActualChat goes straight to loading.
		if (actualBalloon != -1 && actualBalloon != Nballoon) {
			yield return StartCoroutine(fadeOutObject(((Renderer)balloonRendererArray[actualBalloon]).material,.05f));
			((MeshRenderer)balloonTextArray[actualBalloon]).enabled = false;
			// Restores full opacity after the fade-out.
			float actualAlpha = 1;
			Material balloonMaterial = ((Renderer)balloonRendererArray[actualBalloon]).material;
			var new_color = balloonMaterial.color;
			new_color.a = actualAlpha;
			balloonMaterial.color = new_color;
			actualBalloon = -1;
		} 
	}
	
	public virtual IEnumerator NextBalloon() {
		// The previous text is hidden at once, with no fade.
		if (actualBalloon != -1) {
			((MeshRenderer)balloonTextArray[actualBalloon]).enabled = false;
		}
		actualBalloon ++;
		// With 3 balloons, the fourth activation makes actualBalloon 3, shows nothing and runs the
		// end-of-chat actions.
		if (actualBalloon == Nballoon) {
            if(npc_quests.ContainsKey(ActualChat))
                UnityRuntimeServices.Invoke(npc_quests[ActualChat], "ActiveQuest", new object[0], typeof(MonoBehaviour));
            if (npc_rewards.ContainsKey(ActualChat))
                UnityRuntimeServices.Invoke(npc_rewards[ActualChat], "GiveReward", new object[0], typeof(MonoBehaviour));
			if(talk_type ==TALK_TYPE.ONE_TIME) {
				endChat = true;
			}
			if(talk_type == TALK_TYPE.NEXT_CHAT)
			{
				StartCoroutine(ChangeActualChat(ActualChat+1));
			} else {
				// LOOP restarts at the first balloon on the next activation; ONE_TIME also resets
				// but endChat blocks further activations.
				actualBalloon = -1;
			}
		} else {
			// Starts fully transparent so the fade-in begins from nothing.
			float actualAlpha = 0;
			Material balloonMaterial = ((Renderer)balloonRendererArray[actualBalloon]).material;
			var new_color = balloonMaterial.color;
			new_color.a = actualAlpha;
			balloonMaterial.color = new_color;
			((MeshRenderer)balloonTextArray[actualBalloon]).enabled = true;
			yield return StartCoroutine(fadeInObject(((Renderer)balloonRendererArray[actualBalloon]).material,.05f));
		}
	}
	public virtual IEnumerator fadeInObject(Material mat,float time) {
		// Raises alpha by 0.1 from 0 while below 1, waiting time seconds per step; at 0.05 s that
		// is about half a second.
		for (float i = 0; i<1; i+=.1f) {
			var new_color = mat.color;
			new_color.a = i;
			mat.color = new_color;
			yield return new WaitForSeconds(time);
		}
	}
	
	public virtual IEnumerator fadeOutObject(Material mat,float time) {
		// Lowers alpha by 0.1 from 1 while above 0; ClearChat then sets it back to 1.
		for (float i = 1; i>0; i-=.1f) {
			var new_color = mat.color;
			new_color.a = i;
			mat.color = new_color;
			yield return new WaitForSeconds(time);
		}
	}
    public virtual void Main () {
	}
}
