/*
 * Runs frame-timed scene components through the test engine and checks what they visibly produce:
 * items spawned on a timer, clones placed at terrain trees, belt markers turned into asteroids,
 * pausing, a centred icon, and a set of small helpers for labels, shadows, waypoints, lines,
 * hiding, terrain neighbours and particle timing. Each test starts from GamePlayScene.Reset and
 * builds objects with GamePlayScene.Make. It then advances time with Engine.Step for one frame or
 * Engine.Run for a span of seconds before asserting. The assembly attribute makes tests run one at
 * a time, because the Engine, Input, Screen, Time and GUI state they touch are static and shared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FrameJobsTests
{
    /// <summary>
    /// Collects every scene object that has a component found by the name Item. The array is
    /// rebuilt on each call, so counts reflect the scene at that moment.
    /// </summary>
    static GameObject[] AllItems() => Engine.SceneObjects.Where(o => o.GetComponent("Item")).ToArray();

    [Fact]
    public void ItemCreatorMakesABasicItemTwoSecondsInThenEveryFive()
    {
        GamePlayScene.Reset();
        var source = GamePlayScene.Make("Fonte", new Vector3(3, 10, 3)).AddComponent<ItemCreator>();
        // Timeline: 1.9 s gives nothing, 2.1 s gives one item, 6.9 s still one, 7.1 s two. So the
        // first item comes at 2 s and the next five seconds after it.
        Engine.Run(1.9f);
        Assert.Empty(AllItems());
        Engine.Run(0.2f);
        var first = Assert.Single(AllItems());
        // The spawned type must be one of Item.basicElements, and the item must appear within half
        // a unit of the source.
        Assert.Contains(((Item)first.GetComponent("Item")).GetItemType(), Item.basicElements.Cast<ItemType>());
        Assert.True(Vector3.Distance(first.transform.position, source.transform.position) < 0.5f);
        Engine.Run(4.8f);
        Assert.Single(AllItems());
        Engine.Run(0.2f);
        Assert.Equal(2, AllItems().Length);
    }

    [Fact]
    public void PlaceWoodMinesPutsAMineAtEachTree()
    {
        GamePlayScene.Reset();
        var terrain = GamePlayScene.Make("Terrain", new Vector3(100, 0, 0)).AddComponent<Terrain>();
        // Terrain size is in world units: 1000 along x, 50 high, 500 along z.
        terrain.terrainData = new TerrainData { size = new Vector3(1000, 50, 500) };
        terrain.terrainData.treeInstances = new[] { new TreeInstance { position = new Vector3(0.5f, 0, 0.2f) }, new TreeInstance { position = new Vector3(0.1f, 0.2f, 1) } };
        var mine = GamePlayScene.Make("WoodMine", Vector3.zero);
        // The template is both registered as a resource and assigned to wood_mine. Only objects
        // named WoodMine(Clone) are counted below, so the template itself at the origin is left
        // out.
        Resources.Register("WoodMine", mine);
        GamePlayScene.Make("Trees", Vector3.zero).AddComponent<PlaceWoodMines>().wood_mine = mine.transform;
        Engine.Step();
        var mines = Engine.SceneObjects.Where(o => o.name == "WoodMine(Clone)").Select(o => o.transform.position).ToArray();
        // Tree positions are fractions of the terrain size added to the terrain origin (100,0,0).
        // (0.5,0,0.2) gives x = 100 + 0.5·1000 = 600 and z = 0.2·500 = 100; (0.1,0.2,1) gives x =
        // 200, y = 0.2·50 = 10, z = 500. The expected order follows the tree array.
        Assert.Equal(new[] { new Vector3(600, 0, 100), new Vector3(200, 10, 500) }, mines);
    }

    [Fact]
    public void AsteroidBeltMarkersBecomeAsteroids()
    {
        GamePlayScene.Reset();
        var belt = GamePlayScene.Make("Cinturao", Vector3.zero);
        // Three markers become children of the belt, at x = 0, 50 and 100 and height 100.
        for (int i = 0; i < 3; i++) GamePlayScene.Make("marker" + i, new Vector3(i * 50, 100, 0), belt.transform);
        GamePlayScene.Make("Belt", Vector3.zero).AddComponent<asteroids_position>().cinturao = belt.transform;
        Engine.Step();
        var asteroids = GamePlayScene.Items(ItemType.Asteroid);
        Assert.Equal(3, asteroids.Length);
        // After one frame the belt has no children left and there is one asteroid per marker.
        // Heights are only checked to fall between 69 and 130, not to equal the markers' 100.
        Assert.Equal(0, belt.transform.childCount);
        Assert.All(asteroids, a => Assert.InRange(a.transform.position.y, 69, 130));
    }

    [Fact]
    public void PauseNearlyStopsTimeAndSoundAndFreesTheCursor()
    {
        GamePlayScene.Reset();
        GamePlayScene.Make("Cursor", Vector3.zero).AddComponent<LockCursor>();
        Engine.Step();
        // LockCursor has locked the cursor after its first frame.
        Assert.True(Screen.lockCursor);
        // A time scale other than 1 shows that unpausing restores the earlier value rather than a
        // fixed one.
        Time.timeScale = 0.5f;
        Pause.PauseUnPauseGame();
        Engine.Step();
        Assert.True(Pause.IsGamePaused());
        // Paused means a time scale below 0.001 rather than exactly zero, muted audio and a
        // released cursor.
        Assert.True(Time.timeScale < 0.001f && AudioListener.pause && !Screen.lockCursor);
        Pause.PauseUnPauseGame();
        Engine.Step();
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(!AudioListener.pause && Screen.lockCursor);
    }

    [Fact]
    public void TargetIconIsDrawnAtTheScreensCentre()
    {
        GamePlayScene.Reset();
        var icon = new Texture2D(32, 16);
        GamePlayScene.Make("GUI", Vector3.zero).AddComponent<TargetIcon>().targetIconImagem = icon;
        Engine.Step();
        var drawn = Assert.Single(GUI.drawn);
        Assert.Same(icon, drawn.image);
        // Position is screen size minus texture size, halved with integer division. On an 800×600
        // screen a 32×16 icon would sit at (384, 292) with size 32×16.
        Assert.Equal(new Rect((Screen.width - 32) / 2, (Screen.height - 16) / 2, 32, 16), drawn.rect);
    }
}

public class SceneHelperTests
{
    [Fact]
    public void ItemLabelShowsTheTypeAndStaysUprightAndDefaultModelIsReplaced()
    {
        GamePlayScene.Reset();
        var item = Item.CreateItem(ItemType.Pedra, new Vector3(0, 1, 0));
        // A kinematic body keeps physics from moving the item, so only the position and rotation
        // set below act on it.
        item.rigidbody.isKinematic = true;
        // The label is one unit above the item and the shadow half a unit below it, both as its
        // children.
        var label = GamePlayScene.Make("Label", new Vector3(0, 2, 0), item.transform);
        var text = label.AddComponent<TextMesh>();
        label.AddComponent<SetTextToItemType>();
        label.AddComponent<StayAtLocalPosition>();
        var shadow = GamePlayScene.Make("Shadow", new Vector3(0, 0.5f, 0), item.transform);
        shadow.AddComponent<lookDown>();
        Engine.Step();
        item.transform.position = new Vector3(5, 1, 5);
        item.transform.rotation = Quaternion.Euler(40, 90, 30);
        Engine.Step();
        Assert.Equal("Pedra", text.text);
        // After the item moves to (5,1,5) and tilts, the label keeps its +1 y offset and stays
        // upright. The shadow keeps its -0.5 offset, giving (5,0.5,5), and faces straight down.
        Assert.Equal(new Vector3(5, 2, 5), label.transform.position);
        Assert.True(Vector3.Distance(label.transform.up, Vector3.up) < 0.01f);
        Assert.True(Vector3.Distance(shadow.transform.forward, Vector3.down) < 0.01f);
        Assert.Equal(new Vector3(5, 0.5f, 5), shadow.transform.position);

        Resources.Register("ItemPrefab_Madeira", GamePlayScene.ItemPrefab(ItemType.Madeira));
        // This object comes from the default prefab but is marked Madeira. The next frame should
        // replace it with the Madeira model at the same x and z. The item made through
        // Item.CreateItem is left alone.
        var placed = (GameObject)Object.Instantiate(Resources.Load("ItemPrefab_Default"), new Vector3(9, 1, 9), Quaternion.identity);
        ((Item)placed.GetComponent("Item")).mItemType = ItemType.Madeira;
        placed.AddComponent<DefaultItemCheck>();
        var kept = Item.CreateItem(ItemType.Terra, new Vector3(-9, 1, 9));
        kept.AddComponent<DefaultItemCheck>();
        Engine.Step();
        // Assert.False on the GameObject uses its bool conversion, which is false once the object
        // has been destroyed.
        Assert.False(placed);
        Assert.True(kept);
        var model = Assert.Single(Engine.SceneObjects, o => o.name == "ItemMadeira(Clone)");
        // Only x and z are compared; the model's height is not checked.
        Assert.Equal((9f, 9f), (model.transform.position.x, model.transform.position.z));
    }

    [Fact]
    public void SceneHelpersDoWhatTheirCodeSays()
    {
        GamePlayScene.Reset();
        var owner = GamePlayScene.Make("Waypoint", new Vector3(10, 0, 10));
        var particle = GamePlayScene.Make("Particle", new Vector3(0, 3, 0));
        var mover = owner.AddComponent<QuestWaypointParticlesMover>();
        mover.particle = particle.transform;
        var line = GamePlayScene.Make("SinLine", new Vector3(1, 2, 3)).AddComponent<SinLine>();
        var parent = GamePlayScene.Make("Hidden", Vector3.zero);
        var child = GamePlayScene.Make("child", Vector3.zero, parent.transform).AddComponent<MeshRenderer>();
        var grandchild = GamePlayScene.Make("grandchild", Vector3.zero, child.transform).AddComponent<MeshRenderer>();
        parent.AddComponent<HideChildrem>();
        var timed = GamePlayScene.Make("Timed", Vector3.zero);
        timed.active = false;
        var timedRenderer = timed.AddComponent<MeshRenderer>();
        timed.AddComponent<TimedHide>().timeOut = 0.5f;
        timed.active = true;
        var cam = GamePlayScene.Make("Cam", new Vector3(0, 0, -10)).AddComponent<Camera>();
        var pointer = GamePlayScene.Make("Pointer", Vector3.zero).AddComponent<PointToCamera>();
        pointer.cam = cam;
        var terrains = new Terrain[5];
        for (int i = 0; i < 5; i++) terrains[i] = GamePlayScene.Make("T" + i, Vector3.zero).AddComponent<Terrain>();
        var neighbors = terrains[0].gameObject.AddComponent<SetNeighbors>();
        (neighbors.leftTerrain, neighbors.upTerrain, neighbors.rightTerrain, neighbors.downTerrain) = (terrains[1], terrains[2], terrains[3], terrains[4]);
        // Reuses an existing object named ParticleControl if one is found, otherwise makes one.
        var effect = GameObject.Find("ParticleControl") ?? GamePlayScene.Make("ParticleControl", Vector3.zero);
        var particles = effect.AddComponent<SetParticleEffect>();
        particles.particle1 = GamePlayScene.Make("p1", Vector3.zero).AddComponent<ParticleEmitter>();
        particles.particle2 = GamePlayScene.Make("p2", Vector3.zero).AddComponent<ParticleEmitter>();
        particles.particle3 = GamePlayScene.Make("p3", Vector3.zero).AddComponent<ParticleEmitter>();

        Engine.Step();
        // The particle sequence is started by hand after the first frame, so its timings count
        // from here.
        particles.StartCoroutine(particles.StartParticleAnimation());
        Engine.Step();
        // The particle is kept 2 units from the owner at (10,0,10), measured at its own height of
        // 3, which does not change.
        Assert.Equal(2, Vector3.Distance(particle.transform.position, new Vector3(10, 3, 10)), 3);
        Assert.Equal(3, particle.transform.position.y);
        // Point 19 of the line: x advances 0.5 per index from the object's x of 1 (1 + 9.5 =
        // 10.5). y is the object's 2 plus the sine of index plus current time, and z stays 3.
        Assert.Equal(new Vector3(1 + 19 * 0.5f, 2 + Mathf.Sin(19 + Time.time), 3), line.GetComponent<LineRenderer>().GetPosition(19));
        // Only direct children are hidden; the grandchild's renderer stays enabled.
        Assert.True(!child.enabled && grandchild.enabled);
        Assert.True(timedRenderer.enabled);
        Assert.Equal((terrains[1], terrains[2], terrains[3], terrains[4]), (terrains[0].leftNeighbor, terrains[0].topNeighbor, terrains[0].rightNeighbor, terrains[0].bottomNeighbor));
        // The expected forward is +z, pointing from the origin away from the camera at z = -10.
        Assert.True(Vector3.Distance(pointer.transform.forward, new Vector3(0, 0, 100010).normalized) < 0.001f);
        Assert.True(particles.particle1.emit && particles.particle3.emit);
        Engine.Run(0.5f);
        // The renderer goes off once the 0.5 s timeOut has passed.
        Assert.False(timedRenderer.enabled);
        Engine.Run(0.62f);
        // About 1.12 s (0.5 + 0.62) after starting, emitter 1 has stopped and emitter 2 is
        // running; emitter 3 stops within the next 0.1 s.
        Assert.True(!particles.particle1.emit && particles.particle2.emit);
        Engine.Run(0.1f);
        Assert.False(particles.particle3.emit);
    }
}
