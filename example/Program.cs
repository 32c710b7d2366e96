// Starts GamePlayScene as Unity would and plays the tutorial through the player's input alone: talk
// to the NPC until his quest is active, make two wheels at the mixer from two stones, carry them to
// him. It prints what happens and ends with the quest window's text.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Shared by Main and Carry, both of which steer the same player.
    /// </summary>
    static PlayerRig rig;

    public static int Main()
    {
        Debug.echo = false;
        rig = GamePlayScene.Build();
        Engine.Step();
        var npc = GameObject.Find("/NPCs/NPCIntroduction");
        var quest = (TutorialQuest)GameObject.Find("NPC_Quests").GetComponent("TutorialQuest");
        var score = (Statistics)GameObject.Find("Score").GetComponent("Statistics");
        // The stones are collected before any wheel exists, so the loop below runs once per stone.
        var stones = GamePlayScene.Items(ItemType.Pedra);

        Console.WriteLine("The player walks to NPCIntroduction and talks to him.");
        PlayerInput.WalkTo(rig, npc.transform.position, 5);
        // The loop stops at 10 tries, or as soon as the quest leaves NOT_ACTIVED. The aim is 1
        // above the NPC's feet, inside his box of height 2.
        for (int i = 0; i < 10 && quest.questStatus == STATUS_QUEST.NOT_ACTIVED; i++)
        {
            PlayerInput.LookAt(rig, npc.transform.position + Vector3.up);
            PlayerInput.Press("Interact");
            Engine.Run(0.6f);
            // This picks the first balloon whose renderer is enabled, or prints "..." when none
            // is.
            var shown = npc.GetComponentsInChildren<TextMesh>().FirstOrDefault(t => t.renderer.enabled);
            Console.WriteLine("  NPC says: " + (shown != null ? shown.text : "..."));
        }
        Console.WriteLine("Quest: " + quest.questStatus);

        foreach (var stone in stones)
        {
            Carry(stone, new Vector3(0, 0.5f, 13), "the mixer");
            // The point is inside the mixer's box, which spans y 0 to 3 around x 0, z 16.
            PlayerInput.LookAt(rig, new Vector3(0, 2, 16));
            PlayerInput.Press("Interact");
            Engine.Run(3.5f);
            var wheel = GamePlayScene.Items(ItemType.Roda).FirstOrDefault();
            Console.WriteLine("The mixer made " + (wheel ? "a Roda" : "nothing") + "; score " + score.Score);
            // The program exits with 1 when the mixer produced no wheel.
            if (!wheel) return 1;
            Carry(wheel, npc.transform.Find("QuestWaypoint").position, "the NPC");
            Engine.Run(3);
        }
        Engine.Run(1);
        Console.WriteLine("Quest: " + quest.questStatus);
        Console.WriteLine("Quest window:\n  " + GUI.Text.Replace("\n", "\n  "));
        // The exit code is 0 only when the quest is COMPLETED.
        return quest.questStatus == STATUS_QUEST.COMPLETED ? 0 : 1;
    }

    /// <summary>
    /// Carry walks within 3 units of the item, aims at it and presses Interact to pick it up. It
    /// then walks within 3 units of the target, presses again to drop it and waits a second. It
    /// reports "(missed)" when objectHolder.item is empty after the pickup, and gives the distance
    /// from the target to one decimal.
    /// </summary>
    static void Carry(GameObject item, Vector3 to, string where)
    {
        PlayerInput.WalkTo(rig, item.transform.position, 3);
        PlayerInput.LookAt(rig, item.transform.position);
        PlayerInput.Press("Interact");
        Console.WriteLine("The player picks up " + ((Item)item.GetComponent("Item")).GetItemType() + (objectHolder.item ? "" : " (missed)"));
        PlayerInput.WalkTo(rig, to, 3);
        PlayerInput.Press("Interact");
        Engine.Run(1);
        Console.WriteLine("  and leaves it at " + where + ", " + Vector3.Distance(item.transform.position, to).ToString("F1") + " from the spot.");
    }
}
