/*
 * Plays NPC conversations and quests through the player rig. It checks quest status, the quest
 * window's entries and each NPC's current chat. Most tests call Scene first, which stores the rig
 * that Npc and Talk read, so Scene must run before either; the tutorial test uses the full scene
 * from GamePlayScene.Build instead. Quest components sit on an NPC_Quests object, and progress is
 * read from questStatus, from the JanelaQuest entry with the matching index, and from
 * NPCTalk.ActualChat. Items are handed in by dropping them at an NPC's waypoint and letting time
 * run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestJobsTests
{
    /// <summary>
    /// Set by Scene or by the tutorial test; Npc and Talk dereference it.
    /// </summary>
    PlayerRig rig;

    PlayerRig Scene()
    {
        GamePlayScene.Reset();
        GamePlayScene.World();
        return rig = GamePlayScene.Player(Vector3.zero);
    }

    /// <summary>An NPC whose chat n has balloons "name n.1", "name n.2"...</summary>
    NPCTalk Npc(string name, Vector3 position, Vector3 waypoint, params (TALK_TYPE type, int balloons)[] chats) =>
        GamePlayScene.Npc(name, position, waypoint, rig.player.transform, chats.Select((c, i) =>
            (c.type, Enumerable.Range(1, c.balloons).Select(b => name + " " + (i + 1) + "." + b).ToArray())).ToArray());

    /// <summary>Greeting, the quest's chat, the chat while it runs, the reward chat.</summary>
    static readonly (TALK_TYPE, int)[] FourChats = { (TALK_TYPE.NEXT_CHAT, 1), (TALK_TYPE.NEXT_CHAT, 1), (TALK_TYPE.LOOP, 1), (TALK_TYPE.ONE_TIME, 1) };

    /// <summary>
    /// Each call makes a new NPC_Quests object holding the quest component.
    /// </summary>
    static T Quest<T>() where T : BaseQuest => GamePlayScene.Make("NPC_Quests", Vector3.zero).AddComponent<T>();
    /// <summary>
    /// Looks up the entry by index on the JanelaQuest component of the object named GUI. Assigning
    /// members through it compiles, so QuestInfo is a class, and those assignments change the entry
    /// the window draws.
    /// </summary>
    static QuestInfo Window(int id) => ((JanelaQuest)GameObject.Find("GUI").GetComponent("JanelaQuest")).questsInfoArray[id];

    /// <summary>
    /// Returns the text of the first TextMesh under the NPC whose renderer is enabled, or null when
    /// no balloon is showing.
    /// </summary>
    static string Shown(NPCTalk npc) => npc.gameObject.GetComponentsInChildren<TextMesh>().FirstOrDefault(t => t.renderer.enabled)?.text;

    /// <summary>
    /// Each press aims one unit above the NPC's position, then waits 0.6 s so the balloon can
    /// change before the next press.
    /// </summary>
    void Talk(NPCTalk npc, int presses)
    {
        for (int i = 0; i < presses; i++)
        {
            PlayerInput.LookAt(rig, npc.transform.position + Vector3.up);
            PlayerInput.Press("Interact");
            Engine.Run(0.6f);
        }
    }

    static void Drop(ItemType type, Vector3 at, int count)
    {
        // Items are spread 1.2 apart, starting 1.2 to the left: two land at x offsets -1.2 and 0,
        // three at -1.2, 0 and 1.2.
        for (int i = 0; i < count; i++) Item.CreateItem(type, at + new Vector3(i * 1.2f - 1.2f, 0, 0));
    }

    [Fact]
    public void EachInteractShowsTheNextBalloonAndTheTalkTypeDecidesWhatFollows()
    {
        Scene();
        var looper = Npc("Looper", new Vector3(3, 0, 4), new Vector3(3, 0, 2), (TALK_TYPE.LOOP, 2), (TALK_TYPE.LOOP, 1));
        var guide = Npc("Guide", new Vector3(-3, 0, 4), new Vector3(-3, 0, 2), (TALK_TYPE.NEXT_CHAT, 1), (TALK_TYPE.ONE_TIME, 1));
        Engine.Step();
        var seen = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 4; i++) { Talk(looper, 1); seen.Add(Shown(looper)); }
        for (int i = 0; i < 5; i++) { Talk(guide, 1); seen.Add(Shown(guide)); }
        // Looper's looping chat shows 1.1, then 1.2, then nothing, then 1.1 again. Guide's
        // NEXT_CHAT shows 1.1, then nothing while moving to chat 2, then 2.1, then nothing twice,
        // since chat 2 is ONE_TIME.
        Assert.Equal(new[] { "Looper 1.1", "Looper 1.2", null, "Looper 1.1", "Guide 1.1", null, "Guide 2.1", null, null }, seen);
        Assert.Equal(2, guide.ActualChat);

        Talk(looper, 1);
        Assert.Equal("Looper 1.2", Shown(looper));
        PlayerInput.WalkTo(rig, new Vector3(0, 0, -10), 0.5f);
        // Walking ten units away hides the balloon that was showing.
        Engine.Run(1);
        Assert.Null(Shown(looper));
        Assert.Equal(1, looper.gameObject.GetComponentsInChildren<MeshRenderer>()[1].material.color.a);
        // NextChat moves the NPC on without talking, so the next press starts chat 2.
        looper.NextChat();
        PlayerInput.WalkTo(rig, Vector3.zero, 0.5f);
        Talk(looper, 1);
        Assert.Equal("Looper 2.1", Shown(looper));
    }

    [Fact]
    public void QuestWindowListsEachStartedQuestWithIconDescriptionAndStatus()
    {
        Scene();
        Engine.Step();
        var icon = new Texture2D(8, 8);
        (Window(0).questIcon, Window(0).description, Window(0).quest_status) = (icon, "Fix the car", STATUS_QUEST.ACTIVED);
        (Window(4).description, Window(4).quest_status) = ("Bring fish", STATUS_QUEST.COMPLETED);
        // Entry 5 gets a description but keeps its default status, and it is not among the drawn
        // texts. Entries 0 and 4 are drawn in index order, each as description then status name.
        Window(5).description = "Not yet";
        Engine.Step();
        var window = GUI.drawn.Where(e => e.window == "Quests").ToArray();
        Assert.Contains(GUI.drawn, e => e.kind == "Window" && e.text == "Quests");
        // The first element drawn in the Quests window is entry 0's icon.
        Assert.Same(icon, window[0].image);
        Assert.Equal(new[] { "Fix the car", "ACTIVED", "Bring fish", "COMPLETED" }, window.Where(e => e.text != null).Select(e => e.text));
    }

    [Fact]
    public void TutorialTakesTwoWheelsLeftNearTheNpcOnceTheTalkActivatesIt()
    {
        rig = GamePlayScene.Build();
        var npc = (NPCTalk)GameObject.Find("/NPCs/NPCIntroduction").GetComponent("NPCTalk");
        var quest = (TutorialQuest)GameObject.Find("NPC_Quests").GetComponent("TutorialQuest");
        var waypoint = npc.transform.Find("QuestWaypoint");
        Engine.Step();
        // A wheel dropped before the talk is not taken while the quest is not yet active.
        Drop(ItemType.Roda, waypoint.position, 1);
        Engine.Run(2);
        Assert.Single(GamePlayScene.Items(ItemType.Roda));
        PlayerInput.WalkTo(rig, npc.transform.position, 5);
        // Five presses go through the NPC's chats up to activation, which also starts the
        // waypoint's ReturnParticles.
        Talk(npc, 5);
        Assert.Equal(STATUS_QUEST.ACTIVED, quest.questStatus);
        Assert.True(waypoint.Find("ReturnParticles").particleEmitter.emit);
        Drop(ItemType.Roda, waypoint.position, 1);
        Engine.Run(3);
        // The second wheel makes two, and both are taken. No Roda is left, the quest and entry 0
        // are COMPLETED, the NPC is on chat 4 and the particles stop.
        Assert.Empty(GamePlayScene.Items(ItemType.Roda));
        Assert.Equal((STATUS_QUEST.COMPLETED, STATUS_QUEST.COMPLETED, 4), (quest.questStatus, Window(0).quest_status, npc.ActualChat));
        Assert.False(waypoint.Find("ReturnParticles").particleEmitter.emit);
    }

    [Fact]
    public void BlowingTheWallCompletesTheQuestAndSwitchesTheNpcsChats()
    {
        Scene();
        // Three NPCBomb NPCs with one looping chat each, at x = 3, 6 and 9.
        var npcs = new[] { 1, 2, 3 }.Select(i => Npc("NPCBomb" + i, new Vector3(i * 3, 0, 10), new Vector3(i * 3, 0, 8), (TALK_TYPE.LOOP, 1))).ToArray();
        var wall = GamePlayScene.Make("Muralha", new Vector3(0, 5, 30));
        var quest = Quest<BlowYourWayOut>();
        quest.muralha = GamePlayScene.Box(wall, new Vector3(10, 10, 1), Vector3.zero);
        // While the wall exists the quest stays NOT_ACTIVED, and entry 1 already holds its
        // description.
        Engine.Run(1.5f);
        Assert.Equal(STATUS_QUEST.NOT_ACTIVED, quest.questStatus);
        Assert.StartsWith("The only way to reach the town", Window(1).description);
        Object.Destroy(wall);
        Engine.Run(1.5f);
        Assert.Equal((STATUS_QUEST.COMPLETED, STATUS_QUEST.COMPLETED), (quest.questStatus, Window(1).quest_status));
        // Completion moves the first and third NPCs to chat 3 and the second to chat 2.
        Assert.Equal(new[] { 3, 2, 3 }, npcs.Select(n => n.ActualChat));
    }

    [Fact]
    public void LumberjackTakesThreeFishAndTheRewardChatGivesABicycle()
    {
        Scene();
        var npc = Npc("NPCLenhador", new Vector3(0, 0, 5), new Vector3(0, 0.5f, 9),
            FourChats);
        var quest = Quest<LumberjackWantsFish>();
        Engine.Step();
        // Four presses through FourChats reach the quest's activation.
        Talk(npc, 4);
        Assert.Equal(STATUS_QUEST.ACTIVED, quest.questStatus);
        // Two fish at the waypoint are not enough. A third completes the quest, fills entry 4 and
        // sets the NPC to chat 4.
        Drop(ItemType.Peixe, new Vector3(0, 0.5f, 9), 2);
        Engine.Run(3);
        Assert.Equal(STATUS_QUEST.ACTIVED, quest.questStatus);
        Drop(ItemType.Peixe, new Vector3(0, 0.5f, 9), 1);
        Engine.Run(3);
        Assert.Equal((STATUS_QUEST.COMPLETED, STATUS_QUEST.COMPLETED, 4), (quest.questStatus, Window(4).quest_status, npc.ActualChat));
        Assert.Empty(GamePlayScene.Items(ItemType.Bicicleta));
        // The bicycle appears only after two more presses on the reward chat, at x = 0 and z = 10.
        Talk(npc, 2);
        var bike = Assert.Single(GamePlayScene.Items(ItemType.Bicicleta));
        Assert.Equal((0f, 10f), (bike.transform.position.x, bike.transform.position.z));
    }

    [Fact]
    public void FishermanTakesACartNotWhileDrivingAndGivesTheRod()
    {
        Scene();
        var npc = Npc("NPCFisherman", new Vector3(0, 0, 5), new Vector3(0, 0.5f, 9),
            FourChats);
        var quest = Quest<Fisherman>();
        Engine.Step();
        Talk(npc, 4);
        Assert.Equal((STATUS_QUEST.ACTIVED, 3), (quest.questStatus, npc.ActualChat));
        // Marking entry 4 active makes this NPC's chat drop back to 2 within 2.5 s.
        Window(4).quest_status = STATUS_QUEST.ACTIVED;
        Engine.Run(2.5f);
        Assert.Equal(2, npc.ActualChat);
        // isDriving is static and is set back to false below. While it is true, a dropped cart is
        // not taken.
        ChangeVehicle_Player.isDriving = true;
        Drop(ItemType.Carrinho, new Vector3(0, 0.5f, 9), 1);
        Engine.Run(3);
        Assert.Single(GamePlayScene.Items(ItemType.Carrinho));
        ChangeVehicle_Player.isDriving = false;
        Engine.Run(3);
        Assert.Empty(GamePlayScene.Items(ItemType.Carrinho));
        // This quest's completion shows in entry 5, not 4.
        Assert.Equal((STATUS_QUEST.COMPLETED, STATUS_QUEST.COMPLETED, 4), (quest.questStatus, Window(5).quest_status, npc.ActualChat));
        Talk(npc, 2);
        Assert.Single(GamePlayScene.Items(ItemType.Vara_de_Pesca));
    }

    [Fact]
    public void RaceCountsDownFromTheStartMarkAndIsWonByReachingTheNpcInTime()
    {
        Scene();
        var npc = Npc("NPCCorrida", new Vector3(0, 0, 5), new Vector3(0, 0.5f, 8), (TALK_TYPE.NEXT_CHAT, 1), (TALK_TYPE.LOOP, 1), (TALK_TYPE.ONE_TIME, 1));
        var quest = Quest<AddictedToRace>();
        quest.player = rig.player.transform;
        // The race starts only when the player reaches the start mark at (60,0,0); until then no
        // Time window is drawn.
        quest.initialMark = GamePlayScene.Make("StartMark", new Vector3(60, 0, 0)).transform;
        Engine.Step();
        Talk(npc, 4);
        Assert.Equal((STATUS_QUEST.ACTIVED, STATUS_QUEST.ACTIVED), (quest.questStatus, Window(8).quest_status));
        // Returns the text drawn in the Time window, or null when that window is not drawn.
        string Time() => GUI.drawn.FirstOrDefault(e => e.window == "Time")?.text;
        Assert.Null(Time());

        rig.player.transform.position = new Vector3(60, 0, 1);
        Engine.Run(0.5f);
        // The display counts whole seconds down: 75 after 0.5 s at the mark, 65 ten seconds later.
        // After 75.5 s it is gone, and the quest and entry 8 are back to NOT_ACTIVED.
        Assert.Equal("75", Time());
        Engine.Run(10);
        Assert.Equal("65", Time());
        Engine.Run(65);
        Assert.Null(Time());
        Assert.Equal((STATUS_QUEST.NOT_ACTIVED, STATUS_QUEST.NOT_ACTIVED), (quest.questStatus, Window(8).quest_status));

        rig.player.transform.position = Vector3.zero;
        // Two presses from the origin start the race again.
        Talk(npc, 2);
        Assert.Equal(STATUS_QUEST.ACTIVED, quest.questStatus);
        rig.player.transform.position = new Vector3(60, 0, 1);
        // Twenty seconds after the mark, the player stands at (0,0,6), one unit from the NPC. That
        // wins: COMPLETED, chat 3, timer gone.
        Engine.Run(20);
        rig.player.transform.position = new Vector3(0, 0, 6);
        Engine.Run(1);
        Assert.Equal((STATUS_QUEST.COMPLETED, STATUS_QUEST.COMPLETED, 3), (quest.questStatus, Window(8).quest_status, npc.ActualChat));
        Assert.Null(Time());
    }

    [Fact]
    public void MyNewSpaceshipIsActiveInTheWindowTwoSecondsIn()
    {
        Scene();
        var quest = Quest<MyNewSpaceship>();
        // Nothing happens before 2 s; by 2.1 s the quest and entry 9 are ACTIVED and the message
        // is on screen.
        Engine.Run(1.9f);
        Assert.Equal(STATUS_QUEST.NOT_ACTIVED, quest.questStatus);
        Engine.Run(0.2f);
        Assert.Equal((STATUS_QUEST.ACTIVED, STATUS_QUEST.ACTIVED), (quest.questStatus, Window(9).quest_status));
        Assert.Contains("Your spaceship is broken.", GUI.Text);
    }
}
