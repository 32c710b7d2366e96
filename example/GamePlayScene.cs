// The host's part of GamePlayScene: builds in code, as blank placeholders, the objects that the scene
// and the prefabs in Resources hold in Unity, joined as the game's scripts expect them.
using System.Linq;
using UnityEngine;

/// <summary>
/// PlayerRig holds what Player builds: the player's objects and the components wired between them.
/// Program and PlayerInput reach them through the rig instead of searching by name.
/// </summary>
public class PlayerRig
{
    /// <summary>
    /// The camera is a root object, not a child of player. The other objects here hang under player
    /// or head. Exceptions are rayCastHit and the forcePosition object, which stay at the root.
    /// </summary>
    public GameObject player, head, holding, rayOrigin, cameraTarget, rayCastHit, camera;
    public PlayerInteration interaction;
    public ChangeVehicle_Player changeVehicle;
    public FPSWalkerRigidBody walker;
    public ThirdPersonController cameraControl;
}

public static class GamePlayScene
{
    /// <summary>
    /// The parent is set before the position. The parent setter keeps the world position of the
    /// fresh object, which is the origin. The position setter then converts the given world point
    /// into the parent's space. So position is a world point whether or not a parent is given.
    /// </summary>
    public static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    /// <summary>The scene's items of a type.</summary>
    public static GameObject[] Items(ItemType type) =>
        Engine.SceneObjects.Where(o => ((Item)o.GetComponent("Item"))?.GetItemType() == type).ToArray();

