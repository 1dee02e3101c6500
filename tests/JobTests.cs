// One test a job of shared/jobs.md, each named after its number.
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Each test starts its scene anew. PlayerPrefs are set before Start where a test needs them, and
/// the assembly attribute in Game keeps the tests from running in parallel.
/// </summary>
public class JobTests
{
    [Fact]
    public void Job01_FirstLaunchStoresACharacter()
    {
        // An empty stored character stands for a first launch: the menu must then store one of
        // three names. A name already stored, even the fourth, must be kept.
        PlayerPrefs.SetString("character", "");
        Start("main_menu");
        Assert.Contains(PlayerPrefs.GetString("character"), new[] { "jann", "simon", "daniel" });
        PlayerPrefs.SetString("character", "sina");
        Start("main_menu");
        Assert.Equal("sina", PlayerPrefs.GetString("character"));
    }

    [Theory]
    [InlineData("ChooseCharJann", "Material2")]
    [InlineData("ChooseCharDaniel", "Material3")]
    [InlineData("ChooseCharSimon", "Material4")]
    [InlineData("ChooseCharSina", "Material5")]
    public void Job02_ChosenCharacterDressesThePlayer(string button, string material)
    {
        Start("main_menu");
        Play("click " + button);
        Play("1");
        Assert.Equal(material, Player.matAdapt.material.name);
        // The chosen material must also leave Player.materials, the pool Job17 shows flatmates are
        // dressed from, so that pool no longer holds the player's look.
        Assert.DoesNotContain(Player.materials, m => m.name == material);
    }

