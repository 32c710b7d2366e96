/*
 * Checks physics-driven interactions: a mine that hands out items from a buffer, a mine that fills
 * its own slots, a water source aimed through the camera, picking up and dropping bodies, throwing
 * a fishing line, and a trigger volume that lifts sunk bodies back to a start point. Tests that
 * need a player call Scene, which resets, builds the world, adds the player rig at the origin and
 * runs one frame. Player actions go through PlayerInput, which aims the rig and presses buttons.
 * Time advances through Engine.Step and Engine.Run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PhysicsJobsTests
{

    static PlayerRig Scene()
    {
        GamePlayScene.Reset();
        GamePlayScene.World();
        var rig = GamePlayScene.Player(Vector3.zero);
        // One frame lets the new objects start before a test aims or presses anything.
        Engine.Step();
        return rig;
    }

    [Fact]
    public void PlayerWorkedMineSpendsItsBufferAndRefills()
    {
        var rig = Scene();
        var mine = GamePlayScene.Make("Mine", new Vector3(0, 1, 4));
        GamePlayScene.Box(mine, Vector3.one, Vector3.zero);
        mine.AddComponent<PlayerStatusController>().interact1 = INTERACT1_TYPE.MINE;
        var script = mine.AddComponent<Mine>();
        script.tipoItem = ItemType.Pedra;
        script.reloadTime = 2;
        // The spawn spot is a child of the mine, three units to its side.
        script.createPosition = new[] { GamePlayScene.Make("spot", new Vector3(3, 1, 4), mine.transform).transform };
        Engine.Step();
        PlayerInput.LookAt(rig, mine.transform.position);
        PlayerInput.Press("Interact");
        var stone = Assert.Single(GamePlayScene.Items(ItemType.Pedra));
        // The item is expected five units in front of the head along its forward direction, not at
        // the mine's spawn spot.
        Assert.True(Vector3.Distance(stone.transform.position, rig.head.transform.position + rig.head.transform.forward * 5) < 0.1f);
        Assert.Equal(0, script.elementsBufferSize);
        // With the buffer empty the mine is shrunk below a tenth of its scale. The next press
        // gives nothing until reloadTime (2 s) refills one unit, which brings the scale back to
        // about half.
        Assert.True(mine.transform.localScale.x < 0.1f);
        PlayerInput.Press("Interact");
        Assert.Single(GamePlayScene.Items(ItemType.Pedra));
        Engine.Run(2);
        Assert.Equal(1, script.elementsBufferSize);
        Assert.Equal(0.5f, mine.transform.localScale.x, 1);
        PlayerInput.Press("Interact");
        Assert.Equal(2, GamePlayScene.Items(ItemType.Pedra).Length);
    }

    [Fact]
    public void SelfFillingMineFillsItsSlotsAndRefillsAFreedOne()
    {
        GamePlayScene.Reset();
        GamePlayScene.World();
        var mine = GamePlayScene.Make("Fonte", Vector3.zero).AddComponent<Mine2>();
        mine.tipoItem = ItemType.Metal;
        mine.create_qty = 2;
        mine.createPos = GamePlayScene.Make("createPos", new Vector3(0, 1, 0)).transform;
        // Within 66 s both slots fill. Another 33 s adds nothing while both are taken. 33 s after
        // one item is destroyed, the freed slot is filled again.
        Engine.Run(66);
        var metals = GamePlayScene.Items(ItemType.Metal);
        Assert.Equal(2, metals.Length);
        Engine.Run(33);
        Assert.Equal(2, GamePlayScene.Items(ItemType.Metal).Length);
        Object.Destroy(metals[0]);
        Engine.Run(33);
        Assert.Equal(2, GamePlayScene.Items(ItemType.Metal).Length);
    }

    [Fact]
    public void WaterSourceMakesAguaWhereTheViewCrossesTheWaterWithinRange()
    {
        GamePlayScene.Reset();
        // The lake bottom box spans y = -9 to -8.
        GamePlayScene.Box(GamePlayScene.Make("LakeBottom", new Vector3(0, -8.5f, 0)), new Vector3(200, 1, 200), Vector3.zero);
        GamePlayScene.Make("Holding", Vector3.zero);
        var head = GamePlayScene.Make("Head", new Vector3(0, 1.5f, 0));
        var camera = GamePlayScene.Make("Main Camera", new Vector3(0, 2, 0));
        // From y = 2, a view pitched 30° down meets any level surface below it about eleven times
        // nearer than one pitched 3° (tan 30° / tan 3° ≈ 0.577 / 0.052). That is why the later 3°
        // aim yields no item while 30° does.
        camera.transform.rotation = Quaternion.Euler(30, 0, 0);
        var water = GamePlayScene.Make("Lago", Vector3.zero).AddComponent<MineAgua>();
        Engine.Step();
        PlayerInput.Press("Interact");
        var agua = Assert.Single(GamePlayScene.Items(ItemType.Agua));
        Assert.True(Vector3.Distance(agua.transform.position, head.transform.position + head.transform.forward * 5) < 0.1f);
        // A Fire1 press straight after the first item adds none.
        PlayerInput.Press("Fire1");
        Assert.Single(GamePlayScene.Items(ItemType.Agua));
        Engine.Run(10);
        camera.transform.rotation = Quaternion.Euler(3, 0, 0);
        PlayerInput.Press("Fire1");
        Assert.Single(GamePlayScene.Items(ItemType.Agua));
        camera.transform.rotation = Quaternion.Euler(30, 0, 0);
        PlayerInput.Press("Fire1");
        Assert.Equal(2, GamePlayScene.Items(ItemType.Agua).Length);
    }

    [Fact]
    public void InteractPicksUpCarriesAndDropsButNotAKinematicBody()
    {
        var rig = Scene();
        var item = Item.CreateItem(ItemType.Madeira, new Vector3(0, 0.5f, 4));
        var kinematic = Item.CreateItem(ItemType.Pedra, new Vector3(4, 0.5f, 0));
        // A kinematic body is not picked up; Interact on it leaves objectHolder.item empty.
        kinematic.rigidbody.isKinematic = true;
        // Ten frames let both items settle before aiming.
        Engine.Step(10);
        PlayerInput.LookAt(rig, kinematic.transform.position);
        PlayerInput.Press("Interact");
        Assert.False(objectHolder.item);
        PlayerInput.LookAt(rig, item.transform.position);
        PlayerInput.Press("Interact");
        Assert.Same(item.rigidbody, objectHolder.item);
        // Holding raises angularDrag to 25; dropping sets it to 0.05.
        Assert.Equal(25, item.rigidbody.angularDrag);
        PlayerInput.WalkTo(rig, new Vector3(-10, 0, 0), 0.5f);
        Engine.Run(1);
        // While the player walks for a second, the held item follows the holding point within one
        // unit.
        Assert.True(Vector3.Distance(item.transform.position, rig.holding.transform.position) < 1);
        PlayerInput.Press("Interact");
        Assert.False(objectHolder.item);
        Assert.Equal(0.05f, item.rigidbody.angularDrag);
        Engine.Run(2);
        // After release the item falls back to rest at about y = 0.5.
        Assert.Equal(0.5f, item.transform.position.y, 1);
    }

    [Fact]
    public void Interact2WithTheRodThrowsTheLineAlongTheHead()
    {
        var rig = Scene();
        var rod = Item.CreateItem(ItemType.Vara_de_Pesca, new Vector3(0, 0.5f, 4));
        rod.GetComponent<PlayerStatusController>().interact2 = INTERACT2_TYPE.FISHING;
        var end = GamePlayScene.Make("LineEnd", new Vector3(0, 20, 0));
        end.AddComponent<Rigidbody>().useGravity = false;
        rod.AddComponent<Throw_line>().target = end;
        Engine.Step();
        PlayerInput.LookAt(rig, rod.transform.position);
        PlayerInput.Press("Interact");
        Assert.Same(rod.rigidbody, objectHolder.item);
        Input.Set("Interact2", 1);
        // While Interact2 is held the line end gets no velocity; the throw happens after release.
        Engine.Step();
        Assert.Equal(Vector3.zero, end.rigidbody.velocity);
        Input.Set("Interact2", 0);
        Engine.Step(3);
        // The velocity is exactly head forward × 6000 × Engine.FrameTime, so the throw strength
        // scales with the frame length.
        Assert.Equal(rig.head.transform.forward * 6000 * Engine.FrameTime, end.rigidbody.velocity);
    }

    [Fact]
    public void SunkBodyRisesAndReturnsToStartUnlessIgnored()
    {
        GamePlayScene.Reset();
        var water = GamePlayScene.Make("Water", Vector3.zero);
        // A 20×10×20 trigger centred at the origin covers y from -5 to 5, so both items at y = -3
        // start inside it.
        GamePlayScene.Box(water, new Vector3(20, 10, 20), Vector3.zero).isTrigger = true;
        var back = water.AddComponent<ReturnToStart>();
        back.startPosition = GamePlayScene.Make("Start", new Vector3(0, 10, 30)).transform;
        var sunk = Item.CreateItem(ItemType.Pedra, new Vector3(0, -3, 0));
        var ignored = Item.CreateItem(ItemType.Pedra, new Vector3(5, -3, 0));
        ignored.AddComponent<ReturnToStartIgnore>();
        Engine.Run(1);
        // Within a second the sunk item is made kinematic and lifted above y = -1, and exactly one
        // ReturnParticles clone appears.
        Assert.True(sunk.rigidbody.isKinematic && sunk.transform.position.y > -1);
        Assert.Single(Engine.SceneObjects, o => o.name == "ReturnParticles(Clone)");
        Engine.Run(2.2f);
        Assert.False(sunk.rigidbody.isKinematic);
        // After 2.2 s more it is back under physics, within half a unit of the start point
        // (0,10,30).
        Assert.True(Vector3.Distance(sunk.transform.position, back.startPosition.position) < 0.5f);
        // The item carrying ReturnToStartIgnore keeps sinking and never gets a
        // ReturnToStartBehavior.
        Assert.True(ignored.transform.position.y < -3 && !ignored.GetComponent<ReturnToStartBehavior>());
    }
}
