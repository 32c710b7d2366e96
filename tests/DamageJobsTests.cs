/*
 * Tests damage as it reaches Life components in several ways: hard impacts, ApplyDamage messages
 * carrying a float or a Damage, InflictDamage on solid colliders and triggers, and a bomb's
 * CustomItemDestroy. Results are read from Life.life, from Debug.log, and from counts of scene
 * objects found by name prefix. Scene() resets the game and builds a fresh world at the start of
 * every test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DamageJobsTests
{
    /// <summary>
    /// A prefix match counts every object whose name starts with the prefix, such as "Fragment",
    /// whatever follows it.
    /// </summary>
    static GameObject[] Named(string prefix) => Engine.SceneObjects.Where(o => o.name.StartsWith(prefix)).ToArray();
    static Life Life(GameObject o) => (Life)o.GetComponent("Life");

    static void Scene()
    {
        GamePlayScene.Reset();
        GamePlayScene.World();
    }

    [Fact]
    public void HardImpactBreaksAnItemIntoFragmentsThatVanishLater()
    {
        Scene();
        var item = Item.CreateItem(ItemType.Vidro, new Vector3(0, 3, 0));
        var soft = Item.CreateItem(ItemType.Pedra, new Vector3(5, 3, 0));
        Engine.Step();
        // A downward speed of 40 breaks the Vidro on impact, while the resting Pedra keeps its
        // life at 1.
        item.rigidbody.velocity = new Vector3(0, -40, 0);
        Engine.Run(0.5f);
        Assert.False(item);
        Assert.True(soft && Life(soft).life == 1);
        // Five fragments remain at 4.9 s in total and are all gone by 15.1 s.
        Assert.Equal(5, Named("Fragment").Length);
        Engine.Run(4.4f);
        Assert.Equal(5, Named("Fragment").Length);
        Engine.Run(10.2f);
        Assert.Empty(Named("Fragment"));
    }

    [Fact]
    public void ApplyDamageWithAFloatOrADamageLowersLifeAndLifeGrowsBack()
    {
        Scene();
        var item = Item.CreateItem(ItemType.Madeira, new Vector3(0, 0.5f, 0));
        Engine.Step();
        // Starting from 1, a plain 0.3 and a Fire Damage of 0.2 leave 0.5, and the log line names
        // the damage type.
        item.SendMessage("ApplyDamage", 0.3f);
        item.SendMessage("ApplyDamage", new Damage(DamageType.Fire, 0.2f));
        Assert.Equal(0.5f, Life(item).life, 2);
        Assert.Contains("dano fodastico de Fire", Debug.log);
        // Life rises from 0.5 to 0.7 in 2 s, which is 0.1 per second; after 5 s more it would
        // reach 1.2, so it is capped at 1.
        Engine.Run(2);
        Assert.Equal(0.7f, Life(item).life, 2);
        Engine.Run(5);
        Assert.Equal(1, Life(item).life);
    }

    [Fact]
    public void ABrokenVehicleBeingDrivenPutsThePlayerOut()
    {
        Scene();
        var rig = GamePlayScene.Player(Vector3.zero);
        var vehicle = GamePlayScene.ItemPrefab(ItemType.Carrinho);
        vehicle.transform.position = new Vector3(0, 0.5f, 5);
        vehicle.GetComponent<PlayerStatusController>().interact2 = INTERACT2_TYPE.CARRINHO;
        GamePlayScene.Make("Driver_pos", new Vector3(0, 1, 5), vehicle.transform);
        GamePlayScene.Make("Leave_pos", new Vector3(-3, 0, 5), vehicle.transform);
        // Parents the rig's rayCastHit under the vehicle, so the last assertion can show that it
        // outlives the vehicle.
        rig.rayCastHit.transform.parent = vehicle.transform;
        Engine.Step();
        rig.changeVehicle.RideVehicle(vehicle.transform);
        Engine.Step();
        // Damage of 2 against a life of 1 puts the player out within the same call: driving stops,
        // the player is unparented and stands at Leave_pos (-3, 0, 5).
        vehicle.SendMessage("ApplyDamage", 2f);
        Assert.False(ChangeVehicle_Player.isDriving);
        Assert.Null(rig.player.transform.parent);
        Assert.Equal(new Vector3(-3, 0, 5), rig.player.transform.position);
        Engine.Step();
        // The vehicle itself is gone only after the next step.
        Assert.False(vehicle);
        Assert.True(rig.rayCastHit);
    }

    [Fact]
    public void TouchingFireGetsDamageOfItsTypeAndSelfMultiplyMakesFireOnceStarted()
    {
        Scene();
        var fire = GamePlayScene.Make("Fire", new Vector3(0, 0.5f, 0));
        GamePlayScene.Box(fire, Vector3.one, Vector3.zero);
        var burn = fire.AddComponent<InflictDamage>();
        burn.damageType = DamageType.Fire;
        var hot = GamePlayScene.Make("HotZone", new Vector3(10, 1, 0));
        GamePlayScene.Box(hot, new Vector3(3, 3, 3), Vector3.zero).isTrigger = true;
        hot.AddComponent<InflictDamage>().damageType = DamageType.Explosion;
        // onFire rests on top of the solid Fire box, whose top is at y 1; inZone has gravity off
        // so it stays inside the HotZone trigger.
        var onFire = Item.CreateItem(ItemType.Madeira, new Vector3(0, 1.5f, 0));
        var inZone = Item.CreateItem(ItemType.Madeira, new Vector3(10, 1, 0));
        inZone.rigidbody.useGravity = false;
        Engine.Run(0.1f);
        Assert.True(Life(onFire).life < 0.9f && Life(inZone).life < 0.9f);
        Assert.Contains("dano fodastico de Fire", Debug.log);
        Assert.Contains("dano fodastico de Explosion", Debug.log);

        // SelfMultiply makes nothing until SelfMultiplyStart has been given the InflictDamage, and
        // after that one call makes one Fogo within 2 units.
        fire.SendMessage("SelfMultiply");
        Assert.Empty(GamePlayScene.Items(ItemType.Fogo));
        fire.SendMessage("SelfMultiplyStart", burn);
        fire.SendMessage("SelfMultiply");
        var made = Assert.Single(GamePlayScene.Items(ItemType.Fogo));
        Assert.True(Vector3.Distance(made.transform.position, fire.transform.position) < 2);
    }

    [Fact]
    public void ABreakingBombDamagesWhatLiesWithinItsRadiusAndExplodes()
    {
        Scene();
        var explosion = GamePlayScene.Make("Explosion", Vector3.zero);
        Resources.Register("Explosion", explosion);
        var bomb = Item.CreateItem(ItemType.Bomba, new Vector3(0, 0.5f, 0));
        var blast = bomb.AddComponent<CustomItemDestroy>();
        blast.explosionPrefab = explosion;
        var near = Item.CreateItem(ItemType.Pedra, new Vector3(15, 0.5f, 0));
        var far = Item.CreateItem(ItemType.Pedra, new Vector3(25, 0.5f, 0));
        Engine.Step();
        // One step after a damage of 1, the bomb and the Pedra 15 units away are gone, while the
        // one at 25 is untouched; the 10 fragments match five for each broken item, and a single
        // Explosion clone sits at the bomb's position.
        bomb.SendMessage("ApplyDamage", 1f);
        Engine.Step();
        Assert.False(bomb || near);
        Assert.Equal(10, Named("Fragment").Length);
        Assert.Equal(1, Life(far).life);
        var made = Assert.Single(Named("Explosion(Clone)"));
        Assert.Equal(new Vector3(0, 0.5f, 0), made.transform.position);
    }
}