    [Fact]
    public void Job03_PlayAndQuit()
    {
        Start("main_menu");
        Play("click LoadGame");
        Assert.NotNull(Find("PlayerContainer"));
        // The menu is loaded again because LoadGame left it for the game scene.
        Start("main_menu");
        Play("click QuitGame");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Job04_HoverTintsAndRestores()
    {
        Start("main_menu");
        TextMeshPro play = Find("Play").GetComponent<TextMeshPro>();
        Play("hover Play");
        Assert.Equal(Find("Play").GetComponent<ButtonHoverTinter>().hover, play.color);
        // Hovering Quit counts as leaving Play, which must then go back to white.
        Play("hover Quit");
        Assert.Equal(Color.white, play.color);
    }

    [Fact]
    public void Job05_SpaceTurnsThePreview()
    {
        Start("main_menu");
        Transform preview = Find("CharacterPreview").transform;
        Play("Space");
        // A press turns the preview over several frames rather than at once: after one frame it is
        // between 1 and 59 degrees, and after 100 more it rests at 60. The next press takes it on
        // to 120.
        Assert.InRange(preview.eulerAngles.y, 1, 59);
        Play("100");
        Assert.Equal(60, preview.eulerAngles.y, 1);
        Play("100 Space");
        Assert.Equal(120, preview.eulerAngles.y, 1);
    }

    [Fact]
    public void Job06_WalkAndFollow()
    {
        Start("main_scene");
        Transform camera = Find("Main Camera").transform;
        // Kept so the camera can be checked, after all the moves below, to hold the same offset.
        Vector3 offset = camera.position - Player.transform.position;
        Play("50 Horizontal=-1");
        // Fifty frames of left input must end at x = 4, facing 90 degrees about y, to two
        // decimals.
        Assert.Equal(4, Player.transform.position.x, 2);
        Assert.Equal(90, Player.transform.eulerAngles.y, 0);
        Vector3 before = Player.transform.position;
        Play("50 Horizontal=1 Vertical=1");
        // The diagonal must cover the same 4 units as the straight walk, so two axes at once give
        // no extra speed.
        Assert.Equal(4, (Player.transform.position - before).magnitude, 2);
        // Lifted one unit, the player must be back at height 1 after a frame, the height the tests
        // stand it at elsewhere.
        Player.transform.position += Vector3.up;
        Play("1");
        Assert.Equal(1, Player.transform.position.y);
        // Compared as text, so the vectors need only match to the precision that ToString prints.
        Assert.Equal(offset.ToString(), (camera.position - Player.transform.position).ToString());
    }

    [Fact]
    public void Job07_HudShowsHealthAndHazards()
    {
        Start("main_scene");
        Find("FireTopLeft").GetComponent<Fuckupable>().Activate();
        Find("Sink").GetComponent<Fuckupable>().Activate();
        Play("1");
        // The HUD lists HP, then each hazard as active or not, and dishes as a count: one Activate
        // on the sink gives 1.
        Assert.Equal("HP: 100\nFire Bottom Left: False\nFire Top Left: True\nFire Top Right: False\nFire Bottom Right: False\n"
            + "Fire Television: False\nLaundry Left: False\nLaundry Right: False\nDishes: 1", Text("HpText"));
    }

    [Fact]
    public void Job08_InteractPromptsProgressesAndCancels()
    {
        Start("main_scene");
        StandAt("Workstation");
        Play("1");
        Assert.Equal("Hold [SPACE] to work at your desk", Text("PickupText"));
        // Holding Space at the desk while pushing forward must leave the player on the chair. 55
        // frames of work show 10%.
        Play("55 Space Vertical=1");
        Assert.Equal("10%", Text("ProgressBar"));
        Assert.Equal(Find("Chair").transform.position.ToString(), Player.transform.position.ToString());
        Play("1");
        // Letting go empties the bar; Job16 shows the work done is still kept.
        Assert.Equal("", Text("ProgressBar"));
        StandAt("Bucket");
        Play("10 Space");
        Assert.Equal(new[] { "bucket" }, Held);
        StandAt("Tap");
        Play("10 Space");
        // Walking while filling must stop it: the bar empties and the bucket stays empty.
        Play("30 Space Horizontal=1");
        Assert.Equal("", Text("ProgressBar"));
        Assert.Equal(new[] { "bucket" }, Held);
    }

    [Fact]
    public void Job09_PickUpFillsTheHands()
    {
        Start("main_scene");
        StandAt("LaundryBasket");
        Play("Space");
        Play("1");
        Assert.Equal(new[] { "laundryBasket" }, Held);
        // Picking up takes the object out of the scene and shows the matching model in the hand.
        Assert.Null(Find("LaundryBasket"));
        Assert.True(Player.myBasket.enabled && Player.handFull);
        StandAt("Bucket");
        Play("1");
        // With full hands nothing else is offered, and Space takes nothing more.
        Assert.Equal("", Text("PickupText"));
        Play("Space");
        Assert.Equal(new[] { "laundryBasket" }, Held);
    }

    [Fact]
    public void Job10_WaterFillsTheBucket()
    {
        Start("main_scene");
        FillBucket();
        // The walk from bucket to tap in FillBucket must leave the filled kind held and its model
        // shown.
        Assert.Equal(new[] { "bucketFilled" }, Held);
        Assert.True(Player.myBucketFilling.enabled);
    }

    [Fact]
    public void Job11_FireIsPutOutOrBurnsTheHouse()
    {
        Start("main_scene");
        // By the formula that DifficultyGrowsWithTimeAndWork checks, a modifier of 0 keeps the
        // difficulty at 0.
        Player.difficultyModifier = 0;
        FillBucket();
        var spot = Find("FireTopLeft").GetComponent<SpawnFuckupable>();
        spot.Activate();
        StandAt("FireTopLeft");
        Play("1");
        // A burning spot is locked, which FlatmatesPickOnlyAllowedSpots shows keeps flatmates from
        // picking it; putting the fire out must free it.
        Assert.True(spot.internalLock);
        Assert.Equal("Hold [SPACE] to put out the fire", Text("PickupText"));
        Play("60 Space");
        Play("1");
        // Putting the fire out uses the water, so the held item goes back to the empty bucket.
        Assert.Equal(new[] { "bucket" }, Held);
        Assert.False(spot.internalLock);
        Find("FireTopRight").GetComponent<Fuckupable>().Activate();
        // A fire left alone must end the game with the burnt-house text within 2300 frames.
        Until(() => Find("DeathText").GetComponent<TextMeshProUGUI>().text == "The house burnt down!", 2300);
    }

    [Fact]
    public void Job12_LaundrySlowsUntilPickedUp()
    {
        Start("main_scene");
        // Base difficulty 3 is where Job17 shows Flatmate1 joins, so there is a flatmate to slow.
        Player.baseDifficulty = 3;
        StandAt("LaundryBasket");
        Play("Space");
        Find("LaundryLeft").GetComponent<Fuckupable>().Activate();
        AiFsm mate = Find("Flatmate1").GetComponent<AiFsm>();
        mate.transform.position = Find("LaundryLeft").transform.position;
        StandAt("LaundryLeft");
        Play("1");
        // A laundry pile slows both the player and a flatmate standing in it to 2. The flatmate
        // gets its base speed back once moved away.
        Assert.Equal(2, Player.GetSpeed());
        Assert.Equal(2, mate.GetSpeed());
        mate.transform.position = new Vector3(0, 1, 30);
        Play("1");
        Assert.Equal(mate.GetBaseSpeed(), mate.GetSpeed());
        Play("60 Space");
        Assert.Equal(new[] { "laundryBasketFilled" }, Held);
        // Filling the basket clears the pile, so the player, still standing there, is back at 4.
        Assert.Equal(4, Player.GetSpeed());
    }

    [Fact]
    public void Job13_WashingMachineAndBoard()
    {
        Start("main_scene");
        FillBasket("LaundryLeft");
        var machine = Find("WashingMachine").GetComponent<WashingMaschine>();
        Vector3 origin = machine.transform.position;
        StandAt("WashingMachine");
        Play("Space");
        Play("1");
        // Loading the washer turns the basket back into the plain kind. The machine moves off its
        // spot and offers no prompt while it runs. After 250 frames it is back and offers itself
        // again.
        Assert.Equal(new[] { "laundryBasket" }, Held);
        Assert.NotEqual(origin.x, machine.transform.position.x);
        Assert.Equal("", Text("PickupText"));
        Play("250");
        Assert.Equal(origin.ToString(), machine.transform.position.ToString());
        Assert.NotEqual("", Text("PickupText"));
        // The hands already hold the emptied basket, so FillBasket picks no other up.
        FillBasket("LaundryRight");
        StandAt("WashingBoard");
        Play("160 Space");
        // The second basket, from the other pile, is emptied at the board by holding Space.
        Assert.Equal(new[] { "laundryBasket" }, Held);
    }

    [Fact]
    public void Job14_PutDownPlacesTheMatchingObject()
    {
        Start("main_scene");
        StandAt("Bucket");
        Play("Space");
        StandAt("PlaceBasket");
        Play("1");
        Play("Space");
        Play("1");
        Assert.Empty(Held);
        // The held bucket must come down as a placed copy at exactly that spot; Instantiate adds
        // the (Clone) to the name.
        Assert.Equal(Find("PlaceBasket").transform.position.ToString(), Find("PlacedBucket(Clone)").transform.position.ToString());
    }

    [Fact]
    public void Job15_DishesPileUpAndAreWashed()
    {
        Start("main_scene");
        var dishes = Find("Sink").GetComponent<DishesFuckupable>();
        for (int i = 0; i < 4; i++) dishes.Activate();
        Transform plates = Find("PRP_dishes").transform;
        // Each of the first four activations shows one more plate, so four show the first four
        // plates of PRP_dishes.
        Assert.All(Enumerable.Range(0, 4), i => Assert.True(plates.GetChild(i).GetComponent<MeshRenderer>().enabled));
        dishes.Activate();
        // A fifth dish does not pile up: the count goes back to 0 and a dish elemental is spawned
        // instead.
        Assert.Equal(0, dishes.dishCount);
        Assert.NotNull(Find("DishElemental(Clone)"));
        // One more dish, so there is one to wash.
        dishes.Activate();
        StandAt("Sink");
        Play("1");
        Assert.Equal("Hold [SPACE] to wash a dish", Text("PickupText"));
        Play("20 Space");
        AudioSource sound = dishes.GetComponent<AudioSource>();
        Assert.True(sound.isPlaying);
        Play("90 Space");
        Play("1");
        Assert.Equal(0, dishes.dishCount);
        Assert.False(sound.isPlaying);
        // 110 held frames wash that dish. Then the sound stops, the prompt says there is nothing
        // to do, and Space starts no sound.
        Assert.Equal("No dishes to do! :)", Text("PickupText"));
        Play("Space");
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void Job16_WorkKeepsProgressAndWins()
    {
        Start("main_scene");
        Player.difficultyModifier = 0;
        StandAt("Workstation");
        Play("1");
        Play("100 Space");
        // A frame off between two stretches of work: 100 frames and then 410 more must still reach
        // the win, so progress is kept.
        Play("1");
        Play("410 Space");
        Assert.Equal("You Win!", Find("DeathText").GetComponent<TextMeshProUGUI>().text);
        CanvasGroup overlay = Find("Death").GetComponent<CanvasGroup>();
        Play("125");
        // The end overlay fades in: partway after 125 frames and fully shown 50 frames later.
        // Escape then goes back to the menu.
        Assert.InRange(overlay.alpha, 0.01f, 0.99f);
        Play("50");
        Assert.Equal(1, overlay.alpha);
        Play("Escape");
        Assert.NotNull(Find("MainMenu"));
    }

    [Fact]
    public void Job17_FlatmatesJoinAtTheirDifficulty()
    {
        Start("main_scene");
        Player.baseDifficulty = 3;
        Play("1");
        GameObject mate = Find("Flatmate1");
        // Joining takes Flatmate1 out from under its parent; Job18 still finds the other flatmate
        // as a child of Mitbewohner.
        Assert.Null(mate.transform.parent);
        Assert.Contains(mate.GetComponentInChildren<SkinnedMeshRenderer>().material, Player.materials);
        // At difficulty 3 only Flatmate1 appears.
        Assert.Null(Find("Flatmate2"));
    }

    [Fact]
    public void Job18_FlatmateDay()
    {
        Start("main_scene");
        // The player stands far off so that the flatmate is not drawn into a chase, which Job19
        // shows seeing starts.
        StandAt(new Vector3(0, 1, 30));
        Player.baseDifficulty = 3;
        Play("1");
        AiFsm mate = Find("Flatmate1").GetComponent<AiFsm>();
        var wait = (WaitState)mate.defaultWaitingState;
        // Set to 1 so that the wait leads on to a hazard, as the Until below expects.
        wait.fuckupChance = 1;
        Assert.IsType<PatrolState>(mate.state);
        Until(() => mate.state is WaitState);
        Until(() => mate.state is FuckupState);
        Fuckupable spot = mate.toBeFuckedUp;
        Animator anim = mate.GetComponentInChildren<Animator>();
        Until(() => anim.GetBool(spot.anim));
        Until(() => mate.state is PatrolState);
        // The spot's animation bool is on while the flatmate works on it and off once it patrols.
        // The spot ends locked, or, for the sink, holding one dish.
        Assert.False(anim.GetBool(spot.anim));
        Assert.True(spot.internalLock || spot is DishesFuckupable d && d.dishCount == 1);
        // The wait asset is shared: each flatmate keeps its own wait.
        AiFsm other = Find("Mitbewohner").transform.GetChild(0).GetComponent<AiFsm>();
        // The asset's limits change between the two setups: mate draws its wait from 1 to 2, the
        // other from 10 to 11. At 1.5 seconds mate's own wait is over, though the asset now says
        // at least 10.
        wait.minWait = 1; wait.maxWait = 2;
        wait.StateSetup(mate);
        wait.minWait = 10; wait.maxWait = 11;
        wait.StateSetup(other);
        mate.timeInState = 1.5f;
        Assert.IsType<FuckupState>(wait.GetNextState(mate));
    }

    [Fact]
    public void Job19_ChaseAndThrow()
    {
        Start("main_scene");
        AiFsm mate = WaitingFlatmate();
        // Three units in front of the eyes and a little lower puts the player in sight.
        StandAt(mate.eyes.position + mate.eyes.forward * 3 - new Vector3(0, 0.3f, 0));
        Play("1");
        Assert.IsType<ChaseState>(mate.state);
        // Seeing starts a chase with exactly one dish thrown at once, and its hit must take 25 HP
        // within 50 frames.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Rigidbody>(), r => r.name == "Dish(Clone)");
        Until(() => Text("HpText").StartsWith("HP: 75"), 50);
        Vector3 seen = mate.lastKnownPosition;
        StandAt(new Vector3(0, 1, 30));
        Until(() => mate.state is PatrolState, 200);
        // Out of sight, the flatmate goes to where it last saw the player, within 0.2, and then
        // patrols.
        Assert.True((mate.transform.position - seen).magnitude < 0.2f);
    }

    [Fact]
    public void Job20_BroomDrawSwingSheathe()
    {
        Start("main_scene");
        Play("Mouse0");
        Play("70");
        // Without the broom bought, the draw key does nothing.
        Assert.False(Player.myBroom.enabled);
        Player.purchasedBroom = true;
        Play("Mouse0");
        Play("30");
        Assert.False(Player.myBroom.enabled);
        Play("40");
        // Once bought, drawing takes between 30 and 70 frames; sheathing with Mouse1 is done
        // within 65.
        Assert.True(Player.myBroom.enabled);
        Play("Mouse1");
        Play("65");
        Assert.False(Player.myBroom.enabled);
        Play("Mouse0");
        Play("70");
        AiFsm mate = WaitingFlatmate();
        AudioSource[] sounds = mate.GetComponents<AudioSource>();
        // Each swing must take the flatmate's hp down by one, to 2, then 1, then 0. At 0 hp is not
        // checked, and the hurt sound plays for every hit but the last.
        for (int hp = 2; hp >= 0; hp--)
        {
            // The flatmate is kept out of reach while the swing starts and only then put at
            // BroomHit, so each swing meets it anew.
            mate.transform.position = new Vector3(0, 1, 20);
            // Stopped first because the stub's isPlaying stays true until Stop; this way each
            // check sees only this swing's sound.
            sounds[0].Stop();
            Play("Mouse0");
            mate.transform.position = Find("BroomHit").transform.position;
            Play("64");
            Assert.True(mate.hp == hp || hp == 0);
            Assert.Equal(hp > 0, sounds[0].isPlaying);
        }
        // The last hit plays the death sound, and 190 frames later the flatmate is gone.
        Assert.True(sounds[1].isPlaying);
        Play("190");
        Assert.Null(Find("Flatmate1"));
    }

    [Fact]
    public void Job21_DoorSqueaksOnceASecond()
    {
        Start("main_scene");
        GameObject door = Find("Door");
        Rigidbody body = door.GetComponent<Rigidbody>();
        Play("50");
        StandAt(door.transform.position - new Vector3(0, 0, 1.4f));
        Play("1");
        Assert.True(door.GetComponent<AudioSource>().isPlaying);
        // Coming within 1.4 units on the near side makes the door squeak and pushes it along +z.
        Assert.True(body.velocity.z > 0);
        float speed = body.velocity.magnitude;
        StandAt(new Vector3(0, 1, 0));
        Play("1");
        StandAt(door.transform.position - new Vector3(0, 0, 1.4f));
        Play("1");
        // Back again right after stepping away, no new push is given, so the speed is unchanged.
        Assert.Equal(speed, body.velocity.magnitude);
        StandAt(new Vector3(0, 1, 0));
        Play("50");
        StandAt(door.transform.position - new Vector3(0, 0, 1.4f));
        Play("1");
        // After 50 frames away the door is pushed again. The push adds to the first and doubles
        // the speed, since nothing in the stub's physics slows the door.
        Assert.Equal(2 * speed, body.velocity.magnitude, 3);
    }

    static void FillBucket()
    {
        StandAt("Bucket");
        Play("Space");
        StandAt("Tap");
        Play("1");
        // Leaves the player at the tap holding the filled bucket, as Job10 checks.
        Play("60 Space");
        Play("1");
    }

    /// <summary>An empty basket taken to a fresh laundry pile and filled.</summary>
    static void FillBasket(string spot)
    {
        // Picks a basket up only with empty hands, so a second call reuses the basket the first
        // one left emptied.
        if (Held.Length == 0)
        {
            StandAt("LaundryBasket");
            Play("Space");
        }
        Find(spot).GetComponent<Fuckupable>().Activate();
        StandAt(spot);
        Play("1");
        Play("60 Space");
        Play("1");
    }

    /// <summary>Flatmate1, joined and waiting after its patrol, with the player far away.</summary>
    internal static AiFsm WaitingFlatmate()
    {
        Vector3 at = Player.transform.position;
        StandAt(new Vector3(0, 1, 30));
        Player.baseDifficulty = 3;
        Play("1");
        AiFsm mate = Find("Flatmate1").GetComponent<AiFsm>();
        // Put at its own agent destination, the flatmate's walk is over at once, so it must be
        // waiting within 5 frames.
        mate.transform.position = mate.agent.destination;
        Until(() => mate.state is WaitState, 5);
        StandAt(at);
        return mate;
    }
}
