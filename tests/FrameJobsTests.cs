using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FrameJobsTests
{
    static GameObject[] Items(ItemType type) =>
        Engine.SceneObjects.Where(o => ((Item)o.GetComponent("Item"))?.GetItemType() == type).ToArray();
    static GameObject[] AllItems() => Engine.SceneObjects.Where(o => o.GetComponent("Item")).ToArray();

    [Fact]
    public void ItemCreatorMakesABasicItemTwoSecondsInThenEveryFive()
    {
        GamePlayScene.Reset();
        var source = GamePlayScene.Make("Fonte", new Vector3(3, 10, 3)).AddComponent<ItemCreator>();
        Engine.Run(1.9f);
        Assert.Empty(AllItems());
        Engine.Run(0.2f);
        var first = Assert.Single(AllItems());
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
        terrain.terrainData = new TerrainData { size = new Vector3(1000, 50, 500) };
        terrain.terrainData.treeInstances = new[] { new TreeInstance { position = new Vector3(0.5f, 0, 0.2f) }, new TreeInstance { position = new Vector3(0.1f, 0.2f, 1) } };
        var mine = GamePlayScene.Make("WoodMine", Vector3.zero);
        Resources.Register("WoodMine", mine);
        GamePlayScene.Make("Trees", Vector3.zero).AddComponent<PlaceWoodMines>().wood_mine = mine.transform;
        Engine.Step();
        var mines = Engine.SceneObjects.Where(o => o.name == "WoodMine(Clone)").Select(o => o.transform.position).ToArray();
        Assert.Equal(new[] { new Vector3(600, 0, 100), new Vector3(200, 10, 500) }, mines);
    }

    [Fact]
    public void AsteroidBeltMarkersBecomeAsteroids()
    {
        GamePlayScene.Reset();
        var belt = GamePlayScene.Make("Cinturao", Vector3.zero);
        for (int i = 0; i < 3; i++) GamePlayScene.Make("marker" + i, new Vector3(i * 50, 100, 0), belt.transform);
        GamePlayScene.Make("Belt", Vector3.zero).AddComponent<asteroids_position>().cinturao = belt.transform;
        Engine.Step();
        var asteroids = Items(ItemType.Asteroid);
        Assert.Equal(3, asteroids.Length);
        Assert.Equal(0, belt.transform.childCount);
        Assert.All(asteroids, a => Assert.InRange(a.transform.position.y, 70, 130));
    }

    [Fact]
    public void PauseNearlyStopsTimeAndSoundAndFreesTheCursor()
    {
        GamePlayScene.Reset();
        GamePlayScene.Make("Cursor", Vector3.zero).AddComponent<LockCursor>();
        Engine.Step();
        Assert.True(Screen.lockCursor);
        Pause.PauseUnPauseGame();
        Engine.Step();
        Assert.True(Pause.IsGamePaused());
        Assert.True(Time.timeScale < 0.001f && AudioListener.pause && !Screen.lockCursor);
        Pause.PauseUnPauseGame();
        Engine.Step();
        Assert.Equal(1, Time.timeScale);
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
        Assert.Equal(new Rect((Screen.width - 32) / 2, (Screen.height - 16) / 2, 32, 16), drawn.rect);
    }
}
