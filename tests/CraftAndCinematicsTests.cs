using System.Linq;
using UnityEngine;
using Xunit;

public class CraftTests
{

    /// <summary>
    /// Lays the given items in a row along x, 1.2 apart at height 0.5 and z 13; for five items the
    /// indices 0 to 4 give x = -2.4, -1.2, 0, 1.2, 2.4, centred on 0.
    /// </summary>
    static GameObject[] Lay(params ItemType[] types) =>
        types.Select((t, i) => Item.CreateItem(t, new Vector3(i * 1.2f - 2.4f, 0.5f, 13))).ToArray();

    [Fact]
    public void MixerMakesAKnownRecipeThreeSecondsLaterAndUnfreezesAnUnknownMix()
    {
        var rig = GamePlayScene.Build();
        var score = (Statistics)GameObject.Find("Score").GetComponent("Statistics");
        var particles = (SetParticleEffect)GameObject.Find("ParticleControl").GetComponent("SetParticleEffect");
        // Four Roda and one Madeira form the recipe that this test expects to yield exactly one
        // Carrinho.
        var inputs = Lay(ItemType.Roda, ItemType.Madeira, ItemType.Roda, ItemType.Roda, ItemType.Roda);
        Engine.Step();
        PlayerInput.WalkTo(rig, new Vector3(0, 0, 10), 0.3f);
        PlayerInput.LookAt(rig, new Vector3(0, 2, 16));
        // Crafting starts on the press itself: the first particle emitter is on, every input is
        // frozen as kinematic, and the score already reads 10 before any time passes.
        PlayerInput.Press("Interact");
        Assert.True(particles.particle1.emit && inputs.All(i => i.rigidbody.isKinematic));
        Assert.Equal(10, score.Score);
        // 2.9 s with no cart and 3.1 s with one bracket the three-second delay.
        Engine.Run(2.9f);
        Assert.Empty(GamePlayScene.Items(ItemType.Carrinho));
        Engine.Run(0.2f);
        var cart = Assert.Single(GamePlayScene.Items(ItemType.Carrinho));
        Assert.True(Vector3.Distance(cart.transform.position, new Vector3(12, 1, 13)) < 0.1f);
        Engine.Step();
        // Destroyed objects convert to false, so the lambda i => i checks that none of the inputs
        // is still alive after one more step.
        Assert.DoesNotContain(inputs, i => i);

        // Terra with Metal matches no recipe; the count taken next lets the test show that the mix
        // adds and removes nothing.
        var unknown = Lay(ItemType.Terra, ItemType.Metal);
        int items = Engine.SceneObjects.Count(o => o.GetComponent("Item"));
        Engine.Run(1);
        PlayerInput.Press("Interact");
        // 3.5 s is past the three-second delay, after which the unknown inputs still exist and are
        // no longer kinematic, and the score stays at 10.
        Engine.Run(3.5f);
        Assert.True(unknown.All(i => i && !i.rigidbody.isKinematic));
        Assert.Equal(items, Engine.SceneObjects.Count(o => o.GetComponent("Item")));
        Assert.Equal(10, score.Score);
    }
}

