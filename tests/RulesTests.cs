/*
 * Checks game rules: recipes from Item.Combine, the script a PlayerStatusController names for a
 * pair of interaction kinds, and which items near the waypoint the tutorial quest accepts.
 */
using UnityEngine;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Item.Combine takes a UnityScript array. Its result is turned into a string and parsed back
    /// by enum name, so a name that is not an ItemType member makes Enum.Parse throw.
    /// </summary>
    static ItemType Combine(params object[] items) =>
        (ItemType)System.Enum.Parse(typeof(ItemType), "" + Item.Combine(new UnityScript.Lang.Array(items)));

    [Fact]
    public void RecipesIgnoreOrderButCountEachItem()
    {
        GamePlayScene.Reset();
        Assert.Equal(ItemType.Argila, Combine(ItemType.Agua, ItemType.Terra));
        Assert.Equal(ItemType.Bicicleta, Combine(ItemType.Roda, ItemType.Madeira, ItemType.Roda));
        Assert.Equal(ItemType.Carrinho, Combine(ItemType.Roda, ItemType.Roda, ItemType.Madeira, ItemType.Roda, ItemType.Roda));
        // Four wheels and wood make Carrinho, but three wheels and wood match nothing: each item
        // counts, not just which kinds are present.
        Assert.Equal(ItemType.INVALID, Combine(ItemType.Roda, ItemType.Madeira, ItemType.Roda, ItemType.Roda));
        Assert.Equal(ItemType.INVALID, Combine(ItemType.Pedra, ItemType.Pedra));
    }

    [Fact]
    public void TheFirstInteractionKindWinsAndTheBicycleRunsOnMoto()
    {
        var status = new GameObject("Thing").AddComponent<PlayerStatusController>();
        Assert.Equal("ItemCraft", status.CheckActiveScript(INTERACT1_TYPE.MISTURADOR, INTERACT2_TYPE.AVIAO));
        // ITEM as the first kind does not claim a script, so the second kind decides.
        Assert.Equal("Throw_line", status.CheckActiveScript(INTERACT1_TYPE.ITEM, INTERACT2_TYPE.FISHING));
        Assert.Equal("Moto", status.CheckActiveScript(INTERACT1_TYPE.NONE, INTERACT2_TYPE.BICICLETA));
        // No kind at all gives the string null, not a null reference.
        Assert.Equal("null", status.CheckActiveScript(INTERACT1_TYPE.NONE, INTERACT2_TYPE.NONE));
    }

    [Fact]
    public void AQuestTakesOnlyStillDroppedItemsItNeedsAndNoMoreThanItNeeds()
    {
        GamePlayScene.Build();
        var quest = (TutorialQuest)GameObject.Find("NPC_Quests").GetComponent("TutorialQuest");
        var spot = GameObject.Find("/NPCs/NPCIntroduction/QuestWaypoint").transform.position;
        Engine.Step();
        quest.ActiveQuest();
        var held = Item.CreateItem(ItemType.Roda, spot + new Vector3(2, 0, 0));
        // A held wheel, a floating wheel drifting at 0.5 on z and an item of the wrong type all
        // stay in place for 2.5 s, and the quest stays ACTIVED.
        objectHolder.item = held.rigidbody;
        var moving = Item.CreateItem(ItemType.Roda, spot + new Vector3(0, 2, 0));
        moving.rigidbody.useGravity = false;
        var stone = Item.CreateItem(ItemType.Pedra, spot + new Vector3(-2, 0, 0));
        Engine.Step();
        moving.rigidbody.velocity = new Vector3(0, 0, 0.5f);
        Engine.Run(2.5f);
        Assert.True(held && moving && stone);
        Assert.Equal(STATUS_QUEST.ACTIVED, quest.questStatus);

        objectHolder.item = null;
        Object.Destroy(moving);
        Item.CreateItem(ItemType.Roda, spot);
        Item.CreateItem(ItemType.Roda, spot + new Vector3(0, 0, 1.5f));
        Engine.Run(3);
        // With two still wheels dropped and the held one released, one of the three wheels
        // remains: the quest takes two and stops. A later ActiveQuest call leaves a completed
        // quest as it is.
        Assert.Single(GamePlayScene.Items(ItemType.Roda));
        Assert.Equal(STATUS_QUEST.COMPLETED, quest.questStatus);
        quest.ActiveQuest();
        Assert.Equal(STATUS_QUEST.COMPLETED, quest.questStatus);
    }
}
