/*
 * Runs a timed race quest. Once the quest is active, the player coming within 3 units of
 * initialMark starts a 75-second countdown. Reaching within 5 units of alvo's parent before the
 * countdown ends completes the quest. CheckItemDelivered is polled every 0.2 s from Start and
 * drives all transitions: it expires the timer, starts it, or finishes the race, and mirrors the
 * status into this quest's entry in the quest window. OnGUI shows the remaining seconds only while
 * showTime is set. Completion switches the NPCs to their end chat, and GiveReward spawns the
 * reward and switches them to their after chat.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AddictedToRace : BaseQuest
{
    public Transform player;

    public Transform initialMark;

    private bool start_time;

    /// <summary>
    /// Absolute Time.fixedTime at which the running race expires, not a duration.
    /// </summary>
    private float tempo_final;

    /// <summary>
    /// Race length in seconds, added to Time.fixedTime when the countdown starts.
    /// </summary>
    private float tempo_maximo = 75f;

    private bool showTime;

    private Rect TimeWinRect;

    private int gameSizeX;

    private int gameSizeY;

    public override void UpdateWindowsSizes()
    {
        gameSizeX = Screen.width;
        gameSizeY = Screen.height;
        // Anchors the timer window at half the screen width and 3% down, sized to 5% of each
        // dimension; for example, 1920x1080 gives x 960, y 32.4, width 96 and height 54.
        TimeWinRect = new Rect(gameSizeX*0.5f, gameSizeY*0.03f, gameSizeX*0.05f, gameSizeY*0.05f);
    }

    public override IEnumerator Start()
    {
        Transform npc_main = GameObject.Find("/NPCs/NPCCorrida").transform;
        Initialization("AddictedToRace", 8, ItemType.Tecido, npc_main.position + new Vector3(10, 7, 0));
        AddNpc(npc_main, 2, 3, 3, true);
        questStatus = STATUS_QUEST.NOT_ACTIVED;
        // Polls every 0.2 s after a 1 s delay; the string must match the method name, or nothing
        // drives the quest.
        InvokeRepeating("CheckItemDelivered", 1, 0.2f);
        yield return new WaitForSeconds(2f);
        // The quest window entry is indexed by questID, so these writes come after Initialization
        // and the 2-second wait.
        janelaQuestScript.questsInfoArray[questID].questIcon = questIcon;
        janelaQuestScript.questsInfoArray[questID].description = "You found I guy in a beach that don't believe you can reach town as fast as he can.\n" +
            "I think it's better get a fast vehicle and make him eat dust.";
    }
    
    public override void OnGUI()
    {
        // The window rect is rebuilt only when the resolution changes, so dragging the window
        // otherwise persists.
        if (gameSizeX != Screen.width || gameSizeY != Screen.height)
            UpdateWindowsSizes();
        if(showTime)
        TimeWinRect = GUILayout.Window(1, TimeWinRect, id => TimeFunc(), "Time",
                                       new GUILayoutOption[]
                                           {GUILayout.Width(TimeWinRect.width), GUILayout.Height(TimeWinRect.height)});
    }

    public override void TimeFunc()
    {
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.FlexibleSpace();
        // Shows the remaining whole seconds, rounded; for example, tempo_final 100 at fixedTime
        // 62.4 leaves 37.6, shown as 38.
        GUILayout.Label((Mathf.Round(tempo_final - Time.fixedTime)).ToString(), new GUILayoutOption[0]);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    public override void ActiveQuest()
    {
        // Only a quest in NOT_ACTIVED can be activated, so repeated calls and calls after
        // completion do nothing.
        if (questStatus != STATUS_QUEST.NOT_ACTIVED)
            return;
        questStatus = STATUS_QUEST.ACTIVED;
        janelaQuestScript.questsInfoArray[questID].quest_status = STATUS_QUEST.ACTIVED;
    }

    public override void CheckItemDelivered()
    {
        if (start_time)
        {
            // On expiry the quest falls back to NOT_ACTIVED, so ActiveQuest must run again before
            // another attempt.
            if (tempo_final - Time.fixedTime <= 0)
            {
                showTime = false;
                start_time = false;
                alvo.emit = false; 
                questStatus = STATUS_QUEST.NOT_ACTIVED;
                janelaQuestScript.questsInfoArray[questID].quest_status = STATUS_QUEST.NOT_ACTIVED;
            }
        }
        // Runs after the expiry check, so a race that just expired cannot restart in the same
        // poll, because its status is no longer ACTIVED.
        if (questStatus == STATUS_QUEST.ACTIVED && !start_time)
        {
            Collider[] hitColliders = Physics.OverlapSphere(initialMark.position, 3f);
            foreach (Collider hitCollider in hitColliders)
            {
                // Only the player's own collider starts the race; other colliders in the sphere
                // are ignored.
                if (hitCollider == player.collider)
                {
                    start_time = true;
                    tempo_final = Time.fixedTime + tempo_maximo;
                    alvo.emit = true;
                    showTime = true;
                    break;
                }
            }
        }

        // The finish point is alvo's parent, not alvo itself. start_time is required, so reaching
        // it before starting does not count. If the countdown began earlier in this same poll and
        // the player is already within 5 units, the race completes at once.
        if (Vector3.Distance(alvo.transform.parent.position, player.position) < 5
            && questStatus != STATUS_QUEST.COMPLETED && start_time)
        {
            showTime = false;
            questStatus = STATUS_QUEST.COMPLETED;
            start_time = false;
            OnQuestCompleted();
        }
    }

    public override void GiveReward()
    {
        // With INVALID, no item is spawned, but the chats still switch.
        if (itemReward != ItemType.INVALID)
            Item.CreateItem(itemReward, positionReward);
        foreach (NPCQuestInfo npc in npcInfo)
        {
            npc.npcTalkScript.StartCoroutine(npc.npcTalkScript.ChangeActualChat(npc.after_quest_chat));
        }
    }

    public override void OnQuestCompleted()
    {
        alvo.emit = false;
        janelaQuestScript.questsInfoArray[questID].quest_status = STATUS_QUEST.COMPLETED;
        foreach (NPCQuestInfo npc in npcInfo)
        {
            npc.npcTalkScript.StartCoroutine(npc.npcTalkScript.ChangeActualChat(npc.end_quest_chat));
        }
    }

    public override void Main()
    {
    }
}