public class CinematicsTests
{
    [Fact]
    public void IntroMovieEventsExplodeFadeAndLoadTheGame()
    {
        // Only the objects MovieEvents uses are made by hand: an engine with a jet, an explosion
        // with a Detonator, and a camera with CameraFade.
        GamePlayScene.Reset();
        var events = GamePlayScene.Make("Movie", Vector3.zero).AddComponent<MovieEvents>();
        events.engine = GamePlayScene.Make("engine", Vector3.zero).transform;
        var jet = events.engine.gameObject.AddComponent<ParticleEmitter>();
        events.theExplosion = GamePlayScene.Make("explosion", Vector3.zero);
        var detonator = events.theExplosion.AddComponent<Detonator>();
        events.cam = GamePlayScene.Make("Main Camera", Vector3.zero).transform;
        events.cam.gameObject.AddComponent<CameraFade>();
        Engine.Step();
        // ShipExplosion stops the jet and sets off the detonator within the call itself, with no
        // step in between.
        events.ShipExplosion();
        Assert.True(!jet.emit && detonator.exploded);
        events.FadeCameraOut();
        Engine.Run(0.5f);
        // Half a second into the fade there is exactly one Texture entry, covering the whole
        // screen at alpha 0.5; by 1.1 s it is fully opaque.
        var fade = Assert.Single(GUI.drawn, e => e.kind == "Texture");
        Assert.Equal((0f, 0f, (float)Screen.width, (float)Screen.height), (fade.rect.x, fade.rect.y, fade.rect.width, fade.rect.height));
        Assert.Equal(0.5f, fade.color.a, 2);
        Engine.Run(0.6f);
        Assert.Equal(1, GUI.drawn.Single(e => e.kind == "Texture").color.a);
        // After one step the loading text reads 100, yet the level name is still null; it changes
        // only after a further 0.3 s.
        events.LoadGameScene();
        Engine.Step();
        Assert.Contains("Loading... 100", GUI.Text);
        Assert.Null(Application.loadedLevelName);
        Engine.Run(0.3f);
        Assert.Equal("GamePlayScene", Application.loadedLevelName);
    }

    [Fact]
    public void RidingTheShipPlaysTheEndingAndLoadsTheEndingScene()
    {
        GamePlayScene.Reset();
        GamePlayScene.World();
        var rig = GamePlayScene.Player(Vector3.zero);
        var endCam = rig.camera.AddComponent<EndCinematographicCam>();
        // Both components start disabled, so the later assertions show that riding the ship turned
        // them on.
        endCam.enabled = false;
        var waypoint = GamePlayScene.Make("camWaypoint", new Vector3(0, 30, 40)).AddComponent<Animation>();
        var ship = GamePlayScene.Make("Nave", new Vector3(0, 1, 6));
        GamePlayScene.Box(ship, new Vector3(3, 2, 3), Vector3.zero);
        ship.AddComponent<Rigidbody>();
        ship.AddComponent<PlayerStatusController>().interact2 = INTERACT2_TYPE.NAVE;
        GamePlayScene.Make("Driver_pos", new Vector3(0, 1.5f, 6), ship.transform);
        var played = ship.AddComponent<Animation>().played;
        var look = ship.AddComponent<SmoothLookAt>();
        look.enabled = false;
        look.target = waypoint.transform;
        ship.AddComponent<CameraFade>();
        var nave = ship.AddComponent<Nave>();
        nave.engine = GamePlayScene.Make("engine", new Vector3(0, 0, 4.5f), ship.transform).AddComponent<ParticleEmitter>();
        nave.engine.emit = false;
        Engine.Step();
        PlayerInput.LookAt(rig, ship.transform.position);
        // One step after Interact2 on the ship, both animations have played once, and the ship is
        // kinematic with its engine emitting.
        PlayerInput.Press("Interact2");
        Engine.Step();
        Assert.True(played.Count == 1 && waypoint.played.Count == 1 && ship.rigidbody.isKinematic);
        Assert.True(endCam.enabled && look.enabled && nave.engine.emit);
        Assert.Same(ship.transform, endCam.actualSpaceship);
        var toShip = (ship.transform.position - rig.camera.transform.position).normalized;
        Assert.True(Vector3.Distance(rig.camera.transform.forward, toShip) < 0.01f);
        Engine.Run(1);
        // A dot product above 0.9 means that after one second the ship points within about 26
        // degrees of the waypoint.
        Assert.True(Vector3.Dot(ship.transform.forward, (waypoint.transform.position - ship.transform.position).normalized) > 0.9f);
        nave.FadeCameraOut();
        Engine.Run(1.1f);
        // The entry is filtered by full screen width to pick out the fade's texture from whatever
        // else the pass drew.
        Assert.Equal(1, GUI.drawn.Single(e => e.kind == "Texture" && e.rect.width == Screen.width).color.a);
        nave.LoadEndScene();
        Engine.Step();
        Assert.Contains("Loading... 100", GUI.Text);
        Engine.Run(0.3f);
        Assert.Equal("EndingScene", Application.loadedLevelName);
    }
}
