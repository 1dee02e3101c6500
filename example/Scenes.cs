// The stand-in of the scene files main_menu and main_scene: builds their objects in code, with the
// links and values that the scripts read. Art is a blank placeholder; the floor is the plane y = 1.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Re-registering overwrites the same entries, so this can run before every load.
    /// </summary>
    public static void Register()
    {
        Engine.Register("main_menu", MainMenu);
        Engine.Register("main_scene", MainScene);
    }

    static void MainMenu()
    {
        var menu = new GameObject("MainMenu");
        // The one MainMenuButtons links to its own object and to SelectCharacters, the groups its
        // methods work with.
        var buttons = menu.AddComponent<MainMenuButtons>();
        buttons.mainMenu = menu;
        buttons.selectCharacters = new GameObject("SelectCharacters");
        string[] labels = { "Play", "Quit", "Jann", "Daniel", "Simon", "Sina" };
        for (int i = 0; i < labels.Length; i++)
        {
            string label = labels[i];
            // The first two labels, Play and Quit, go under MainMenu; the four names go under
            // SelectCharacters.
            GameObject item = Obj(label, Vector3.zero, (i < 2 ? menu : buttons.selectCharacters).transform);
            item.AddComponent<TextMeshPro>().text = label;
            // Each label is a TextMeshPro, so Print reports its text with its colour, and the
            // hover colour (1, 0.8, 0) shows up there.
            item.AddComponent<ButtonHoverTinter>().hover = new Color(1, 0.8f, 0);
        }
        new GameObject("CharacterPreview").AddComponent<RotatePlayer>();
    }

    static void MainScene()
    {
        // Each item is one instance shared by every spot below. For example, basketFilled is a
        // dependent of the washing machine and the washing board, and it is the newLaundryBox of
        // the laundry pile.
        PickupType basket = Item("laundryBasket", "empty laundry basket"), basketFilled = Item("laundryBasketFilled", "full laundry basket");
        PickupType bucket = Item("bucket", "empty bucket"), bucketFilled = Item("bucketFilled", "bucket of water");

        var canvas = new GameObject("Canvas");
        // These three Text children of Canvas are what Print reports during play. Death starts at
        // alpha 0 and holds DeathText.
        foreach (string name in new[] { "PickupText", "HpText", "ProgressBar" }) Obj(name, Vector3.zero, canvas.transform).AddComponent<Text>();
        GameObject death = Obj("Death", Vector3.zero, canvas.transform);
        death.AddComponent<CanvasGroup>().alpha = 0;

        // Desk at (0, 1, -3) with duration 10 and no dependents. The chair sits 0.8 along the
        // desk's local z.
        Workstation desk = Spot<Workstation>("Workstation", P(0, -3), "work at your desk", 10);
        desk.gameObject.AddComponent<AudioSource>();
        desk.animName = "animWork";
        desk.animPos = Obj("Chair", new Vector3(0, 0, 0.8f), desk.transform).transform;
        desk.prio = 1;

        var waypoints = new GameObject("Waypoints");
        // The four corners of a 10 by 10 square on the floor, plus its centre.
        foreach (Vector3 at in new[] { P(-5, -5), P(5, -5), P(5, 5), P(-5, 5), P(0, 0) }) Obj("Waypoint", at, waypoints.transform);

        // A fire and a laundry pile as the flatmates leave them.
        GameObject fire = Engine.Prefab("Fire");
        // The FireHazard sits on the prefab itself, so it runs only on clones and each clone
        // copies its public values: 45 s until burndown, bucketFilled as dependent, bucket as
        // newBucket.
        FireHazard fireHazard = Spot<FireHazard>(fire, "put out the fire", 1, bucketFilled);
        fireHazard.timeUntilBurndown = 45;
        fireHazard.newBucket = bucket;
        fireHazard.prio = 2;
        GameObject laundry = Engine.Prefab("Laundry");
        // The laundry prefab likewise takes basket as dependent and gives basketFilled as
        // newLaundryBox.
        Spot<LaundryHazard>(laundry, "pick up the laundry", 1, basket).newLaundryBox = basketFilled;

        var fuckupables = new GameObject("Fuckupables");
        // Seven spawners: four fires at (±8, ±6) from difficulty 3, the television fire at (0, 9)
        // from 5, and two laundry piles at (±4, 8) from 1, each with likeliness 1.
        var spots = new List<Fuckupable>
        {
            Spawner("FireBottomLeft", P(-8, 6), fire, 3), Spawner("FireTopLeft", P(-8, -6), fire, 3),
            Spawner("FireTopRight", P(8, -6), fire, 3), Spawner("FireBottomRight", P(8, 6), fire, 3),
            Spawner("FireTelevision", P(0, 9), fire, 5), Spawner("LaundryLeft", P(-4, 8), laundry, 1),
            Spawner("LaundryRight", P(4, 8), laundry, 1)
        };
        // Fuckupables stays at the origin, so this parenting leaves every spawner where it was.
        foreach (Fuckupable spot in spots) spot.transform.SetParent(fuckupables.transform);
        // The sink carries both a DishesInteractable and, on the same object, a DishesFuckupable
        // with minDifficulty 0 and likeliness 3.
        DishesInteractable sink = Spot<DishesInteractable>("Sink", P(6, -3), "wash a dish", 2);
        sink.transform.SetParent(fuckupables.transform);
        sink.gameObject.AddComponent<AudioSource>();
        DishesFuckupable dishes = Fuckup(sink.gameObject.AddComponent<DishesFuckupable>(), "animDishes", 0, 3);
        dishes.elemental = Engine.Prefab("DishElemental");
        dishes.elemental.AddComponent<MeshRenderer>();
        // The elemental appears 1.5 units along the sink's local z.
        dishes.spawn = Obj("ElementalSpawn", new Vector3(0, 0, 1.5f), sink.transform);
        GameObject plates = Obj("PRP_dishes", Vector3.zero, sink.transform);
        // Four Dish renderers under PRP_dishes.
        for (int i = 0; i < 4; i++) Obj("Dish", Vector3.zero, plates.transform).AddComponent<MeshRenderer>();
        // Added after the loop above because the sink was parented on its own. Being in spots puts
        // it into pc.fckupables.
        spots.Add(dishes);

        // Tagged Player and placed at the centre waypoint (0, 1, 0).
        var player = new GameObject("PlayerContainer") { tag = "Player" };
        player.transform.position = P(0, 0);
        player.AddComponent<CharacterController>();
        var pc = player.AddComponent<PlayerController>();
        GameObject model = Obj("Model", Vector3.zero, player.transform);
        pc.matAdapt = model.AddComponent<SkinnedMeshRenderer>();
        // Only animSwordUse gets an entry in the player's Animator states.
        model.AddComponent<Animator>().states["animSwordUse"] = ("Anim_Char_Sword_Slashing", 1);
        // Held-item renderers start hidden; of the held items, only the lamp is shown.
        pc.myBasket = Renderer("HeldBasket", player, false);
        pc.myBasketFilling = Renderer("HeldBasketFilling", player, false);
        pc.myBucket = Renderer("HeldBucket", player, false);
        pc.myBucketFilling = Renderer("HeldBucketFilling", player, false);
        pc.myBroom = Renderer("HeldBroom", player, false);
        pc.myLamp = Renderer("HeldLamp", player, true);
        // A trigger one unit ahead of the player, with a Damager linked back to the controller.
        GameObject broomHit = Obj("BroomHit", new Vector3(0, 0, 1), player.transform);
        broomHit.AddComponent<SphereCollider>().isTrigger = true;
        broomHit.AddComponent<Damager>().pc = pc;
        // Two separate AudioSources on the same object, one per sound.
        pc.hitSound = player.AddComponent<AudioSource>();
        pc.deathSound = player.AddComponent<AudioSource>();
        pc.deathText = Obj("DeathText", Vector3.zero, death.transform).AddComponent<TextMeshProUGUI>();
        pc.materials = new List<Material>();
        // Six materials named Material0 to Material5.
        for (int i = 0; i < 6; i++) pc.materials.Add(new Material { name = "Material" + i });
        // A snapshot of the eight spots (seven spawners and the dishes); later changes to the list
        // don't reach it.
        pc.fckupables = spots.ToArray();
        pc.baseSpeed = 4;
        pc.rotationSpeed = 10;
        pc.healthRegen = 0.1f;
        pc.dmgDishes = 0.25f;
        pc.regenDelay = 3;
        pc.moneyPerSec = 1;
        pc.baseDifficulty = 1;

        // P(0, 0) + (0, 9, 6) puts the camera at (0, 10, 6).
        GameObject cam = Obj("Main Camera", P(0, 0) + new Vector3(0, 9, 6), null);
        cam.AddComponent<CameraController>().player = player;

        // A loose empty basket at (-3, 1, 0) and an empty bucket at (3, 1, 0).
        PickupObject("LaundryBasket", basket).transform.position = P(-3, 0);
        PickupObject("Bucket", bucket).transform.position = P(3, 0);
        // Tap with dependent bucket and newBucket bucketFilled.
        Spot<WaterSource>("Tap", P(6, 0), "fill the bucket", 1, bucket).newBucket = bucketFilled;
        // Duration 0 and washingTime 5, with dependent basketFilled and newBasket basket.
        WashingMaschine machine = Spot<WashingMaschine>("WashingMachine", P(-6, 0), "wash the laundry", 0, basketFilled);
        machine.washingTime = 5;
        machine.newBasket = basket;
        // The washing board takes the same items as the machine, with duration 3.
        Spot<WashingBoard>("WashingBoard", P(-6, 3), "wash the laundry by hand", 3, basketFilled).newLaundryBox = basket;
        // Kept as prefabs, one per item state: empty or full basket, empty or full bucket.
        PlaceBasket place = Spot<PlaceBasket>("PlaceBasket", P(0, 3), "put it down", 0);
        place.empty = PickupObject("PlacedBasket", basket, true);
        place.full = PickupObject("PlacedBasketFilled", basketFilled, true);
        place.bucketEmpty = PickupObject("PlacedBucket", bucket, true);
        place.bucketFull = PickupObject("PlacedBucketFilled", bucketFilled, true);

        var door = new GameObject("Door");
        door.transform.position = P(0, 7);
        // The door is a trigger of radius 1 with a Rigidbody of mass 25. The wall below is a solid
        // sphere, not a trigger.
        door.AddComponent<SphereCollider>().isTrigger = true;
        door.GetComponent<SphereCollider>().radius = 1;
        door.AddComponent<Rigidbody>().mass = 25;
        door.AddComponent<AudioSource>();
        door.AddComponent<DoorSqueaker>();
        Obj("Wall", P(0, -6), null).AddComponent<SphereCollider>().radius = 1;

        // One instance of each state is shared by all three Flatmate objects, so every field on a
        // state is common to them.
        var patrol = new PatrolState { speed = 2 };
        var fuckup = new FuckupState { speed = 2.5f };
        var wait = new WaitState { fuckupState = fuckup, fuckupChance = 0.5f, minWait = 1, maxWait = 4 };
        // The dish prefab is tagged Projectile, with a 0.2 radius collider and a Rigidbody; chase
        // uses it as its projectile.
        GameObject dish = Engine.Prefab("Dish");
        dish.tag = "Projectile";
        dish.AddComponent<SphereCollider>().radius = 0.2f;
        dish.AddComponent<Rigidbody>();
        var chase = new ChaseState { speed = 3, projectile = dish, frequency = 1.5f, force = 8, aimFactor = 0.8f };
        var mitbewohner = new GameObject("Mitbewohner");
        Vector3[] starts = { P(-5, -5), P(5, 5), P(-5, 5) };
        for (int i = 0; i < starts.Length; i++)
        {
            GameObject mate = Obj("Flatmate" + (i + 1), starts[i], mitbewohner.transform);
            // Every Flatmate starts inactive, with minDifficulty 3 + 2 * i: 3, 5 and 7.
            mate.SetActive(false);
            mate.AddComponent<Mitbewohner>().minDifficulty = 3 + 2 * i;
            mate.AddComponent<NavMeshAgent>();
            mate.AddComponent<SphereCollider>();
            // Two AudioSources on each Flatmate object.
            mate.AddComponent<AudioSource>();
            mate.AddComponent<AudioSource>();
            GameObject mateModel = Obj("Model", Vector3.zero, mate.transform);
            mateModel.AddComponent<Animator>();
            mateModel.AddComponent<SkinnedMeshRenderer>();
            var ai = mate.AddComponent<AiFsm>();
            ai.eyes = Obj("Eyes", new Vector3(0, 0.3f, 0), mate.transform).transform;
            ai.fov = 120;
            ai.maxDistance = 8;
            ai.hp = 3;
            // Each starts in the shared patrol state.
            ai.state = ai.defaultWalkingState = patrol;
            ai.defaultWaitingState = wait;
            ai.defaultChaseState = chase;
        }
    }

    /// <summary>
    /// Puts a point on the floor plane, y = 1.
    /// </summary>
    static Vector3 P(float x, float z) { return new Vector3(x, 1, z); }

    static GameObject Obj(string name, Vector3 position, Transform parent)
    {
        var o = new GameObject(name);
        // Parent first, then localPosition, so the position is relative to the parent; with a null
        // parent it is the world position.
        o.transform.SetParent(parent);
        o.transform.localPosition = position;
        return o;
    }

    static PickupType Item(string id, string displayName) { return new PickupType { id = id, displayName = displayName }; }

    static MeshRenderer Renderer(string name, GameObject on, bool enabled)
    {
        // A MeshRenderer on a new child placed at the owner's origin.
        MeshRenderer renderer = Obj(name, Vector3.zero, on.transform).AddComponent<MeshRenderer>();
        renderer.enabled = enabled;
        return renderer;
    }

    /// <summary>
    /// Builds a new root object at the position for the spot.
    /// </summary>
    static T Spot<T>(string name, Vector3 position, string description, float duration, params PickupType[] dependents) where T : Interactable, new()
    {
        return Spot<T>(Obj(name, position, null), description, duration, dependents);
    }

    /// <summary>An interactable with the trigger that the player stands in.</summary>
    static T Spot<T>(GameObject on, string description = "", float duration = 0, params PickupType[] dependents) where T : Interactable, new()
    {
        // Every spot is a trigger sphere of radius 1. With no dependents given, params leaves an
        // empty array, not null.
        SphereCollider trigger = on.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = 1;
        var spot = on.AddComponent<T>();
        spot.description = description;
        spot.interactionDuration = duration;
        spot.dependents = dependents;
        return spot;
    }

    /// <summary>A pickup of that item, in the scene or kept as a prefab.</summary>
    static GameObject PickupObject(string name, PickupType type, bool prefab = false)
    {
        // Prefab copies are kept out of the scene for PlaceBasket; others are placed directly.
        GameObject o = prefab ? Engine.Prefab(name) : new GameObject(name);
        Pickup pickup = Spot<Pickup>(o);
        pickup.type = type;
        // Every pickup gets mayNotHaveHandsFull and prio 3.
        pickup.mayNotHaveHandsFull = true;
        pickup.prio = 3;
        o.AddComponent<MeshRenderer>();
        return o;
    }

    static SpawnFuckupable Spawner(string name, Vector3 position, GameObject spawn, float minDifficulty)
    {
        // The animation is picked by prefab name: "Fire" gives animFire, any other prefab gives
        // animLaundry.
        var spot = Fuckup(Obj(name, position, null).AddComponent<SpawnFuckupable>(), spawn.name == "Fire" ? "animFire" : "animLaundry", minDifficulty, 1);
        spot.spawn = spawn;
        spot.spawnPos = Obj("SpawnPos", Vector3.zero, spot.transform);
        return spot;
    }

    /// <summary>
    /// Values that every spot shares: workTime 2, lockable, and a waypoint 1.5 units along the
    /// spot's local x.
    /// </summary>
    static T Fuckup<T>(T spot, string anim, float minDifficulty, int likeliness) where T : Fuckupable
    {
        spot.anim = anim;
        spot.minDifficulty = minDifficulty;
        spot.likelinessFactor = likeliness;
        spot.workTime = 2;
        spot.lockable = true;
        spot.waypoint = Obj("Waypoint", new Vector3(1.5f, 0, 0), spot.transform);
        return spot;
    }
}
