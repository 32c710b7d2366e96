/*
 * Bundles an NPC with the chat indices a quest switches it to on activation, on completion and
 * afterwards, caching the NPC's name and NPCTalk component at construction.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class NPCQuestInfo
{
    public string name;
    public Transform npc;
    public int active_quest_chat;
    public int end_quest_chat;
    public int after_quest_chat;
    public NPCTalk npcTalkScript;
    public UnityScript.Lang.Array items;

    public NPCQuestInfo(Transform npc, int activeqc, int endqc, int afterqc)
    {
        name = npc.transform.name;
        npcTalkScript = (NPCTalk) npc.GetComponent("NPCTalk");
        this.npc = npc;
        active_quest_chat = activeqc;
        end_quest_chat = endqc;
        after_quest_chat = afterqc;
        // Each NPC entry starts with its own empty item list.
        items = new UnityScript.Lang.Array();
    }
}
