/*
 * Drives vehicles through their input axes and checks that each one answers only while active.
 * Cart, plane, balloon and motorbike are switched on through PlayerStatusController.SetActive, and
 * seating the player with Interact2 also activates the cart. Vehicle builds a fresh scene with a
 * box-shaped rigid body, the interaction kind, and the Driver_pos and Leave_pos children. Part
 * adds named children at local offsets, and Hold sets an axis for a span of seconds and then
 * zeroes it.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class VehicleJobsTests
{
    static GameObject Vehicle(string name, INTERACT2_TYPE type, Vector3 position, Vector3 size, float mass)
    {
        GamePlayScene.Reset();
        GamePlayScene.World();
        var vehicle = GamePlayScene.Make(name, position);
        GamePlayScene.Box(vehicle, size, Vector3.zero);
        vehicle.AddComponent<Rigidbody>().mass = mass;
        vehicle.AddComponent<PlayerStatusController>().interact2 = type;
        // Driver_pos is one unit above the vehicle and Leave_pos three units to its -x side.
        GamePlayScene.Make("Driver_pos", position + Vector3.up, vehicle.transform);
        GamePlayScene.Make("Leave_pos", position + new Vector3(-3, 0, 0), vehicle.transform);
        return vehicle;
    }

    /// <summary>
    /// The local offset is turned into a world point first, so the child lands relative to the
    /// vehicle's current pose.
    /// </summary>
    static Transform Part(GameObject vehicle, string name, Vector3 local) =>
        GamePlayScene.Make(name, vehicle.transform.TransformPoint(local), vehicle.transform).transform;

    /// <summary>
    /// Reads the non-public instance field named activate by reflection.
    /// </summary>
    static bool Active(Component vehicle) =>
        (bool)vehicle.GetType().GetField("activate", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(vehicle);

    static void Hold(string axis, float value, float seconds)
    {
        Input.Set(axis, value);
        Engine.Run(seconds);
        // Zeroing the axis afterwards keeps the value from carrying into later steps or tests,
        // since input is static.
        Input.Set(axis, 0);
    }

    static void Activate(GameObject vehicle, bool on)
    {
        // One frame runs first so the vehicle's components have started before SetActive.
        Engine.Step();
        ((PlayerStatusController)vehicle.GetComponent("PlayerStatusController")).SetActive(on);
    }

    static Carrinho Cart(Vector3 position)
    {
        var cart = Vehicle("Carrinho", INTERACT2_TYPE.CARRINHO, position, new Vector3(2, 1, 3), 100);
        var script = cart.AddComponent<Carrinho>();
        script.frontWheels = Part(cart, "frontWheels", Vector3.forward);
        script.maxSpeed = 10;
        script.groundTreshHold = 0.6f;
        return script;
    }

    [Fact]
    public void Interact2SeatsThePlayerActivatesTheVehicleAndLeavesIt()
    {
        var script = Cart(new Vector3(0, 0.5f, 5));
        var cart = script.gameObject;
        ((PlayerStatusController)cart.GetComponent("PlayerStatusController")).interact1 = INTERACT1_TYPE.ITEM;
        var rig = GamePlayScene.Player(Vector3.zero);
        var wall = GamePlayScene.Make("Wall", new Vector3(0, 3.3f, -3.5f));
        GamePlayScene.Box(wall, new Vector3(4, 1, 1), Vector3.zero);
        var look = wall.AddComponent<MeshRenderer>();
        // The wall's original material is kept to check it is put back after leaving.
        var original = look.sharedMaterial;
        Engine.Step();
        PlayerInput.LookAt(rig, cart.transform.position);
        PlayerInput.Press("Interact2");
        Assert.True(ChangeVehicle_Player.isDriving && Active(script));
        Assert.Same(cart.transform.Find("Driver_pos"), rig.player.transform.parent);
        Assert.Equal(cart.transform.Find("Driver_pos").position, rig.player.transform.position);
        Assert.True(!rig.walker.enabled && rig.player.collider.isTrigger);
        Assert.Equal(new[] { "riding" }, rig.player.GetComponent<Animation>().played);
        Assert.Same(cart.transform, rig.cameraControl.target);
        Engine.Step();
        // One frame later the camera sits 18 units from the cart and looks at it.
        Assert.Equal(18, Vector3.Distance(rig.camera.transform.position, cart.transform.position), 2);
        Assert.True(Vector3.Distance(rig.camera.transform.forward, (cart.transform.position - rig.camera.transform.position).normalized) < 0.01f);
        Engine.Step();
        // By the next frame the wall between camera and cart has a Transparent/Diffuse material at
        // alpha 0.3.
        Assert.Equal(("Transparent/Diffuse", 0.3f), (look.sharedMaterial.shader.name, look.sharedMaterial.color.a));
        PlayerInput.Press("Interact");
        // Interact while seated picks nothing up, even though the cart is marked
        // INTERACT1_TYPE.ITEM.
        Assert.Null(objectHolder.item);

        PlayerInput.Press("Interact2");
        Assert.False(ChangeVehicle_Player.isDriving || Active(script) || rig.player.collider.isTrigger);
        Assert.Null(rig.player.transform.parent);
        // Leaving puts the player at Leave_pos: the cart's (0,0.5,5) plus (-3,0,0) gives
        // (-3,0.5,5).
        Assert.Equal(new Vector3(-3, 0.5f, 5), rig.player.transform.position);
        Assert.True(rig.walker.enabled);
        Assert.Same(rig.cameraTarget.transform, rig.cameraControl.target);
        Engine.Step(2);
        // Two frames after leaving, the wall has its original material again.
        Assert.Same(original, look.sharedMaterial);
    }

    [Fact]
    public void PlaneAnswersThrottlePitchYawRollAndPropellerOnlyWhileActive()
    {
        var plane = Vehicle("Aviao", INTERACT2_TYPE.AVIAO, new Vector3(0, 10, 0), new Vector3(10, 1, 8), 1000);
        var script = plane.AddComponent<Aviao>();
        script.centerOfMass = Part(plane, "centerOfMass", Vector3.zero);
        script.helice = Part(plane, "helice", new Vector3(0, 0, 4));
        script.rearWheel = Part(plane, "leme", new Vector3(0, 0, -4));
        script.lemePosition = script.rearWheel;
        script.forwardWingPosition = Part(plane, "forwardWing", new Vector3(0, 0, 1));
        script.backWingPosition = Part(plane, "backWing", new Vector3(0, 0, -4));
        plane.rigidbody.velocity = new Vector3(0, 0, 15);
        Engine.Step();
        Hold("Horizontal", 1, 0.2f);
        Assert.Equal(0, script.rearWheel.localEulerAngles.y);
        // Before activation, Horizontal leaves the rudder at 0 and adds no yaw.
        Assert.Equal(0, plane.rigidbody.angularVelocity.y, 3);

        Activate(plane, true);
        Hold("Horizontal", 1, 0.5f);
        // Once active, full right Horizontal turns the rudder to 340°, which is -20° wrapped into
        // 0–360, and yaws the plane.
        Assert.Equal(340, script.rearWheel.localEulerAngles.y, 1);
        Assert.True(plane.rigidbody.angularVelocity.y > 0.1f);
        var propeller = script.helice.localEulerAngles.z;
        Hold("Vertical", 1, 0.2f);
        // Vertical spins the propeller and pitches the plane about its right axis.
        Assert.NotEqual(propeller, script.helice.localEulerAngles.z);
        Assert.True(Vector3.Dot(plane.rigidbody.angularVelocity, plane.transform.right) > 0.1f);
        // Two press-and-release taps of Horizontal roll the plane about its forward axis, while it
        // keeps over 5 units/s of speed.
        for (int press = 0; press < 2; press++) { Input.Set("Horizontal", 1); Engine.Step(); Input.Set("Horizontal", 0); Engine.Step(); }
        Assert.True(Vector3.Dot(plane.rigidbody.angularVelocity, plane.transform.forward) < -1);
        Assert.True(plane.rigidbody.velocity.magnitude > 5);
        // A second frame before the next physics step keeps the double press's roll.
        plane.rigidbody.angularVelocity = Vector3.zero;
        Input.Set("Horizontal", 1); Engine.Step(); Input.Set("Horizontal", 0); Engine.Step();
        // Here script.Update runs once more between the second press and its release, so that
        // press covers two frames.
        Input.Set("Horizontal", 1); Engine.Step(); script.Update(); Input.Set("Horizontal", 0); Engine.Step();
        Assert.True(Vector3.Dot(plane.rigidbody.angularVelocity, plane.transform.forward) < -1);
    }

    [Fact]
    public void BalloonHeatsWithJumpMovesWithVerticalTurnsWithHorizontal()
    {
        var balloon = Vehicle("Balao", INTERACT2_TYPE.BALAO, new Vector3(0, 10, 0), new Vector3(2, 2, 2), 100);
        var script = balloon.AddComponent<Balao>();
        script.centerOfMass = Part(balloon, "centerOfMass", Vector3.zero);
        script.helice = Part(balloon, "helice", new Vector3(0, 0, -1));
        script.theBaloon = Part(balloon, "theBaloon", new Vector3(0, 3, 0));
        Engine.Step();
        Input.Set("Jump", 1); Input.Set("Vertical", 1); Input.Set("Horizontal", 1);
        Engine.Run(1);
        // While inactive, the balloon sinks below its start height and does not turn, though all
        // three axes are held.
        Assert.True(balloon.transform.position.y < 10 && balloon.rigidbody.angularVelocity.y == 0);
        Activate(balloon, true);
        Engine.Run(1);
        Assert.True(balloon.rigidbody.velocity.y > 0);
        Assert.True(Vector3.Dot(balloon.rigidbody.velocity, balloon.transform.forward) > 0.1f);
        Assert.True(balloon.rigidbody.angularVelocity.y > 0.05f);
        // Clears the held axes so they do not carry into other tests.
        Input.ResetInputAxes();
    }

    [Fact]
    public void CartIsPushedByVerticalWhileActiveAndGroundedAndSteersItsFrontWheels()
    {
        var script = Cart(new Vector3(0, 0.5f, 0));
        var cart = script.gameObject;
        Engine.Run(1.5f);
        Hold("Vertical", 1, 1);
        // While inactive, a second of Vertical leaves the cart where it was on z.
        Assert.Equal(0, cart.transform.position.z, 2);
        Activate(cart, true);
        Hold("Horizontal", 1, 0.1f);
        // Full Horizontal steers the front wheels to 20°.
        Assert.Equal(20, script.frontWheels.localEulerAngles.y, 1);
        Hold("Vertical", 1, 1);
        Assert.True(cart.transform.position.z > 1);
        // Lifted five units off the ground, the cart keeps its drifting z velocity while Vertical
        // is held.
        cart.transform.position += Vector3.up * 5;
        cart.rigidbody.velocity = Vector3.zero;
        Engine.Run(0.5f);
        var drift = cart.rigidbody.velocity.z;
        Hold("Vertical", 1, 0.2f);
        Assert.Equal(drift, cart.rigidbody.velocity.z, 2);
    }

    [Fact]
    public void MotorbikeDrivesItsRearWheelSteersAndTurnsWheelsAndPedals()
    {
        var bike = Vehicle("Moto", INTERACT2_TYPE.MOTO, new Vector3(0, 0.5f, 0), new Vector3(0.5f, 1, 2), 100);
        var script = bike.AddComponent<Moto>();
        script.maxSpeed = 10;
        script.centerOfMass = Part(bike, "centerOfMass", new Vector3(0, -0.3f, 0));
        script.frontWheelsContainer = Part(bike, "front", new Vector3(0, -0.3f, 0.8f));
        script.frontWheel = GamePlayScene.Make("frontWheel", new Vector3(0, 0.2f, 0.8f), script.frontWheelsContainer).AddComponent<WheelCollider>();
        script.rearWheel = Part(bike, "rearWheel", new Vector3(0, -0.3f, -0.8f)).gameObject.AddComponent<WheelCollider>();
        var model = GamePlayScene.Make("rearModel", script.rearWheel.transform.position, bike.transform).AddComponent<rotateWheel>();
        model.wheel = script.rearWheel;
        var pedal = GamePlayScene.Make("pedal", bike.transform.position, bike.transform).AddComponent<pedalBicicleta>();
        pedal.roda = model.transform;
        Engine.Run(0.5f);
        Hold("Vertical", 1, 0.5f);
        // While inactive, the rear wheel gets no motor torque and the bike does not move.
        Assert.Equal(0, script.rearWheel.motorTorque);
        Assert.Equal(0, bike.transform.position.z, 2);

        Activate(bike, true);
        Input.Set("Horizontal", 1);
        Engine.Step();
        // Once active, full Horizontal turns the front wheel container to 20°.
        Assert.Equal(20, script.frontWheelsContainer.localEulerAngles.y, 1);
        Input.Set("Horizontal", 0);
        var still = model.transform.rotation;
        Hold("Vertical", 1, 1);
        Assert.True(script.rearWheel.motorTorque > 0 && script.rearWheel.rpm > 0);
        Assert.True(bike.transform.position.z > 0.5f);
        Assert.True(Quaternion.Angle(still, model.transform.rotation) > 1);
        // The pedal copies the rear wheel model's rotation exactly.
        Assert.Equal(model.transform.rotation, pedal.transform.rotation);
        Input.Set("Vertical", 1);
        Hold("Horizontal", -1, 1.5f);
        Input.Set("Vertical", 0);
        // Holding Vertical with full left Horizontal for 1.5 s brings the heading into 270–350°, a
        // left turn from 0.
        Assert.InRange(bike.transform.eulerAngles.y, 270, 350);
    }

    [Fact]
    public void CarWheelsPushForwardAndSteerWhileGrounded()
    {
        var car = Vehicle("Carro", INTERACT2_TYPE.CARRO, new Vector3(0, 0.5f, 0), new Vector3(2, 1, 3), 1000);
        var engine = car.AddComponent<CarEngine>();
        engine.centerOfMass = new Vector3(0, -0.4f, 0);
        // Each wheel is a child 0.4 below the centre at one corner and carries a CarWheel.
        GameObject Wheel(string name, float x, float z)
        {
            var wheel = Part(car, name, new Vector3(x, -0.4f, z)).gameObject;
            wheel.AddComponent<CarWheel>();
            return wheel;
        }
        engine.wheelFL = Wheel("FL", -0.8f, 1.2f); engine.wheelFR = Wheel("FR", 0.8f, 1.2f);
        engine.wheelBL = Wheel("BL", -0.8f, -1.2f); engine.wheelBR = Wheel("BR", 0.8f, -1.2f);
        // Five frames let the car settle on its wheels; no Activate call comes before the inputs
        // below.
        Engine.Step(5);
        Hold("Vertical", 1, 1);
        Assert.True(car.transform.position.z > 1);
        Hold("Horizontal", 1, 0.5f);
        // Horizontal then yaws the car to the right: positive y angular velocity and a heading
        // above 1°.
        Assert.True(car.rigidbody.angularVelocity.y > 0.1f && car.transform.eulerAngles.y > 1);
    }
}