    /// <summary>
    /// Size and center are in the object's own space. The player's box of height 2 centred at y 1
    /// reaches from its feet to 2 above them.
    /// </summary>
    public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        return box;
    }

    /// <summary>Empties the scene, clears the game's static state and registers the placeholder prefabs.</summary>
    public static void Reset()
    {
        // Engine.Reset comes first so the placeholders below are made in the emptied scene. The
        // static fields are cleared by hand, because emptying the scene does not touch them.
        Engine.Reset();
        ChangeVehicle_Player.isDriving = false;
        objectHolder.item = null;
        // The default prefab is a full item prefab whose type is ItemType.INVALID.
        Resources.Register("ItemPrefab_Default", ItemPrefab(ItemType.INVALID));
        // Registers three fragment placeholders, Fragment1 to Fragment3. Each is a sphere of
        // radius 0.2 with a rigidbody.
        for (int i = 1; i <= 3; i++)
        {
            var fragment = Make("Fragment" + i, Vector3.zero);
            fragment.AddComponent<SphereCollider>().radius = 0.2f;
            fragment.AddComponent<Rigidbody>();
            Resources.Register("Fragment" + i, fragment);
        }
        var particles = Make("ReturnParticles", Vector3.zero);
        particles.AddComponent<ParticleEmitter>();
        Resources.Register("ReturnParticles", particles);
    }

    /// <summary>An item prefab: collider, rigidbody, model, Item of its type, PlayerStatusController (ITEM), Life.</summary>
    public static GameObject ItemPrefab(ItemType type)
    {
        // The name is "Item" plus the type's enum name, for example "ItemPedra". No position is
        // set, so the prefab stays at the origin.
        var go = new GameObject("Item" + type);
        go.AddComponent<SphereCollider>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<MeshRenderer>();
        go.AddComponent<Item>().mItemType = type;
        // interact1 ITEM marks the object as something the player can interact with as an item.
        go.AddComponent<PlayerStatusController>().interact1 = INTERACT1_TYPE.ITEM;
        go.AddComponent<Life>();
        return go;
    }

    public static PlayerRig Player(Vector3 position)
    {
        var rig = new PlayerRig();
        rig.player = Make("Player", position);
        // The box is 0.8 by 2 by 0.8, centred 1 up, so it spans y 0 to 2 above position.
        Box(rig.player, new Vector3(0.8f, 2, 0.8f), new Vector3(0, 1, 0));
        rig.player.AddComponent<Rigidbody>();
        rig.player.AddComponent<Animation>();
        // Eye height is 1.6 above the feet. Head, ray origin and camera target all start there.
        var eyes = position + new Vector3(0, 1.6f, 0);
        rig.head = Make("Head", eyes, rig.player.transform);
        // Holding sits 2 units ahead of the eyes under head, so it moves and turns with the head.
        rig.holding = Make("Holding", eyes + Vector3.forward * 2, rig.head.transform);
        var holder = rig.holding.AddComponent<objectHolder>();
        holder.forcePositionDisplay = Make("forcePosition", eyes).transform;
        rig.rayOrigin = Make("rayOrigin", eyes, rig.head.transform);
        rig.cameraTarget = Make("ThirdPersonCameraTarget", eyes, rig.player.transform);
        // rayCastHit starts far out of the way, at 10000 on each axis, and has no parent.
        rig.rayCastHit = Make("rayCastHit", new Vector3(10000, 10000, 10000));

        // The camera starts 8 behind the eyes with no rotation. ThirdPersonController puts it at
        // target minus rotation times forward times 8. With the default radius 8 and zero angles,
        // that is this same spot, so the first frame does not jump.
        rig.camera = Make("Main Camera", eyes - Vector3.forward * 8);
        var camera = rig.camera.AddComponent<Camera>();
        rig.cameraControl = rig.camera.AddComponent<ThirdPersonController>();
        rig.cameraControl.player = rig.player.transform;
        rig.cameraControl.target = rig.cameraTarget.transform;
        rig.camera.AddComponent<makeTransparent>().actual_vehicle = rig.player.transform;
        rig.camera.AddComponent<CameraFade>();

        rig.walker = rig.player.AddComponent<FPSWalkerRigidBody>();
        rig.player.AddComponent<objectGetter>().holder = rig.holding;
        rig.changeVehicle = rig.player.AddComponent<ChangeVehicle_Player>();
        // The Camera component made above goes to both ChangeVehicle_Player and PlayerInteration.
        rig.changeVehicle.mainCamera = camera;
        rig.interaction = rig.player.AddComponent<PlayerInteration>();
        rig.interaction.rayOrigin = rig.rayOrigin.transform;
        rig.interaction.rayHitObject = rig.rayCastHit.transform;
        rig.interaction.playerCamera = camera;
        rig.interaction.holder = rig.holding;
        return rig;
    }

    /// <summary>An NPC under /NPCs: Head/balloons1..n, one per chat, each with balloons named 1..m, and
    /// QuestWaypoint/ReturnParticles at the delivery point.</summary>
    public static NPCTalk Npc(string name, Vector3 position, Vector3 waypoint, Transform player, params (TALK_TYPE type, string[] lines)[] chats)
    {
        // A leading "/" makes Find match only root objects. The first NPC creates the NPCs root
        // and later NPCs reuse it.
        var npcs = GameObject.Find("/NPCs") ?? Make("NPCs", Vector3.zero);
        var npc = Make(name, position, npcs.transform);
        Box(npc, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
        npc.AddComponent<PlayerStatusController>().interact1 = INTERACT1_TYPE.NPC;
        // The head stands 2 above the NPC's feet. LookToPlayer on it is given the player
        // transform.
        var head = Make("Head", position + new Vector3(0, 2, 0), npc.transform);
        head.AddComponent<LookToPlayer>().player = player;
        // Each chat becomes a group named balloons1, balloons2 and so on, tagged with its
        // TALK_TYPE. Each line of the chat becomes a child named "1", "2" and so on. Build's first
        // chat has two lines, so it gives balloons1 with children 1 and 2.
        for (int c = 0; c < chats.Length; c++)
        {
            var group = Make("balloons" + (c + 1), head.transform.position, head.transform);
            group.AddComponent<ChatType>().chatType = chats[c].type;
            for (int b = 0; b < chats[c].lines.Length; b++)
            {
                var balloon = Make((b + 1).ToString(), head.transform.position, group.transform);
                // The balloon's MeshRenderer starts disabled. Program reads what the NPC says by
                // finding the TextMesh whose renderer is enabled.
                balloon.AddComponent<MeshRenderer>().enabled = false;
                balloon.AddComponent<TextMesh>().text = chats[c].lines[b];
                balloon.AddComponent<Dialog>().dialog_width = DIALOG_WIDTH.NORMAL;
            }
            // SetupDialogs is added after the balloons exist. AddComponent wakes a component at
            // once on an active object, so the balloons are already there when it wakes.
            group.AddComponent<SetupDialogs>();
        }
        // QuestWaypoint is the delivery point under the NPC. Program carries wheels to its
        // position. Its ReturnParticles emitter starts with emit off.
        var point = Make("QuestWaypoint", waypoint, npc.transform);
        Make("ReturnParticles", waypoint, point.transform).AddComponent<ParticleEmitter>().emit = false;
        var talk = npc.AddComponent<NPCTalk>();
        talk.player = player;
        return talk;
    }

    /// <summary>The scene's fixed parts: ground, GUI with the quest window and crosshair, the particle
    /// control and the score object.</summary>
    public static void World()
    {
        // The ground is a 400 by 400 box, 1 thick, centred at y -0.5, so its top face is at y 0.
        Box(Make("Ground", new Vector3(0, -0.5f, 0)), new Vector3(400, 1, 400), Vector3.zero);
        var gui = Make("GUI", Vector3.zero);
        gui.AddComponent<JanelaQuest>();
        gui.AddComponent<TargetIcon>().targetIconImagem = new Texture2D(32, 32) { name = "crosshair" };
        var control = Make("ParticleControl", Vector3.zero).AddComponent<SetParticleEffect>();
        control.particle1 = Make("particle1", Vector3.zero, control.transform).AddComponent<ParticleEmitter>();
        control.particle2 = Make("particle2", Vector3.zero, control.transform).AddComponent<ParticleEmitter>();
        control.particle3 = Make("particle3", Vector3.zero, control.transform).AddComponent<ParticleEmitter>();
        // Score is a root object found by name. Mixer looks it up with Find("Score") and so needs
        // World to have run first.
        Make("Score", Vector3.zero).AddComponent<Statistics>();
    }

    /// <summary>
    /// position, zone and result are world points. MixtureZone and NewItemPosition become children
    /// of the mixer at those points.
    /// </summary>
    public static ItemCraft Mixer(Vector3 position, Vector3 zone, Vector3 result)
    {
        var mixer = Make("Mixer", position);
        Box(mixer, new Vector3(2, 3, 2), Vector3.zero);
        mixer.AddComponent<PlayerStatusController>().interact1 = INTERACT1_TYPE.MISTURADOR;
        var craft = mixer.AddComponent<ItemCraft>();
        craft.mixtureZone = Make("MixtureZone", zone, mixer.transform).transform;
        craft.newItemPosition = Make("NewItemPosition", result, mixer.transform).transform;
        // Find returns null if no active object named Score exists yet.
        craft.ScoreObj = GameObject.Find("Score");
        return craft;
    }

    /// <summary>The small GamePlayScene of the tutorial: player, mixer, the NPC who needs two wheels,
    /// his quest and two stones.</summary>
    public static PlayerRig Build()
    {
        // The order matters. Reset empties the scene, World makes Score before Mixer looks it up,
        // and Player comes before Npc because the NPC needs the player transform.
        Reset();
        World();
        var rig = Player(Vector3.zero);
        // The mixer box is 2 by 3 by 2, centred at y 1.5, so it stands on the ground from y 0 to
        // 3. The mixture zone is 3 units nearer the player, at z 13, and new items appear 12 units
        // to its side.
        Mixer(new Vector3(0, 1.5f, 16), new Vector3(0, 0.5f, 13), new Vector3(12, 1, 13));
        // There are four chats: an opening of two lines, then one line each for the request, a
        // repeating hint (LOOP) and a single thanks (ONE_TIME).
        Npc("NPCIntroduction", new Vector3(-14, 0, 20), new Vector3(-14, 0.5f, 16.5f), rig.player.transform,
            (TALK_TYPE.NEXT_CHAT, new[] { "Hello, stranger!", "My car lost two of its wheels." }),
            (TALK_TYPE.NEXT_CHAT, new[] { "Could you make me two wheels at the machine?" }),
            (TALK_TYPE.LOOP, new[] { "Put a rock in the machine to make a wheel." }),
            (TALK_TYPE.ONE_TIME, new[] { "Thank you! Now I can fix my car." }));
        // Program finds this object by the name NPC_Quests and reads TutorialQuest.questStatus on
        // it.
        Make("NPC_Quests", Vector3.zero).AddComponent<TutorialQuest>().questIcon = new Texture2D(16, 16) { name = "wheel" };
        // The two stones lie 2 units left and right and 1 unit behind the player's start at the
        // origin.
        Item.CreateItem(ItemType.Pedra, new Vector3(2, 0.5f, -1));
        Item.CreateItem(ItemType.Pedra, new Vector3(-2, 0.5f, -1));
        return rig;
    }
}
